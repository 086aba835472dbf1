/*
 * Extension checks that decide whether a keyword type is hidden or read-only in a container for a
 * session; a null container means neither hidden nor read-only.
 */
using System.Linq;
using Meldanix.Common.Core.Keywords;

namespace Meldanix.Core
{
    public static class KeywordPanelExtensions
    {
        public static bool IsHidden(this Meldanix.Keywords.IKeywordTypeContainer container, Session session, KeywordType kt)
        {
            if (container == null)
                return false;
            return container.IsKeywordTypeHiddenForSession(session, kt);
        }

        public static bool IsReadOnly(this Meldanix.Keywords.IKeywordTypeContainer container, Session session, KeywordType kt)
        {
            if (container == null)
                return false;

            // A security-masked keyword is read-only for any user without the masked-keyword
            // privilege, whatever the container lists.
            if (kt.IsSecurityMasked && !User.AccessPermissions(session, ClientPrivilege.SecurityMaskedKeywords))
                return true;

            // Otherwise it is read-only only when the container lists it and the user lacks the
            // keywords-unlocked privilege for the container's ID.
            return container.ReadOnlyKeywordTypes.Contains(kt) &&
                !User.GetDocumentTypePrivileges(session, Meldanix.DocumentPrivilege.KeywordsUnlocked, container.ID);
        }
    }
}
