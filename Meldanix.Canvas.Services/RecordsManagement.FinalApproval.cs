/*
 * Approves folders for final disposition, either a single FolderID or an ApprovalList of IDs. Both
 * entry points require the Provide_Final_Approval privilege and throw without it. Both build a
 * FolderQuery of single-ID ranges inside an optional security-override scope and pass it to
 * approveFolders. approveFolders runs the query, tries each folder in turn, and groups failing
 * folder names into three localized sections of one ErrorMessage: refused approvals, folders
 * locked by another user, and any other exception.
 */
using Meldanix.Core;
using Meldanix.Services;
using Meldanix.Types;
using System;

namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// For approving managed status of folders
    /// </summary>
    public partial class RecordsManagement : ServiceClassBase
    {
        /// <summary>
        /// Approves a folder for final destruction
        /// </summary>
        [ServiceMethod("FinalApproval")]
        [ServiceParameter("FolderID", true)]
        [ServiceParameter("MngdStatus", false, ServiceParameterDirection.Output)]
        [ServiceParameter("ErrorMessage", false, ServiceParameterDirection.Output)]
        private void FinalApproval()
        {
            // Checked before any parameter is read, and reported by throwing rather than through
            // ErrorMessage.
            if (!User.AccessPermissions(Session, ClientPrivilege.Provide_Final_Approval))
            {
                throw new InvalidOperationException("User lacks privilege to approve for final disposition.");
            }

            long folderId = GetRequestProperty("FolderID", 0L);
            // A missing or non-positive FolderID (default 0) does nothing and returns no output
            // parameters.
            if (folderId > 0)
            {
                // When OverrideSecurityForRMAdmin is true, the disposable scope from
                // OverrideFolderQuerySecurityChecks stays open while the query runs and approvals
                // happen. Otherwise the using variable is null, which C# allows and which disposes
                // nothing.
                using (var securityOverride = (Common.FolderingHelper.OverrideSecurityForRMAdmin(Session)) ?
                    Session.Security.OverrideFolderQuerySecurityChecks() : null)
                {
                    var query = new FolderQuery(Session);
                    // A range with equal bounds selects one ID, for example 42 to 42.
                    query.AddIDRange(folderId, folderId);
                    approveFolders(query);

                    // Read again after approval, so MngdStatus reports the status that results,
                    // sent as the enum's Int64 value.
                    Folder fld = Common.FolderingHelper.GetFolder(Session, folderId, false, Common.FolderingHelper.OverrideSecurityForRMAdmin(Session));
                    if (fld != null)
                    {
                        SoaResponse.AddParameter("MngdStatus", Convert.ToInt64(fld.FolderManagedStatus));
                    }
                }
            }
        }


        /// <summary>
        /// Approves a folders for final destruction
        /// </summary>
        [ServiceMethod("FinalApprovalList")]
        [ServiceParameter("ApprovalList", true)]
        [ServiceParameter("ErrorMessage", false, ServiceParameterDirection.Output)]
        private void FinalApprovalList()
        {
            if (!User.AccessPermissions(Session, ClientPrivilege.Provide_Final_Approval))
            {
                throw new InvalidOperationException("User lacks privilege to approve for final disposition.");
            }

            ElementList idList = GetRequestElementList("ApprovalList");
            if (idList.Count > 0)
            {
                using (var securityOverride = (Common.FolderingHelper.OverrideSecurityForRMAdmin(Session)) ?
                    Session.Security.OverrideFolderQuerySecurityChecks() : null)
                {
                    var query = new FolderQuery(Session);
                    bool hasIds = false;
                    // IDs of zero or less are skipped, and hasIds keeps a query without any ID
                    // range from being executed.
                    foreach (Element element in idList)
                    {
                        long folderId = GetPropertyFromElement<long>(element, "ID");
                        if (folderId > 0)
                        {
                            query.AddIDRange(folderId, folderId);
                            hasIds = true;
                        }
                    }

                    // If every ID was invalid, nothing runs and no ErrorMessage is returned.
                    if (hasIds)
                        approveFolders(query);
                }
            }
        }


        /// <summary>
        /// Approves the folders returned from a query for final destruction
        /// </summary>
        private void approveFolders(FolderQuery fldQuery)
        {
            var module = new Core.Records.Module(Session);

            // Each builder collects one folder name per line for its failure category; 32 is only
            // the initial capacity.
            System.Text.StringBuilder cantOnHold = new System.Text.StringBuilder(32);
            System.Text.StringBuilder cantLocked = new System.Text.StringBuilder(32);
            System.Text.StringBuilder cantOther = new System.Text.StringBuilder(32);
            using (FolderResults fldResults = fldQuery.Execute())
            {
                while (fldResults.MoveNext())
                {
                    try
                    {
                        // A false return is reported under the on-hold heading, separately from
                        // exceptions.
                        if (!module.ApproveFolderForDestruction(fldResults.Current))
                        {
                            cantOnHold.AppendLine(fldResults.Current.NameLocalized);
                        }
                    }
                    catch (LockedByAnotherUserException)
                    {
                        // This handler must come before the general Exception handler, because C#
                        // rejects a more specific catch that follows a general one.
                        cantLocked.AppendLine(fldResults.Current.NameLocalized);
                    }
                    catch (Exception)
                    {
                        // Any other exception is swallowed, so one failing folder doesn't stop
                        // approval of the rest of the results.
                        cantOther.AppendLine(fldResults.Current.NameLocalized);
                    }
                }
            }

            // Sections appear in the order on-hold, locked, other. Each one is a localized
            // heading, the names, and a blank line, and empty categories are left out.
            System.Text.StringBuilder message = new System.Text.StringBuilder();
            if (cantOnHold.Length > 0)
            {
                message.AppendLine(Localization.Strings.GetString("STR_RC_CANTAPPROVE_ONHOLD"));
                message.AppendLine(cantOnHold.ToString());
                message.AppendLine();
            }
            if (cantLocked.Length > 0)
            {
                message.AppendLine(Localization.Strings.GetString("STR_RC_CANTAPPROVE_LOCKED"));
                message.AppendLine(cantLocked.ToString());
                message.AppendLine();
            }
            if (cantOther.Length > 0)
            {
                message.AppendLine(Localization.Strings.GetString("STR_RC_CANTAPPROVE_MISC"));
                message.AppendLine(cantOther.ToString());
                message.AppendLine();
            }
            // ErrorMessage is set only when at least one folder failed.
            if (message.Length > 0)
            {
                SoaResponse.AddParameter("ErrorMessage", message.ToString());
            }
        }

    }
}
