/*
 * Declares the remote contract that carries a phone number to be dialed.
 */
namespace CommonInterface
{
    public interface ICommunicator
    {
        void onDial(string number);
    }
}
