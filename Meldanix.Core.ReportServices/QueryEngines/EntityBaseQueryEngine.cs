using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Flags;
using Meldanix.Core.License;
using Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core;
using Meldanix.Data.Legacy;
using Meldanix.Entity;
using Meldanix.Entity.Common;
using Column = Meldanix.Entity.Column;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Shared;
using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.ReportingDashboards.Shared.RelativeDateTimes;
using Meldanix.ReportingDashboards.Shared.Services;
using Meldanix.ReportingDashboards.Shared.Structs;
using Meldanix.Types;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.ReportServices.QueryEngines
{
  /// <summary>
  /// Provides in-memory information about a Dashboard Query Engine
  /// </summary>
  public abstract class EntityBaseQueryEngine : QueryEngine, ISupportConfigurationImportExport
  {
    #region Private Members

    enum LocalConstraintFlags
    {
      None = 0,
      ValuesConvertedToParentIDs = 1
    }
    Dictionary<string,LocalConstraintFlags> _mapConstraintIDToConstraintFlags = new Dictionary<string,LocalConstraintFlags>();

    #endregion

    /// <summary>
    /// Provides in-memory information about a Dashboard Query Engine
    /// </summary>
    /// <param name="catalog"></param>
    /// <param name="id"></param>
    /// <param name="schemaName"></param>
    /// <param name="supportsConfigurationVersioning"></param>
    /// <param name="reportCategory"></param>
    protected EntityBaseQueryEngine(QueryEngineCatalog catalog, Guid id, string schemaName,
                                           bool supportsConfigurationVersioning = false, string reportCategory = null) :
                                             base(catalog, id, supportsConfigurationVersioning)
    {
      SchemaName = schemaName;
      // The category is stored in upper case because IsInReportingCategory compares it with
      // upper-cased UI parameters.
      ReportCategory = Meldanix.StringUtils.IsNotNullOrEmpty(reportCategory) ? reportCategory.ToUpper() : "";
    }

    /// <summary>
    /// IsLicensed - Verifies that a particular product is licensed
    /// </summary>
    /// <returns>Returns true if licensed</returns>
    public override bool IsLicensed(string dataSource, out string message)
    {
      LicenseManager licenseManager = LicenseManager.GetLicenseManager(dataSource);

      // Make sure we are licensed for dashboards at all (Base dashboarding license).
      if (licenseManager.IsProductLicensed(ProductType.ReportingDashboards))
      {
        // A dashboard license alone is not enough. An engine with no product types is never
        // licensed, and in that case no message is returned.
        if (ValidProductTypeCodes == null || ValidProductTypeCodes.Length == 0)
        {
          // If we have a empty product code.
          message = null;
          return false;
        }

        // Make sure we are licensed for the Query Engine's ProductType(s).
        foreach (ProductType productType in ValidProductTypeCodes)
        {
          if (licenseManager.IsProductLicensed(ProductType.ReportingDashboards) &&
            licenseManager.IsProductLicensed(productType))
          {
            message = null;
            return true;
          }
        }
      }

      message = Localization.Strings.GetString("STR_RS_DATASOURCE_NOT_LICENSED_FOR_DASHBOARDS", dataSource);
      return false;
    }

    /// <summary>
    /// This list of valid product types, that the dashboard can target.  A dashboard can only be targeted to the current
    /// system if the license supports all the desired products.
    /// </summary>
    public Meldanix.ProductType[] ValidProductTypeCodes
    {
      get;
      set;
    }

    /// <summary>
    /// Gets the entity schema internal name (not the display name)
    /// </summary>
    public string SchemaName
    {
      get;
      private set;
    }

    /// <summary>
    /// For a given schema, targets the available report queries to a specific category of queries. This 
    /// value matches the Use Expression in the query designer for this particular report query.
    /// </summary>
    protected string ReportCategory
    {
      get;
      set;
    }

    /// <summary>
    /// Returns true if input constraints should be sorted by display name
    /// </summary>
    protected virtual bool SortConstraintsByDisplayName
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Returns true if date only constraint detecting and handling should/should not be applied.  For newer query
    /// engines, since 12.0 this should always be true (unless overridden).  For older query engines it should always
    /// default to false for safety.
    /// </summary>
    protected virtual bool AutoDetectDateOnlyConstraints
    {
      get
      {
        // Default to true but allow subclasses to override.
        return true;
      }
    }

    /// <summary>
    /// Returns true if legacy (11.x) dashboard queries that passed exact match dates with a literal of
    /// 12:00 am should be converted to null dates
    /// </summary>
    protected virtual bool ConvertLegacyDatesToNulls
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Returns true if query engine should delay lookup of valid input domain value until user requests.
    /// </summary>
    protected virtual bool ResolveDomainValueOnDemand
    {
      get
      {
        return true;
      }
    }

    #region Query Execution Overrides

    /// <summary>
    /// Executes the entity query and returns the number of matching rows.
    /// </summary>
    /// <param name="session"><see cref="Meldanix.ISession"/></param>
    /// <param name="args"><see cref="ExecuteQueryParams"/></param>
    /// <returns><see cref="Int64"/></returns>
    protected override Int64 ExecuteQueryCountImpl(Meldanix.ISession session, ExecuteQueryParams args)
    {
      Meldanix.Entity.Query query;
      EntityBaseQueryDefinition entityQueryDef;
      Session coreSession;

      coreSession = CoreAbsSession.SafelyCastToSession(session);
      entityQueryDef = GetExecuteQueryDef(coreSession, args);
      query = Entity.Query.CreateFromQueryDef(
             TypeRepository.GetRepository(session.DataSourceName),
             coreSession,
             entityQueryDef.QueryDefinition,
             null);
      // The count query uses the same definition and date handling as execution, so the count
      // matches the rows that execution would return before any row limit. Like execution, it
      // calls ApplyQuerySecurity.
      query.UseExtraDateOnlyConstraintHandling = AutoDetectDateOnlyConstraints;
      query.DataSourceName = args.ReportingDataSource;
      ApplyQuerySecurity(coreSession, query);

      Int64 count = query.ExecuteForCount(null);

      return count;
    }

    /// <summary>
    /// Obtains the query definition for the query associated with the configuration
    /// </summary>
    /// <param name="session"></param>
    /// <param name="config"></param>
    /// <returns></returns>
    protected QueryDefinition GetMasterQueryDefinition(Meldanix.ISession session, IConfigurationPropertyBag config)
    {
      Session coreSession = CoreAbsSession.SafelyCastToSession(session);
      return TypeRepository.GetRepository(coreSession.DataSourceName).FindQuery(getCurrentSourceTypeName(config));
    }

    /// <summary>
    /// Obtains the field from the configuration based upon its data address and returns the associated
    /// column that was found.
    /// </summary>
    /// <param name="session"></param>
    /// <param name="config"></param>
    /// <param name="dataAddress"></param>
    /// <param name="matchingCol"></param>
    /// <returns></returns>
    protected EntityField GetFieldFromMasterQuery(Meldanix.ISession session, IConfigurationPropertyBag config, String dataAddress, ref Column matchingCol)
    {
      TypeRepository tr = TypeRepository.GetRepository(session.DataSourceName);
      QueryDefinition qdef = GetMasterQueryDefinition(session, config);
      
      return getFieldFromMasterQuery(tr, qdef, dataAddress, out matchingCol);
    }

    /// <summary>
    /// Output columns are searched before constraints. When both match, the column's field is
    /// returned and matchingCol is set; for a constraint-only match, matchingCol stays null.
    /// </summary>
    private EntityField getFieldFromMasterQuery(TypeRepository tr, QueryDefinition qdef, String dataAddress, out Column matchingCol)
    {
      matchingCol = null;

      // First find matching output column in the result set for our user selected data address.
      foreach (Column colDef in qdef.Columns)
      {
        if (colDef.DataAddress == dataAddress)
        {
          matchingCol = colDef;
          return colDef.GetField(tr, qdef);
        }
      }

      // Otherwise, look to see if an input constraint is associated with this data address.
      foreach (Constraint constraintDef in qdef.Constraints)
      {
        if (constraintDef.DataAddress == dataAddress)
        {
          return constraintDef.GetField(tr, qdef);
        }
      }

      return null;
    }

    protected Constraint GetConstraintFromMasterQuery(Meldanix.ISession session, IConfigurationPropertyBag config, string dataAddress)
    {
      QueryDefinition qdef = GetMasterQueryDefinition(session, config);
      return getConstraintFromMasterQuery(qdef, dataAddress);
    }

    protected Constraint getConstraintFromMasterQuery(QueryDefinition qdef, string dataAddress)
    {
      // Look to see if an input constraint is associated with this data address.
      foreach (Constraint constraintDef in qdef.Constraints)
      {
        if (constraintDef.DataAddress == dataAddress)
        {
          return constraintDef;
        }
      }

      return null;
    }

    /// <summary>
    /// Gets all available display columns constructed from the master query 
    /// for a given ReportQueryConfiguration object.
    /// </summary>
    /// <param name="session">Current session</param>
    /// <param name="config"><see cref="DataProviderConfiguration"/> configuration</param>
    /// <returns>Collection of <see cref="QueryColumn"/></returns>
    public override IEnumerable<QueryColumn> GetAllDisplayColumns(
      ISession session,
      DataProviderConfiguration config)
    {
      return getAllDisplayColumns(session, config.Configuration);
    }

    /// <summary>
    /// Gets all available Input definitions constructed from the master query 
    /// for a given ReportQueryConfiguration object.
    /// </summary>
    /// <param name="session">Current Session</param>
    /// <param name="config"><see cref="DataProviderConfiguration"/> configuration</param>
    /// <returns>Collection of <see cref="InputDefinition"/></returns>
    public override IEnumerable<InputDefinition> GetInputDefinitions(
      ISession session,
      DataProviderConfiguration config)
    {
      return getInputDefinitions(session, config.Configuration, config.ReportingDataSource);
    }

    /// <summary>
    /// Gets all available configuration input definitions for the given configuration.
    /// Same output as GetInputDefinitions.
    /// </summary>
    /// <param name="session"></param>
    /// <param name="config"></param>
    /// <returns></returns>
    public override IEnumerable<InputDefinition> GetConfigurationInputDefinitions(ISession session,
                                                                                  DataProviderConfiguration config)
    {
      return GetInputDefinitions(session, config);
    }

    /// <summary>
    /// Attempts to find the display column with the given data address.
    /// </summary>
    /// <param name="session"></param>
    /// <param name="args"></param>
    /// <param name="dataAddress"></param>
    /// <param name="column"></param>
    /// <returns></returns>
    protected bool TryGetColumn(ISession session, GetColumnParams args, String dataAddress, out QueryColumn column)
    {
      IEnumerable<QueryColumn> columns = getAllDisplayColumns(session, args.Configuration);

      column = null;
      foreach (QueryColumn col in columns)
      {
        if (col.ColumnID == dataAddress)
        {
          column = col;
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Attempts to get the column from the input definition, which becomes a 'column'.
    /// </summary>
    /// <param name="args"></param>
    /// <param name="column"></param>
    /// <returns></returns>
    public override bool TryGetColumn(ISession session, GetColumnParams args, out QueryColumn column)
    {
      column = null;

      // Display columns are looked up by data address; other modes treat a prompt input as a
      // column.
      if (args.ColumnMode == DataProviderColumnMode.DisplayColumn)
      {
        TryGetColumn(session, args, args.ColumnID, out column);
      }
      else
      {
        IEnumerable<InputDefinition> inputDefinitions = getInputDefinitions(
          session,
          args.Configuration,
          args.ReportingDataSource);

        foreach (InputDefinition inputDef in inputDefinitions)
        {
          if (inputDef.ID == args.ColumnID)
          {
            column = new QueryColumnImpl(ReportDataTypeCodeService.GetReportDataTypeCode(inputDef.DataType), inputDef.ID, inputDef.Caption, inputDef);
            break;
          }
        }
      }

      return column != null;
    }

    /// <summary>
    /// Query engine base implementation for collecting the available set of report columns
    /// for display types (associated with Output columns)
    /// </summary>
    /// <param name="session">active session</param>
    /// <param name="config">The report query configuration</param>
    /// <returns></returns>
    protected IEnumerable<QueryColumn> getAllDisplayColumns(ISession session, IConfigurationPropertyBag config)
    {
      IConfigurationPropertyBagService svc = ReportingDashboardsProvider.GetRequiredService<IConfigurationPropertyBagService>();
      IEnumerable<string> selectedColumns = svc.GetList<string>(config, "DisplayColumns");

      // Returns a set of columns that we previously configured.
      foreach (string dataAddress in selectedColumns)
      {
        Column col = null;
        EntityField field = GetFieldFromMasterQuery(session, config, dataAddress, ref col);

        string fieldName = dataAddress;
        if (col != null)
        {
          fieldName = col.HeadingName;
        }
        else
        {
          fieldName = field.DisplayName;
        }

        // Headings that start with "STR_" are resource keys and are translated. The character
        // checks only skip StartsWith for names that clearly do not match.
        if (fieldName.Length > 1 && fieldName[0] == 'S' && fieldName[1] == 'T' && fieldName.StartsWith("STR_"))
        {
          fieldName = Meldanix.Localization.Strings.GetString(fieldName);
        }

        // The column ID is the data address, not the heading, so renamed headings do not break the
        // configured columns.
        QueryColumn qc = new QueryColumnImpl(ReportDataTypeFromEntityDataType(field.DataType), dataAddress, fieldName);
        
        yield return qc;
      }
    }

    /// <summary>
    /// Query engine base implementation of collecting the available set of input definitions
    /// for input types (associated with Input columns)
    /// </summary>
    /// <param name="session">active session</param>
    /// <param name="config">Report query configuration which houses this column</param>
    /// <param name="dataSourceName">Data source where this query is being executed</param>
    /// <returns>Collection of <see cref="InputDefinition"/></returns>
    protected IEnumerable<InputDefinition> getInputDefinitions(ISession session, IConfigurationPropertyBag config, string dataSourceName)
    {
      IConfigurationPropertyBagService svc = ReportingDashboardsProvider.GetRequiredService<IConfigurationPropertyBagService>();
      IEnumerable<string> selectedPromptColumns = svc.GetList<string>(config, "PromptColumns");
      TypeRepository tr = TypeRepository.GetRepository(session.DataSourceName);
      QueryDefinition qdef = GetMasterQueryDefinition(session, config);

      // Nothing is returned when no prompt columns are configured.
      if (selectedPromptColumns != null)
      {
        var alphaSortedConstraints = new SortedList(StringComparer.CurrentCultureIgnoreCase);

        // Returns a set of columns that we previously configured.
        foreach (string dataAddress in selectedPromptColumns)
        {
          Column col;
          EntityField field = getFieldFromMasterQuery(tr, qdef, dataAddress, out col);
          Constraint constraint = getConstraintFromMasterQuery(qdef, dataAddress);

          // Skip system constraints (data access etc)
          if ((constraint.Flags & 65536) != 0)
          {
            continue;
          }

          InputDefinition inpDef = CreateInputDefinition(session, constraint, field, config, dataSourceName, false /*inputRequired*/);

          // When sorting is on, nothing is yielded until every prompt has been read. Captions are
          // compared without regard to case, and a later prompt with the same caption is dropped.
          if (SortConstraintsByDisplayName)
          {
            if (!alphaSortedConstraints.ContainsKey(inpDef.Caption))
            {
              alphaSortedConstraints.Add(inpDef.Caption, inpDef);
            }
          }
          else
          {
            yield return inpDef;
          }
        }

        // If do sort by display name, and have constrainst here, do so and return now.
        if (SortConstraintsByDisplayName)
        {
          foreach (DictionaryEntry entry in alphaSortedConstraints)
          {
            yield return entry.Value as InputDefinition;
          }
        }
      }
    }


    // Execute the entity query and return process rows as they are read off
    protected override DataProviderResults GetPreviewDataImpl(ISession session, ExecuteQueryParams args)
    {
      return new PreviewResultsEnumerable(session, this, args);
    }

    protected override DataProviderResults ExecuteQueryImpl(ISession session, ExecuteQueryParams args)
    {
      return new ExecuteResultsEnumerable(session, this, args);
    }

    /// <summary>
    /// Base class virtual for obtaining the query definition of the execution request.
    /// Subclasses can override this behavior.
    /// </summary>
    /// <param name="session"></param>
    /// <param name="args"></param>
    /// <returns></returns>
    protected virtual EntityBaseQueryDefinition GetExecuteQueryDef(Meldanix.ISession session, ExecuteQueryParams args)
    {
      QueryDefinition qdef = GetMasterQueryDefinition(session, args.Configuration);
      // A new definition is built over the master type, so only the requested display columns and
      // the filters built here take part in execution.
      QueryDefinition newDef = new QueryDefinition("rsDef", qdef.TypeName);

      // Add display columns
      foreach ( IDataProviderDisplayColumn dispCol in args.DisplayColumns)
      {
        Column col = new Column();
        col.DataAddress = dispCol.ColumnID;
        col.HeadingName = dispCol.DisplayName;

        newDef.Columns.Add(col);
      }

      Constraint lastAddedConstraint = null;
      string constraintID = string.Empty;

      // Only system constraints (flag 65536) are copied from the master query; those are always
      // applied. The other master constraints are replaced by the user's dynamic parameters.
      foreach (Constraint realConstr in qdef.Constraints)
      {
        if ((realConstr.Flags & 65536) != 0)
        {
          newDef.AddConstraint(realConstr);
          lastAddedConstraint = realConstr;
          continue;
        }
      }

      if (args.DynamicParameters != null)
      {
        // isFirstArg is true while a "(" group is open over consecutive constraints that share one
        // data address. Same-address values form one parenthesised OR group, for example (X = 200
        // OR X = 300) AND Y = 5.
        bool isFirstArg = false;

        // Add input constraints.
        foreach (IInputParameter val in args.DynamicParameters)
        {
          // Inputs with a null value, or with a value whose text is empty, add no constraint at
          // all.
          if (val.Value != null && !Meldanix.StringUtils.IsNullOrEmpty(val.Value.ToString()))
          {
            // New constraint group
            if (lastAddedConstraint != null && constraintID != val.ID && lastAddedConstraint.Connector == QueryConnector.Or)
            {
              lastAddedConstraint.Connector = QueryConnector.And;
            }

            // Range date/time constraint operators
            if (val.DataType == InputDataType.DateTimeRange || val.DataType == InputDataType.DateRange)
            {
              Constraint cons = new Constraint();
              cons.DataAddress = val.ID;
              cons.Connector = QueryConnector.And;
              cons.GroupingFlags = QueryGrouping.Begin;
              cons.Operator = QueryOperator.GreaterThanEquals;
              
              // For range data types the value must implement IRangeRelativeDateTime. Any other
              // value fails this cast.
              IRangeRelativeDateTime rdt = (IRangeRelativeDateTime)val.Value;
              cons.AttributeValue = rdt.GetRange().Item1.ToString();
              newDef.AddConstraint(cons);

              cons = new Constraint();
              cons.DataAddress = val.ID;
              cons.Connector = (val.BinaryOperator == BinaryOperator.AND ? QueryConnector.And : QueryConnector.Or);
              cons.GroupingFlags = QueryGrouping.End;
              cons.Operator = QueryOperator.LessThanEquals;

              // Convert this to exclusive end of day for DateTimeRanges
              if (val.DataType == InputDataType.DateTimeRange)
              {
                cons.AttributeValue = Utilities.EndOfDayHelper(rdt.GetRange().Item2).ToString();
              }
              else  // DateRange should not be modified
              {
                cons.AttributeValue = rdt.GetRange().Item2.ToString();
              }

              newDef.AddConstraint(cons);
            }
            else
            {
              string addressToUse = val.ID;

              // For inputs flagged ValuesConvertedToParentIDs, the picked values are the parent
              // record IDs, so the constraint is moved to the parent address. For example,
              // ":rel.name" becomes ":rel".
              if ((resolveLocalConstraintFlags(session, val.ID, args) & LocalConstraintFlags.ValuesConvertedToParentIDs) != 0)
              {
                int idxAddr = val.ID.LastIndexOf('.');
                if (idxAddr != -1)
                {
                  addressToUse = val.ID.Substring(0, idxAddr);
                }
                else
                {
                  // With no dot there is the implication that the constraint is the primary key
                  // with a "System>pkColumnName" type data address.
                  addressToUse = newDef.GetPrimaryEntityType(new TypeRepository(session.DataSourceName)).PrimaryKey.ColumnName;
                }
              }

              // There is at least one constraint that we need to apply.  So find the last one and begin the sequence "(".
              if (lastAddedConstraint != null)
              {
                // A same-address run opens its "(" on the previous constraint. The group is opened
                // only once per run.
                if (lastAddedConstraint.DataAddress == addressToUse)
                {
                  if (!isFirstArg)
                  {
                    isFirstArg = true;
                    lastAddedConstraint.GroupingFlags = QueryGrouping.Begin;
                  }
                }
                else
                {
                  // A change of address closes any open group on the previous constraint before
                  // the new one is added.
                  if (isFirstArg)
                  {
                    lastAddedConstraint.GroupingFlags = QueryGrouping.End;
                    isFirstArg = false;
                  }

                  if (lastAddedConstraint.Connector == QueryConnector.Or)
                  {
                    // Since we are doing an in-list or-value comparison (and X IN (200, 300))
                    // we need to ensure the Connector is not a Or for this constraint.
                    lastAddedConstraint.Connector = QueryConnector.And;
                  }
                }
              }

              Constraint constr = new Constraint();
              constr.DataAddress = addressToUse; 
              constr.Connector = (val.BinaryOperator == BinaryOperator.AND ? QueryConnector.And : QueryConnector.Or);

              // Only apply the 'singleDate' aspect if yes, the user selected a relative date (single date).
              // And yes, we can only support a single relative date meaning we cannot support multiple *relative* 
              // date conversions (but we can support range datetimes which are unioned with BinaryOperator.OR.
              if (val.Value is ISingleRelativeDateTime)
              {
                constr.AttributeValue = ((IRelativeDateTime)(ISingleRelativeDateTime)val.Value).GetDates().FirstOrDefault().ToString();
              }
              else
              {
                constr.AttributeValue = (val.Value == null ? "" : val.Value.ToString());
              }

              constr.Operator = toEntityOperator(val.LogicalOperator);
              newDef.AddConstraint(constr);

              // constraintID records the last input that added a plain constraint, which is how
              // the next iteration detects the start of a new group. Range inputs do not update
              // it.
              lastAddedConstraint = constr;
              constraintID = val.ID;
            }
          }
        }

        // Last constraint that is not null and needs to be concluded.  As a close paren.
        if (lastAddedConstraint != null)
        {
          if (isFirstArg == true)
          {
            lastAddedConstraint.GroupingFlags = QueryGrouping.End;
            isFirstArg = false;
          }

          // There is no point in this cons operator to have the special (AND, OR) expression
          lastAddedConstraint.Connector = QueryConnector.And;
        }
      }

      return new EntityBaseQueryDefinition( newDef);
    }

    /// <summary>
    /// Results are cached per constraint ID for the life of the engine instance, so the master
    /// query is inspected only once per ID. A cached value is reused even if the configuration
    /// later names a different source type.
    /// </summary>
    private LocalConstraintFlags resolveLocalConstraintFlags(Meldanix.ISession session, string constraintId, ExecuteQueryParams args)
    {
      LocalConstraintFlags flags = LocalConstraintFlags.None;

      if (!_mapConstraintIDToConstraintFlags.TryGetValue(constraintId, out flags))
      {
        TypeRepository tr = TypeRepository.GetRepository(session.DataSourceName);
        QueryDefinition qdef = GetMasterQueryDefinition(session, args.Configuration);
        Column col;
        EntityField field = getFieldFromMasterQuery(tr, qdef, constraintId, out col);

        Constraint constraint = getConstraintFromMasterQuery(qdef, constraintId);
        if (constraint != null)
        {
          // Look for a pick list entry first.  This business rules enabled
          // field type (SINGLE_CHAR_CHOICE) will be converted into an integer
          // value only in the context of Dup Check processor in Capture and Meldanix.Core.Services
          bool queryUsesIDs = true;
          bool returnUniqueValues = false;

          // A field with no pick list, no data set and no related type gets its domain values from
          // the parent records' IDs. Its constraint therefore has to target the parent address.
          bool hasPickList = checkForNamedPicklistQuery(field, out returnUniqueValues, out queryUsesIDs).Length > 0;
          if (!hasPickList && 
              Meldanix.StringUtils.IsNullOrEmpty(field.DataSetName) &&
              field.RelatedTypeID == 0)
          {
            flags = LocalConstraintFlags.ValuesConvertedToParentIDs;
          }
        }

        // Update the cache so only the first time do we incur this overhead:
        _mapConstraintIDToConstraintFlags[constraintId] = flags;
      }

      return flags;
    }
    protected virtual EntityBaseQueryDefinition GetPreviewQueryDef(Meldanix.ISession session, ExecuteQueryParams args)
    {
      return null;
    }

    /// <summary>
    /// Returns true if this query uses an external database connection/records from an external database.  This is part of
    /// an implementation to support external database connections where the connections are potentially selectable by the user
    /// from a pick list.
    /// </summary>
    /// <param name="config"></param>
    /// <returns></returns>
    protected internal virtual bool IsUsingAnExternalDatabase(IConfigurationPropertyBag config)
    {
      return false;
    }

    /// <summary>
    /// Gets the associated external database ID that a configuration is referencing.  This value is -1 if the config isn't referencing an
    /// external database.
    /// </summary>
    /// <param name="config"></param>
    /// <returns></returns>
    protected internal virtual Int64 GetExternalDatabaseId(IConfigurationPropertyBag config)
    {
      return (Int64)(-1);
    }
    #endregion Query execution

    #region Source selection (like picklist query or data set values)

    /// <summary>
    /// Gets whether the user may select the source type of the query.
    /// </summary>
    public bool SupportsSourceTypeSelection
    {
      get;
      protected set;
    }

    /// <summary>
    /// Returns the list of available source types for a given schema and optional category (from ReportCategory) for this particular query engine.
    /// </summary>
    /// <param name="session">Session object</param>
    /// <returns>List of available entity query source types</returns>
    public List<string> AvailableSourceTypes(ISession session)
    {
      return availableSourceTypesFromDashboardMarkedQueries(session);
    }

    private void setCurrentSourceTypeName(IConfigurationPropertyBag config, string currentSourceTypeName)
    {
      IConfigurationPropertyBagService svc = ReportingDashboardsProvider.GetRequiredService<IConfigurationPropertyBagService>();
      svc.Set<string>(config, "SelectedSourceType", currentSourceTypeName);
    }

    private string getCurrentSourceTypeName(IConfigurationPropertyBag config)
    {
      IConfigurationPropertyBagService svc = ReportingDashboardsProvider.GetRequiredService<IConfigurationPropertyBagService>();
      return svc.Get<string>(config, "SelectedSourceType");
    }

    #endregion

    /// <summary>
    /// Handles a configuration command sent from the configuration user interface.
    /// </summary>
    /// <param name="session"></param>
    /// <param name="commandData"></param>
    /// <param name="config"></param>
    /// <param name="response"></param>
    public override void HandleConfigurationCommand(Meldanix.ISession session, Element commandData, 
      DataProviderConfiguration config, out Element response)
    {
      IConfigurationPropertyBag configSettings = config.Configuration;
      var command = Convert.ToString(commandData["Command"]);
      switch (command)
      {
        case "GetAvailableSourceTypes":
          // Sync the available types from the Query Engine into the configuration.
          response = new Element("Response");
          response["SupportsSourceTypeSelection"] = SupportsSourceTypeSelection.ToString();

          ElementList sourceTypes = new ElementList("SourceTypes");
          foreach (var source in AvailableSourceTypes(session))
          {
            Element sourceType = new Element("type");
            sourceType["Name"] = source;
            sourceTypes.AddFast(sourceType);
          }
          response["AvailableSourceTypes"] = sourceTypes;
          break;

        case "GetMasterColumnInformation":

          response = new Element();

          // Create display column elements
          ElementList displayColumns = createDisplayColumnsElementList(session, configSettings);
          response["DisplayColumns"] = displayColumns;

          // Create prompt column elements
          ElementList promptColumns = createConstraintElementList(session,configSettings);
          response["PromptColumns"] = promptColumns;
          // This case returns directly, where the other case breaks; both leave the method with
          // response assigned.
          return;

        default:
          // Unknown commands throw, so every command sent from the configuration UI must be
          // handled here.
          throw new ArgumentException(string.Format("Unknown configuration command: {0}", command));
      }
    }

    private ElementList createConstraintElementList(ISession session, IConfigurationPropertyBag configSettings)
    {
      EntityType masterType = GetMasterQueryDefinition(session,configSettings).GetPrimaryEntityType(session as Session);
      TypeRepository tr = TypeRepository.GetRepository(session as Session);

      ElementList constraints = new ElementList("PromptColumns");
      foreach (Constraint cons in GetMasterQueryDefinition(session, configSettings).Constraints)
      {
        if ((cons.Flags & 65536) != 0)  // Hide 'system' constraints from the column selection UI
        {
          continue;
        }

        string colId = cons.DataAddress;

        Column temp = null;
        EntityField field = GetFieldFromMasterQuery(session, configSettings, colId, ref temp);
        Element eCol = cons.ToElement();
        eCol["IsRelationship"] = false;
        eCol["Name"] = Utility.CheckForStringTranslation(field.DisplayName);

        // Addresses without a dot are top-level fields. Dotted ones are nested under one
        // relationship entry for each path segment.
        if (colId.IndexOf('.') == -1)
        {
          constraints.AddFast(eCol);
        }
        else
        {
          EntityType currentType = masterType;
          ElementList currentColumnList = constraints;

          string[] colIdParts = FieldAddress.BreakIntoParts(colId);

          for (int i = 0; i < (colIdParts.Length - 1); i++)
          {
            currentColumnList = findOrCreateRelatedColumnEntry(tr, currentColumnList, colIdParts[i], ref currentType);
          }

          currentColumnList.AddFast(eCol);
        }
      }

      return constraints;
    }

    private ElementList createDisplayColumnsElementList(
      ISession session,
      IConfigurationPropertyBag configSettings)
    {

      EntityType masterType = GetMasterQueryDefinition(session, configSettings).GetPrimaryEntityType(session as Session);
      TypeRepository tr = TypeRepository.GetRepository(session as Session);

      ElementList displayColumns = new ElementList("DisplayColumns");

      foreach (Column col in GetMasterQueryDefinition(session, configSettings).Columns)
      {
        string colId = col.DataAddress;
        Element eCol = col.ToElement();
        eCol["headingname"] = Utility.CheckForStringTranslation(eCol["headingname"].ToString());

        EntityType currentType = masterType;
        eCol["IsRelationship"] = false;

        if (colId.IndexOf('.') == -1)
        {
          eCol["Name"] = colId;
          displayColumns.AddFast(eCol);
        }
        else
        {
          ElementList currentColumnList = displayColumns;

          string[] colIdParts = FieldAddress.BreakIntoParts(colId);

          for (int i = 0; i < (colIdParts.Length - 1); i++)
          {
            currentColumnList = findOrCreateRelatedColumnEntry(tr, currentColumnList, colIdParts[i], ref currentType);
          }

          string colName = colIdParts[colIdParts.Length - 1];
          eCol["Name"] = colName;

          currentColumnList.AddFast(eCol);
        }
      }

      return displayColumns;
    }

    /// <summary>
    /// Finds or creates the relationship entry for a column name in the given column list.
    /// </summary>
    /// <param name="tr"></param>
    /// <param name="currentColumnList"></param>
    /// <param name="columnName"></param>
    /// <param name="currentType"></param>
    /// <returns>The list of related columns under the relationship entry.</returns>
    private ElementList findOrCreateRelatedColumnEntry(
      TypeRepository tr,
      ElementList currentColumnList,
      string columnName,
      ref EntityType currentType)
    {
      // Search through the current list to see if a match exists.
      foreach (Element eCol in currentColumnList)
      {
        // Only entries that carry a related type are reused. A plain field with the same name does
        // not match, so a new relationship entry is created instead.
        if (eCol["Name"].ToString().Equals(columnName, StringComparison.InvariantCultureIgnoreCase) && eCol["RelatedTypeName"] != null)
        {
          currentType = tr.GetType(eCol["RelatedTypeName"].ToString());
          return eCol["RelatedColumns"] as ElementList;
        }
      }

      // Otherwise, we need to make the list
      Element newEntry = new Element("Column");
      ElementList relatedColumns = new ElementList("RelatedColumns");

      newEntry["Name"] = columnName;
      newEntry["IsRelationship"] = true;
      newEntry["RelatedColumns"] = relatedColumns;

      // A leading ':' names either a type, as in multi-type queries, or a relationship. A type
      // name is tried first.
      if (columnName[0] == ':')
      {
        // It is a named relationship so we need to store some information about the related type
        // to allow us to continue dotting to access it's columns
        string relationshipName = columnName.Substring(1);

        EntityType relType = tr.GetType(relationshipName);

        if (relType != null)
        {
          // Column name refers directly to a type (which is the case for multi type report queries) so 
          // use that type as the current type
          currentType = relType;
          newEntry["RelatedTypeName"] = currentType.Name;
          newEntry["headingname"] = Utility.CheckForStringTranslation(currentType.DisplayName);
        }
        else
        {
          // Column name refers to a relationship so decide which type is on the other end of the relationship
          // to allow us to progress to the next stage in the dotting march
          Relationship rel = tr.Relationships.Find(relationshipName);
          if (rel == null)
          {
            throw new Exception("Relationship not found for " + columnName);
          }

          // The walk moves to whichever end of the relationship is not the current type.
          string type = (rel.RelatedTypeName == currentType.Name) ? rel.TypeName : rel.RelatedTypeName;
          newEntry["RelatedTypeName"] = type;

          currentType = tr.GetType(type);
          newEntry["headingname"] = Utility.CheckForStringTranslation(currentType.DisplayName);
        }
      }
      else
      {
        // A plain segment is a foreign-key field. If the field is unknown, currentType stays the
        // same and the entry gets no related type.
        EntityField field = currentType.Fields.Find(columnName);
        if (field != null)
        {
          currentType = tr.GetType(field.RelatedTypeID);

          if (currentType != null)
          {
            newEntry["RelatedTypeName"] = currentType.Name;
          }

          newEntry["headingname"] = Utility.CheckForStringTranslation(field.DisplayName);
        }
      }

      currentColumnList.AddFast(newEntry);

      return relatedColumns;
    }

    public List<string> availableSourceTypesFromDashboardMarkedQueries(ISession session)
    {
      Session coreSession = CoreAbsSession.SafelyCastToSession(session);
      TypeRepository tr = TypeRepository.GetRepository(session.DataSourceName);
      List<string> query = new List<string>();

      foreach (QueryDefinition def in tr.Queries.Values)
      {
        // Not the right category.
        if ((def.Flags & 1) == 0)
        {
          continue;
        }

        // Look only to schemas that match our target schema so it's only displayed if this query applies to our target schema.
        if (def.GetSchemaName(tr) == SchemaName)
        {
          // See if we need to target in-return to a specific category of supported queries (or if we have no category, then by default
          // targets all queries as supported.
          if (Meldanix.StringUtils.IsNullOrEmpty(ReportCategory) || IsInReportingCategory(def))
          {
            query.Add(def.Name);
          }
        }
      }

      return query;
    }

    /// <summary>
    /// The category is upper-cased in the constructor, and UIParameters is upper-cased here, so
    /// this is a case-insensitive substring match within the query's UI parameters.
    /// </summary>
    private bool IsInReportingCategory(QueryDefinition def)
    {
      return (def.UIParameters.ToUpper().IndexOf(ReportCategory) != -1);
    }

    /// <summary>
    /// Reads the "picklist", "distinct" and "use_ids" UI parameters. An empty "distinct" value
    /// counts as true, and so does one starting with 'T'. "use_ids" is true unless its value starts
    /// with 'F'. An empty string returned means no pick list.
    /// </summary>
    private String checkForNamedPicklistQuery(EntityField field, out bool returnUniqueValues, out bool queryUsesIDs)
    {
      var picklistQueryName = "";

      returnUniqueValues = false;
      queryUsesIDs = true;

      if (Meldanix.StringUtils.IsNotNullOrEmpty(field.UIParameters))
      {
        var parms = field.GetUIParameterMap();
        if (parms.ContainsKey("picklist"))
        {
          picklistQueryName = parms["picklist"];
        }

        if (parms.ContainsKey("distinct"))
        {
          var strParm = parms["distinct"].ToString();
          returnUniqueValues = strParm.Length == 0 || Char.ToUpper(strParm[0]) == 'T';
        }

        if (parms.ContainsKey("use_ids"))
        {
          var strParm = parms["use_ids"].ToString();
          queryUsesIDs = strParm.Length == 0 || Char.ToUpper(strParm[0]) != 'F';
        }
      }


      return picklistQueryName;
     }

    protected InputDefinition CreateInputDefinition(
      Meldanix.ISession session,
      Constraint constraint,
      EntityField field,
      IConfigurationPropertyBag config,
      string dataSourceName,
      bool inputRequired,
      bool simpleDef = false)
    {
      // Flag 8192 turns Date and Time fields into range inputs.
      bool supportsRange = (constraint.Flags & 8192) != 0;

      InputDefinition inpDef = new InputDefinition(constraint.DataAddress, InputDataTypeFromEntityDataType(field.DataType, supportsRange))
      {
        EnableMultipleInstances = true,
        AllowMultipleSelections = false,
        AllowSelectibleLogicalOperator = true,
        Caption = field.DisplayName,
        HelpText = field.Description,
        InputRequired = inputRequired,
        DisplayOrder = (int)constraint.Sequence,
        RestrictUserInputToDomain = false,

        MaxLength = (field.DataType == EntityFieldType.Character || field.DataType == EntityFieldType.MessageDigest) ? 255 : 0,

        AllowMultipleInstanceBinaryOp = true
      };

      // Only constraints with flag 16384 get all logical operators and a values domain. simpleDef
      // stops recursion when the nested definitions below are built.
      if (!simpleDef && (constraint.Flags & 16384) != 0)
      {
        inpDef.LogicalOperatorSet = LogicalOperatorFlags.All;
        // Either let the values domain be resolved when the user requests it, or load it now.
        inpDef.PromptForValuesDomain = ResolveDomainValueOnDemand;
        if (!ResolveDomainValueOnDemand)
        {
          // Look for a pick list entry first.  This business rules enabled
          // field type (SINGLE_CHAR_CHOICE) will be converted into an integer
          // value only in the context of Dup Check processor in Capture and Meldanix.Core.Services
          bool queryUsesIDs = true;
          bool returnUniqueValues = false;

          string picklistQueryName = checkForNamedPicklistQuery(field, out returnUniqueValues, out queryUsesIDs);
          if (picklistQueryName.Length > 0)
          {
            inpDef.ValuesDomain = GetPicklistSelectionValues(session, field, picklistQueryName, returnUniqueValues, queryUsesIDs, dataSourceName);
          }
          else if (Meldanix.StringUtils.IsNotNullOrEmpty(field.DataSetName))
          {
            inpDef.ValuesDomain = GetDataSetValues(session, field, config);
          }
          else if (field.RelatedTypeID != 0)
          {
            inpDef.ValuesDomain = GetRelatedSelectionValues(session, field, config, dataSourceName);
          }
          else if (constraint.DataAddress.IndexOf('.') != -1)
          {
            // This address is a path that indicates a relationship traversal
            // eg: :Signal_Group_to_Signal.desc  or simply :Signal_Group_to_Signal
            // :rt.desc  or :rt

            int periodLocation = constraint.DataAddress.IndexOf('.');
            string pathPart = constraint.DataAddress.Substring(0, periodLocation);

            TypeRepository tr = TypeRepository.GetRepository(session as Session);
            QueryDefinition qDef = GetMasterQueryDefinition(session, config);

            EntityType type = tr.GetType(qDef.TypeName);
            string findFinalFieldOnType = null;

            if ((pathPart[0]) == ':')
            {
              // Figure out what the other type is.
              string relationshipName = pathPart.Substring(1);

              Relationship currentTypeRelationship = tr.Relationships.Find(relationshipName);
              // If no relationship has this name, the name is taken to be a type, so the final
              // field is looked up on that type.
              if (currentTypeRelationship == null)
              {
                findFinalFieldOnType = relationshipName;
              }
              else if (currentTypeRelationship.TypeName == type.Name)
              {
                findFinalFieldOnType = currentTypeRelationship.RelatedTypeName;
              }
              else
              {
                findFinalFieldOnType = type.Name;
              }

              pathPart = constraint.DataAddress.Substring(periodLocation + 1);
              type = tr.GetType(findFinalFieldOnType);

              EntityField realTypeField = type.Fields.Find(pathPart);

              Constraint fakeCons = new Constraint()
              {
                DataAddress = constraint.DataAddress,
                Flags = constraint.Flags
              };

              // This replaces the definition built above, so its caption, data type and help text
              // come from the final field, while the address and flags of the original constraint
              // are kept.
              inpDef = CreateInputDefinition(session, fakeCons, realTypeField, config, dataSourceName, inputRequired, true);
              inpDef.ValuesDomain = GetRelatedSelectionValues(session, realTypeField, config, dataSourceName,
                  field.Name, findFinalFieldOnType, true);

              inpDef.LogicalOperatorSet = LogicalOperatorFlags.All;
            }
            else
            {
              // It is a plain old type eg: :rt.desc
              EntityField nestedField = type.Fields.Find(pathPart);

              Constraint fakeCons = new Constraint()
              {
                DataAddress = pathPart,
                Flags = constraint.Flags
              };

              inpDef = CreateInputDefinition(session, fakeCons, nestedField, config, dataSourceName, inputRequired, true);
              inpDef.ValuesDomain = GetRelatedSelectionValues(session, nestedField, config, dataSourceName,
                  field.Name, findFinalFieldOnType);

              inpDef.LogicalOperatorSet = LogicalOperatorFlags.All;
            }
          }
        }

        // Flag 32768 allows several selections in one input. In that case, multiple input
        // instances are turned off so both are not used together.
        inpDef.AllowMultipleSelections = (constraint.Flags & 32768) != 0;
        if (inpDef.AllowMultipleSelections)
        {
          inpDef.EnableMultipleInstances = false;
        }
      }

      return inpDef;
    }

    public override IEnumerable<LabeledValue> GetColumnDomainValues(Meldanix.ISession session, GetColumnParams args)
    {
      IConfigurationPropertyBag config = args.Configuration;
      TypeRepository tr = TypeRepository.GetRepository(session.DataSourceName);

      // Now need to get the field and the constraint associated with this column.
      QueryDefinition qdef = GetMasterQueryDefinition(session, config);
      String dataAddress = args.ColumnID;

      Column col;
      EntityField field = getFieldFromMasterQuery(tr, qdef, dataAddress, out col);
      Constraint constraint = getConstraintFromMasterQuery(qdef, dataAddress);

      bool queryUsesIDs = true;
      bool hasPickList = checkForNamedPicklistQuery(field, out bool returnUniqueValues, out queryUsesIDs).Length > 0;

      // This resets the cached flags for this column. The final branch below sets
      // ValuesConvertedToParentIDs again because it returns parent IDs, which execution must then
      // match.
      _mapConstraintIDToConstraintFlags[args.ColumnID] = LocalConstraintFlags.None;

      // Look for a pick list entry first
      if (hasPickList)
      {
        var picklistQueryName = checkForNamedPicklistQuery(field, out returnUniqueValues, out queryUsesIDs);
        return GetPicklistSelectionValues(session, field, picklistQueryName, returnUniqueValues, queryUsesIDs, args.ReportingDataSource);
      }
      // then look for a named data set
      else if (Meldanix.StringUtils.IsNotNullOrEmpty(field.DataSetName))
      {
        return GetDataSetValues(session, field, config);
      }
      // Then then look to see if we are a relationship
      else if (field.RelatedTypeID != 0)
      {
        return GetRelatedSelectionValues(session, field, config, args.ReportingDataSource);
      }
      else
      {
        // This is for multi-query - the final field may be on a different type then the master query.
        string dataAddressForConstraint = constraint.DataAddress;
        int idxPeriod = dataAddressForConstraint.IndexOf('.');
        EntityType type = tr.GetType(qdef.TypeName);

        // Since the dataAddress is a pointer into the constraints, and the field we are rendering is a specific column
        // Then we need to indicate to our selection query agent what the nature of the constraint we are trying to render selection values for.
        _mapConstraintIDToConstraintFlags[args.ColumnID] = LocalConstraintFlags.ValuesConvertedToParentIDs;

        string relatedTypeName = null;
        EntityField relatedField;

        string relName;
        dataAddressForConstraint = constraint.DataAddress;

        // A leading ':' marks a relationship or type segment. The text before the first dot names
        // it, and the rest is resolved on the type at the other end.
        if (dataAddressForConstraint[0] == ':')
        {
          relName = constraint.DataAddress.Substring(1, idxPeriod - 1);
          dataAddressForConstraint = constraint.DataAddress.Substring(idxPeriod + 1);

          Relationship currentTypeRelationship = tr.Relationships.Find(relName);
          // If no relationship has that name, the segment is treated as a type name, as in
          // multi-type queries, and the whole address is resolved from the master type.
          if (currentTypeRelationship == null)
          {
            FieldAddress finalAddressToResolve = new FieldAddress(type,constraint.DataAddress);
            type = finalAddressToResolve.ResolveFinalFieldType(tr);
            relatedTypeName = type.Name;
            relatedField = finalAddressToResolve.ResolveFinalField(tr);

            return GetRelatedSelectionValues(session, relatedField, args.Configuration, args.ReportingDataSource, field.Name, relatedTypeName);
          }

          // The other end of the relationship is chosen depending on which side the master type
          // sits.
          if (currentTypeRelationship.TypeName == type.Name)
          {
            relatedTypeName = currentTypeRelationship.RelatedTypeName;

          }
          else
          {
            relatedTypeName = type.Name;

          }

          type = tr.GetType(relatedTypeName);

          FieldAddress addressToResolve = new FieldAddress(type, dataAddressForConstraint);
          type = addressToResolve.ResolveFinalFieldType(tr);
          relatedField = addressToResolve.ResolveFinalField(tr);
          return GetRelatedSelectionValues(session, relatedField, config, args.ReportingDataSource,
                      field.Name, type.Name, true);
        }
        else
        {
          FieldAddress addressToResolve = new FieldAddress(type, dataAddressForConstraint);
          type = addressToResolve.ResolveFinalFieldType(tr);
          relatedTypeName = type.Name;
          relatedField = addressToResolve.ResolveFinalField(tr);
          return GetRelatedSelectionValues(session, relatedField, args.Configuration, args.ReportingDataSource,
                      field.Name, relatedTypeName);
        }
      }
    }

    /// <summary>
    /// Translate the entity field type to the dashboard input data type.
    /// </summary>
    /// <param name="entityType"></param>
    /// <returns></returns>
    protected InputDataType InputDataTypeFromEntityDataType(EntityFieldType entityType, bool supportsRange)
    {
      switch (entityType)
      {
        case EntityFieldType.Boolean:
          return InputDataType.Boolean;

        case EntityFieldType.Character:
        case EntityFieldType.MessageDigest:
          return InputDataType.String;

        case EntityFieldType.DateTime:
          return InputDataType.DateTime;

        case EntityFieldType.Currency:
          return InputDataType.Currency;

        case EntityFieldType.Integer:
          return InputDataType.Number;

        case EntityFieldType.Date:
          if (supportsRange)
            return InputDataType.DateRange;
          else
            return InputDataType.Date;

        case EntityFieldType.Time:
          if (supportsRange)
            return InputDataType.TimeRange;
          else
            return InputDataType.Time;
      }

      return InputDataType.String;
    }

    /// <summary>
    /// Translate the entity field type to the dashboard query engine "output" data type.
    /// </summary>
    /// <param name="entityType"></param>
    /// <returns></returns>
    protected ReportDataTypeCode ReportDataTypeFromEntityDataType(EntityFieldType entityType)
    {
      switch (entityType)
      {
        case EntityFieldType.Boolean:
          return ReportDataTypeCode.Boolean;

        case EntityFieldType.Character:
        case EntityFieldType.MessageDigest:
          return ReportDataTypeCode.String;

        case EntityFieldType.DateTime:
          return ReportDataTypeCode.DateTime;

        case EntityFieldType.Currency:
          return ReportDataTypeCode.Double;

        case EntityFieldType.Integer:
          return ReportDataTypeCode.Int64;

        case EntityFieldType.Date:
          return ReportDataTypeCode.Date;

        case EntityFieldType.Time:
          return ReportDataTypeCode.Time;
      }
      return default(ReportDataTypeCode);
    }

    /// <summary>
    /// Entity query engine - Apply custom security to report entity query execution object.
    /// </summary>
    /// <param name="session"></param>
    /// <param name="query"></param>
    protected virtual void ApplyQuerySecurity(ISession session, Query query)
    {}

    /// <summary>
    /// Translates the logical operator flag enum into a QueryOperator enum.
    /// </summary>
    private QueryOperator toEntityOperator(LogicalOperator dbop)
    {
      switch (dbop)
      {
        case LogicalOperator.Equals: return QueryOperator.Equals;
        case LogicalOperator.GreaterThan: return QueryOperator.GreaterThan;
        case LogicalOperator.GreaterThanEquals: return QueryOperator.GreaterThanEquals;
        case LogicalOperator.LessThan: return QueryOperator.LessThan;
        case LogicalOperator.LessThanEquals: return QueryOperator.LessThanEquals;
        case LogicalOperator.NotEqualTo: return QueryOperator.NotEqual;
        case LogicalOperator.IsNull: return QueryOperator.IsNull;
        case LogicalOperator.IsNotNull: return QueryOperator.IsNotNull;
      }
      return default(QueryOperator);
    }

    /// <summary>
    /// Specialized selection query handler that gets the values of the named data set of a field.
    /// </summary>
    /// <param name="session">current database session</param>
    /// <param name="field">field whose data set values are collected</param>
    /// <param name="config">associated active configuration</param>
    /// <returns>name and value pairs of available user selection domain</returns>
    private IEnumerable<LabeledValue> GetDataSetValues(Meldanix.ISession session, EntityField field, IConfigurationPropertyBag config)
    {
      List<LabeledValue> labeledValues = new List<LabeledValue>();
      foreach (EntityItem item in TypeRepository.GetRepository(session as Session).GetDataSetValues(field.DataSetName))
      {
        // Data set entries use their numeric value as the value and the localized data set name as
        // the label.
        Int64 value = item.GetLongValue("etnumericvalue");
        string name = Localization.Strings.GetString(ResourceEntry.EscapeResourceData(item.GetStringValue("etdatasetname")));

        var sv = new LabeledValue(name, value);
        labeledValues.Add(sv);
      }

      return labeledValues;
    }

    /// <summary>
    /// Allows subclasses to optionally apply security for picklist queries.
    /// </summary>
    /// <param name="session"></param>
    /// <param name="query"></param>
    protected virtual void ApplyPicklistQuerySecurity(ISession session, Query query)
    { }

    /// <summary>
    /// Specialized selection query handler that gets values for a relationship based selection constraint.
    /// </summary>
    /// <param name="session">current session</param>
    /// <param name="field"> note that we are about to swap type when querying on related type</param>
    /// <param name="dataSourceName">target data source name</param>
    /// <param name="config">associated active configuration</param>
    /// <param name="valueFieldName">optional if supplied this is the name of a field value to use as value (instead of primary key)</param>
    /// <param name="relationshipTypeName">optional is supplied this declares how to swap over to a related type view of the data</param>
    /// <param name="distinctQuery">optional if true we will enforce a distinct query - useful for distinct field (if supported in base type) when collecting multi type values</param>
    /// <returns>name and value pairs of available user selection domain</returns>
    private IEnumerable<LabeledValue> GetRelatedSelectionValues(
      ISession session, EntityField field, IConfigurationPropertyBag config, string dataSourceName,
      string valueFieldName = null, string relationshipTypeName = null, bool distinctQuery = false)
    {
      TypeRepository tr = TypeRepository.GetRepository(session as Session);

      EntityType entityType = null;

      // With no type name, the lookup follows the field's related type. A supplied name overrides
      // this, which dotted paths need, because their final field may be on a different type.
      if (relationshipTypeName == null) // otherwise wind up with wrong types when handling dotting...
      {
        entityType = tr.GetType(field.RelatedTypeID);
      }
      else
      {
        entityType = tr.GetType(relationshipTypeName);
      }

      List<LabeledValue> labeledValues = new List<LabeledValue>();

      string valueFieldToUse = valueFieldName;

      // If the user did not specify a different field to use as the value (they want the name) then use the name field.
      if (valueFieldName == null)
      {
        // Without an explicit value field, the display text comes from the type's name field, so a
        // type with no name field cannot supply a list.
        if (entityType.NameField == null)
          throw new Exception("No NAME field defined for type " + entityType.Name + ", cannot build picklist.");

        valueFieldToUse = entityType.NameField.Name;
      }

      // Based upon the relationship target (the related child type)
      // Select the primary key of the child (value we will use for comparison)
      // .. and we will display the name field (or user selected field) of the child type
      // as the associated display value
      string primaryKeyName = entityType.PrimaryKeyName;

      var query = tr.CreateQuery(session as Session, entityType);
      query.UseExtraDateOnlyConstraintHandling = AutoDetectDateOnlyConstraints;
      query.DataSourceName = dataSourceName;
      query.AddColumn(primaryKeyName);

      if (primaryKeyName != valueFieldToUse)
        query.AddColumn(valueFieldToUse);

      query.AddSort(valueFieldToUse);

      // Distinct is set only where the query supports it; otherwise the request is ignored.
      if ( query.DistinctQueryIsPossible)
        query.Distinct = distinctQuery;

      // Let any client override provide special security querying.
      ApplyPicklistQuerySecurity(session, query);

      foreach (EntityItem item in query.Execute())
      {
        object value = item[valueFieldToUse];
        if (value == null)
        {
          value = "";
        }

        // The label is the display field's text and the value is the primary key. Both must be
        // present, because the key is converted to Int64.
        var sv = new LabeledValue(value.ToString(), Convert.ToInt64(item[primaryKeyName]));
        labeledValues.Add(sv);
      }

      return labeledValues;
    }

    /// <summary>
    /// Specialized selection query handler that gets values for a picklist based query.
    /// </summary>
    /// <param name="session">current database session</param>
    /// <param name="field">data address field value to find select in values</param>
    /// <param name="picklistQueryName"></param>
    /// <param name="filterForDistinctValues"></param>
    /// <param name="queryUsesIDs"></param>
    /// <param name="dataSourceName"></param>
    /// <returns>name and value pairs of available user selection domain</returns>
    private IEnumerable<LabeledValue> GetPicklistSelectionValues(Meldanix.ISession session, EntityField field,
                                                             string picklistQueryName, bool filterForDistinctValues,
                                                             bool queryUsesIDs, string dataSourceName)
    {
      TypeRepository tr = TypeRepository.GetRepository(session as Session);
      List<LabeledValue> labeledValues = new List<LabeledValue>();
      var uniqueSort = (filterForDistinctValues) ? new HashSet<string>() : null;

      /* This code path is when the query is defined in the singleton type repository or from a multi-type query. */
      Meldanix.Entity.Query query;

      query = tr.CreateQuery(session as Session, picklistQueryName);
      query.UseExtraDateOnlyConstraintHandling = AutoDetectDateOnlyConstraints;
      query.DataSourceName = dataSourceName;

      // Column 0 supplies the ID and column 1 the display text, so a pick-list query with fewer
      // than two columns is rejected.
      if (query.Columns.Count < 2)
        throw new Exception("Picklist query must have at least 2 columns.  Field=" + field.Name + ", Query=" + picklistQueryName);

      // Let any override apply custom security on any picklist query.
      ApplyPicklistQuerySecurity(session, query);

      Results results = query.Execute();
      String idColAddress = query.Columns[0].DataAddress;
      String valColAddress = query.Columns[1].DataAddress;

      foreach (EntityItem item in results)
      {
        object value = item[valColAddress];
        if (value == null)
        {
          value = "";
        }

        object lblValue = null;
        string strValue = value.ToString();
        // With distinct filtering on, repeated texts are dropped and the text itself becomes the
        // value in place of the ID. For example, rows (1,"A"),(2,"A") give a single entry "A"/"A".
        if (filterForDistinctValues)
        {
          // As a record hash tracker
          if (uniqueSort.Contains(strValue))
            continue;

          uniqueSort.Add(strValue);
          lblValue = strValue;
        }
        else
        {
          lblValue = Convert.ToInt64(item[idColAddress]);
        }

        var sv = new LabeledValue(strValue, lblValue);
        labeledValues.Add(sv);
      }

      return labeledValues;
    }

    #region Config & Change Control Export Import Support

    /// <summary>
    /// Import and export are declared but do nothing: no identifiers are reported and
    /// configurations come back unchanged.
    /// </summary>
    IEnumerable<ObjectIdentifier> ISupportConfigurationImportExport.GetIdentifiersFromConfiguration(DataProviderConfiguration dpConfig)
    {
      // This is mandatory so override the base class but simply return empty set of parsed items.
      yield break;
    }

    bool ISupportConfigurationImportExport.GetUpdatedConfiguration(
      ISession session, DataProviderConfigurationEx dpConfig, List<ObjectModifier> modifiedObjectList,  out DataProviderConfigurationEx config)
    {
      // Default - do not allow modification or change the configuration being passed in, but do return it 
      // in the output...  We normally don't want to do this, but for simplicity and disabling the import
      // support it is the easiest implementation for query engine script.
      config = dpConfig;
      return false;
    }

    string ISupportConfigurationImportExport.GetUpdatedColumnID(Meldanix.ISession session,
      DataProviderConfigurationEx dpConfig, List<ObjectModifier> modifiedObjectList, string columnID)
    {
      return columnID;
    }

    Tuple<string, string> ISupportConfigurationImportExport.GetUpdatedColumnIDAndDisplayName(Meldanix.ISession session,
      DataProviderConfigurationEx dpConfig, List<ObjectModifier> modifiedObjectList, string columnID, string displayName)
    {
      return null;
    }
    #endregion

    #region Inner Classes


    /// <summary>
    /// When an input definition is given, its caption and help text take priority over the display
    /// name.
    /// </summary>
    protected class QueryColumnImpl : QueryColumn
    {
      readonly Meldanix.Common.Core.ReportServices.InputDefinition _inputDef;
      string _displayName = "";
      public QueryColumnImpl(ReportDataTypeCode type, string uniqueId, string displayName, Meldanix.Common.Core.ReportServices.InputDefinition inputDef = null)
        : base(type, uniqueId)
      {
        _inputDef = inputDef;
        _displayName = displayName;
      }

      public override String NameLocalized
      {
        get
        {
          if (_inputDef != null)
            return _inputDef.Caption;

          return _displayName;
        }
      }

      public override String HelpText
      {
        get
        {
          if (_inputDef != null)
            return _inputDef.HelpText;

          return "";
        }
      }

      public override InputDefinition GetInputDefinition()
      {
        return _inputDef;
      }
    }

  /// <summary>
  /// Executes the entity query and enumerates its result rows.
  /// </summary>
  class ExecuteResultsEnumerable : DataProviderResults
  {
    private string _dataSourceName;

    internal ExecuteResultsEnumerable(Meldanix.ISession session, EntityBaseQueryEngine engine, ExecuteQueryParams dargs)
      : base(session, engine, dargs)
    {
      _dataSourceName = dargs.ReportingDataSource;
    }

    /// <summary>
    /// Each enumeration rebuilds the query definition from the current ExecuteQueryParams and runs
    /// a new query, so enumerating twice runs the database query twice.
    /// </summary>
    protected override IEnumerator<IRDDataRow> NewEnumerator()
    {
      Session session = CoreAbsSession.SafelyCastToSession(this.Session);
      EntityBaseQueryEngine engine = this.QueryEngine as EntityBaseQueryEngine;
      EntityBaseQueryDefinition queryDef = (EntityBaseQueryDefinition)engine.GetExecuteQueryDef(session, ExecuteQueryParams);

      Query query;
      query = Query.CreateFromQueryDef(
            TypeRepository.GetRepository(session.DataSourceName),
            session,
            queryDef.QueryDefinition,
            null);
      query.UseExtraDateOnlyConstraintHandling = engine.AutoDetectDateOnlyConstraints;
      query.DataSourceName = _dataSourceName;

      // If the configuration does not disable the dashboards row limiter, then apply the row limit to the
      // query execution.
      if (ExecuteQueryParams.QueryRowLimit > 0)
      {
        query.MaximumDesiredResults = ExecuteQueryParams.QueryRowLimit;
      }

      // Subclass security is applied after the data source and row limit are set, and before
      // Execute, so any restriction it adds is part of the executed query.
      engine.ApplyQuerySecurity(session, query);

      Results results = query.Execute();
      return new DataRowEnumerator(this, results);
    }

  }

  /// <summary>
  /// The preview path runs exactly the same query as a full execution, including the same row
  /// limit.
  /// </summary>
  class PreviewResultsEnumerable : ExecuteResultsEnumerable
  {
    internal PreviewResultsEnumerable(Meldanix.ISession session, EntityBaseQueryEngine engine, ExecuteQueryParams dargs)
      : base(session, engine, dargs)
    {
    }

  }


  /// <summary>
  /// Enumerates the rows of an entity query result as dashboard data rows, so that the dashboard engine
  /// can read them lazily.
  /// </summary>
  class DataRowEnumerator : IEnumerator<IRDDataRow>
  {
    private ExecuteResultsEnumerable _container;
    private IRDDataRow _currentRow;
    private bool _convertDatesToLocalTime;

    Results _queryResults;

    /// <summary>
    /// Construct the provider.
    /// </summary>
    /// <param name="container"></param>
    internal DataRowEnumerator(ExecuteResultsEnumerable container, Results results)
    {
      // A container is required, because the provider flags, the session, the query parameters and
      // the time offset are all read through it.
      if (container == null)
      {
        throw new ArgumentNullException("Container");
      }

      _container = container;
      // The local-time flag is read once, when the enumerator is built, so later changes to the
      // provider flags do not affect an enumeration already in progress.
      _convertDatesToLocalTime = _container.DataProvider.IsFlagSet(DataProviderFlags.ShowDetailTableDatesInLocalTime);
      _queryResults = results;
    }

    private EntityBaseQueryEngine queryEngine
    {
      get
      {
        return (EntityBaseQueryEngine)_container.QueryEngine;
      }
    }

    #region IEnumerator<...> Members

    public IRDDataRow Current
    {
      get
      {
        return _currentRow;
      }
    }

    object IEnumerator.Current
    {
      get
      {
        return Current;
      }
    }

    /// <summary>
    /// Advances one result item at a time and builds a fresh row for it, so rows are never
    /// buffered. Cancellation is checked on every call, so a cancelled request stops between rows
    /// rather than after the whole result set.
    /// </summary>
    public bool MoveNext()
    {
      _container.ExecuteQueryParams.ThrowIfCancellationRequested();

      if (_queryResults == null)
        throw new Exception("Query do not exist - MoveNext is not available.");

      EntityItem item = _queryResults.GetNextResultItem();
      if (item == null)
      {
        _currentRow = null;
        return false;
      }

      _currentRow = queryEngine.NewDataRow(_container.Session, _container.ExecuteQueryParams);

      foreach (IRDColumn column in _currentRow.Columns)
      {
        object val = item[column.Name];

        // DBNull and null values are never written, so those columns keep whatever the new row
        // holds by default.
        if (!(val is DBNull))
        {
          if (val != null)
          {
            // The raw value is converted to the column's declared property type before the date
            // handling, so the DateTime checks below only apply to columns whose property type is
            // DateTime.
            val = Convert.ChangeType(val, column.PropertyType);
            if (val is DateTime)
            {
              // A stored value equal to BelviZaEmptyTime.Value is treated as "no date" and is
              // written as null rather than shown as a real date.
              if (val == null || (DateTime)val == Meldanix.BelviZaEmptyTime.Value)
              {
                val = null;
              }
              else if (_convertDatesToLocalTime)
              {
                // The shift is applied only when the provider flag ShowDetailTableDatesInLocalTime
                // is set. It adds the user's offset from the database clock; for example, an
                // offset of -5 hours turns 14:00 into 09:00.
                val = ((DateTime)val) + _container.UserLocalTimeOffsetFromDB;
              }
            }
            _currentRow[column.Name] = val;
          }
        }
      }

      return true;
    }

    /// <summary>
    /// The results are read forward only through GetNextResultItem, so the sequence cannot be
    /// restarted.
    /// </summary>
    public void Reset()
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Disposing releases the query results once and clears the references, so a second Dispose
    /// does nothing. MoveNext after Dispose throws, because _queryResults is null.
    /// </summary>
    public void Dispose()
    {
      if (_queryResults != null)
      {
        try
        {
        }
        finally
        {
          _queryResults.Dispose();

          _queryResults = null;
          _container = null;
          _currentRow = null;

          GC.SuppressFinalize(this);
        }
      }
    }
    #endregion

  }


    #endregion
     

  }
}
