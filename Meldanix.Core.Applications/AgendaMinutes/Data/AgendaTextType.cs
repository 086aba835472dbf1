/*
 * Wraps one amagendatexttype row, the definition of an agenda text field type, exposing its id,
 * description, flags and two type codes.
 */
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
	public class AgendaTextType : CoreDataObjectContainerDataSourceBased<amagendatexttype>
	{
		/// <summary>The IDs of the built-in description and recommended action text types.</summary>
		public const long Description = 2;
		public const long Action = 4;

		public AgendaTextType()
		{
            
		}

		public AgendaTextType(amagendatexttype agendaTextTypeDataObject)
		{
			dataObject = agendaTextTypeDataObject;
		}

        public long ID
        {
            get { return dataObject.texttypenum; }
            set { dataObject.texttypenum = value; }
        }

        /// <summary>
        /// Reads agendatextdesc, the column that AgendaText's two-argument constructor copies into
        /// its Description.
        /// </summary>
        public string Text
        {
            get { return dataObject.agendatextdesc; }
            set { dataObject.agendatextdesc = value; }
        }

        public long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }

        /// <summary>
        /// TextType and FieldType are two separate columns, amtexttype and amfieldtype; neither one
        /// is the ID, which is texttypenum.
        /// </summary>
        public long TextType
        {
            get { return dataObject.amtexttype; }
            set { dataObject.amtexttype = value; }
        }

        public long FieldType
        {
            get { return dataObject.amfieldtype; }
            set { dataObject.amfieldtype = value; }
        }
	}
}
