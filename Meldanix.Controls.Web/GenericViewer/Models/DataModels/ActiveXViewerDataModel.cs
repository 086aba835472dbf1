using Meldanix.Applications.Web.Controls.GenericViewer.Models;

namespace Meldanix.Controls.Web.GenericViewer.Models.DataModels
{
    /// <summary>
    /// Defines which services are bound to which models that are used in the AxV views.
    /// </summary>
    public class ActiveXViewerDataModel : DefaultViewerDataModel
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
        /// Binds the associated services that provide the most up-to-date data for this view model.
        /// </summary>
        protected override void BindServices()
        {
            // Each call pairs a service with a setter that stores its result in the matching
            // property; a property stays at its default until its service delivers a value.
            // Properties only appear in this model because a service is bound here, so adding a
            // property without a binding leaves it unfilled.
            BindService<AutoDisplayKeywordsModel>(new Services.AutoDisplayKeywordsModelService(), (o) =>
            {
                // The setter replaces the whole property with the object the service hands back.
                AutoDisplayKeywords = o;
            });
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
            // This model exposes the licensing data as License, while the type is LicensingModel;
            // views read it under the property name, not the type name.
            BindService<LicensingModel>(new Services.LicensingModelService(), (o) =>
            {
                License = o;
            });
            // The notes data lands in the singular Note property, which views must use by that
            // name.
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
            // Both the plain and the overrides permission models are bound, so views can read
            // either set independently.
            BindService<UserAccessPermissionsWithOverridesModel>(new Services.UserAccessPermissionsWithOverridesModelService(), (o) =>
            {
                UserAccessPermissionsWithOverrides = o;
            });
            // WebConfig holds values read for the viewer through its own service rather than read
            // directly by views.
            BindService<WebConfigModel>(new Services.WebConfigModelService(), (o) =>
            {
                WebConfig = o;
            });
            BindService<WorkflowModel>(new Services.WorkflowModelService(), (o) =>
            {
                Workflow = o;
            });
        }

        /// <summary>
        /// Performs any pre-population operations before the services are run.
        /// </summary>
        /// <param name="documentRequest">The <see cref="DocumentRequest"/> to pre-populate.</param>
        public override void PrePopulate(DocumentRequest documentRequest)
        {
            // View logging is switched off before the base pre-population runs, so the base sees
            // the flag already cleared and cannot log a view for this viewer.
            documentRequest.LogDocumentView = false;
            // The base class still performs its own pre-population after the flag is set; calling
            // it first would let it act on the request while logging was still enabled.
            base.PrePopulate(documentRequest);
        }

        /// <summary>
        /// Binds the services to update the document locking model.
        /// </summary>
        protected override void BindDocumentLocking()
        {
            // Document Locking calls not necessary since the controls share locking functionality
        }
    }
}
