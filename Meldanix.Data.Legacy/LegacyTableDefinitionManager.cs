using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Meldanix.Data.Legacy
{
    /// <summary>
    /// Custom table definition manager that searches static Meldanix DTO table definitions first. Used only by Meldanix.Data.
    /// </summary>
    internal static class LegacyTableDefinitionManager
    {
        private const string INIT_METHOD = "initTableDef";

        /// <summary>
        /// Gets the table definition for the requested type, calling the initialization methods on the native table definitions.
        /// </summary>
        /// <typeparam name="T">The Meldanix DTO class type.</typeparam>
        internal static TableDefinition GetTableDefinition<T>() where T : class
        {
            return GetTableDefinition<T>(default(T));
        }

        /// <summary>
        /// Gets the table definition for the requested type, calling the initialization methods on the native table definitions.
        /// </summary>
        /// <typeparam name="T">The Meldanix DTO class type.</typeparam>
        /// <param name="dObj">The Meldanix DTO instance.</param>
        internal static TableDefinition GetTableDefinition<T>(T dObj) where T : class
        {
            GenericDataObject genericDataObj = null;
            TableDefinition tableDef = null;
            GenericDataObjectList genericDataObjList = null;
            Type virtualObjMapKey = null;
            Type type = null;
            Type t;

            if (dObj != null)
            {
                if ((t = dObj as Type) != null)
                    type = t;
                else
                    type = dObj.GetType();
            }
            else
                type = typeof(T);

            // getLoadableType returns null for non-container types, except generic types that
            // carry a container argument.
            if ((virtualObjMapKey = getLoadableType(type)) != null)
            {
                // May be Empty when the type has no initTableDef method; reading Columns then
                // depends on what Empty holds.
                TableDefinition tableDefInternal = getTableDefinitionForDataObjectType(getDefinedType(type));

                // Check for cached virtual table definition to prevent running crazy reflection again. This is
                // a cheap dictionary lookup taken under the lock so it never overlaps a write. If it's there we're going
                // to use it. If we reach into the if condition and it still isn't there then we can pay the price
                // to lock and build it.
                if (!tryGetLocked(_virtualTableDefMap, _tableDefLock, virtualObjMapKey, out tableDef))
                {
                    lock (_tableDefLock)
                    {
                        // Check if the built virtual table definition cache already built it while we were waiting for the lock
                        if (!_virtualTableDefMap.TryGetValue(virtualObjMapKey, out tableDef))
                        {
                            ColumnDefinition[] arrayVirtualCols;

                            // Get virtual column definitions if defined
                            if (getVirtualColumns(virtualObjMapKey, tableDefInternal, true, out arrayVirtualCols))
                            {
                                tableDef = new TableDefinition(tableDefInternal.TableName, tableDefInternal.Columns,
                                    arrayVirtualCols, tableDefInternal.Indexes, tableDefInternal.DbSpace, tableDefInternal.DataObjectType,
                                    "dranerel");

                                // Cache the virtual table definition since it was redundantly generated
                                _virtualTableDefMap.Add(virtualObjMapKey, tableDef);
                            }
                        }
                    }
                }
            }
            else if ((genericDataObj = dObj as GenericDataObject) != null)
            {
                if (genericDataObj.TableDefinition == null)
                    tableDef = TableDefinition.Empty;
                else
                    tableDef = genericDataObj.TableDefinition;
            }
            else if ((genericDataObjList = dObj as GenericDataObjectList) != null)
            {
                if (genericDataObjList.TableDefinition == null)
                    tableDef = TableDefinition.Empty;
                else
                    tableDef = genericDataObjList.TableDefinition;
            }

            if (tableDef == null)
                tableDef = TableDefinitionManager.GetTableDefinition<T>(dObj, false);

            return tableDef;
        }

        /// <summary>
        /// Gets any virtual columns defined on the type.
        /// </summary>
        /// <param name="type">The container (e.g. DataObjectContainerBase) type or Meldanix DTO (e.g. DataObject) type.</param>
        /// <param name="tableDef">The pre-defined table definition.</param>
        /// <param name="throwException">True to throw an exception if a virtual column definition exists that's already defined on the table 
        /// or false to return false and log a warning instead.</param>
        /// <param name="virtualColDefs">The columns defined on the Meldanix DTO.</param>
        /// <returns>True if one or more virtual columns are defined and false otherwise.</returns>
        private static bool getVirtualColumns(Type type, TableDefinition tableDef, bool throwException, out ColumnDefinition[] virtualColDefs)
        {
            virtualColDefs = null;
            VirtualColumnAttribute[] virtualCols = (VirtualColumnAttribute[])type.GetCustomAttributes(typeof(VirtualColumnAttribute), true);
            if (virtualCols.Length > 0)
            {
                HashSet<string> columnNames = new HashSet<string>();

                foreach (ColumnDefinition actualCol in tableDef.Columns)
                {
                    columnNames.Add(actualCol.ColumnName);
                }

                foreach (ColumnDefinition virtualCoulmn in tableDef.VirtualColumns)
                {
                    columnNames.Add(virtualCoulmn.ColumnName);
                }

                virtualColDefs = new ColumnDefinition[virtualCols.Length];
                for (int i = 0; i < virtualCols.Length; i++)
                {
                    // Get column attribute
                    VirtualColumnAttribute colAttrib = virtualCols[i];

                    if (columnNames.Contains(colAttrib.ColumnName))
                    {
                        string errorMessage = string.Format(CultureInfo.InvariantCulture,
                                              "The {0} class that maps the {1} table already defines a column {2}. {3}",
                                              type.Name, tableDef.TableName, colAttrib.ColumnName, "Cannot have more than one column or virtual column with the same name.");

                        if (throwException)
                        {
                            throw new InvalidOperationException(errorMessage);
                        }

                        Meldanix.Logging.TraceLogWriter.Write(errorMessage);
                        return false;
                    }

                    // Remember the column name so duplicates are detected
                    columnNames.Add(colAttrib.ColumnName);

                    virtualColDefs[i] = new ColumnDefinition(colAttrib.ColumnName,
                        colAttrib.DataType, colAttrib.ColumnLength);

                    // Virtual columns are never primary, identity or maxnum columns.
                    virtualColDefs[i].Property = colAttrib.Property;
                    virtualColDefs[i].IsPrimary = false;
                    virtualColDefs[i].IsIdentity = false;
                    virtualColDefs[i].MaxNumKey = 0;
                    virtualColDefs[i].DefaultValue = colAttrib.DefaultValue;
                }
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Resolves the type that derives from DataObject (Ignores any DataObjectBase, DranerelDataObjectBase, or DefaultDranerelDataObject).
        /// </summary>
        /// <param name="type">The type declaring the Expression</param>
        /// <returns>The resolved structure definition object that the specified type uses, or null.</returns>
        private static Type getDefinedType(Type type)
        {
            Type definedType = null;
            if (!tryGetLocked(_resolvedDataObjectTypeMap, _resolvedDataObjectTypeLock, type, out definedType))
            {
                lock (_resolvedDataObjectTypeLock)
                {
                    if (!_resolvedDataObjectTypeMap.TryGetValue(type, out definedType))
                    {
                        if (type == _dataObjectType || type.BaseType == _dataObjectType)
                        {
                            definedType = type;
                        }
                        else
                        {
                            definedType = getAssignableType(type, _dataObjectType);
                        }

                        _resolvedDataObjectTypeMap.Add(type, definedType);
                    }
                }
            }
            return definedType;
        }

        /// <summary>
        /// Resolves the type that either creates a DataObjectContainerBase or a DataObject.
        /// </summary>
        /// <param name="type">The type declaring the Expression</param>
        /// <returns>The type that either creates a DataObjectContainerBase or a DataObject.</returns>
        private static Type getLoadableType(Type type)
        {
            Type loadableType = null;
            if (!tryGetLocked(_resolvedContainerTypeMap, _resolvedContainerTypeLock, type, out loadableType))
            {
                lock (_resolvedContainerTypeLock)
                {
                    if (!_resolvedContainerTypeMap.TryGetValue(type, out loadableType))
                    {
                        if (_dataObjectContainerType.IsAssignableFrom(type))
                        {
                            loadableType = type;
                        }
                        else
                        {
                            loadableType = getAssignableType(type, _dataObjectContainerType);
                        }

                        _resolvedContainerTypeMap.Add(type, loadableType);
                    }
                }
            }
            return loadableType;
        }

        /// <summary>
        /// Gets the table definition for the specified type by invoking the private static method 'initTableDef'.
        /// </summary>
        /// <param name="type">The Meldanix DTO type</param>
        /// <returns>The associated table definition</returns>
        private static TableDefinition getTableDefinitionForDataObjectType(Type type)
        {
            // The cache is keyed by the assembly qualified type name, so each DTO type has its own entry.
            if (type == null || !type.IsSubclassOf(_dataObjectType))
                return TableDefinition.Empty;

            TableDefinition tableDef;
            string typeName = type.AssemblyQualifiedName;

            if (!tryGetLocked(_tableDefMap, _tableDefLock, typeName, out tableDef))
            {
                lock (_tableDefLock)
                {
                    if (!_tableDefMap.TryGetValue(typeName, out tableDef))
                    {
                        MethodInfo methodInfo = type.GetMethod(INIT_METHOD, BindingFlags.Static | BindingFlags.NonPublic);

                        // This returns from inside the lock without caching, so the lookup is
                        // repeated on every call for such types.
                        if (methodInfo == null)
                            return TableDefinition.Empty;
                        
                        tableDef = (TableDefinition)methodInfo.Invoke(null, new object[] { });
                        _tableDefMap.Add(typeName, tableDef);
                    }
                }
            }
            return tableDef;
        }

        /// <summary>
        /// Resolves the type that declares a specific generic type by recursing down the type hierarchy.
        /// </summary>
        /// <param name="type">The type declaring the Expression</param>
        /// <param name="assignableType">The type determining whether the specified type can be resolved</param>
        /// <returns>The resolved generic type that the specified type uses.</returns>
        /// <example>
        /// <code>
        /// /* Calling with the following objects:
        ///     MyClass mc;
        ///     MyChildClass mcc;
        ///     
        /// getAssignableType( typeof( MyClass ), typeof( DataObjectContainerBase ) )
        ///     Returns typeof( MyClass )
        ///     
        /// getAssignableType( typeof( MyChildClass ), typeof( DataObjectContainerBase ) )
        ///     Returns typeof( MyChildClass )
        /// 
        /// */
        /// 
        /// public class MyClass : DataObjectList&lt; AutoDTO &gt; { }
        /// 
        /// public class MyChildClass : MyClass { }
        /// 
        /// public class AutoDTO : AutoDTOBase { }
        /// 
        /// public class AutoDTOBase : DataObject { }
        /// 
        /// * will result in:
        /// 
        /// MyClass       : DataObjectList&lt;AutoDTO&gt; TDataObject : AutoDTO TypeParameter
        /// MyChildClass  : MyClass
        /// AutoDTO       : AutoDTOBase
        /// AutoDTOBase   : DataObject
        /// 
        /// </code>
        /// </example>
        private static Type getAssignableType(Type type, Type assignableType)
        {
            Type tempType = type;
            Type NextType = null;
            bool isTypeFound = false;
            HashSet<Type> visitedTypes = new HashSet<Type>();

            while (tempType.IsGenericType || containsGenericBaseType(tempType, out NextType))
            {
                if (!visitedTypes.Add(tempType))
                    break;
                if (NextType != null)
                {
                    tempType = NextType;
                    NextType = null;
                }
                Type[] types = tempType.GetGenericArguments();
                if (types != null && types.Length > 0)
                {
                    tempType = types[0];
                    if (assignableType.IsAssignableFrom(tempType))
                    {
                        isTypeFound = true;
                        break;
                    }
                }
            }
            if (!isTypeFound)
                return null;

            return tempType;
        }

        /// <summary>
        /// Determines whether there's a specified "generic" base type somewhere in the inheritance hierarchy.
        /// </summary>
        /// <param name="type">The type intended to be searched.</param>
        /// <param name="genericType">The generic base type</param>
        /// <returns>True if the base type exists in the type hierarchy, or false otherwise</returns>
        /// <example>
        /// <code>
        /// /* ex.  public class Substring : Expression&lt;string&gt; { }; Call with typeof( Substring )
        ///         Returns Substring:Expression&lt;string&gt;
        /// */
        /// </code>
        /// </example>
        private static bool containsGenericBaseType(Type type, out Type genericType)
        {
            genericType = null;
            while (type.BaseType != null)
            {
                type = type.BaseType;
                if (type.IsGenericType)
                {
                    genericType = type;
                    return true;
                }
            }
            return false;
        }

        private static bool tryGetLocked<TKey, TValue>(Dictionary<TKey, TValue> map, object mapLock, TKey key, out TValue value)
        {
            lock (mapLock)
            {
                return map.TryGetValue(key, out value);
            }
        }

        // A quick lookup for the requested type and the associated data
        private static Dictionary<string, TableDefinition> _tableDefMap = new Dictionary<string, TableDefinition>();
        private static Dictionary<Type, TableDefinition> _virtualTableDefMap = new Dictionary<Type, TableDefinition>();
        private static Dictionary<Type, Type> _resolvedContainerTypeMap = new Dictionary<Type, Type>();
        private static Dictionary<Type, Type> _resolvedDataObjectTypeMap = new Dictionary<Type, Type>();

        // Locks used in lazy loading
        private static object _tableDefLock = new object();
        private static object _resolvedDataObjectTypeLock = new object();
        private static object _resolvedContainerTypeLock = new object();

        // Cached Dto types for performance when determining if resolved types inherit from the base tyep
        private static Type _dataObjectType = typeof(DataObject);
        private static Type _dataObjectContainerType = typeof(DataObjectContainerBase);
    } 
}
