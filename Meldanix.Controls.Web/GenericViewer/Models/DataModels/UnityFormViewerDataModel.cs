/*
 * Holds the Unity form viewer's data: BindServices pairs eight shared services with the properties
 * their responses fill, and the matching response is assigned to each property once provider
 * results are matched back to their service instances. Services that validate their own response
 * type add errors to Errors.
 */
using Meldanix.Applications.Web.Controls.GenericViewer.Models;
using System.Web;

namespace Meldanix.Controls.Web.GenericViewer.Models.DataModels
{
    /// <summary>
    /// Unity form viewer model. It binds the same services as the OLE/PDF base but skips document
    /// locking.
    /// </summary>
    public class UnityFormViewerDataModel : DefaultViewerDataModel
    {
        /// <summary>
        /// Each of these properties stays null until a result for its service arrives, and stays
        /// null if none does.
        /// </summary>
        public CollaborationModel Collaboration { get; set; }
        public DocumentPrivilegesModel DocumentPrivileges { get; set; }
        public EnvelopeModel Envelope { get; set; }
        public LicensingModel License { get; set; }
        public NotesModel Note { get; set; }
        public UserAccessPermissionsModel UserAccessPermissions { get; set; }
        public UserAccessPermissionsWithOverridesModel UserAccessPermissionsWithOverrides { get; set; }
        public WorkflowModel Workflow { get; set; }

        /// <summary>
        /// Binding order does not matter, because contracts live in a HashSet whose enumeration
        /// order is not guaranteed.
        /// </summary>
        protected override void BindServices()
        {
            // A fresh service instance per call keeps each property tied to its own contract,
            // since results are matched by reference.
            BindService<CollaborationModel>(new Services.CollaborationModelService(), (o) => Collaboration = o);
            BindService<DocumentPrivilegesModel>(new Services.DocumentPrivilegesModelService(), (o) => DocumentPrivileges = o);
            BindService<EnvelopeModel>(new Services.EnvelopeModelService(), (o) => Envelope = o);
            BindService<LicensingModel>(new Services.LicensingModelService(), (o) => License = o);
            BindService<NotesModel>(new Services.NotesModelService(), (o) => Note = o);
            BindService<UserAccessPermissionsModel>(new Services.UserAccessPermissionsModelService(), (o) => UserAccessPermissions = o);
            BindService<UserAccessPermissionsWithOverridesModel>(new Services.UserAccessPermissionsWithOverridesModelService(), (o) => UserAccessPermissionsWithOverrides = o);
            BindService<WorkflowModel>(new Services.WorkflowModelService(), (o) => Workflow = o);
        }
        /// <summary>
        /// This empty override turns off document locking for Unity forms.
        /// </summary>
        protected override void BindDocumentLocking()
        {
            // unity has document locking disable
        }
    }
}
