namespace Meldanix.Common.Core.Model.DocumentSeparation
{
    /// <summary>
    /// The document separation engine's step settings, as a batch document step holds them in its
    /// action settings.
    /// </summary>
    public static class DocumentSeparationEngine
    {
        /// <summary>
        /// Options of a document separation or document tile step (values chosen here: the stored
        /// codes are not known).
        /// </summary>
        public enum DocSepStepOption : long
        {
            AppendAndRevisionOption = 1,
            NoAppendAndRevisionDuplicateIndexesOption = 2,
            CheckForPreviousRevisionOption = 3,
            SearchForMatchingIndexOption = 4,
            DoNotDuplicateIndexesOption = 5,
            CheckForPreviousRevisionTileOption = 6,
        }
    }
}
