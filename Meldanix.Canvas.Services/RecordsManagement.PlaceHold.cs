/*
 * Lists hold reasons and places holds on folders. GetCreatableHoldReasons returns the reasons
 * available to the user on one folder. GetCommonHoldReasons returns reasons only when all
 * resolvable folders share one hold reason set, using the same comparison as GetEvents. PlaceHold
 * applies one reason and text to each folder and always returns the managed status of every
 * resolved folder. It also returns, when non-empty, the names of folders where the user had
 * already placed that reason and of folders that failed. The serializers here are shared, and
 * _folderNameSerializer also reports failures in PostEventForList.
 */
using Meldanix.Core;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Types.Serialization;
using System;
using System.Linq;

namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// For manipulating records management holds
    /// </summary>    
    public partial class RecordsManagement : ServiceClassBase
    {
        /// <summary>
        /// Each reason becomes ID, Name (from NameLocalized) and Description.
        /// </summary>
        [ServiceParameterSerializer("GetCreatableHoldReasons", "Reasons")]
        [ServiceParameterSerializer("GetCommonHoldReasons", "Reasons")]
        static private ElementSerializer<HoldReason> _holdReasonSerializer = ElementSerializerFactory.BuildSerializer<HoldReason>()
            .AddProperty("ID")
            .AddProperty("NameLocalized").RenameTo("Name")
            .AddProperty("Description")
            .CreateSerializer();

        /// <summary>
        /// Pairs each folder ID with its managed status as a long, read when the list is
        /// serialized.
        /// </summary>
        [ServiceParameterSerializer("PlaceHold", "MngdStatusList")]
        static private ElementSerializer<Folder> _managedStatusSerializer = ElementSerializerFactory.BuildSerializer<Folder>()
            .AddProperty("ID")
            .AddValue("MngdStatus", f => (long)f.FolderManagedStatus)
            .CreateSerializer();

        /// <summary>
        /// Emits only the localized folder name, which is all the client needs to list affected
        /// folders.
        /// </summary>
        [ServiceParameterSerializer("PlaceHold", "ExstngList")]
        [ServiceParameterSerializer("PlaceHold", "ErrList")]
        static private ElementSerializer<Folder> _folderNameSerializer = ElementSerializerFactory.BuildSerializer<Folder>()
            .AddValue("Name", f => f.NameLocalized)
            .CreateSerializer();

        /// <summary>
        /// Gets a list of hold reasons on a folder
        /// </summary>
        [ServiceMethod("GetCreatableHoldReasons")]
        [ServiceParameter("FolderID", true)]
        [ServiceParameter("Reasons", true, ServiceParameterDirection.Output)]
        private void GetCreatableHoldReasons()
        {
            Folder fld = Common.FolderingHelper.GetFolder(Session, GetRequestProperty("FolderID", 0L), false, Common.FolderingHelper.OverrideSecurityForRMAdmin(Session));
            // The reasons come from the folder itself for the session's user.
            SoaResponse.AddParameter("Reasons", _holdReasonSerializer.CreateElementList(fld.GetAvailableHoldReasonsForUser(Session)));
        }


        /// <summary>
        /// Gets a list of hold reasons on a folder
        /// </summary>
        [ServiceMethod("GetCommonHoldReasons")]
        [ServiceParameter("FolderList", true)]
        [ServiceParameter("Reasons", true, ServiceParameterDirection.Output)]
        private void GetCommonHoldReasons()
        {
            ElementList fldList = GetRequestElementList("FolderList");
            bool oRMAdmin = Common.FolderingHelper.OverrideSecurityForRMAdmin(Session);
            // Starts empty, so Reasons is always returned, and stays empty unless every compared
            // set matches.
            HoldReasonList results = new HoldReasonList();

            if (fldList.Count > 0)
            {
                Folder fld1 = Common.FolderingHelper.GetFolder(Session, GetPropertyFromElement<long>(fldList[0] as Element, "ID"), false, oRMAdmin);
                if (fld1 != null)
                {
                    HoldReasonSet firstSet = fld1.FolderType.GetHoldReasonSet(fld1);
                    if (firstSet != null)
                    {
                        bool isIdentical = true;
                        // Folders that don't resolve are skipped. A missing set or a different set
                        // ID stops the loop: sets 3, 3, 3 return reasons, while 3 then a folder
                        // with no set returns none.
                        foreach (Element element in fldList.Skip(1))
                        {
                            Folder fld2 = Common.FolderingHelper.GetFolder(Session, GetPropertyFromElement<long>(element, "ID"), false, oRMAdmin);
                            if (fld2 != null)
                            {
                                var holdReasonSet = fld2.FolderType.GetHoldReasonSet(fld2);
                                if (holdReasonSet == null || (holdReasonSet.ID != firstSet.ID))
                                {
                                    isIdentical = false;
                                    break;
                                }
                            }
                        }
                        if (isIdentical)
                        {
                            // The reasons are requested from the first folder's type for that
                            // folder, not from firstSet directly.
                            results = fld1.FolderType.GetHoldReasons(Session, fld1);
                        }
                    }
                }
            }

            SoaResponse.AddParameter("Reasons", _holdReasonSerializer.CreateElementList(results));
        }


        /// <summary>
        /// Places hold on a folder
        /// </summary>
        [ServiceMethod("PlaceHold")]
        [ServiceParameter("FolderList", true)]
        [ServiceParameter("HoldReasonID", true)]
        [ServiceParameter("Text", true)]
        [ServiceParameter("MngdStatusList", true, ServiceParameterDirection.Output)]
        [ServiceParameter("ExstngList", false, ServiceParameterDirection.Output)]
        [ServiceParameter("ErrList", false, ServiceParameterDirection.Output)]
        private void PlaceHold()
        {
            ElementList fldList = GetRequestElementList("FolderList");
            long reasonId = GetRequestProperty("HoldReasonID", 0L);
            // Text defaults to an empty string when absent.
            string text = GetRequestProperty("Text", string.Empty);

            // Keep track of folders already on hold and of failed folders
            ElementList existingList = new ElementList("ExstngList");
            ElementList errorList = new ElementList("ErrList");

            FolderList results = new FolderList();
            if (fldList.Count > 0)
            {
                foreach (Element element in fldList)
                {
                    // Unlike GetCommonHoldReasons, the override check runs again for each folder.
                    Folder fld = Common.FolderingHelper.GetFolder(Session, GetPropertyFromElement<long>(element, "ID"), false, Common.FolderingHelper.OverrideSecurityForRMAdmin(Session));
                    if (fld != null)
                    {
                        try
                        {
                            // Added before PlaceHold is attempted, so folders that throw still
                            // appear in MngdStatusList with whatever status they have.
                            results.Add(fld);
                            fld.PlaceHold(reasonId, text);
                        }
                        catch (HoldReasonAlreadyPlacedByUserException)
                        {
                            existingList.Add(_folderNameSerializer.CreateElement(fld));
                        }
                        catch
                        {
                            errorList.Add(_folderNameSerializer.CreateElement(fld));
                        }
                    }
                }
            }

            // MngdStatusList is serialized after all attempts, so each status reflects the holds
            // just placed.
            SoaResponse.AddParameter("MngdStatusList", _managedStatusSerializer.CreateElementList(results));
            if (existingList.Count() > 0)
            {
                SoaResponse.AddParameter("ExstngList", existingList);
            }
            if (errorList.Count() > 0)
            {
                SoaResponse.AddParameter("ErrList", errorList);
            }
        }
    }
}
