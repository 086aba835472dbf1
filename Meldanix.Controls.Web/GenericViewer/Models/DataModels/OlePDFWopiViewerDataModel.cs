/*
 * Shared data model with one property per service response, covering collaboration, privileges,
 * envelope, licensing, notes, access permissions and workflow. OleViewerDataModel and
 * BrowserPdfViewerDataModel bind their own file stream service and then call this BindServices to
 * add these eight.
 */
using Meldanix.Applications.Web.Controls.GenericViewer.Models;

namespace Meldanix.Controls.Web.GenericViewer.Models.DataModels
{
    public class OlePDFWopiViewerDataModel : DefaultViewerDataModel
    {
        public CollaborationModel Collaboration { get; set; }
        public DocumentPrivilegesModel DocumentPrivileges { get; set; }
        public EnvelopeModel Envelope { get; set; }
        public LicensingModel License { get; set; }
        public NotesModel Note { get; set; }
        public UserAccessPermissionsModel UserAccessPermissions { get; set; }
        public UserAccessPermissionsWithOverridesModel UserAccessPermissionsWithOverrides { get; set; }
        public WorkflowModel Workflow { get; set; }

        /// <summary>
        /// Each binding pairs a new service instance with a setter for its property, so a property
        /// stays null until its matching response is assigned.
        /// </summary>
        protected override void BindServices()
        {
            BindService<CollaborationModel>(new Services.CollaborationModelService(), (o) => Collaboration = o);
            BindService<DocumentPrivilegesModel>(new Services.DocumentPrivilegesModelService(), (o) => DocumentPrivileges = o);
            BindService<EnvelopeModel>(new Services.EnvelopeModelService(), (o) => Envelope = o);
            BindService<LicensingModel>(new Services.LicensingModelService(), (o) => License = o);
            BindService<NotesModel>(new Services.NotesModelService(), (o) => Note = o);
            BindService<UserAccessPermissionsModel>(new Services.UserAccessPermissionsModelService(), (o) => UserAccessPermissions = o);
            BindService<UserAccessPermissionsWithOverridesModel>(new Services.UserAccessPermissionsWithOverridesModelService(), (o) => UserAccessPermissionsWithOverrides = o);
            BindService<WorkflowModel>(new Services.WorkflowModelService(), (o) => Workflow = o);
        }
    }
}
