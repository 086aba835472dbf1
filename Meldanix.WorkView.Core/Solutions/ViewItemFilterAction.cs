using Meldanix.Common;
using FenteLor;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Core.Solutions
{
    /// <summary>
    /// Instances of the ViewItemFilterAction class correspond to actions configured on filters
    /// </summary>
    public class ViewItemFilterAction : BasicDataObjectContainer<rmviewitemfilteraction>, IV2ViewItemFilterAction
    {
        #region Class Constructors
        /// <summary>
        /// Initializes a new instance of the ViewItemFilterAction class
        /// </summary>
        /// <param name="dataSourceName">The string data source name</param>
        /// <param name="dObj">The data object which contains the underlying filter view item action record</param>
        public ViewItemFilterAction(string dataSourceName, rmviewitemfilteraction dObj) : base(dObj)
        {
            // Stored separately because the base container receives only the data object.
            this.DataSourceName = dataSourceName;
        }
        #endregion Class Constructors

        #region ICoreObjectIndexedById Members

        /// <inheritdoc/>
        public string DataSourceName { get; private set; }

        /// <summary>
        /// Returns the ID of this object
        /// </summary>
        /// <remarks>Implemented due to interface inheritance requirements.  Maps to ViewItemFilterActionID</remarks>
        public long ID
        {
            get
            {
                // Read-only here; the identifier comes from the data object as loaded.
                return this.DataObject.viewitemfilteractionid;
            }
        }
        #endregion ICoreObjectIndexedById Members

        #region IV2ViewItemFilterAction Members
        #region Properties

        /// <inheritdoc/>
        public long ViewItemID
        {
            get { return DataObject.viewitemid; }
        }

        /// <inheritdoc/>
        public long ActionID
        {
            // Read-only; this wrapper exposes the action link but never changes it.
            get { return DataObject.actionid; }
        }

        #endregion Properties
        #endregion IV2ViewItemFilterAction Members
    }
}
