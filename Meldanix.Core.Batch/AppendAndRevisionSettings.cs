/*
 * Carries four independent boolean options as plain read-write properties over private fields.
 * Each starts false, and no setter checks a value or changes another option, so any combination
 * can be set.
 */
namespace Meldanix.Core.Batch
{
    public class AppendAndRevisionSettings
    {
        private bool _appendMatchingDocuments = false;
        private bool _checkPreviousRevisions = false;
        private bool _forcePrompt = false;
        private bool _matchingUniqueOnly = false;

        public bool AppendMatchingDocuments
        {
            get { return _appendMatchingDocuments; }
            set { _appendMatchingDocuments = value; }
        }

        public bool CheckPreviousRevision
        {
            get { return _checkPreviousRevisions; }
            set { _checkPreviousRevisions = value; }
        }

        public bool ForcePrompt
        {
            get { return _forcePrompt; }
            set { _forcePrompt = value; }
        }

        /// <summary>
        /// Stored apart from AppendMatchingDocuments, so setting this true does not turn that
        /// option on.
        /// </summary>
        public bool AppendMatchingUniqueOnly
        {
            get { return _matchingUniqueOnly; }
            set { _matchingUniqueOnly = value; }
        }
    }
}
