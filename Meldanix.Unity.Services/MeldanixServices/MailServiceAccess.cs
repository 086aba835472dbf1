/*
 * Sends mail by turning the recipients, recipient groups and attachment documents of
 * SendMailProperties into delimited ID strings, then executing one request. Each of the three
 * collections goes through an AddUniqueIDs overload that drops repeated IDs and keeps first-seen
 * order. GenerateIDListString then joins the IDs with the pipe delimiter.
 */
using System.Collections.Generic;
using Meldanix.Public;
using Meldanix.Types;
using System.Text;

namespace Meldanix.Unity.Services.MeldanixServices
{
    internal sealed class MailServiceAccess : ServiceAccessBase, IMailServiceAccess
    {
        /// <summary>
        /// This separator is placed between IDs in every ID list string that GenerateIDListString
        /// builds.
        /// </summary>
        internal const char IdListDelimiter = '|';

        #region Constructors

        /// <summary>
        /// The standard constructor for the Mail service access class.
        /// </summary>
        /// <param name="application">The Application.</param>
        /// <param name="serviceClient">The service client to use for requests.</param>
        internal MailServiceAccess(Application application, UnityServiceClient serviceClient)
            : base(application, serviceClient)
        {

        }

        #endregion

        #region IMailServiceAccess Members

        void IMailServiceAccess.SendMail(SendMailProperties properties)
        {
            const string requestName = "Mail\\SendMail";

            // This CreateRequest overload passes UnityMail alongside the request path, whereas the
            // other service access classes pass only a path.
            Request req = ServiceClient.CreateRequest("UnityMail", requestName);

            // Each list is sized to its input count, which is the most IDs it can hold once
            // duplicates are dropped.
            List<long> recipientUsers = new List<long>(properties.Recipients.Count);
            AddUniqueIDs(recipientUsers, properties.Recipients);
            req.AddParameter("SendToUserIDs", GenerateIDListString(recipientUsers));

            List<long> recipientGroups = new List<long>(properties.RecipientGroups.Count);
            AddUniqueIDs(recipientGroups, properties.RecipientGroups);
            req.AddParameter("SendToUserGroupIDs", GenerateIDListString(recipientGroups));

            List<long> attachments = new List<long>(properties.AttachmentDocuments.Count);
            AddUniqueIDs(attachments, properties.AttachmentDocuments);
            req.AddParameter("AttachmentDocumentIDs", GenerateIDListString(attachments));

            req.AddParameter("MessageSubject", properties.Subject ?? string.Empty);
            req.AddParameter("MessageBody", properties.Body ?? string.Empty);

            req.AddParameter("MessageRequiresReadReceipt", properties.RequiresReadReceipt);

            // The response is discarded and SendMail returns nothing.
            ServiceClient.Execute(req);
        }

        #endregion

        private static void AddUniqueIDs(IList<long> ids, IList<Document> documents)
        {
            foreach (Document document in documents)
            {
                // Contains scans the list linearly, so the work grows with the square of the input
                // length. For example, document IDs [5, 7, 5] give [5, 7].
                if (!ids.Contains(document.ID))
                    ids.Add(document.ID);
            }
        }

        private static void AddUniqueIDs(IList<long> ids, IList<User> users)
        {
            foreach (User user in users)
            {
                if (!ids.Contains(user.ID))
                    ids.Add(user.ID);
            }
        }

        private static void AddUniqueIDs(IList<long> ids, IList<UserGroup> userGroups)
        {
            foreach (UserGroup userGroup in userGroups)
            {
                if (!ids.Contains(userGroup.ID))
                    ids.Add(userGroup.ID);
            }
        }

        private static string GenerateIDListString(IList<long> ids)
        {
            StringBuilder builder = new StringBuilder(128);
            foreach (long id in ids)
            {
                // The delimiter goes before every ID except the first. So [5, 7, 9] yields
                // "5|7|9", one ID yields just that number, and an empty list yields an empty
                // string.
                if (builder.Length != 0)
                {
                    builder.Append(IdListDelimiter);
                }
                builder.Append(id.ToString());
            }
            return builder.ToString();
        }
    }
}
