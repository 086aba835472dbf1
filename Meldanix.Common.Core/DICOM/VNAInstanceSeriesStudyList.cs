namespace Meldanix.Common.Core.DICOM
{
    public class VNAInstanceSeriesStudyList
    {
    }
}
