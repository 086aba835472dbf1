/*
 * Holds WorkView-wide settings for a repository as values outside code can only read: license and
 * enable flags, resource and app paths, defaults for change tracking, document type, sorting and
 * filters, and the PC API connection settings, all filled through internal setters.
 */
using Meldanix.Workflow;

namespace Meldanix.Configuration.Repository
{
    public class WorkViewGlobals
    {
        private Repository _repository;

        public WorkViewGlobals(Repository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// Setters are internal, so only code in this assembly can change these values; until set,
        /// each holds its type's default of false, null or zero.
        /// </summary>
        public bool IsWorkViewLicensed { get; internal set; }
        public bool IsWorkViewEnabled { get; internal set; }

        /// <summary>
        /// True only when both flags are set; licensed but disabled, or enabled without a license,
        /// gives false.
        /// </summary>
        public bool IsWorkViewLicensedAndEnabled { get { return IsWorkViewLicensed && IsWorkViewEnabled; } }

        public bool IsWorkViewSchemaPresent { get; internal set; }

        public string StylesheetPath { get; internal set; }

        public string ResourcePath { get; internal set; }

        public string ResourceBackupPath { get; internal set; }

        public string MobileAppsPath { get; internal set; }

        public string DefaultResponsiveAppsApi { get; internal set; }

        public bool DefaultTrackChanges { get; internal set; }

        public bool DefaultTrackMemoChanges { get; internal set; }

        public long DefaultDocumentType { get; internal set; }

        public Meldanix.WorkView.StaticFolderSort DefaultStaticFolderSort { get; internal set; }

        public bool ShowFilterCount { get; internal set; }

        public bool UseObjectNameInsteadOfObjectID { get; internal set; }

        public bool ShowViewAttributeLabelsByDefault { get; internal set; }

        /// <summary>
        /// Stored as given; no range is enforced here.
        /// </summary>
        public long DefaultFilterMaxResults { get; internal set; }

        public bool EnablePerceptiveContent { get; internal set; }

        public string PCApiURL { get; internal set; }

        public string PCApiUserName { get; internal set; }

        public string PCApiUserPassword { get; internal set; }

        public string PCDefaultViewId { get; internal set; }

        public string PCOpenURL { get; internal set; }

        public string PCAutonamePattern { get; internal set; }
    }
}
