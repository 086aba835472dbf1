namespace Meldanix.Core.Workflow.Tasks.Configuration
{
    /// <summary>
    /// Designer products that license task types, checked as Meldanix.ProductType codes. No
    /// ProductType member names them and no caller or data gives their codes, so they take codes
    /// after the last ProductType code (xDSRepository, 1313).
    /// </summary>
    internal enum LicenseProductID : long
    {
        BPMDesigner = 1314,
        WFDesigner = 1315,
    }
}
