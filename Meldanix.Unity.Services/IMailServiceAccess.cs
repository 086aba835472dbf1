/*
 * Sends mail described by a SendMailProperties object and returns nothing.
 */
namespace Meldanix.Unity.Services
{
    internal interface IMailServiceAccess
    {
        void SendMail(SendMailProperties properties);
    }
}
