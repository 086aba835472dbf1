namespace Meldanix.Common.Core.UnityForms.VerificationReports
{
    public class FIUVerificationReport
    {
        public void AddErrorToReportSummary(long itemnum, object templateID, object sourceRevisionID, long destinationRevisionID)
        {
            throw new System.NotImplementedException();
        }
        public void AddSuccessfulUpdate(long destinationRevisionID)
        {
            throw new System.NotImplementedException();
        }
        public void EndReport()
        {
            throw new System.NotImplementedException();
        }
        public string ProcessName { get; set; }
        public static object StartReport(object parameters)
        {
            throw new System.NotImplementedException();
        }
        public object UserName { get; set; }
        public void WriteTo(System.IO.StreamWriter writer, System.DateTime arg1)
        {
            throw new System.NotImplementedException();
        }
    }
}
