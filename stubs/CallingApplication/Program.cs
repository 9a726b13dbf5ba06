// A stand-in for the calling application, which is another program: it serves ICommunicator for the
// current user and prints each number it is given.
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Security.Principal;
using System.Threading;

using CommonInterface;
namespace CallingApplication
{
    /// <summary>
    /// Prints each number it is asked to dial on a line of its own.
    /// </summary>
    class Communicator : MarshalByRefObject, ICommunicator
    {
        public void onDial(string number)
        {
            Console.WriteLine(number);
        }
    }

    static class Program
    {
        /// <summary>
        /// Serves "CommCall" on the port that callCommunicator calls for this user, until ended.
        /// </summary>
        static void Main()
        {
            IpcChannel ipcChannel = new IpcChannel("zalmenixCommunicator_" + WindowsIdentity.GetCurrent().Name);
            ChannelServices.RegisterChannel(ipcChannel, false);
            RemotingConfiguration.RegisterWellKnownServiceType(
                typeof(Communicator), "CommCall", WellKnownObjectMode.Singleton);
            Console.WriteLine("listening");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
