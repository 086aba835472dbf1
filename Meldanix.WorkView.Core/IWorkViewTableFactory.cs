using System;
using System.Collections.Generic;
using System.Linq;
using FenteLor;

namespace Meldanix.WorkView.Core;

/// <summary>
/// Defines the capability to create WorkView instance tables and instance views.
/// </summary>
internal interface IWorkViewTableFactory
{
    #region "TABLE"

    /// <summary>
    /// Creates an object instance table for the specified WorkView class.
    /// </summary>
    /// <param name="dataSourceName">WorkView datasource.</param>
    /// <param name="wvClass">WorkView Class object.</param>
    /// <param name="attributes">Attributes for which to create indexes in class table.</param>
    void CreateWorkViewObjectInstanceTable(string dataSourceName, IClassProperties wvClass, IEnumerable<IAttribute> attributes);

    /// <summary>
    /// Drops an object instance table for the specified WorkView class.
    /// </summary>
    /// <param name="dataSourceName">WorkView datasource.</param>
    /// <param name="wvClass">WorkView Class object.</param>
    void DropWorkViewObjectInstanceTable(string dataSourceName, IClassProperties wvClass);

    /// <summary>
    /// Creates an object instance table on origin for the specified external class.
    /// </summary>
    /// <param name="dataSourceName">WorkView datasource.</param>
    /// <param name="externalClass">WorkView Class object.</param>
    /// <param name="componentKeys">Attributes on the class that are key values</param>
    void CreateExternalClassKeysTable(string dataSourceName, rmclass externalClass, IEnumerable<rmattribute> componentKeys);

    #endregion

    #region "EXTERNAL && VIEW"

    /// <summary>
    /// Creates an unindexed instance view for the specified WorkView external class.
    /// </summary>
    /// <param name="dataSourceName">WorkView datasource.</param>
    /// <param name="baseClass">WorkView class that is represented by the tables and columns needing to be in the view.</param>
    /// <param name="baseAttr">Attributes that correspond to the columns in the class instance table.</param>
    /// <param name="newAttr">Attributes that correspond to the columns that need to be added to the referenced class instance table.</param>
    /// <param name="linkedServerInfo">Sql Server and Catalog (database) that the class is located on or null if it is a data source</param>
    /// <param name="fkAttributeIDForExtension">If this is an extension table, this points to the foreign key attribute that contains the target id</param>
    void CreateExternalLinkedServerInstanceView(
        string dataSourceName, IClassProperties baseClass, IEnumerable<IAttribute> baseAttr, IEnumerable<IAttribute> newAttr,
        Tuple<string, string> linkedServerInfo, long? fkAttributeIDForExtension = null);

    /// <summary>
    /// Creates an unindexed instance view for the specified WorkView Class on its corresponding Class' instance table.
    /// </summary>
    /// <param name="dataSourceName">WorkView datasource.</param>
    /// <param name="baseClass">WorkView class that is represented by the tables and columns needing to be in the view.</param>
    /// <param name="baseAttr">Attributes that correspond to the columns in the class instance table.</param>
    /// <param name="instClass">WorkView Class whose instance table contains the columns for which we want to create an unindexed view.</param>
    /// <param name="instAttr">Attributes that correspond to the columns in the class instance table.</param>
    void CreateWorkViewObjectInstanceView(string dataSourceName, IClassProperties baseClass, IEnumerable<IAttribute> baseAttr, IClassProperties instClass, IEnumerable<IAttribute> instAttr);

    /// <summary>
    /// Drops an unindexed instance view for the specified WorkView Class (or external).
    /// </summary>
    /// <param name="dataSourceName">WorkView datasource.</param>
    /// <param name="wvClass">The class to create the instance views within.</param>
    void DropWorkViewObjectInstanceView(string dataSourceName, IClassProperties wvClass);

    #endregion

    #region "COLUMNS && INDEXES"

    /// <summary>
    /// Adds columns to a class (including base classes) and to the extension tables on views.
    /// </summary>
    /// <param name="dataSourceName">WorkView datasource.</param>
    /// <param name="wvClass">WorkView class to which columns need to be added in addition to the class within the inheritance path that ultimately needs its table recreated</param>
    /// <param name="currentAttributes">Attributes currently existing in the class and base classes.</param>
    /// <param name="newAttributes">Attributes to add to the class and its views.</param>
    void AddWorkViewObjectInstanceTableColumns(string dataSourceName, IClassProperties wvClass, IEnumerable<IAttribute> currentAttributes, IEnumerable<IAttribute> newAttributes);

    /// <summary>
    /// Drops columns from the class and view alls instances of the specified class group.
    /// </summary>
    /// <param name="dataSourceName">WorkView datasource.</param>
    /// <param name="wvClass">WorkView Class that is having an attribute removed.</param>
    /// <param name="currentAttributes">Attributes currently existing in the class instance table.</param>
    /// <param name="removedAttributes">Attributes to remove from the class and its views.</param>
    void DropWorkViewObjectInstanceTableColumns(string dataSourceName, IClassProperties wvClass, IEnumerable<IAttribute> currentAttributes, IEnumerable<IAttribute> removedAttributes);

    /// <summary>
    /// Adds indexes to the class table and to the appropriate extension tables on views.
    /// </summary>
    /// <param name="dataSourceName">WorkView datasource.</param>
    /// <param name="wvClass">WorkView class to which index columns need to be added.</param>
    /// <param name="indexAttributes">Attributes to add to the class and its views.</param>
    void AddWorkViewObjectInstanceTableIndexes(string dataSourceName, IClassProperties wvClass, IEnumerable<IAttribute> indexAttributes);

    /// <summary>
    /// Drops indexes from the class and from the appropriate extension tables on views.
    /// </summary>
    /// <param name="dataSourceName">WorkView datasource.</param>
    /// <param name="wvClass">WorkView class to which index columns need to be added.</param>
    /// <param name="indexAttributes">Attributes to remove from the class and its views.</param>
    void DropWorkViewObjectInstanceTableIndexes(string dataSourceName, IClassProperties wvClass, IEnumerable<IAttribute> indexAttributes);

    #endregion
}
