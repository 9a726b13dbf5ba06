/*
 * Joins the command-line arguments and URI-unescapes the result. It keeps only the digits and
 * turns each plus sign into a double zero. The result goes over IPC remoting to a dial object
 * published under a port named after the current Windows user. When no arguments follow the
 * program path, nothing happens.
 */
using System;
using System.Security.Principal;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Security.AccessControl;

using CommonInterface;
namespace callCommunicator
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            string[] parameters = Environment.GetCommandLineArgs();

            if (parameters.Length > 1)
            {
                IpcChannel ipcChannel = new IpcChannel();
                ChannelServices.RegisterChannel(ipcChannel, false);

                System.Text.StringBuilder par_str = new System.Text.StringBuilder();
                // Arguments are joined with no separator, because the number may arrive split at
                // spaces.
                for (int i = 1; i < parameters.Length; i++)
                {
                    par_str.Append(parameters[i]);
                }

                string ph_number = Uri.UnescapeDataString(par_str.ToString());

                // На всякий случай, фильтруем все что не цифры
                System.Text.StringBuilder phone_number = new System.Text.StringBuilder();

                // For example, "%2B7%20(495)" unescapes to "+7 (495)" and yields "007495".
                foreach (char character in ph_number)
                {
                    if (Char.IsDigit(character))
                        phone_number.Append(character);
                    else if (character == '+')
                        phone_number.Append("00");
                }

                //имя текущего Windows пользователя
                string currentUserIdentity = WindowsIdentity.GetCurrent().Name;
                // Creating the proxy does not contact the server; the connection is made on the
                // onDial call.
                ICommunicator communicator = (ICommunicator)Activator.GetObject(
                typeof(ICommunicator),
                "ipc://zalmenixCommunicator_" + currentUserIdentity + "/CommCall");

                communicator.onDial(phone_number.ToString());

                ChannelServices.UnregisterChannel(ipcChannel);
            }

        }
    }
}
