using Meldanix.Applications.Web.Controls.GenericViewer.Models;

namespace Meldanix.Controls.Web.GenericViewer.Models.DataModels
{
    /// <summary>
    /// Defines which services are bound to which models that are used in the Markup views.
    /// </summary>
    internal class MarkupViewerDataModel : DefaultViewerDataModel
    {
        /// <summary>
        /// The data retrieved for HTML5 collaboration.
        /// </summary>
        public CollaborationModel Collaboration { get; set; }

        /// <summary>
        /// The data retrieved for document privileges.
        /// </summary>
        public DocumentPrivilegesModel DocumentPrivileges { get; set; }

        /// <summary>
        /// The data retrieved for the envelope.
        /// </summary>
        public EnvelopeModel Envelope { get; set; }

        /// <summary>
        /// The data retrieved for the licensing.
        /// </summary>
        public LicensingModel License { get; set; }

        /// <summary>
        /// The data retrieved for the notes.
        /// </summary>
        public NotesModel Note { get; set; }

        /// <summary>
        /// The data retrieved for the user's access permissions.
        /// </summary>
        public UserAccessPermissionsModel UserAccessPermissions { get; set; }

        /// <summary>
        /// The data retrieved for the user's access permissions with overrides.
        /// </summary>
        public UserAccessPermissionsWithOverridesModel UserAccessPermissionsWithOverrides { get; set; }

        /// <summary>
        /// The data retrieved for the workflow.
        /// </summary>
        public WorkflowModel Workflow { get; set; }

        /// <summary>
        /// Binds the associated services that provide the most up-to-date data for this view model.
        /// </summary>
        protected override void BindServices()
        {
            // This model binds no web.config service, unlike the HTML5 model, so Markup views
            // cannot read web.config values from it.
            BindService<CollaborationModel>(new Services.CollaborationModelService(), (o) =>
            {
                Collaboration = o;
            });
            BindService<DocumentPrivilegesModel>(new Services.DocumentPrivilegesModelService(), (o) =>
            {
                DocumentPrivileges = o;
            });
            BindService<EnvelopeModel>(new Services.EnvelopeModelService(), (o) =>
            {
                Envelope = o;
            });
            // Licensing data is exposed as License, and notes below as Note.
            BindService<LicensingModel>(new Services.LicensingModelService(), (o) =>
            {
                License = o;
            });
            BindService<NotesModel>(new Services.NotesModelService(), (o) =>
            {
                Note = o;
            });
            BindService<UserAccessPermissionsModel>(new Services.UserAccessPermissionsModelService(), (o) =>
            {
                UserAccessPermissions = o;
            });
            // Plain and override permissions are bound separately so each property is filled by
            // its own service.
            BindService<UserAccessPermissionsWithOverridesModel>(new Services.UserAccessPermissionsWithOverridesModelService(), (o) =>
            {
                UserAccessPermissionsWithOverrides = o;
            });
            BindService<WorkflowModel>(new Services.WorkflowModelService(), (o) =>
            {
                Workflow = o;
            });
        }
    }
}
