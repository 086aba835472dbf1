using Meldanix.Applications.Web.Controls.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.Services;

namespace Meldanix.Controls.Web.GenericViewer.Models.DataModels
{
    /// <summary>
    /// Defines which services are bound to which models that are used in the File Service views.
    /// </summary>
    internal class FileServiceViewerDataModel : DefaultViewerDataModel
    {
        /// <summary>
        /// The data retrieved for document privileges.
        /// </summary>
        public DocumentPrivilegesModel DocumentPrivileges { get; set; }

        /// <summary>
        /// The data retrieved for the type of file streaming.
        /// </summary>
        public FileStreamModel FileStream { get; set; }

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
            // This model binds no web.config, envelope or collaboration services, so views built
            // on it cannot rely on that data.
            BindService<DocumentPrivilegesModel>(new Services.DocumentPrivilegesModelService(), (o) =>
            {
                DocumentPrivileges = o;
            });
            // FileStream is bound only in this model and carries the type of file streaming the
            // File Service views use.
            BindService<FileStreamModel>(new Services.FileStreamModelService(), (o) =>
            {
                FileStream = o;
            });
            // Licensing data is stored under License, not under the type name.
            BindService<LicensingModel>(new Services.LicensingModelService(), (o) =>
            {
                License = o;
            });
            // Notes data is stored under the singular Note property.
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
