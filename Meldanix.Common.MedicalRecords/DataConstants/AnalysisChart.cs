namespace Meldanix.Common.MedicalRecords.DataConstants
{
    /// <summary>Names of the AnalysisChart data fields, as columns and serialized properties show them.</summary>
    public static class AnalysisChart
    {
        public const string AnalysisUser = "AnalysisUser";
        public const string AnalystID = "AnalystID";
        public const string FacilityNumber = "FacilityNumber";
        public const string HasCorrections = "HasCorrections";
        public const string QueueID = "QueueID";
        public const string QueueName = "QueueName";
        public const string SuspendedReason = "SuspendedReason";
    }
}
