/*
 * Answers briefcase queries by forwarding each call to the briefcase data access on the context's
 * data context. That data access is looked up again on every call rather than cached. The queries
 * are whether a document has been modified and whether folios are locked out.
 */
using Meldanix.Common.Core.API;

namespace Meldanix.Disconnected.Core.Providers.Briefcase
{
    internal sealed class BriefcaseProvider : IBriefcaseProvider
    {
        private readonly ICommonCoreContext _context;

        public BriefcaseProvider(ICommonCoreContext context)
        {
            _context = context;
        }

        public bool HasDocumentBeenModified(IDocument document)
        {
            // This overload reads document.ID first, so a null document fails with a
            // NullReferenceException before the data access is reached.
            return _context.DataContext.BriefcaseProviderDataAccess.HasDocumentBeenModified(document.ID);
        }

        public bool HasDocumentBeenModified(long id)
        {
            return _context.DataContext.BriefcaseProviderDataAccess.HasDocumentBeenModified(id);
        }

        public bool IsFoliosLockedOut()
        {
            return _context.DataContext.BriefcaseProviderDataAccess.IsFoliosLockedOut();
        }
    }
}
