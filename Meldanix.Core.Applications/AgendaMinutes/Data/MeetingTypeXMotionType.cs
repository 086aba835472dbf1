/*
 * Pairs a meeting type with a motion type: the two IDs live in the wrapped record, while the two
 * names are plain auto-properties held only on this object.
 */
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types.Emit;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class MeetingTypeXMotionType : CoreDataObjectContainerDataSourceBased<ammtgtypexmotiontype>
    {
        #region ~ Public Methods ~
        public MeetingTypeXMotionType()            
        {
        }
        #endregion

        #region ~ Properties ~
        public long MeetingTypeID
        {
            get { return this.dataObject.ammeetingtypenum; }
            set { this.dataObject.ammeetingtypenum = value; }
        }

        public long MotionTypeID
        {
            get { return this.dataObject.motiontypenum; }
            set { this.dataObject.motiontypenum = value; }
        }

        /// <summary>
        /// These names are not stored in the record, so changing them leaves the mapping's columns
        /// untouched.
        /// </summary>
        public string MeetingTypeName { get; set; }

        public string MotionTypeName { get; set; }
        #endregion
    }
}
