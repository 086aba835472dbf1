using System;
using System.Security.Cryptography;
using System.Linq;

using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Types;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.ReportingDashboards.Core.Configuration
{
    /// <summary>
    /// Base class for all configuration objects that have reporting dashboard data objects.
    /// </summary>
    /// <typeparam name="dbobject">The database object that is associated with the configuration object.</typeparam>
    public abstract class ConfigObject<dbobject> : RDCoreDataObjectContainer<dbobject>
        where dbobject : DataObject, IDataLoadable, IDataState, new()
	{
		/// <summary>Maximum number of characters for a configuration object name.</summary>
		public const int ItemNameMaxLength = 60;
        /// <summary>Maximum number of characters for a configuration object description.</summary>
		public const int ItemDescrMaxLength = 255;
		/// <summary>Maximum number of characters for a configuration object data provider description.</summary>
		public const int DataProviderDescrMaxLength = 250;

		/// <summary/>
		abstract public string Name { get; set; }
        /// <summary/>
		abstract public string Description { get; set; }
        /// <summary/>
        abstract public long OwnerID { get; set; }
        /// <summary/>
        abstract public DateTime CreateDate { get; }

        /// <summary>
        /// Initialize method.
        /// </summary>
        /// <param name="dashboardModule"></param>
        /// <param name="fromElem"></param>
        public abstract void Initialize(IDashboardModule dashboardModule, Element fromElem);

        /// <summary>
        /// Converts the object to a serialized element string.  
        /// </summary>
        /// <returns>The serialized string containing data from the object.</returns>
        public abstract Element ToElement();

        /// <summary>
        /// Clones the existing object to create a new version.  
        /// </summary>
        /// <returns>The new object.</returns>
        public abstract ConfigObject<dbobject> Clone();

		/// <summary/>
		[Obsolete("Only the framework is allowed to use this constructor")]
		public ConfigObject()
            : base(default(dbobject))
        {
		}

        /// <summary/>
        protected ConfigObject(dbobject dbObject)
            : base(dbObject)
        {
		}

		#region Public Properties

        /// <summary>
        /// <para>The id for this object.</para>
        /// </summary>        
        abstract public long ID { get; internal set; }

        /// <summary>
        /// A type indicating if the object is locked or whether a display has a name/description override.
        /// </summary>
        abstract public ConfigLockType LockType { get; }
        
        /// <summary>The scope of display locks.</summary>        
        abstract public ICoreAbsLockable LockScope { get; }

		#endregion //Public properties

		#region Public methods

		/// <summary/>
		public void SetIDToZero()
		{
			// Zero marks an object that does not exist in the database yet.
			ID = 0;	//sets to 0 to indicate that this is a new object that does not exist in the db yet
		}

        /// <summary/>
        public override string ToString()
        {
            // Returns null when Name is unset, so callers formatting the object should allow for
            // that.
            return Name;
        }

        /// <summary/>
        public override bool Equals(object obj)
        {
            //This class needs to ensure we don't have a conflict with IDs across config object types.

            ConfigObject<dbobject> objPassed = obj as ConfigObject<dbobject>;
            // The runtime type must match as well as the ID, so two different config subclasses
            // that share an ID are not equal; all new objects with ID 0 of one type compare equal.
            return objPassed != null && objPassed.ID == this.ID && objPassed.GetType().Equals(this.GetType());
        }

        /// <summary/>
        public override int GetHashCode()
        {
            // Hashes on ID alone, which stays consistent with Equals because equal objects always
            // share an ID; changing ID while the object is in a hashed collection loses it.
            return this.ID.GetHashCode();
        }
		#endregion //Public methods
    }
}
