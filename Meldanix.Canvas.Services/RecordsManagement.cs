/*
 * Registers RecordsManagement as a CanvasProvider service under Core\RecordsManagement, requiring
 * the RecordsManagement license, and handles viewing and removing holds. GetCurrentHolds requires
 * Manage_Holds and returns the folder's holds together with the current user's ID and whether that
 * user has View_Restricted_RM_Object. Hold usernames are resolved from cached user info, using the
 * Session passed to the serializer as its state. RemoveHold removes one hold identified by reason
 * and user and returns the folder's managed status afterward.
 */
using Meldanix.Core;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Types.Serialization;
using System;

namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// For manipulating records management holds
    /// </summary>
    [ServiceClass(typeof(CanvasProvider), "Core\\RecordsManagement")]
    [RequiredLicense(ServerProductCode.RecordsManagement)]
    public partial class RecordsManagement : ServiceClassBase
    {
        /// <summary>
        /// Username is computed for each hold from the state argument. It stays empty when the
        /// state isn't a Session or the hold's UserID isn't in that data source's cached user info.
        /// </summary>
        [ServiceParameterSerializer("GetCurrentHolds", "Holds")]
        static private ElementSerializer<Hold> _holdSerializer = ElementSerializerFactory.BuildSerializer<Hold>()
            .AddProperty("HoldReason.ID").RenameTo("ReasonID")
            .AddProperty("UserID").RenameTo("HoldUserID")
            .AddProperty("HoldTime")
            .AddValue("Username", (h, state) => 
            { 
                string username = string.Empty;
                // The state is the Session passed as the second argument to CreateElementList in
                // GetCurrentHolds.
                if (state is Session session )
                {
                    var userInfo = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(h.UserID);
                    if(userInfo != null)
                    {
                        username = userInfo.DisplayName;
                    }
                }

                return username;
            })
            .AddProperty("ReasonName")
            .AddProperty("Description")
            .CreateSerializer();

        /// <summary>
        /// Gets a list of records management holds on a folder
        /// </summary>
        [ServiceMethod("GetCurrentHolds")]
        [ServiceParameter("FolderID", true)]
        [ServiceParameter("CurrentUserID", true, ServiceParameterDirection.Output)]
        [ServiceParameter("IsRecordsAdmin", true, ServiceParameterDirection.Output)]
        [ServiceParameter("Holds", true, ServiceParameterDirection.Output)]
        private void GetCurrentHolds()
        {
            // Checked before the folder is loaded, and reported by throwing.
            if (!User.AccessPermissions(Session, ClientPrivilege.Manage_Holds))
            {
                throw new InvalidOperationException("User lacks privilege to get current holds.");
            }

            Folder fld = Common.FolderingHelper.GetFolder(Session, GetRequestProperty("FolderID", 0L), false, Common.FolderingHelper.OverrideSecurityForRMAdmin(Session));

            SoaResponse.AddParameter("CurrentUserID", Session.User.ID);
            SoaResponse.AddParameter("IsRecordsAdmin", User.AccessPermissions(Session, ClientPrivilege.View_Restricted_RM_Object));
            // Passing Session here gives the Username value its state for looking up display
            // names.
            SoaResponse.AddParameter("Holds", _holdSerializer.CreateElementList(fld.GetHolds(), Session));
        }


        /// <summary>
        /// Removes a hold on a folder
        /// </summary>
        [ServiceMethod("RemoveHold")]
        [ServiceParameter("FolderID", true)]
        [ServiceParameter("ReasonID", true)]
        [ServiceParameter("HoldUserID", true)]
        [ServiceParameter("MngdStatus", true, ServiceParameterDirection.Output)]
        private void RemoveHold()
        {
            Folder fld = Common.FolderingHelper.GetFolder(Session, GetRequestProperty("FolderID", 0L), false, Common.FolderingHelper.OverrideSecurityForRMAdmin(Session));
            long reasonID = GetRequestProperty("ReasonID", 0L);
            // HoldUserID defaults to -1 when absent and is passed to RemoveHold unchanged.
            long userID = GetRequestProperty("HoldUserID", -1L);
            fld.RemoveHold(reasonID, userID);

            // Read after the removal, so it reflects any status change that removing the hold
            // caused.
            SoaResponse.AddParameter("MngdStatus", Convert.ToInt64(fld.FolderManagedStatus));
        }
        
    }
}
