/*
 * Loads a Content Composer profile by its positive ID through a data-access object built on the
 * caller's session, after guard checks reject a null session or a non-positive ID.
 */
using Meldanix.Common;

namespace Meldanix.ContentComposer.Core.Providers {
    public class ContentComposerProfileProvider : IContentComposerProfileProvider{
        public IContentComposerProfile FromID(Meldanix.ISession session, long id){
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(id, nameof(id));

            var dataAccess = new ContentComposerDataAccess(session);

            return dataAccess.GetContentComposerProfile(id);
        }
    }
}
