namespace Meldanix.Core.MedicalRecords
{
    using Data;

    /// <summary>
    ///     Internal list of LooseDocReanalysisRule that can be sorted by different criteria
    /// </summary>
    internal class LooseDocReanalysisRuleList : Meldanix.Data.Legacy.DataObjectList<LooseDocReanalysisRule>
    {
        #region Constructor

        /// <summary>
        /// Adds no members; it exists so rules can be held in a typed DataObjectList.
        /// </summary>
        public LooseDocReanalysisRuleList()
        {
        }

        #endregion // Constructor
    }
}
