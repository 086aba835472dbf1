namespace Meldanix.Common.Core.DICOM
{
    /// <summary>
    /// The VNA instances of a document with their series and studies.
    /// </summary>
    public class VNAInstanceSeriesStudyList : System.Collections.Generic.List<VNAInstanceSeriesStudy>
    {
    }
}
