using System;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.Reflection;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Utils;

namespace Meldanix.Data
{
  /// <summary>
  /// Static factory class for creating DataObjects
  /// </summary>
  public static class TableDefinitionManager
  {
    private static CompiledDataObjectCache _dataObjectCache;

    static TableDefinitionManager()
    {
      _dataObjectCache = new CompiledDataObjectCache();
    }

    internal static CompiledDataObjectCache CompiledDataObjectCache
    {
      get => _dataObjectCache;
      set => _dataObjectCache = value;
    }

    /// <summary>
    /// Create a <see cref="DataObject"/> from a table name.
    /// </summary>
    /// <param name="tableName">The name of the table.</param>
    /// <returns>A <see cref="DataObject"/> for the specified table, or <see langword="null"/>
    /// if the table is not found.</returns>
    /// <exception cref="Exception">The object type for the table could not be found in the schema assembly.</exception>
    public static DataObject CreateDataObject( string tableName )
    {
      Guard.StringIsNotNullOrEmpty( tableName, "tableName" );
      return _dataObjectCache.CreateDataObject( tableName );
    }

    /// <summary>
    /// Gets the table definition for a DataObject type.
    /// </summary>
    /// <param name="returnClone">Whether to return the cached definition or a clone.  Clones should only be needed if you are changing 
    /// things about the table definition or the underlying columns and you do not want to change the one that is in the cache.</param>
    /// <returns>The TableDefinition for the requested type.</returns>
    /// <exception cref="Exception">The table definition for the type <typeparamref name="T"/> could not be found.</exception>
    public static TableDefinition GetTableDefinition<T>( 
      bool returnClone = false ) where T : class
    {
      return GetTableDefinition<T>( default, returnClone );

    }

    /// <summary>
    /// Gets the <see cref="TableDefinition"/> for a specified object type.
    /// </summary>
    /// <typeparam name="T">The type of an object which inherits from <see cref="DataObject"/>, 
    /// or the type of an <see cref="IDynamicDataObject"/> </typeparam>
    /// <param name="dObj">An instance of type <typeparamref name="T"/>. If this is specified, 
    /// the runtime of its type will be used instead of <typeparamref name="T"/></param>
    /// <param name="returnClone">Whether to return the cached definition or a clone.  Clones should only be needed if you are changing 
    /// things about the table definition or the underlying columns and you do not want to change the one that is in the cache.</param>
    /// <returns>The <see cref="TableDefinition"/> for the requested type.</returns>
    /// <exception cref="Exception">The table definition for the type <typeparamref name="T"/> could not be found.</exception> 
    /// <exception cref="ArgumentException">The type <typeparamref name="T"/> is not assignable to <see cref="DataObject"/> or <see cref="IDynamicDataObject"/>.</exception>
    public static TableDefinition GetTableDefinition<T>( T dObj, bool returnClone = false ) where T : class
    {
      return _dataObjectCache.GetTableDefinition<T>( dObj, true, returnClone );
    }

    /// <summary>
    /// Determines whether the specified <see cref="DataObject"/> exists. 
    /// </summary>
    /// <typeparam name="T">The type of the object that inherits from <see cref="DataObject"/>.</typeparam>
    /// <param name="dObj">The <see cref="DataObject"/> to check for its existence.</param>
    /// <returns>
    /// <see langword="true"/> if the specified <see cref="DataObject"/> exists; otherwise, <see langword="false"/>.
    /// </returns>
    public static bool DoesTableDefinitionExist<T>( T dObj ) where T : class
    {
      // Returns false instead of throwing for an unknown table or type, because throwExceptions is
      // false.
      TableDefinition def = _dataObjectCache.GetTableDefinition<T>( dObj, false, false );
      return def != null && def != TableDefinition.Empty;
    }

    /// <summary>
    /// Walks up the base classes and returns the first generic one found; the type itself is not
    /// checked.
    /// </summary>
    private static bool containsGenericBaseType(Type type, out Type genericType)
    {
      genericType = null;
      while( type.BaseType != null )
      {
        type = type.BaseType;
        if( type.IsGenericType )
        {
          genericType = type;
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Follows the first generic argument, one level at a time, until one is assignable to
    /// assignableType. For example, a List of a DataObject subclass returns that subclass. Returns
    /// null if no match is found.
    /// </summary>
    internal static Type GetAssignableType( Type type, Type assignableType )
    {
      Type curType = type;
      Type genericType = null;
      bool containsType = false;
      while( curType.IsGenericType || containsGenericBaseType( curType, out genericType ) )
      {
        if( genericType != null )
        {
          curType = genericType;
          genericType = null;
        }

        Type[] genericArgs = curType.GetGenericArguments();
        if( genericArgs != null && genericArgs.Length != 0 )
        {
          curType = genericArgs[ 0 ];
          if( assignableType.IsAssignableFrom( curType ) )
          {
            containsType = true;
            break;
          }
        }
      }
      return containsType ? curType : null;
    }
  }

  /// <summary>
  /// Holds the schema assembly and one compiled constructor delegate per DataObject type, keyed by
  /// the type's full name.
  /// </summary>
  internal class CompiledDataObjectCache
  {
    /// <summary>
    /// Lazy with thread safety, so the schema assembly is loaded at most once even under concurrent
    /// first use; its Value may be null if loading failed.
    /// </summary>
    private Lazy<Assembly> _schemaAsm;
    /// <summary>
    /// Keys are type full names in the form "AssemblyName.TableName", which is the form
    /// createDataObjectFromCache builds when it looks a table up.
    /// </summary>
    private ConcurrentDictionary<string, CompiledDataObjectExpression> _dataObjectExpressionCache = new ConcurrentDictionary<string, CompiledDataObjectExpression>();

    internal CompiledDataObjectCache()
    {
      _schemaAsm = new Lazy<Assembly>( loadDefaultAssembly, true );
    }

    internal CompiledDataObjectCache( Assembly assembly )
    {
      Guard.VerifyArgumentNotNull( assembly, "assembly" );
      _schemaAsm = new Lazy<Assembly>( () => assembly, true );
    }

    /// <summary>
    /// A cache hit builds the object from the compiled delegate. A miss resolves the type, which
    /// throws if the table is absent, then compiles and caches it.
    /// </summary>
    internal DataObject CreateDataObject( string tableName )
    {
      DataObject d = createDataObjectFromCache( tableName );
      if( d == null )
      {
        Type type = getDataObjectType( tableName, true );
        d = createAndCacheDataObject( type );
      }
      return d;
    }

    /// <summary>
    /// The checks run in this order: dynamic object, temp table query, table name string,
    /// DataObject instance, then type. A string argument is taken as a table name, not as an
    /// object. Any path that finds nothing gives TableDefinition.Empty.
    /// </summary>
    internal TableDefinition GetTableDefinition<T>( T dObj, bool throwExceptions, bool returnClone ) where T : class
    {
      TableDefinition def = TableDefinition.Empty;
      IDynamicDataObject dynObj = dObj as IDynamicDataObject;
      if( dynObj != null )
      {
        def = dynObj.TableDefinition;
      }
      else
      {
        TempTableQuery tempTable = dObj as TempTableQuery;
        if( tempTable != null )
        {
          def = tempTable.TableDefinition;
        }
        else
        {
          string tableName = dObj as string;
          if( tableName != null )
          {
            // When throwExceptions is false, a missing type yields null. Create then returns null,
            // no cache entry is added, and the definition falls back to Empty.
            var dbObj = createDataObjectFromCache( tableName ) ?? 
                        createAndCacheDataObject( getDataObjectType( tableName, throwExceptions ) );
            def = dbObj?.GetTableDefinition() ?? TableDefinition.Empty;
          }
          else
          {
            DataObject dataObj = dObj as DataObject;
            if( dataObj != null )
            {
              def = dataObj.GetTableDefinition();
            }
            else
            {
              // Reached when dObj is null, a Type, or some other object. A null from getObjectType
              // leads on to an Empty definition.
              Type type = getObjectType( dObj );

              dataObj = createDataObjectFromCacheWithAssembly( type?.FullName ) ?? createAndCacheDataObject( type );
              def = dataObj?.GetTableDefinition() ?? TableDefinition.Empty;
            }
          }
        }
      }

      // Cloning Empty also returns a new instance, so callers that compare against
      // TableDefinition.Empty see false for a cloned result.
      if( returnClone )
      {
        def = def.Clone();
      }
      return def;
    }

    private DataObject createDataObjectFromCache( string tableName )
    {
      string assemblyName = string.Empty;
      if( _schemaAsm.Value != null )
      {
        assemblyName = _schemaAsm.Value.GetName().Name;
      }

      // If the schema assembly failed to load, the key starts with "." and so never matches a
      // cached type name.
      return createDataObjectFromCacheWithAssembly( assemblyName + "." + tableName );
    }

    private DataObject createDataObjectFromCacheWithAssembly( string tableNameWithAssembly )
    {
      DataObject dataObject = null;

      if( tableNameWithAssembly != null && _dataObjectExpressionCache.TryGetValue( tableNameWithAssembly, 
            out CompiledDataObjectExpression expression ) )
      {
        dataObject = expression.CreateDataObject();
      }
      return dataObject;
    }

    private DataObject createAndCacheDataObject( Type dataObjectType )
    {
      DataObject dataObject = null;
      CompiledDataObjectExpression expression = CompiledDataObjectExpression.Create( dataObjectType );
      if( expression != null )
      {
        dataObject = expression.CreateDataObject();
        // TryAdd leaves an existing entry in place, so when two threads race, both compile but
        // only the first delegate is kept.
        _dataObjectExpressionCache.TryAdd( dataObjectType.FullName, expression );
      }
      return dataObject;
    }

    private Type getDataObjectType( string tableName, bool throwExceptions )
    {
      Type type = null;
      if( _schemaAsm.Value != null )
      {
        string assemblyName = _schemaAsm.Value.GetName().Name;
        // The type name lookup ignores case, so "document" and "Document" find the same type. A
        // null assembly always gives a null type, even when throwExceptions is true.
        type = _schemaAsm.Value.GetType( StringFormatter.Invariant( "{0}.{1}", assemblyName, tableName ), false, true );
        if( type == null && throwExceptions )
        {
          throw new TypeLoadException( StringFormatter.Invariant( 
            "Cannot find TableDefinition for table \"{0}\" because it is not in {1}", tableName, assemblyName ) );
        }
      }
      return type;
    }

    /// <summary>
    /// For a null instance the static type T is used, so the parameterless overload still resolves
    /// the type.
    /// </summary>
    private static Type getObjectType<T>( T dObj ) where T : class
    {
      Type dObjectType;
      if( dObj == null )
      {
        dObjectType = typeof( T );
      }
      else if( dObj is Type type )
      {
        dObjectType = type;
      }
      else
      {
        dObjectType = dObj.GetType();
      }

      // A direct subclass of DataObject is used as is. Otherwise the DataObject type is searched
      // for among generic arguments, such as a row type in a generic wrapper.
      if( dObjectType == typeof( DataObject ) || dObjectType.BaseType == typeof( DataObject ) )
      {
        return dObjectType;
      }
      return TableDefinitionManager.GetAssignableType( dObjectType, typeof( DataObject ) );
    }

    /// <summary>
    /// A missing schema assembly is logged and gives null instead of throwing, so later lookups
    /// return null or Empty, or throw a TypeLoadException from getDataObjectType.
    /// </summary>
    private static Assembly loadDefaultAssembly()
    {
      Assembly asm = null;
      try
      {
        asm = Assembly.Load( "FenteLor" );
      }
#pragma warning disable CS0168
      catch (System.IO.FileNotFoundException e)
      {
        Logger.Instance.LogError( "Unable to load FenteLor from TableDefinitionManager" );
      }
#pragma warning restore CS0168
      return asm;
    }
  }

  internal class CompiledDataObjectExpression
  {
    private readonly Func<DataObject> _func;

    private CompiledDataObjectExpression( Func<DataObject> func )
    {
      Guard.VerifyArgumentNotNull( func, nameof( func ) );
      _func = func;
    }

    internal static CompiledDataObjectExpression Create( Type dataObjectType )
    {
      // Only types that derive directly from DataObject are compiled. Deeper subclasses give null
      // and are never cached.
      if( dataObjectType == null || dataObjectType.BaseType != typeof(DataObject) )
        return null;

      // Expression.New needs a public parameterless constructor and throws if there is none.
      var body = Expression.New( dataObjectType );
      Expression<Func<DataObject>> lambda = Expression.Lambda<Func<DataObject>>( body );
      Func<DataObject> func = lambda.Compile();
      return new CompiledDataObjectExpression( func );
    }

    internal DataObject CreateDataObject()
    {
      return _func.Invoke();
    }
  }
}
