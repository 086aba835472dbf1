/*
 * Answers whether the session's user holds a given knowledge transfer privilege. HasPermission
 * sends each privilege type to one private check. Each check builds a new Module from the session,
 * fetches its KnowledgeTransfer data and looks up the session user's ID. Reading group and
 * approval viewer access come from group membership counts, while the four admin privileges come
 * from flags on the user's admin entries. Nothing is cached, so every call repeats the lookup.
 */
using Meldanix.Core;
using Meldanix.Common.Core;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
    public static class PermissionHelper
    {
        /// <summary>
        /// Privilege values without a case here fall through to the final false, so a new enum
        /// member denies access until a case is added.
        /// </summary>
        public static bool HasPermission(Session session, DKTPrivilegeType privilege)
        {
            switch (privilege)
            {
                case DKTPrivilegeType.ReadingGroupMember:
                    return GetReadingGroupPrivilege(session);
                case DKTPrivilegeType.ApprovalViewer:
                    return GetApprovalViewerPrivilege(session);
                case DKTPrivilegeType.DocAdmin:
                    return GetDocAdminPrivilege(session);
                case DKTPrivilegeType.ComplianceAdmin:
                    return GetComplianceAdminPrivilege(session);
                case DKTPrivilegeType.MemberAdmin:
                    return GetMemberAdminPrivilege(session);
                case DKTPrivilegeType.ApprovalAdmin:
                    return GetApprovalAdminPrivilege(session);
            }
            return false;
        }

        /// <summary>
        /// True only when reading groups exist and the user belongs to at least one; the HasItems
        /// test short-circuits, so the per-user lookup is skipped when there are none.
        /// </summary>
        private static bool GetReadingGroupPrivilege(Session session)
        {
            Module kt_module = new Module(session);
            KnowledgeTransfer kt_data = kt_module.GetKnowledgeTransfer();

            bool b = false;
            if (EnumerableUtils.HasItems(kt_data.ReadingGroups) && kt_data.GetReadingGroupsForOBUser(session.User.ID).Count > 0)
            {
                b = true;
            }
            return b;
        }
        private static bool GetApprovalViewerPrivilege(Session session)
        {
            Module kt_module = new Module(session);
            KnowledgeTransfer kt_data = kt_module.GetKnowledgeTransfer();

            // Membership in any approval group grants viewer access, and an empty result gives
            // false.
            return (kt_data.GetApprovalGroupsForOBUser(session.User.ID).Count > 0);
        }
        private static bool GetDocAdminPrivilege(Session session)
        {
            Module kt_module = new Module(session);
            KnowledgeTransfer kt_data = kt_module.GetKnowledgeTransfer();
            // Find may return several admin entries for the user; the flag on any one of them is
            // enough, and an empty list leaves the result false.
            AdminUserList results = kt_data.AdminUsers.Find(session.User.ID);

            bool b = false;
            foreach (var c in results)
            {
                if (c.DocumentMgmtPrivilege)
                {
                    b = true;
                    break;
                }
            }
            return b;
        }
        /// <summary>
        /// Same scan as GetDocAdminPrivilege, testing the compliance flag instead.
        /// </summary>
        private static bool GetComplianceAdminPrivilege(Session session)
        {
            Module kt_module = new Module(session);
            KnowledgeTransfer kt_data = kt_module.GetKnowledgeTransfer();
            AdminUserList results = kt_data.AdminUsers.Find(session.User.ID);

            bool b = false;
            foreach (var c in results)
            {
                if (c.ComplianceMgmtPrivilege)
                {
                    b = true;
                    break;
                }
            }
            return b;
        }
        /// <summary>
        /// Same scan as GetDocAdminPrivilege, testing the member flag instead.
        /// </summary>
        private static bool GetMemberAdminPrivilege(Session session)
        {
            Module kt_module = new Module(session);
            KnowledgeTransfer kt_data = kt_module.GetKnowledgeTransfer();
            AdminUserList results = kt_data.AdminUsers.Find(session.User.ID);

            bool b = false;
            foreach (var c in results)
            {
                if (c.MemberMgmtPrivilege)
                {
                    b = true;
                    break;
                }
            }
            return b;
        }
        /// <summary>
        /// Same scan as GetDocAdminPrivilege, testing the approval flag instead.
        /// </summary>
        private static bool GetApprovalAdminPrivilege(Session session)
        {
            Module kt_module = new Module(session);
            KnowledgeTransfer kt_data = kt_module.GetKnowledgeTransfer();
            AdminUserList results = kt_data.AdminUsers.Find(session.User.ID);

            bool b = false;
            foreach (var c in results)
            {
                if (c.ApprovalMgmtPrivilege)
                {
                    b = true;
                    break;
                }
            }
            return b;
        }

    }
}
