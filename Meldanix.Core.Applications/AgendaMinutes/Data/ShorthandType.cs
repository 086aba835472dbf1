using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// This class represents the shorthand type object.
    /// </summary>
    public class ShorthandType : CoreDataObjectContainerDataSourceBased<amshorthandtype>
    {
        #region PrivateMembers
        /// <summary>
        /// Change-tracking markers held only in memory; they are not part of the amshorthandtype
        /// row.
        /// </summary>
        bool _deleted;
        bool _altered;
        #endregion

        #region PublicProperties
        /// <summary>
        /// The unique id of this shorthand type 
        /// </summary>
        public long ID
        {
            get { return this.dataObject.amshorthandtypnum; }
            set { this.dataObject.amshorthandtypnum = value; }
        }

        /// <summary>
        /// The short version of the shorthand type
        /// </summary>
        public string ShortValue
        {
            // The short text that is typed; LongValue holds the text it is replaced with.
            get { return this.dataObject.amshorthandvalue; }
            set { this.dataObject.amshorthandvalue = value; }
        }

        /// <summary>
        /// The long version of the shorthand type
        /// </summary>
        public string LongValue
        {
            get { return this.dataObject.amshorthandreplace; }
            set { this.dataObject.amshorthandreplace = value; }
        }

        /// <summary>
        /// True if this shorthand type has been deleted
        /// </summary>
        public bool Deleted
        {
            // Set to mark this entry for removal when the list is passed to UpdateShorthandTypes.
            get { return _deleted; }
            set { _deleted = value; }
        }

        /// <summary>
        /// True if this shorthand type has been modified.
        /// </summary>
        public bool Altered
        {
            // Set to mark this entry as changed, so an update can tell edited entries from
            // untouched ones.
            get { return _altered; }
            set { _altered = value; }
        }
        #endregion

        /// <summary>
        /// Default Constructor.  All fields in this class should be Nullable data types.  The regular DataObject constructor instantiates all non-nullable data type fields as empty strings (""), and because
        /// null values are not allowed in these fields instantiating them as "" causes problems when running procedures.
        /// (Procedure's will look for a value, not a "" and cause errors).
        /// </summary>
        public ShorthandType()
        {
        }
    }
}
