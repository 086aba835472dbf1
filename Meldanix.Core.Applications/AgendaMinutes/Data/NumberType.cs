using Meldanix.Data.Legacy;
using Meldanix.Public;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// Contains data for a number type
    /// </summary>
    public class NumberType : DataObjectContainer<amnumbertype>
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="NumberType"/> class.
        /// </summary>
        public NumberType()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NumberType"/> class.
        /// </summary>
        /// <param name="numberTypeObject"> the outline number type data</param>
        public NumberType(amnumbertype numberTypeObject)
        {
            // Wraps the given row as is; the properties below read and write it directly.
            this.dataObject = numberTypeObject;
        }

        /// <summary>
        /// Gets and sets the ID of the number type
        /// </summary>
        public long ID
        {
            get { return dataObject.amnumbertypenum; }
            set { dataObject.amnumbertypenum = value; }
        }

        /// <summary>
        /// Gets and sets the name of the number type
        /// </summary>
        public string Name
        {
            get { return dataObject.amnumbertypename; }
            set { dataObject.amnumbertypename = value; }
        }

        /// <summary>
        /// Gets and sets the flags for the number type
        /// </summary>
        public long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }

        /// <summary>
        /// Converts the NumberType to an Element with environment element data added
        /// </summary>
        /// <returns>Returns an element containing the environment data for the number type</returns>
        public Element ToElement()
        {
            // The element name and the schema column names are the keys a consumer of this element
            // reads.
            var element = new Element("NumberType");
            // Only these three columns are copied, so other columns of the row never reach the
            // element.
            element.Properties.Add(amnumbertype.Columns.AMNUMBERTYPENUM, this.dataObject.amnumbertypenum);
            element.Properties.Add(amnumbertype.Columns.AMNUMBERTYPENAME, this.dataObject.amnumbertypename);
            element.Properties.Add(amnumbertype.Columns.FLAGS, this.dataObject.flags);
            return element;
        }

        /// <summary>
        /// Gets the numbering configuration for a specified meeting
        /// </summary>
        /// <param name="session">the current session</param>
        /// <param name="meetingID">the ID of the meeting being worked with</param>
        /// <returns>Returns a list of numbering configurations</returns>
        public static NumberTypeItemList GetNumberingConfigurationForMeeting(Session session, long meetingID)
        {
            // Uses the general data access class rather than the minutes one.
            var dataAccess = new DataAccess(session);
            // The configuration is the set of per level items, not the number type itself.
            return dataAccess.GetNumberingConfigurationForMeeting(meetingID);
        }
    }
}
