namespace Meldanix.Common.MedicalRecords.DataConstants
{
    /// <summary>Names of the ReanalysisChart data fields, as columns and serialized properties show them.</summary>
    public static class ReanalysisChart
    {
        public const string ReanalysisUser = "ReanalysisUser";
        public const string ReanalystID = "ReanalystID";
    }
}
