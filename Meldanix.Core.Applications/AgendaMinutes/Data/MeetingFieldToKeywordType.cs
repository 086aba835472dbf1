/*
 * Holds one row linking a meeting type, a meeting field and a keyword type, plus flags, with every
 * property reading or writing a column of the wrapped keyword-map record.
 */
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Common;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types.Emit;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    [ElementClass]
	public class MeetingFieldToKeywordType : CoreDataObjectContainerDataSourceBased<amkeywordmap>
	{
		#region ~ Constructors ~
		
        public MeetingFieldToKeywordType()
		{
		}

        public MeetingFieldToKeywordType(amkeywordmap keywordMap) 
        {
            dataObject = keywordMap;
        }
		#endregion

		#region ~ Properties ~
		/// <summary>
		/// ID holds the meeting type number of the row, not a key of its own.
		/// </summary>
		[ElementField]
		public long ID  
		{
			get { return this.dataObject.ammeetingtypenum; }
			set { this.dataObject.ammeetingtypenum = value; }
		}
		
		[ElementField]
		public long KeywordTypeID  
		{
			get { return this.dataObject.keytypenum; }
			set { this.dataObject.keytypenum = value; }
		}

		[ElementField]
		public MeetingField MeetingField
		{
			// The stored long is cast to the MeetingField enum, so a number with no matching
			// member comes back as that raw value.
			get { return (MeetingField)this.dataObject.meetingfieldid; }
			set { this.dataObject.meetingfieldid = (long)value; }
		}

        [ElementField]
        public long Flags
        {
            get { return this.dataObject.flags; }
            set { this.dataObject.flags = value; }
        }
		#endregion
	}
}
