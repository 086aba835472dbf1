/*
 * Viewer data model for media documents, with one property per service response. BindServices
 * pairs a fresh service instance with a setter for each property, so a property stays null until
 * that service's result is assigned.
 */
using Meldanix.Applications.Web.Controls.GenericViewer.Models;

namespace Meldanix.Controls.Web.GenericViewer.Models.DataModels
{
    internal class MediaViewerDataModel : DefaultViewerDataModel
    {
        public MediaFileModel MediaFileModel { get; set; }
        public CollaborationModel Collaboration { get; set; }
        public DocumentPrivilegesModel DocumentPrivileges { get; set; }
        public EnvelopeModel Envelope { get; set; }
        public LicensingModel License { get; set; }
        public NotesModel Note { get; set; }
        public UserAccessPermissionsModel UserAccessPermissions { get; set; }
        public UserAccessPermissionsWithOverridesModel UserAccessPermissionsWithOverrides { get; set; }
        public WorkflowModel Workflow { get; set; }

        /// <summary>
        /// Binds the same eight services as OlePDFWopiViewerDataModel plus the media file service;
        /// because this class derives from DefaultViewerDataModel instead, that list is repeated
        /// here rather than inherited.
        /// </summary>
        protected override void BindServices()
        {
            BindService<MediaFileModel>(new Services.MediaFileModelService(), (o) => MediaFileModel = o);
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
