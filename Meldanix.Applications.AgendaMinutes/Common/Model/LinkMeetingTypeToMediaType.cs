/*
 * Link row of ammtgtypexmpmdtype, held in the backing element.
 */
namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    /// <summary>A meeting type's link to the media type of its recordings (ammtgtypexmpmdtype).</summary>
    public class LinkMeetingTypeToMediaType : AmModelBase {
        public override string TableName {
            get { return "ammtgtypexmpmdtype"; }
        }

        /// <summary>
        /// Reads ammtgtypenum, not ammeetingtypenum as other meeting type links do; with no
        /// IdColumn, Id stays on the model.
        /// </summary>
        public long MeetingTypeID {
            get { return BackingElement.GetRequestProperty("ammtgtypenum", 0L); }
            set { BackingElement.SetProperty("ammtgtypenum", value); }
        }
        public long MediaTypeID {
            get { return BackingElement.GetRequestProperty("mpmediatypenum", 0L); }
            set { BackingElement.SetProperty("mpmediatypenum", value); }
        }
    }
}
