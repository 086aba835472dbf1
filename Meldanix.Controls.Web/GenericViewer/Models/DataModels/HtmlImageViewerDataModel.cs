using Meldanix.Applications.Web.Controls.GenericViewer.Models;

namespace Meldanix.Controls.Web.GenericViewer.Models.DataModels
{
    /// <summary>
    /// Defines which services are bound to which models that are used in all the HTML5 and Image views.
    /// </summary>
    public class HtmlImageViewerDataModel : DefaultViewerDataModel
    {
        /// <summary>
        /// The data retrieved for auto-display keywords.
        /// </summary>
        public AutoDisplayKeywordsModel AutoDisplayKeywords { get; set; }

        /// <summary>
        /// The data retrieved for blank pages.
        /// </summary>
        public BlankPagesModel BlankPages { get; set; }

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
        /// The data retrieved for revisions and renditions.
        /// </summary>
        public RevisionsRenditionsModel RevisionsRenditions { get; set; }

        /// <summary>
        /// The data retrieved for the user's access permissions.
        /// </summary>
        public UserAccessPermissionsModel UserAccessPermissions { get; set; }

        /// <summary>
        /// The data retrieved for the user's preferences.
        /// </summary>
        public UserPreferencesModel UserPreferences { get; set; }

        /// <summary>
        /// The data retrieved for the user's access permissions with overrides.
        /// </summary>
        public UserAccessPermissionsWithOverridesModel UserAccessPermissionsWithOverrides { get; set; }

        /// <summary>
        /// The data retrieved for the web.config values.
        /// </summary>
        public WebConfigModel WebConfig { get; set; }

        /// <summary>
        /// The data retrieved for the workflow.
        /// </summary>
        public WorkflowModel Workflow { get; set; }

        /// <summary>
        /// The Global Client Settings assertion.
        /// </summary>
        public GlobalClientSettingsModel GlobalClientSettings { get; set; }

        /// <summary>
        /// Binds the associated services that provide the most up-to-date data for this view model.
        /// </summary>
        protected override void BindServices()
        {
            // Every property declared here has a binding; a property added without one keeps its
            // default value.
            BindService<AutoDisplayKeywordsModel>(new Services.AutoDisplayKeywordsModelService(), (o) =>
            {
                AutoDisplayKeywords = o;
            });
            // Blank page data is bound here for the HTML5 and Image views alike.
            BindService<BlankPagesModel>(new Services.BlankPagesModelService(), (o) =>
            {
                BlankPages = o;
            });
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
            // Licensing data is exposed as License, and notes below as Note, rather than by their
            // type names.
            BindService<LicensingModel>(new Services.LicensingModelService(), (o) =>
            {
                License = o;
            });
            BindService<NotesModel>(new Services.NotesModelService(), (o) =>
            {
                Note = o;
            });
            BindService<RevisionsRenditionsModel>(new Services.RevisionsRenditionsModelService(), (o) =>
            {
                RevisionsRenditions = o;
            });
            BindService<UserAccessPermissionsModel>(new Services.UserAccessPermissionsModelService(), (o) =>
            {
                UserAccessPermissions = o;
            });
            // Plain and override permissions come from separate services and fill separate
            // properties.
            BindService<UserAccessPermissionsWithOverridesModel>(new Services.UserAccessPermissionsWithOverridesModelService(), (o) =>
            {
                UserAccessPermissionsWithOverrides = o;
            });
            BindService<WebConfigModel>(new Services.WebConfigModelService(), (o) =>
            {
                WebConfig = o;
            });
            BindService<WorkflowModel>(new Services.WorkflowModelService(), (o) =>
            {
                Workflow = o;
            });
            // User preferences and global client settings are bound only in this model, after the
            // shared services; views built on other models do not get them.
            BindService<UserPreferencesModel>(new Services.UserPreferencesModelService(), (o) =>
            {
                UserPreferences = o;
            });
            // GlobalClientSettings is filled by its own service like every other property here.
            BindService<GlobalClientSettingsModel>(new Services.GlobalClientSettingsModelService(), (o) =>
            {
                GlobalClientSettings = o;
            });
        }
    }
}
