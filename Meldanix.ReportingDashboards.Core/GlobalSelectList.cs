using Meldanix.Common.Core;
using Meldanix.Data;
using FenteLor;
using Meldanix.Public;

namespace Meldanix.ReportingDashboards.Core
{
    /// <summary>
    /// Defines the Global Selectlist object for Reporting Dashboards. It holds data and metadata about a Global Selectlist object.
    /// </summary>
    /// <remarks>
    /// Since a Selectlist is read-only, it does not have the ApplyCommand method to be changed dynamically.
    /// </remarks>
    public class GlobalSelectList : RDCoreDataObjectContainer<rptselectlist>, IGlobalSelectList
    {
        #region Constructors
        internal GlobalSelectList(rptselectlist dbobject) : base(dbobject) { }

        /// <summary>
        /// Starts from an empty record, so ID reads as the record's default until it is set.
        /// </summary>
        internal GlobalSelectList() : base(new rptselectlist()) { }
        #endregion

        #region IGlobalSelectList Members

        /// <summary>
        /// Glabal selectlist ID
        /// </summary>
        public long ID
        {
            get { return dataObject.selectlistnum; }
            set { dataObject.selectlistnum = value; }
        }

        /// <summary>
        /// Name of the global selectlist.
        /// </summary>
        public string Name
        {
            get { return dataObject.selectlistname; }
            set { dataObject.selectlistname = value; }
        }

        /// <summary>
        /// Global selectlist Xml.
        /// </summary>
        public string Xml
        {
            get { return dataObject.selectlistxml; }
            set { dataObject.selectlistxml = value; }
        }

        /// <summary>
        /// Flags
        /// </summary>
        public long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }


        #endregion
        /// <summary>
        /// Returns the current object as an element
        /// </summary>
        /// <returns> the current object as an element</returns>
        public IElement ToElement()
        {
            return DataObjectUtils.ToElement(dataObject);
        }

        /// <summary>
        /// Equals should be called to check if object is null
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Two select lists are equal only when both are GlobalSelectList instances with the
            // same ID; two unsaved lists with ID zero also compare equal.
            return obj is GlobalSelectList && ((GlobalSelectList)obj).ID == ID && (this.ID != 0 || ((GlobalSelectList)obj).ID == this.ID);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Hashing on ID keeps this consistent with Equals; changing ID after adding the list
            // to a hash set or dictionary breaks the lookup.
            return ID.GetHashCode();
        }

    }
}
