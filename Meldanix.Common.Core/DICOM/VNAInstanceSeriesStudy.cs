using FenteLor;

namespace Meldanix.Common.Core.DICOM
{
    /// <summary>
    /// One VNA instance of a document with the series and study it belongs to, as one joined row of
    /// vnainstance, vnaseries and vnastudy.
    /// </summary>
    public class VNAInstanceSeriesStudy
    {
        public VNAInstanceSeriesStudy(vnainstance instance, vnaseries series, vnastudy study)
        {
            SOPInstanceUID = instance.sopinstanceuid;
            PageID = instance.itempagenum;
            SOPClassNum = instance.vnasopclassnum;
            TransferSyntaxNum = instance.vnaxfersyntaxnum;
            SeriesUID = series.studyseriesuid;
            StudyUID = study.studyinstanceuid;
        }

        public string StudyUID { get; }

        public string SeriesUID { get; }

        public string SOPInstanceUID { get; }

        public long PageID { get; }

        public long SOPClassNum { get; }

        public long TransferSyntaxNum { get; }
    }
}
