namespace Meldanix.Core.MedicalRecords
{
    using Data;

    internal class ManualCompleteDocumentTypeRuleList : Meldanix.Data.Legacy.DataObjectList<ManualCompleteDocumentTypeRule>
    {
        #region Constructor

        /// <summary>
        /// Typed list for the cached set of manual-complete rules.
        /// </summary>
        public ManualCompleteDocumentTypeRuleList()
        {
        }

        #endregion // Constructor
    }
}
