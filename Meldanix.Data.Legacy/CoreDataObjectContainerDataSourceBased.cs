using System;

namespace Meldanix.Data.Legacy
{
    /// <summary>
    /// Abstract class enabling containment of multiple instances of a single type
    /// of data object while maintaining the context of a Data Source.
    /// </summary>
    /// <typeparam name="T">The derived type whose instances can be contained.</typeparam>
    [Obsolete("This class is deprecated.  Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
    public abstract class CoreDataObjectContainerDataSourceBased<T> 
        : DataObjectContainer<T>, IDatasourceState
        where T : DataObject, IDataLoadable, IDataState, new()
    {
        /// <summary>
        /// Not set by either constructor, so it stays null until a caller assigns DataSourceName;
        /// the base container holds no data source of its own.
        /// </summary>
        private string _dataSourceName;
        
        /// <summary>
        /// Constructs a new CoreDataObjectContainerDataSourceBased.
        /// </summary>
        [Obsolete("This class is deprecated.  Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public CoreDataObjectContainerDataSourceBased()
            : base()
        {
        }

        /// <summary>
        /// Constructs a new CoreDataObjectContainerDataSourceBased containing an
        /// instance of the specified type of data object.
        /// </summary>
        /// <param name="dataObject">A data object instance to contain.</param>
        [Obsolete("This class is deprecated.  Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public CoreDataObjectContainerDataSourceBased(T dataObject)
            : base(dataObject)
        {
        }

        /// <summary>
        /// Name of data source containing the data.
        /// </summary>
        [Obsolete("This class is deprecated.  Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
        public string DataSourceName
        {
            // Returns whatever was last assigned, including null or an empty string; no check is
            // made that the name refers to a configured data source.
            get { return _dataSourceName; }
            // Plain assignment with no validation, and changing it does not touch any object
            // already contained.
            set { _dataSourceName = value; }
        }
    }
}
