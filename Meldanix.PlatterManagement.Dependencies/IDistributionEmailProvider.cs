/*
 * Queues mail addressed either by email address or by user number.
 */
namespace Meldanix.PlatterManagement.Dependencies
{
    public interface IDistributionEmailProvider
    {
        void Enqueue(string sender, string subject, string body, string emailAddress);

        void Enqueue(string sender, string subject, string body, long usernum);
    }
}
