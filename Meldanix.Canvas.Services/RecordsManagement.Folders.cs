/*
 * Searches for and deletes records-managed folders. GetRMFolderTypes lists the folder types, and
 * GetRMFolders builds a FolderQuery from optional folder types, keywords and status. GetRMFolders
 * also requests six display attributes that _folderSerializer later reads, and counts matches
 * before fetching them. A count above DocumentQueryClass.DocumentQueryCancelThreshold or of zero
 * returns a Prompt and an empty Folders list instead of results. DeleteRMFoldersList builds an ID
 * query and passes it to deleteRMFolders, which groups per-folder failures into a localized
 * ErrorMessage the same way approveFolders does.
 */
using Meldanix.Core;
using Meldanix.Localization;
using Meldanix.Services;
using Meldanix.Types.Serialization;
using System;
using System.Linq;
using System.Text;

namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// For searching for records mangement folders
    /// </summary>
    public partial class RecordsManagement : ServiceClassBase
    {
        /// <summary>
        /// Serializes each folder type as ID, localized Name and IconID.
        /// </summary>
        [ServiceParameterSerializer("GetRMFolderTypes", "FTs")]
        static private ElementSerializer<FolderType> _folderTypeSerializer = ElementSerializerFactory.BuildSerializer<FolderType>()
            .AddProperty("ID")
            .AddValue("Name", ft => ft.NameLocalized)
            .AddProperty("IconID")
            .CreateSerializer();

        /// <summary>
        /// Gets a list of records management-enabled folder types
        /// </summary>
        [ServiceMethod("GetRMFolderTypes")]
        [ServiceParameter("FTs", true, ServiceParameterDirection.Output)]
        private void GetRMFolderTypes()
        {
            // Loaded by data source name when OverrideSecurityForRMAdmin is true, and through the
            // Session otherwise.
            FolderTypeList fts = (Common.FolderingHelper.OverrideSecurityForRMAdmin(Session)) ?
                FolderType.GetRecordsManagementFolderTypes(Session.DataSourceName) : FolderType.GetRecordsManagementFolderTypes(Session);
            SoaResponse.AddParameter("FTs", _folderTypeSerializer.CreateElementList(fts));
        }


        /// <summary>
        /// The six date and status values are read with First from the folder's DisplayItems by
        /// token. First throws when no item matches, so every query serialized here must request
        /// these six display attributes, as GetRMFolders does.
        /// </summary>
        [ServiceParameterSerializer("GetRMFolders", "Folders")]
        static private ElementSerializer<Folder> _folderSerializer = ElementSerializerFactory.BuildSerializer<Folder>()
            .AddProperty("ID")
            .AddValue("Name", f => f.NameLocalized)
            .AddProperty("FolderType.SmallIconID").RenameTo("IconID")
            .AddProperty("FolderType.NameLocalized").RenameTo("FTName")            
            .AddValue("MngdStatus", f => f.DisplayItems.First(i => i.TokenValue == DisplayItemAttribute.ManagedStatus).Value)
            .AddValue("TDate", f => f.DisplayItems.First(i => i.TokenValue == DisplayItemAttribute.TransferDate).Value)
            .AddValue("EDate", f => f.DisplayItems.First(i => i.TokenValue == DisplayItemAttribute.EligibleForDestructionDate).Value)
            .AddValue("PrevEv", f => f.DisplayItems.First(i => i.TokenValue == DisplayItemAttribute.PreviousEvent).Value)
            .AddValue("PrevStatus", f => f.DisplayItems.First(i => i.TokenValue == DisplayItemAttribute.PreviousStatus).Value)
            .AddValue("RetPlan", f => f.DisplayItems.First(i => i.TokenValue == DisplayItemAttribute.NextRetentionPlan).Value)
            .CreateSerializer();

        /// <summary>
        /// Gets a list of records management folders
        /// </summary>
        [ServiceMethod("GetRMFolders")]
        [ServiceParameter("FTs", false)]
        [ServiceParameter("KeywordList", false)]
        [ServiceParameter("Status", false)]
        [ServiceParameter("Folders", true, ServiceParameterDirection.Output)]
        [ServiceParameter("Prompt", false, ServiceParameterDirection.Output)]
        private void GetRMFolders()
        {
            // The override scope, when present, covers the count, the execution and serialization
            // of the results.
            using (var securityOverride = (Common.FolderingHelper.OverrideSecurityForRMAdmin(Session)) ?
                    Session.Security.OverrideFolderQuerySecurityChecks() : null)
            {
            var query = new FolderQuery(Session);

            // FTs is optional, so its presence is checked directly on the request parameters
            // before it is read.
            if (SoaRequest.Parameters.Values.ContainsKey("FTs"))
            {
                Meldanix.Types.ElementList folderTypeList = GetRequestElementList("FTs");
                if (folderTypeList.Count > 0)
                {
                    foreach (Meldanix.Types.Element folderType in folderTypeList)
                    {
                        query.AddFolderType(GetPropertyFromElement<long>(folderType, "ID"));
                    }
                    // Keywords are applied only inside the folder-types branch, so a KeywordList
                    // sent without any FTs is ignored.
                    if (SoaRequest.Parameters.Values.ContainsKey("KeywordList"))
                    {
                        // Keywords
                        foreach (Meldanix.Types.Element searchKeyword in SoaRequest.Parameters.AccessList("KeywordList") as Meldanix.Types.ElementList)
                        {
                            // An element with a keywords property is added as a keyword record;
                            // any other element is added as a single keyword. Both narrow the same
                            // query.
                            if (searchKeyword.ContainsProperty("keywords"))
                            {
                                FolderServiceKeywordHelper.addKeywordRecordToQuery(Session, searchKeyword, query);
                            }
                            else
                            {
                                FolderServiceKeywordHelper.addKeywordToQuery(Session, searchKeyword, query);
                            }
                        }
                    }
                }
            }

            if (SoaRequest.Parameters.Values.ContainsKey("Status"))
            {
                // The Status value goes through Convert.ToInt64 before the cast to the
                // managed-status enum.
                Meldanix.Foldering.FolderManagedStatus status = (Meldanix.Foldering.FolderManagedStatus)Convert.ToInt64(SoaRequest["Status"]);
                query.AddManagedStatus(status);
            }
            // These six attributes must match the tokens _folderSerializer reads with First.
            query.AddDisplayAttribute(DisplayItemAttribute.ManagedStatus);
            query.AddDisplayAttribute(DisplayItemAttribute.TransferDate);
            query.AddDisplayAttribute(DisplayItemAttribute.EligibleForDestructionDate);
            query.AddDisplayAttribute(DisplayItemAttribute.PreviousEvent);
            query.AddDisplayAttribute(DisplayItemAttribute.PreviousStatus);
            query.AddDisplayAttribute(DisplayItemAttribute.NextRetentionPlan);
            // Counting first means an oversized or empty search returns a prompt without running
            // the full query.
            long fldCount = query.ExecuteCount();

            // Only counts strictly above the threshold are cancelled; a count equal to it is still
            // returned.
            if (fldCount > DocumentQueryClass.DocumentQueryCancelThreshold)
            {
                Prompt prompt = new Prompt();
                prompt.Buttons = "Ok";
                prompt.Image = "Stop";
                prompt.Text = Strings.GetString("STR_RC_UNRESTRICTED_SEARCH_CANCELLED");
                SoaResponse.AddParameter("Prompt", prompt);
                SoaResponse.AddParameter("Folders", new Meldanix.Types.ElementList());
                return;
            }
            else if (fldCount == 0)
            {
                // With no matches, an informational prompt goes back with an empty Folders list,
                // so Folders is present in every branch.
                Prompt prompt = new Prompt();
                prompt.Buttons = "Ok";
                prompt.Image = "Information";
                prompt.Text = Strings.GetString("STR_RC_NO_FOLDERS_FOUND");
                SoaResponse.AddParameter("Prompt", prompt);
                SoaResponse.AddParameter("Folders", new Meldanix.Types.ElementList());
                return;
            }

            try
            {
                using (FolderResults fldResults = query.Execute())
                {
                    // The serializer consumes the results inside the using block, before
                    // FolderResults is disposed.
                    SoaResponse.AddParameter("Folders", _folderSerializer.CreateElementList(fldResults));
                }
            }
            catch (FolderQueryException)
            {
                    // A FolderQueryException during execution yields an empty Folders list with no
                    // Prompt.
                    SoaResponse.AddParameter("Folders", new Meldanix.Types.ElementList());
            }            
            }
        }

        /// <summary>
        /// Deletes a list of managed folders
        /// </summary>
        [ServiceMethod("DeleteRMFoldersList")]
        [ServiceParameter("DelList", true)]
        [ServiceParameter("ErrorMessage", false, ServiceParameterDirection.Output)]
        private void DeleteRMFoldersList()
        {
            Meldanix.Types.ElementList idList = GetRequestElementList("DelList");
            if (idList.Count > 0)
            {
                using (var securityOverride = (Common.FolderingHelper.OverrideSecurityForRMAdmin(Session)) ?
                    Session.Security.OverrideFolderQuerySecurityChecks() : null)
                {
                    var query = new FolderQuery(Session);
                    bool hasIds = false;
                    // IDs of zero or less are skipped; hasIds keeps an empty ID query from
                    // running.
                    foreach (Meldanix.Types.Element element in idList)
                    {
                        long folderId = GetPropertyFromElement<long>(element, "ID");
                        if (folderId > 0)
                        {
                            query.AddIDRange(folderId, folderId);
                            hasIds = true;
                        }
                    }

                    if (hasIds)
                        deleteRMFolders(query);
                }
            }
        }


        /// <summary>
        /// Deletes the records returned from the query
        /// </summary>
        private void deleteRMFolders(FolderQuery fldQuery)
        {
            // A single Module instance handles the deletion of every folder in the results.
            var module = new Core.Records.Module(Session);

            System.Text.StringBuilder cantLocked = new System.Text.StringBuilder(32);
            System.Text.StringBuilder cantOther = new System.Text.StringBuilder(32);
            using (FolderResults fldResults = fldQuery.Execute())
            {
                while (fldResults.MoveNext())
                {
                    try
                    {
                        // Only exceptions count as failures here; DeleteManagedFolder's result, if
                        // any, isn't checked.
                        module.DeleteManagedFolder(fldResults.Current);
                    }
                    catch (LockedByAnotherUserException)
                    {
                        // This handler comes before the general one, so locked folders get their
                        // own section.
                        cantLocked.AppendLine(fldResults.Current.NameLocalized);
                    }
                    catch (Exception)
                    {
                        cantOther.AppendLine(fldResults.Current.NameLocalized);
                    }
                }
            }

            // Sections appear in the order locked, then other, each as a heading, the names and a
            // blank line; ErrorMessage is sent only if one is non-empty.
            StringBuilder message = new StringBuilder();
            if (cantLocked.Length > 0)
            {
                message.AppendLine(Strings.GetString("STR_RC_CANTDELETERM_LOCKED"));
                message.AppendLine(cantLocked.ToString());
                message.AppendLine();
            }
            if (cantOther.Length > 0)
            {
                message.AppendLine(Strings.GetString("STR_RC_CANTDELETERM_MISC"));
                message.AppendLine(cantOther.ToString());
                message.AppendLine();
            }
            if (message.Length > 0)
            {
                SoaResponse.AddParameter("ErrorMessage", message.ToString());
            }
        }
    }
}
