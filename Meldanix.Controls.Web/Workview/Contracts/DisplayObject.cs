/*
 * Flat set of object, class and screen properties sent to the client as one JSON object. Dates,
 * rights, forms, status and UI flags travel as strings rather than typed values.
 */
using Meldanix.Public;
using Meldanix.WorkView;

namespace Meldanix.Controls.Web.Workview.Contracts
{
    public class DisplayObject : DataContractBase
    {
        public string ObjectId { get; set; }
        public bool AllowDirectCreate { get; set; }
        public string Rights { get; set; }
        public string CreatedBy { get; set; }
        public string CreatedDate { get; set; }
        public string ObjectName { get; set; }
        public string ClassDisplayName { get; set; }
        public bool IsFavorite { get; set; }
        public bool IsCopyRestricted { get; set; }
        /// <summary>
        /// Serialized as a nested object whose four values are read from the wrapped element when
        /// serialization runs. Its private element field is not written out.
        /// </summary>
        public DisplayCoordinates DisplayCoordinates { get; set; }
        public bool RelatedFoldersExist { get; set; }
        public bool CanViewHistory { get; set; }
        public string ApplicationID { get; set; }
        public string ClassId { get; set; }
        public string ScreenID { get; set; }
        public string Forms { get; set; }
        public string ObjectStatus { get; set; }
        public string ScreenUIFlags { get; set; }
        public bool UserDefinedNotificationCheck { get; set; }
    }
}
