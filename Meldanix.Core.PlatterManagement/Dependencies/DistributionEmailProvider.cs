using Meldanix.Core.Distribution;
using Meldanix.PlatterManagement.Dependencies;

namespace Meldanix.Core.PlatterManagement.Dependencies
{
    /// <summary>
    /// Queues platter management emails for the distribution service; a user number is resolved
    /// to that user's email address.
    /// </summary>
    internal class DistributionEmailProvider : IDistributionEmailProvider
    {
        private readonly Session _session;

        internal DistributionEmailProvider(Session session)
        {
            _session = session;
        }

        public void Enqueue(string sender, string subject, string body, string emailAddress)
        {
            EmailRequest.Enqueue(_session, sender, emailAddress, subject, body);
        }

        public void Enqueue(string sender, string subject, string body, long usernum)
        {
            Enqueue(sender, subject, body, UserInfo.FromID(_session, usernum).EmailAddress);
        }
    }
}
