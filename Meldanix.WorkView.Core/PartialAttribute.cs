using Meldanix.Common;
using FenteLor;
using Meldanix.WorkView.CoreAbstractions;

namespace Meldanix.WorkView.Core
{
	/// <summary>
	/// Object sets PartialAttribute values for use in PartialAttribute structure. 
	/// </summary>
	internal class PartialAttribute : BasicDataObjectContainer<rmpartialattribute>, IPartialAttribute
	{
        /// <summary>
        /// Object Constructor to create PartialAttribute object
        /// </summary>
		internal PartialAttribute(rmpartialattribute dataObject)
            : base(dataObject)
		{
		}

		/// <summary>
		/// Object Constructor to create PartialAttribute object
		/// </summary>
		internal PartialAttribute(long id, long partialId, string name, string dataAddress, long flags)
            : base(new rmpartialattribute())
		{
			// This constructor builds an attribute that is not backed by a loaded record. It fills
			// a new empty record through the private setters.
			ID = id;
			PartialID = partialId;
			Name = name;
			DataAddress = dataAddress;
			// MobileComponentID is not set here and stays 0 until it is assigned. It is kept on
			// the object itself, not in the record.
			Flags = flags;
		}//end constructor


        /// <summary>
        /// Gets the data address of the the partial attribute.
        /// </summary>
        /// <value>
        /// The data address.
        /// </value>
        /// <returns>
        /// A <see cref="String"/> that contains the partial attribute's data address.
        /// </returns>
		public string DataAddress
		{
            get { return DataObject.dataaddress; }
            // Setters in this class are private except for PartialID and MobileComponentID, so the
            // other values can only be set at construction.
            private set { DataObject.dataaddress = value; }
        }

        /// <summary>
        /// Gets the name of the partial attribute.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        /// <returns>
        /// A <see cref="String"/> that contains the partial attribute's name.
        /// </returns>
        public string Name
        {
            get { return DataObject.displayname; }
            private set { DataObject.displayname = value; }
        }

        /// <summary>
        /// Gets the partial attribute flags.
        /// </summary>
        /// <value>
        /// The flags.
        /// </value>
        /// <returns>
        /// The <see cref="long"/> value that contains the partial attribute's flag(s).
        /// </returns>
        public long Flags
        {
            get { return DataObject.flags; }
            private set { DataObject.flags = value; }
        }

        /// <summary>
        /// Gets or sets the partial attribute mobile component identifier.
        /// </summary>
        /// <value>
        /// The mobile component identifier.
        /// </value>
        /// <returns>
        /// The <see cref="long"/> value that contains the partial attribute's mobile component 
        /// identifier.
        /// </returns>
        public long MobileComponentID { get; set; }
        
        /// <summary>
        /// Gets or sets the identifier of the parent partial.
        /// </summary>
        /// <value>
        /// The partial.
        /// </value>
        /// <returns>
        /// The <see cref="Int64"/> value that contains the partial attribute's parent partial.
        /// </returns>
        public long PartialID
        {
            get { return DataObject.partialid; }
            // PartialID is publicly settable so an attribute can be reassigned to a different
            // parent partial after it is created.
            set{DataObject.partialid = value;}
        }

        /// <summary>
        /// Gets the id of the object.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        /// <returns>
        /// A <see cref="Int64"/> for the object.
        /// </returns>
        public long ID
        {
            get { return DataObject.partialattributeid; }
            // The ID is fixed at construction. It comes either from the loaded record or from the
            // id argument.
            private set { DataObject.partialattributeid = value;}
        }
	}//end class
}
