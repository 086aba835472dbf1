/*
 * Computes the values of calculated (transient) attributes of one class, for either a raw data row
 * or a loaded object, and widens address lists and filter queries so the columns those
 * calculations read are also fetched. Both public resolve paths copy values into a name/value map,
 * run the shared resolve loop over it, and copy results back only when something was resolved. The
 * loop evaluates equation transients through an equation processor created once per resolver,
 * repeating passes until all are resolved. The source context and the lazily loaded Object are
 * shared state; once an object is loaded it stays cached until Object is set again.
 */
using System;
using System.Collections.Generic;

using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using Meldanix.WorkView.Attributes;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core
{
  /// <summary>
  /// Resolves transient values of aggregates, calculations, and workflow.
  /// </summary>
  internal class TransientResolver : ITransientResolver
  {
    #region Fields

    private GenericDataObjectList _gdoList = null;
    /// <summary>
    /// Last data row passed to the GenericDataObject overload of ResolveAllTransientValues; the
    /// Object getter prefers its "_1" column over the source context.
    /// </summary>
    private GenericDataObject _gdoReference = null;
    private object _sourceContext;
    private IObject _object = null;
    private IObjectProvider _objectProvider = null;
    private IHelperObjectFactory _helperObjectFactory = null;
    private IDottedAddressProvider _dottedAddressProvider = null;
    private IEquationProcessor equationProcessor;
    private ISessionDiagnosticsHelper loggingHelper;

    #endregion

    #region Constructors

    public TransientResolver(
      IEquationProcessorFactory equationProcessorFactory,
      IObjectProvider objectProvider,
      IHelperObjectFactory helperObjectFactory, 
      IDottedAddressProvider dottedAddressProvider,
      ISession session,
      IClass wvClass,
      ILegacyWorkView legacyWorkView,
      GenericDataObjectList gdoList = null)
    {
      Guard.VerifyArgumentNotNull(equationProcessorFactory, nameof(equationProcessorFactory));
      Guard.VerifyArgumentNotNull(objectProvider, nameof(objectProvider));
      Guard.VerifyArgumentNotNull(helperObjectFactory, nameof(helperObjectFactory));
      Guard.VerifyArgumentNotNull(dottedAddressProvider, nameof(dottedAddressProvider));
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.VerifyArgumentNotNull(wvClass, nameof(wvClass));

      _objectProvider = objectProvider;
      _helperObjectFactory = helperObjectFactory;
      _dottedAddressProvider = dottedAddressProvider;
      Session = session;
      Class = wvClass;
      Object = null;
      _gdoList = gdoList; // could be null
      // No object, source context or data row is set yet at this point, so the processor is
      // created with a null object.
      equationProcessor = equationProcessorFactory.CreateEquationProcessor(session, Class, Object);
      loggingHelper = legacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.FakeProfiler);
    }


    #endregion

    #region Properties

    internal ISession Session
    {
      get;
      private set;
    }

    internal IClass Class
    {
      get;
      private set;
    }

    // Allows external code (notably the DBAGGREGATE provider) to pass in a source
    // to use for resolving parameters.
    public void SetSourceContext(object source)
    {
      // The stored context is read later by the Object getter and handed on to the name/value map
      // and to the DB aggregate data map.
      _sourceContext = source;

      if (_sourceContext is Object)
        Object = _sourceContext as IObject;
      else
      {
        if ((_object == null) && (Session == null))
          source = null;
      }
    }

    internal IObject Object
    {
      get
      {
        // Loads an object only while none is cached, trying in order the last data row, a data-row
        // context, then a filter query context; the row cases read the ID from "_1" with this
        // class, the filter case uses BaseObjectID with the filter's base class.
        if (_object == null)
        {
          if (_gdoReference != null)
          {
            long objectId = Convert.ToInt64(_gdoReference["_1"]);

            _object = _objectProvider.GetObject(
              Session,
              Class.ID,
              objectId);
          }
          else if (_sourceContext is GenericDataObject)
          {
            long objectId = Convert.ToInt64((_sourceContext as GenericDataObject)["_1"]);

            _object = _objectProvider.GetObject(
              Session,
              Class.ID,
              objectId);
          }
          else if (_sourceContext is IFilterQuery)
          {
            IFilterQuery fq = _sourceContext as IFilterQuery;

            // A BaseObjectID of 0 means no base object, so Object stays null and the next access
            // tries again.
            if (fq.BaseObjectID != 0)
            {
              _object = _objectProvider.GetObject(
                Session,
                fq.BaseClassID,
                fq.BaseObjectID
              );
            }
          }
        }
        return _object;
      }
      set { _object = value; }
    }

    #endregion

    #region Methods

    #region ITransientResolver_VW5 Members

    /// <summary>
    /// Resolves all transient values encountered in the specified data object.
    /// </summary>
    /// <param name="gdo">Data object to resolve.</param>
    /// <returns>True if any columns were updated.</returns>
    public bool ResolveAllTransientValues(GenericDataObject gdo)
    {
      // Setting the row lets the Object getter load the object through its "_1" column when an
      // equation needs it, unless an object is already cached.
      _gdoReference = gdo;

      object o = null;

      // Column names are compared ignoring case; a row holding two names that differ only in case
      // makes Add throw.
      Dictionary<string, object> d = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

      foreach (string colName in gdo.ColumnNames)
      {
        gdo.TryGetValue(colName, out o);
        d.Add(colName, o);
      }

      INameValueMap nvMap = _helperObjectFactory.CreateNameValueMap(Session, d, _sourceContext);

      bool updated = resolveAllTransientValues(nvMap);

      if (updated)
      {
        // Copy new/updated name/value pairs back to the generic data object.
        NameValueMap.UpdateFromNameValueMap(d, nvMap);
        // Each map entry, including newly computed ones, replaces the row's column of the same
        // name.
        UpdateGenericDataObject(gdo, nvMap);
      }
      return updated;
    }

    private void UpdateGenericDataObject(GenericDataObject gdo, INameValueMap nvMap)
    {
      foreach (string colName in nvMap.Keys)
      {
        INullableValue nVal = null;
        nvMap.TryGetValue(colName, out nVal);
        gdo.Remove(colName);
        gdo[colName] = nVal.Value;
      }
    }

    // Resolves all transient attributes using workflow if necessary.
    public bool ResolveAllTransientValues(IObject obj)
    {
      // An existing context is kept, so a context given earlier through SetSourceContext takes
      // precedence over obj.
      if (_sourceContext == null)
        SetSourceContext(obj);

      INameValueMap nvMap = _helperObjectFactory.CreateNameValueMap(obj, true);
      bool updated = resolveAllTransientValues(nvMap);

      if (updated)
        NameValueMap.UpdateFromNameValueMap(obj, nvMap, _helperObjectFactory);

      return updated;
    }

    public void ClearAllTransientValues(IObject wvObject, bool localOnly = true)
    {
      AttributeValueList avals = new AttributeValueList();

      IAttributeValueList attributeValues = null;

      attributeValues = wvObject.AttributeValues;

      // Transient values are gathered first and removed in a second loop, so the list is not
      // changed while it is being enumerated.
      foreach (IAttributeValue av in attributeValues)
      {
        if (av.Attribute.IsTransient)
          avals.Add(av);
      }

      foreach (IAttributeValue av in avals)
        attributeValues.Remove(av);
    }

    public IDataAddressList AddInTransientSources(IDataAddressList addressList)
    {
      // Returns the input list unchanged when no address has a transient with a manifest. On the
      // first such address the whole input is copied into a new list once; each manifest alias is
      // then appended as a numeric dotted address, with no check for duplicates.
      TransientSourceAddressList newList = new TransientSourceAddressList();

      foreach (IDataAddress address in addressList.DataAddresses)
      {
        var tInfo = _helperObjectFactory.GetTransientInfo(Session, Class, address.DataAddress);
        if (tInfo != null && tInfo.Manifest != null)
        {
          if (newList.Count == 0)
          {
            foreach (IDataAddress addr in addressList.DataAddresses)
            {
              newList.Add(addr);
            }
            // Reassigning addressList does not disturb the loop, which iterates the array already
            // taken from the original list.
            addressList = newList;
          }
          foreach (object alias in tInfo.Manifest.AttributeManifest)
          {
            IDottedAddress dA = _dottedAddressProvider.CreateDottedAddress(Session, Class, alias.ToString());
            newList.Add(new TransientSourceAddress(dA.NumericDottedAddress));
          }

        }
      }
      return addressList;
    }

    public List<string> AddInTransientSources(IFilterQuery filterQuery)
    {
      // Holds only the addresses this method adds to the query. The result is null unless the
      // extended-class column was added or some view attribute is transient, so composite key
      // columns added on their own still give null.
      List<string> returnList = new List<string>();
      bool transientFound = false;

      // Tracks numeric addresses already selected, so no column is added to the query twice.
      List<string> addresses = new List<string>();
      foreach (IFilterViewAttribute attribute in filterQuery.ViewAttributes)
      {
        addresses.Add(attribute.DataAddress);
      }

      IClass filterClass = filterQuery.Filter.Class;

      if (filterClass.IsExternal && filterClass.IsExtended && !filterClass.IsAnyFlagSet(ClassFlags.ExtendedClass))
      {
        filterQuery.AddViewAttribute("93", "extended_ID", false);
        returnList.Add("93");
        transientFound = true;
      }

      if (filterClass.IsExternal)
      {
        foreach (var attr in filterClass.CompositeKeyComponents)
        {
          var attrID = attr.ID.ToString();
          
          if (!addresses.Contains(attrID))
          {
            addresses.Add(attrID);
            filterQuery.AddViewAttribute(attr.Name, attr.Name, false);
            returnList.Add(attrID);
          }
        }
      }
      // Every transient counts as found, but only one with a manifest adds columns: each alias
      // becomes a dotted address, added to the query by its named form and recorded by its numeric
      // form.
      foreach (FilterViewAttribute viewAttr in filterQuery.Filter.ViewAttributes)
      {
        ITransientInfo tInfo = _helperObjectFactory.GetTransientInfo(Session,  filterClass, viewAttr.DataAddress);
        if (tInfo != null)
        {
          if (tInfo.Manifest != null)
          {
            //this transient has a manifest meaning it has a source specification such as Now() or 
            // a.b.c.d.e on which the transient value depends
            //create a dotted address for each of these components as columns to be selected in the filter query
            foreach (object alias in tInfo.Manifest.AttributeManifest)
            {
              IDottedAddress dA = _dottedAddressProvider.CreateDottedAddress(Session, filterClass, alias.ToString());
              if (!addresses.Contains(dA.NumericDottedAddress))
              {
                addresses.Add(dA.NumericDottedAddress);
                filterQuery.AddViewAttribute(dA.NamedDottedAddress, dA.NamedDottedAddress, false);
                returnList.Add(dA.NumericDottedAddress);
              }
            }
          }
          transientFound = true;
        }        
      }

      if (!transientFound)
        return null;
      
      return returnList;
    }

    private bool resolveAllTransientValues(INameValueMap nvMap)
    {
      // Keyed by column name; newNames remembers the alias each column came under, so results are
      // written back under that alias.
      Dictionary<string, ITransientInfo> attributesToProcess = new Dictionary<string, ITransientInfo>();
      var resultsAttributeToProcess = new Dictionary<string, ITransientInfo>();
      var newNames = new Dictionary<string, string>();
      loggingHelper?.WriteToLog(1L, () => $"Resolving transient values (from {WorkViewUtility.GetAllMeldanixCallerInfo()})");

      // The DB aggregate data map is built only while the processor holds no object-to-function
      // values, so it is rebuilt on later calls only if it stayed empty.
      if (equationProcessor.MapObjectIDToFunctionValues == null || equationProcessor.MapObjectIDToFunctionValues.Count == 0)
      {
        equationProcessor.BuildDBAggregateDataMap(nvMap, _sourceContext);
      }

      foreach (string alias in nvMap.Keys)
      {
        string columnName = WorkViewUtility.AliasColumnNameToColumnName(alias);

        ITransientInfo info = _helperObjectFactory.GetTransientInfo(Session, Class, columnName);
        // Aggregates have nothing to compute here and keep the value the map holds.
        if (info != null && info.TransientType != TransientType.Aggregate)
        {
          // Two aliases that map to the same column name make Add throw, so each column may appear
          // in the map only once.
          attributesToProcess.Add(columnName, info);
          newNames.Add(columnName, alias);
        }
      }


      // Each pass tries every unresolved transient, so one that reads another can fail early and
      // succeed once that value is in the map. For example, with A reading B and A tried first,
      // pass one resolves only B and pass two resolves A. A pass that resolves nothing throws,
      // which ends the loop instead of repeating forever.
      while (resultsAttributeToProcess.Count != attributesToProcess.Count)
      {
        long prevCount = resultsAttributeToProcess.Count;

        foreach (var attribute in attributesToProcess.Keys)
        {
          if (!resultsAttributeToProcess.ContainsKey(attribute))
          {
            ITransientInfo info = attributesToProcess[attribute];
            bool resolved = false;
            object value = generateTransientValue(nvMap, info, out resolved);
            // The value is written to the map under the original alias even when unresolved, so
            // the map always holds the latest attempt.
            string outputName = newNames[attribute];
            
            // Save it in the name value map.
            nvMap[outputName] = new NullableValue(info.Attribute.Type, value);
            
            if (resolved)
            {
              resultsAttributeToProcess.Add(attribute, info);
              loggingHelper?.WriteToLog(
                2L,
                () => $"Calculated attribute set : Class: {info.Attribute.Class.Name},  Attribute: {info.Attribute.Name}");
            }
          }
        }

        if (prevCount == resultsAttributeToProcess.Count)
        {
          throw new Exception("Circular reference found while resolving computed values for class " + Class.Name);
        }
      }

      //return false if no transients are found
      return resultsAttributeToProcess.Count > 0 ? true : false;
    }

    /// <summary>
    /// Only pure equation transients are computed. Any other value returns null and stays
    /// unresolved, which then ends in the circular-reference exception.
    /// </summary>
    private object generateTransientValue(INameValueMap nvMap, ITransientInfo info, out bool resolved)
    {
      resolved = false;

      // Only the Equation and Aggregate bits are kept, so only a type whose remaining bits are
      // exactly Equation is computed; Aggregate, both bits or neither return null and leave
      // resolved false.
      var transientType = info.TransientType & (TransientType.Equation | TransientType.Aggregate);

      IAttribute attr = info.Attribute;

      if (transientType == TransientType.Equation)
      {
        // resolved starts true and is passed by ref, so the processor can clear it when an input
        // is not yet available.
        resolved = true;
        var calculationResult = equationProcessor.PerformCalculation(nvMap, info, ref resolved);
        calculationResult = ClassTriggerManager.getAttributeValueConvertingForType(attr.Type, calculationResult);

        //for float
        if (info.Attribute.SpecifyFloatPrecision
          && info.Attribute.Type == AttributeType.Float
          && info.Attribute.DataLen >= info.Attribute.MinimumFloatPrecision
          && info.Attribute.DataLen <= info.Attribute.MaximumFloatPrecision)
        {
          // With precision set and DataLen within the float bounds, the result becomes a
          // fixed-point string, e.g. DataLen 2 turns 3.14159 into "3.14".
          double res;
          if (Double.TryParse(calculationResult.ToString(), out res))
          {
            string format = String.Format("F{0}", info.Attribute.DataLen);
            calculationResult = res.ToString(format);
          }
        }
        else if (info.Attribute.Type == AttributeType.Currency)
        {
          // Currency is formatted the same way, e.g. DataLen 2 turns 12.5 into "12.50"; values
          // that do not parse stay as converted.
          decimal res;
          if (Decimal.TryParse(calculationResult.ToString(), out res))
          {
            calculationResult = res.ToString("F" + info.Attribute.DataLen);
          }
        }
        return calculationResult;
      }
      else
        return null;
    }
    #endregion

    #region Public Static Methods

    // Use this only on create.
    static public bool ResolveAllTransientValues(ISession session, IClass wvClass, GenericDataObject gdo)
    {
      // Builds a single-row resolver through the registered factory and sets the row as its source
      // context first, so equations needing the object can load it from the row's "_1" column.
      GenericDataObjectList gdoList = new GenericDataObjectList();
      gdoList.Add(gdo);

      ITransientResolverFactory transientResolverFactory = ServiceProvider.GetRequiredService<ITransientResolverFactory>();

      ITransientResolver transientResolver = transientResolverFactory.CreateTransientResolver(session, wvClass, gdoList);

      transientResolver.SetSourceContext(gdo);
      return transientResolver.ResolveAllTransientValues(gdo);
    }    

    #endregion
    #endregion
  }

  /// <summary>
  /// Minimal data address holding only the numeric dotted address string appended for a transient's
  /// dependency.
  /// </summary>
  class TransientSourceAddress : IDataAddress
  {
    #region Constructor

    public TransientSourceAddress(string dataAddress)
    {
      DataAddress = dataAddress;
    }
    #endregion

    #region IDataAddress Members

    public string DataAddress
    {
      get;
      set;
    }
    #endregion
  }

  class TransientSourceAddressList : List<IDataAddress>, IDataAddressList
  {
    #region Constructors

    public TransientSourceAddressList()
    {
    }
    #endregion

    #region IDataAddressList Members

    public IDataAddress[] DataAddresses
    {
      // Returns a new array on each call, so a caller iterating it is not affected by later Add
      // calls.
      get { return ToArray(); }
    }
    #endregion
  }

  // Represents an unresolved value, which can happen during transient resovle operations.
  internal class UnresolvedValue : NullableValue
  {
    /// <summary>
    /// Uses the protected constructor, leaving Value null so IsNull is true.
    /// </summary>
    public UnresolvedValue()
    {
    }
  }
}
