/*
 * Holds setting names and one literal for medical chart tasks, as string constants grouped by the
 * task they serve.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.DataConstants
{
    public static class Common
    {
        /// <summary>
        /// Equals the text bool.ToString gives for false, so a stored flag can be compared with it
        /// as a string.
        /// </summary>
        public const string False = "False";
    }

    public static class SetChartDecisioning
    {
        public const string RequiresAnalysis = "RequiresAnalysis";
        public const string RequiresCoding = "RequiresCoding";
        public const string RequiresCodingOrAnalysis = "RequiresCodingOrAnalysis";
        public const string RequiresAnalysisAfterDischarge = "RequiresAnalysisAfterDischarge";
        public const string RequiresCodingAfterDischarge = "RequiresCodingAfterDischarge";
    }

    public static class SetAnalysisOrCodingComplete
    {
        public const string CompleteInAnalysis = "CompleteInAnalysis";
        public const string CompleteInCoding = "CompleteInCoding";
        public const string CompleteIfUnassigned = "CompleteIfUnassigned";
    }
}
