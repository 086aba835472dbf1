/*
 * Reads the composite key values of one external object of a WorkView class.
 * GetKeyComponentsForExternalObject gets a query from getKeyComponentQuery that selects one column
 * per key component, filtered by objectid. It runs the query with the object id and maps the first
 * row's columns back to component IDs by position.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.WorkView.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Meldanix.WorkView.Core.DataAccess
{
  class CompositeKeyDataAccess : DataAccessBase, ICompositeKeyDataAccess
	{
		//dynamic query Utility
    public IDictionary<Int64, string> GetKeyComponentsForExternalObject(Meldanix.ISession session, IClass wvClass, long objectId)
    {
      IDictionary<Int64, String> keyValues = new Dictionary<Int64, String>();
      // A negative id is negated before querying, so -42 and 42 read the same row.
      long extObjId = objectId < 0 ? -objectId : objectId;
      var compKeys = wvClass.CompositeKeyComponents;
      DatabaseContext dc = GetNewDatabaseContext(session.DataSourceName);
      var query = getKeyComponentQuery(wvClass, session).Compile();
      var dataTable = dc.ExecuteDataTable(query, extObjId);
      if (dataTable.Rows.Count > 0)
      {
        int ndx = 0;
        foreach (var key in compKeys)
        {          
          // This relies on the select listing columns in the same order as CompositeKeyComponents.
          // Values have trailing whitespace trimmed. With no rows the dictionary stays empty.
          keyValues.Add(key.ID, Convert.ToString(dataTable.Rows[0][ndx]).TrimEnd());
          ndx++;
        }
      }
      return keyValues;
    }

    private Meldanix.Data.DynamicQuery.DynamicQuery getKeyComponentQuery(IClass wvClass, Meldanix.ISession session)
    {
      var keyAttrs = wvClass.CompositeKeyComponents;
      var ExternalKeys = new dyn_rmexternalkeys(session.DataSourceName, wvClass.DataObject, wvClass.CompositeKeyComponents.Select(o => o.DataObject).ToArray());
      var tableDef = ExternalKeys.TableDefinition;
      List<DatabaseColumn> columns = new List<DatabaseColumn>();

      foreach (var key in keyAttrs)
      {
        columns.Add(DatabaseColumn.Create(key.ColumnName, tableDef));
      }
      var objIdColumn = DatabaseColumn.Create("objectid", tableDef);

      //select x,y,z from T where table.objectid = ?
      var query = new Meldanix.Data.DynamicQuery.DynamicQuery();
      var select = Meldanix.Data.DynamicQuery.Select
                    .Columns(columns.ToArray())
                    .From(ExternalKeys)
                    .End;
      query.Add(select);
      // The Value placeholder in this WHERE is filled by the id that ExecuteDataTable passes in.
      var where = Meldanix.Data.DynamicQuery.Where.Column(objIdColumn).Equals.Value.End;
      query.Add(where);
      return query;
    }
  }
}
