namespace Meldanix.Common.DeficiencyPop
{
    /// <summary>
    /// Limits the DeficiencyPop modules check before they write a deficiency.
    /// </summary>
    public static class DataConstants
    {
        public static class AnalysisConstants
        {
            /// <summary>
            /// A created deficiency's message also becomes its note's text, and the note table's
            /// text column (notetable.notetext) holds 250 characters.
            /// </summary>
            public const int CreateDeficiencyMessageLimit = 250;

            /// <summary>
            /// An update writes only the deficiency's message column (docdeficiency.dfcymessage),
            /// which holds 64000 characters.
            /// </summary>
            public const int UpdateDeficiencyMessageLimit = 64000;
        }
    }
}
