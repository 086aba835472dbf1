/*
 * Links a meeting type to a text type with a sequence number and flags, all read and written
 * straight through the wrapped record's columns.
 */
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Data.Legacy;
using FenteLor;


namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class MeetingTypeXSectionTextType : DataObjectContainer<ammtgtypextexttype>
    {
        #region ~ Properties ~
        /// <summary>
        /// ID is the meeting type number of the link, not a separate row key.
        /// </summary>
        public long ID
        {
            get { return this.dataObject.ammeetingtypenum; }
            set { this.dataObject.ammeetingtypenum = value; }
        }

        public long TextTypeID
        {
            get { return this.dataObject.texttypenum; }
            set { this.dataObject.texttypenum = value; }
        }

        public long Sequence
        {
            get { return this.dataObject.seqnum; }
            set { this.dataObject.seqnum = value; }
        }

        public long Flags
        {
            get { return this.dataObject.flags; }
            set { this.dataObject.flags = value; }
        }
        #endregion
    }
}
