using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Types;

namespace Meldanix.WorkView.Core.FilterQuery.DynamicQuery
{
  /// <summary>
  /// Table for one class's instance records, naming the class's own table and its stock and
  /// attribute columns with their aliases. The column layout is built once per class and shared by
  /// every later instance.
  /// </summary>
  class DynamicInstanceTable : Table
  {
    public static class StockColumns
    {
      public const string OBJECTID = "objectid";
      public const string ACTIVESTATUS = "activestatus";
      public const string OBJECTINSTANCEID = "objectinstanceid";
      public const string REVISIONID = "revisionid";
      public const string REVISIONDATE = "revisiondate";
      public const string REVISIONBY = "revisionby";
      public const string INSTITUTION = "institution";
      public const string EXTENDEDID = "extended_id";
    }

    private IDataObjectHelper _dataObjectHelper;
    /// <summary>
    /// Initializes a new instance of the <see cref="DynamicInstanceTable"/> class.
    /// </summary>
    /// <param name="cls">The class this table maps to.</param>
    public DynamicInstanceTable(IDataObjectHelper dataObjectHelper, IClass cls, DynamicQueryBase dynQuery = null)
      : base(cls, dynQuery, dataObjectHelper)
    {
      _dataObjectHelper = dataObjectHelper;
      _tabledefinition = initTableDefinition();
    }

    /// <summary>
    /// Shared by all instances and keyed by class, so a change to a class's attributes after its
    /// first use is not seen until the process restarts.
    /// </summary>
    private static Dictionary<IClass, ColumnDefinition[]> _mapClassToColumnDefinitions = new Dictionary<IClass, ColumnDefinition[]>();
    private static readonly object _mapClassToColumnDefinitionsSync = new object();

    private TableDefinition initTableDefinition()
    {
      // NOTE: This method should produce the same results as the SQL that is created
      //       in rnObjects.sp_CreateInstanceView2.
      string tableName;
      if (_class.IsAnyFlagSet(ClassFlags.External))
      {
        tableName = _class.ExtTableName;
      }
      else
      {
        tableName = string.Concat("rmobjectinstance", _class.ID);
      }

      // Ideally, we will only compute the column definitions per class once.
      ColumnDefinition[] columns;
      // The first read is made under the lock, and the lookup is repeated under the lock so two
      // threads can't both build and add the same class. A second Add for the same key would
      // throw.
      bool found;
      lock (_mapClassToColumnDefinitionsSync)
      {
        found = _mapClassToColumnDefinitions.TryGetValue(_class, out columns);
      }
      if (!found)
      {
        lock (_mapClassToColumnDefinitionsSync)
        {
          if (!_mapClassToColumnDefinitions.TryGetValue(_class, out columns))
          {
            var columnsList = new List<ColumnDefinition>();

            // Non-external classes always start with the seven stock columns, in alias order _1,
            // _55, _51, _52, _53, _54, _56.
            if (!_class.IsExternal)
            {
              // The handling of OnBase classes has gotten more complicated with the introduction of the
              // non-external extended tables. Because it differs quite a bit from the external details,
              // I decided to split it out into two separate handlers. For OnBase classes, the OBJECTID column
              // should always be in the instance view. This is not true for external classes (which is a little odd).
              columnsList.Add(new ColumnDefinition(StockColumns.OBJECTID, DataType.Number, 0, "_1"));
              columnsList.Add(new ColumnDefinition(StockColumns.ACTIVESTATUS, DataType.Number, 0, "_55"));
              columnsList.Add(new ColumnDefinition(StockColumns.OBJECTINSTANCEID, DataType.Number, 0, "_51"));
              columnsList.Add(new ColumnDefinition(StockColumns.REVISIONID, DataType.Number, 0, "_52"));
              columnsList.Add(new ColumnDefinition(StockColumns.REVISIONDATE, DataType.DateTime, 0, "_53"));
              columnsList.Add(new ColumnDefinition(StockColumns.REVISIONBY, DataType.FixedString, 30, "_54"));
              columnsList.Add(new ColumnDefinition(StockColumns.INSTITUTION, DataType.Number, 0, "_56"));
            }
            else if (_class.IsAnyFlagSet(ClassFlags.SearchKey))
            {
              // An external search-key class gets an objectid alias only when it has a unique
              // index or a composite key.
              if (_class.IsUniqueIndexed || _class.HasCompositeKey)
              {
                // For external classes we only want to include an objectID alias if there is a unique
                // index on the attributes. This is to match a similar reference elsewhere in the code
                // in rnWorkView..sp_GetCustomInstanceData2.
                columnsList.Add(new ColumnDefinition(StockColumns.OBJECTID, DataType.Number, 0, "_1"));
              }
            }

            if (_class.ExternalExtensionClassID != 0)
            {
              // This alias has no leading underscore, unlike the others.
              columnsList.Add(new ColumnDefinition(StockColumns.EXTENDEDID, DataType.Number, 0, "93"));
            }

            var classAttributes = _class.Attributes;
            ColumnDefinition uniqueIndexLatestRevisionDefinition = null;

            // Add all the class attributes. The column name should be cast to the data type
            // so that the type is consistent across all the tables for union clauses.
            foreach (var attribute in classAttributes)
            {
              DataType dataType = attribute.DBType;
              ColumnDefinition columnDefinition;
              
              // Workaround for DataSourceSchema bug.
              if (DynamicQueryUtility.IsAttributeRelatedToNonLinkedExternalClass(_dataObjectHelper, attribute.DataSourceName, attribute))
              {
                // A non-linked external attribute gets a "_$" prefix, so attribute 12 becomes
                // "_$12" rather than "_12".
                columnDefinition = new ColumnDefinition(attribute.ColumnName, dataType, attribute.DataLen, 
                  string.Format("_${0}", attribute.ID));
              }
              else if (_class.IsAnyFlagSet(ClassFlags.External) && !attribute.IsTransient)
              {
                columnDefinition = new ColumnDefinition(attribute.ExtColumnName, dataType, attribute.DataLen, 
                  string.Format("_{0}", attribute.ID));
              }
              else
              {
                columnDefinition = new ColumnDefinition(attribute.ColumnName, dataType, attribute.DataLen, 
                  string.Format("_{0}", attribute.ID));
              }

              columnsList.Add(columnDefinition);

              // When several attributes have index type 2, the last one wins. Its column name is
              // prefixed "0-", and it takes the "_1" alias that objectid uses elsewhere.
              if (attribute.IndexType == 2)
              {
                uniqueIndexLatestRevisionDefinition = new ColumnDefinition(string.Format("0-{0}", attribute.ExtColumnName),
                                                                           dataType,
                                                                           attribute.DataLen,
                                                                           "_1");
              }
            }

            // For external classes we want to include an objectID alias if there is a unique
            // index on the attributes. This is to match a similar reference elsewhere in the code
            // in rnWorkView..sp_GetCustomInstanceData2.
            // For non-external classes, which have the objectid column index, we still want to
            // include an objectID alias if there is a unique index on the attributes. This is to
            // match a similar reference elsewhere in the code in
            // rnObjects.VIEWBUILDER.Common.sp_BuildViews2.
            if (_class.IsAnyFlagSet(ClassFlags.External))
            {
              if (_class.IsUniqueIndexed)
              {
                // This may add null if no attribute had index type 2, even though the class is
                // unique-indexed.
                columnsList.Add(uniqueIndexLatestRevisionDefinition);
              }
              else if (_class.HasCompositeKey)
              {
                columnsList.Add(new ColumnDefinition(StockColumns.OBJECTID, DataType.Number, 0, "_1"));
              }
            }

            // Added only when both the composite key and the insert flag are set. It uses the
            // two-argument constructor, with no alias.
            if (_class.HasCompositeKey && _class.Flags.IsFlagSet(ClassFlags.InsertHasCompositeKey))
            {
              columnsList.Add(new ColumnDefinition("compositekeyid", DataType.Number));
            }

            columns = columnsList.ToArray();
            // This is published only after the list is complete, so readers never see a partial
            // layout.
            _mapClassToColumnDefinitions.Add(_class, columns);
          }
        }
      }

      return new TableDefinition(tableName, columns);
    }
  }
}
