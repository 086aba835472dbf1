using System;
using Meldanix.Common;
using Meldanix.Diagnostics;
using FenteLor;
using Meldanix.Unity;
using Meldanix.WorkView.CoreAbstractions;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core
{
	/// <summary>
	/// Object sets Partial values for use in Partial structure. 
	/// </summary>
	internal class Partial : BasicDataObjectContainer<rmpartial>, IPartial
	{
        /// <summary>
        /// The field is volatile so that the unlocked null check in the getter sees a list that is
        /// fully assigned by another thread.
        /// </summary>
        private volatile ICoreObjectList<IPartialAttribute> _attributes = null;
        /// <summary>
        /// The lock object is static, so all Partial instances share this one lock when they load
        /// or set attributes.
        /// </summary>
        private static readonly object _attributesSyncLock = new object();

		/// <summary>
		/// used to construct other objects when needed from constructor 
		/// </summary>
		private readonly IDataObjectHelper _dataObjectHelper;

		/// <summary>
		/// Object Constructor to create Partial object
		/// </summary>
		/// <param name="dataSourceName">Database this object gets its information from</param>
		/// <param name="dataObject">Database object to populate object structure</param>
		/// <param name="dataObjectHelper">Helper class for object constructors</param>
		internal Partial(string dataSourceName, rmpartial dataObject, IDataObjectHelper dataObjectHelper)
			: base(dataObject)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			Guard.VerifyArgumentNotNull(dataObjectHelper, "dataObjectHelper");
			DataSourceName = dataSourceName;
			_dataObjectHelper = dataObjectHelper;
		}

		/// <summary>
		/// Gets the name of the data source this object belongs to.
		/// </summary>
		public string DataSourceName { get; private set; }

        /// <summary>
        /// Gets the attributes for this partial. 
        /// </summary>
        /// <value>
        /// The attributes that are part of this partial.
        /// </value>
        /// <returns>
        /// An <see cref="ICoreObjectList{IPartialAttribute}"/> that contains the attributes of 
        /// this partial.
        /// </returns>
		public ICoreObjectList<IPartialAttribute> Attributes 
        {
			get
			{
                // Double-checked loading: the first test skips the lock once the list is set, and
                // the second test inside the lock stops two threads from both loading it.
                if (_attributes == null)
                {
                    lock (_attributesSyncLock)
                    {
                        if (_attributes == null)
                        {
                            // If the provider returns null, the field stays null, and the next
                            // read tries the load again.
                            _attributes = GetPartialAttributes();
                        }
                    }
                }
                return _attributes;
            }   
            // Assigning null clears the cached list, so the next read loads the attributes from
            // the provider again.
            set
            {
                // The comparison is by reference, so assigning the same list instance again does
                // not take the lock.
                if (_attributes != value)
                {
                    lock (_attributesSyncLock)
                    {
                        if (_attributes != value)
                        {
                            _attributes = value;
                        }
                    }
                }
            } 
		}

        /// <summary>
        /// Gets the description of the partial.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        /// <returns>
        /// A <see cref="String"/> that contains the partial's description.
        /// </returns>
        public string Description
        {
            get { return DataObject.rmdescription; }
        }

        /// <summary>
        /// Gets the partial flags.
        /// </summary>
        /// <value>
        /// The flags.
        /// </value>
        /// <returns>
        /// The <see cref="PartialFlags"/> value that contains the partial's flag(s).
        /// </returns>
        public PartialFlags Flags
        {
            // The stored flags are cast to PartialFlags, so a combination of bits comes back as
            // the combined enum value.
            get { return (PartialFlags)DataObject.flags; }
        }

        /// <summary>
        /// Gets the name of the partial.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        /// <returns>
        /// A <see cref="String"/> that contains the partial's name.
        /// </returns>
        public string Name
        {
            get { return DataObject.partialname; }
        }

        /// <summary>
        /// Gets the source ID.
        /// </summary>
        /// <value>
        /// The source ID.
        /// </value>
        /// <returns>
        /// A <see cref="Int64"/> that contains the partial's source ID.
        /// </returns>
        public Int64 SourceID
        {
            get { return DataObject.sourceid; }
        }
        
        /// <summary>
        /// Gets the source type of the partial.
        /// </summary>
        /// <value>
        /// The source type.
        /// </value>
        /// <returns>
        /// The <see cref="ObjectType"/> value that contains the partial's source type.
        /// </returns>
        public ObjectType SourceType
        {
            // The stored sourcetype number is cast directly to ObjectType, with no check that it
            // is a defined value.
            get { return (ObjectType)DataObject.sourcetype; }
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
			get
			{
				return DataObject.partialid;
			}
		}

        /// <summary>
        /// Gets the attributes for this partial.
        /// </summary>
        /// <returns>
        /// An <see cref="ICoreObjectList{IPartialAttribute}"/> that contains the attributes of this
        /// partial.
        /// </returns>
        public ICoreObjectList<IPartialAttribute> GetPartialAttributes()
        {
            // This queries the provider on every call without touching the cached Attributes list.
            // It passes this instance as the partial to look up.
            return _dataObjectHelper.ProviderAccess.PartialAttributeProvider.GetPartialAttributesForPartial(DataSourceName, this);
        }

	}//end class
}
