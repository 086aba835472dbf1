using System;
using Meldanix.Types;

namespace Meldanix.Core
{
    /// <summary>
    /// What this is here for is getting around circular dependencies between Meldanix.Core and Meldanix.Integration.Google. Putting this static class
    /// in Core allows us to incorporate these methods from Meldanix.Docs without forcing a dependency.
    /// 
    /// Ultimately this is not an elegant solution; the ideal is to move all Google Workpace code in to one
    /// assembly or another, but because the code is coupled to quite a few disparate places, it isn't feasible
    /// at the moment.
    /// </summary>
    public class GoogleUtility
    {
        /// <summary>
        /// Determines whether or not the document is checked out by the current session user.
        /// </summary>
        /// <param name="docID">The document identifier.</param>
        /// <param name="session">The session.</param>
        /// <param name="coItem">The CoItem, or null if none exists.</param>
        /// <returns>True if the session user checked out the document, false otherwise.</returns>
        public static bool IsCheckedOutByMe(long docID, Session session, out CheckOutItemPersistent coItem)
        {
            // coItem is set by TryGetCheckOutItem even when this method returns false, so callers
            // may still inspect it.
            var recordExists = CheckOutItemPersistent.TryGetCheckOutItem(session, docID, out coItem);
            bool foundIt = false;
            if (recordExists)
            {
                // Ownership alone is not enough; the path must also carry the GOOG; prefix, so a
                // local checkout by the same user returns false.
                foundIt = coItem.UserID == session.User.ID;
                // The prefix test ignores case, so "goog;" paths also match.
                if (StringUtils.IsNotNullOrEmpty(coItem.CheckOutPath) && coItem.CheckOutPath.StartsWith("GOOG;", StringComparison.OrdinalIgnoreCase) && foundIt)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the latest associated Google Document on which the current session user has checked out.  If no document is
        /// checked out by the user, the return value is <c>null</c>.
        /// </summary>
        /// <param name="docID">The document identifier.</param>
        /// <param name="session">The session.</param>
        /// <returns>A tuple containing the latest file identifier and mime type, or <c>null</c> if the document is not checked out.</returns>
        public static Tuple<string, string> GetCheckoutInformation(long docID, Session session)
        {
            if (IsCheckedOutByMe(docID, session, out CheckOutItemPersistent coInfo))
            {
                // Checkout path is read as GOOG;mimeType;fileId, e.g. "GOOG;text/plain;abc" gives
                // fileId "abc" and mime type "text/plain"; fewer than three parts throws
                // IndexOutOfRangeException.
                string[] path = coInfo.CheckOutPath.Split(';');
                string fileId = path[2];
                string mimeType = path[1];
                return new Tuple<string, string>(fileId, mimeType);
            }

            return null;
        }
    }
}
