using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView;
using System.Collections.Generic;

namespace Meldanix.Core.Configuration.Repository.Data
{
    /// <summary>
    /// Data access for WorkView configuration objects.
    /// </summary>
    public interface IWVRepositoryDataAccess
    {
        #region Create Functions

        /// <summary>
        /// Adds a new database record with all the properties of the passed in data object.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dbobject">The data object.</param>
        /// <returns>The ID of the newly created data object.</returns>
        long CreateWVConfigurationObject<T>(T dbobject) where T : class, IDataState, IDataLoadable;
        #endregion
        #region Get Methods

        /// <summary>
        /// Gets the configuration objects as a <see cref="DataObjectList{T}"/> based on the <see cref="Operator"></see>.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="columName">The column that the operator is to be applied.</param>
        /// <param name="columnValue">The value used for the operator.</param>
        /// <param name="op">The operators that can be applied.</param>
        /// <returns>A DataObjectList of the configuration object based on the the passed in column value and operator.</returns>
        DataObjectList<T> GetWVConfigurationObjects<T>(DatabaseColumn columName, object columnValue, Operator op) where T : DataObject, new();

        /// <summary>
        /// Gets the configuration objects as a <see cref="DataObjectList{T}"/> using the equal operator.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="columName">The column that this operator is to be applied.</param>
        /// <param name="columnValue">The value used for this operator.</param>
        /// <returns>A DataObjectList of a configurations based on the passed in column value and using the equal operator.</returns>
        DataObjectList<T> GetWVConfigurationObjects<T>(DatabaseColumn columName, object columnValue) where T : DataObject, new();

        /// <summary>
        /// Children of the parent, ordered by their sequence number column.
        /// </summary>
        DataObjectList<T> GetSeqNumOrderedChildren<T>(DatabaseColumn parentIDColumnName, long parentID)
            where T : DataObject, new();

        /// <summary>
        /// Children of the parent, ordered by their sequence id column.
        /// </summary>
        DataObjectList<T> GetSequenceIDOrderedChildren<T>(DatabaseColumn parentIDColumnName, long parentID)
            where T : DataObject, new();

        /// <summary>
        /// Objects whose column matches the single given value.
        /// </summary>
        DataObjectList<T> GetWVConfigurationObjectByIDList<T>(DatabaseColumn columnName, object value)
           where T : DataObject, new();

        /// <summary>
        /// Objects whose column value is one of the given ids.
        /// </summary>
        DataObjectList<T> GetWVConfigurationObjectByIDList<T>(DatabaseColumn columnName, IEnumerable<long> ids)
           where T : DataObject, new();

        /// <summary>
        /// Single object found by its primary key column name and value.
        /// </summary>
        T GetWVConfigurationObjectByID<T>(string primaryKeyName, object value)
            where T : DataObject, new();

        /// <summary>
        /// Highest sequence number among rows whose column equals the given value.
        /// </summary>
        long GetMaximumSeqNum<T>(DatabaseColumn columnName, object columnValue) where T : DataObject, new();

        /// <summary>
        /// Highest sequence id among rows whose column equals the given value.
        /// </summary>
        long GetMaximumSequenceId<T>(DatabaseColumn columnName, object columnValue)
            where T : DataObject, new();

        /// <summary>
        /// First object matching the where clause.
        /// </summary>
        T GetWVConfigurationObject<T>(WhereClause whereClause) where T : DataObject, new();

        /// <summary>
        /// All objects returned by the dynamic query.
        /// </summary>
        IEnumerable<T> GetWVConfigurationObject<T>(DynamicQuery dynamicQuery) where T : DataObject, new();

        /// <summary>
        /// Number of rows whose column equals the given value.
        /// </summary>
        long GetWVConfigurationObjectsCount<T>(DatabaseColumn columName, object columnValue) where T : DataObject, new();
        #endregion

        #region Update Functions

        /// <summary>
        /// Updates a database record for the passed in object.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dbobject">The data object.</param>
        /// <param name="setColumns">A list of columns to explicitly set. Null to set all defined columns</param>
        /// <returns>True if the update happened, otherwise false.</returns>
        bool UpdateWVConfigurationObject<T>(T dbobject, string[] setColumns = null) where T : class, IDataState, IDataLoadable;

        #endregion

        #region Delete Functions

        /// <summary>
        /// Deletes WorkView configuration records by ID.
        /// </summary>
        /// <typeparam name="T">The modifier query type.</typeparam>
        /// <param name="modifierQuery">The modifier query define the records to delete.</param>
        /// <returns>True if succeeded for the delete, otherwise false.</returns>
        bool DeleteWVConfigurationObjects<T>(IModifierQuery modifierQuery) where T : DataObject, new();

        /// <summary>
        /// Deletes the passed in data object configuration record by its primary key.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dbobject">The data object to delete.</param>
        /// <returns>True if the delete happened, otherwise false.</returns>
        bool DeleteWVConfigurationObject<T>(T dbobject) where T : class, IDataState, IDataLoadable;

        /// <summary>
        /// Deletes a configuration object by primary key.
        /// </summary>
        /// <typeparam name="T">The DataObject type that the configuration object represents.</typeparam>
        /// <param name="primaryKeyColumn">the column that is the primary key.</param>
        /// <param name="dbobject">the primary key of the type to delete</param>
        /// <returns>True if successful, otherwise false.</returns>
        bool DeleteWVConfigurationObject<T>(DatabaseColumn primaryKeyColumn, long dbobject) where T : DataObject, new();

        /// <summary>
        /// Deletes the records that match the where clause.
        /// </summary>
        bool DeleteWVConfigurationObject<T>(WhereClause wh) where T : class, IDataState, IDataLoadable, new();

        /// <summary>
        /// Deletes every record whose primary key is in the id list.
        /// </summary>
        void DeleteWVConfigurationObjectByIDList<T>(DatabaseColumn primaryKeyName, IEnumerable<long> idList) where T : DataObject, new();

        /// <summary>
        /// Removes the comments attached to the given object and object type.
        /// </summary>
        void DeleteObjectComment(long objectID, ObjectCommentsObjectType objectType);

        #endregion

        /// <summary>
        /// All user group objects, sorted by the given order.
        /// </summary>
        IEnumerable<rmusergobject> GetAllUserGroupObjects(IList<Order> orderBy);

        /// <summary>
        /// Properties of the given types, skipping components of the excluded types.
        /// </summary>
        IEnumerable<AggregateDataObject> GetAllPropertiesOfTypesExcludingTypes(IEnumerable<ComponentProperty> propertyTypes, IEnumerable<ComponentType> excludeTypes);

        /// <summary>
        /// Value of the component's property, returned as a long.
        /// </summary>
        long GetComponentPropValueAsLong(ComponentProperty property, long componentID);
    }
}
