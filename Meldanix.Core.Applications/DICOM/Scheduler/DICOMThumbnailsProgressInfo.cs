using Meldanix.Common.Core.Scheduler;

namespace Meldanix.Core.Applications.DICOM.Scheduler
{
    /// <summary>
    /// A progress message that will send statuses of the DICOM Thumbnail Retrieval task
    /// </summary>
    public class DICOMThumbnailsProgressInfo : ExecuteTaskProgressInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DICOMThumbnailsProgressInfo"/> class.
        /// </summary>
        /// <param name="text"></param>
        public DICOMThumbnailsProgressInfo(string text) : base(text)
        {
        }
    }
}
