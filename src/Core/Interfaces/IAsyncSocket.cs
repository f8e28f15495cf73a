/*
 * Declares starting and closing the connection to the Apollo service.
 */
namespace Core.Interfaces
{
    public interface IAsyncSocket
    {
        void ConnectToApollo();
        void Close();
    }
}
