/*
 * Turns thread elements from CollaborationServiceAccess responses into DiscussionThread objects,
 * for both the first query page and later pages. CreateItemList supplies the DiscussionThreadList
 * for the base FullDeserializer, and Deserialize maps one element's fields onto a new thread.
 */
using Meldanix.Unity.Collaboration;
using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices.Formatters;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Unity.Collaboration.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Family: Collaboration
    /// Type: Deserializer
    /// Maps Element from <see cref="CollaborationServiceAccess"/> client responses
    /// to <see cref="DiscussionThread"/> instances.
    /// </summary>
    internal class DiscussionThreadDeserializer : FullDeserializer<DiscussionThread, DiscussionThreadList>
    {
        #region Constructors

        public DiscussionThreadDeserializer(Application application)
            : base(application)
        {
        }

        #endregion

        public override DiscussionThreadList CreateItemList()
        {
            return new DiscussionThreadList();
        }

        /// <summary>
        /// Privileges are not read here, so a new thread has none cached. CanI later fetches them
        /// from the service when "Secure" was true, and assumes View when it was false.
        /// </summary>
        public override DiscussionThread Deserialize(Element element)
        {
            var thread = new DiscussionThread(Application)
            {
                ID = element.GetID("ID"),
                CreatedByUserID = element.GetID("UserID"),
                DateCreated = element.GetDateTime("CreatedOn"),
                IsSecurityEnabled = element.GetBool("Secure"),
                Message = element.GetString("Message"),
                Subject = element.GetString("Subject")
            };

            return thread;
        }
    }
}
