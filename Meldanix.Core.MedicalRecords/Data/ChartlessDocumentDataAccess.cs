/*
 * Persists chartless documents and loads them either one at a time by item number or in batches. A
 * batch lookup splits the ID sequence into slices and runs one IN query per slice. The results are
 * appended to a single list in slice order.
 */
using System.Linq;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Core.MedicalRecords;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Common.Core.Healthcare;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.Data
{
  internal class ChartlessDocumentDataAccess : DataAccessBase
  {
    /// <summary>
    /// Null when the instance is built from a data source name, so OnSessionAttach then attaches
    /// nothing.
    /// </summary>
    private Session _session;
    public ChartlessDocumentDataAccess(string datasourceName) : base(datasourceName)
    {
    }
    public ChartlessDocumentDataAccess(Session session) : base(session.DataSourceName)
    {
      _session = session;
    }

    protected Session Session => _session;

    internal void Delete(ChartlessDocument document)
    {
      NewDataOperation().Delete(document);
    }
    internal void Insert(ChartlessDocument document)
    {
      NewDataOperation().Insert(document);
    }
    internal void Save(ChartlessDocument document)
    {
      // Delegates to the base class Save instead of choosing Insert or Update here.
      base.Save(document);
    }
    internal void Update(ChartlessDocument document)
    {
      NewDataOperation().Update(document);
    }

    public ChartlessDocument GetChartlessDocument(Int64 documentID)
    {
      WhereClause where = new WhereClause();
      where.Add(chartlessdocs.Columns.ITEMNUM, documentID);
      return NewDataOperation().Select<ChartlessDocument>(where);
    }
    internal ChartlessDocumentList GetChartlessDocuments(IEnumerable<Int64> documentIDs)
    {
      var list = new ChartlessDocumentList();

      // Each slice becomes its own IN list and its own query, and the rows from every slice
      // collect in the same list.
      foreach (InClauseList clause in documentIDs.Slice().AsInClauseList())
      {
        foreach (chartlessdocs data in _getChartlessDocumentsByDocIDs.ExecuteList<chartlessdocs>(NewDataOperation(), clause))
        {
          // Only ID and MPIID are filled from the row; every other document property keeps its
          // default.
          list.Add(new ChartlessDocument
          { 
            ID = data.itemnum, 
            MPIID = data.mpinum,
          });
        }
      }
      return list;
    }

    /// <summary>
    /// Passes the stored session to the attaching object only when one was supplied at
    /// construction.
    /// </summary>
    protected internal override void OnSessionAttach(ISessionState obj)
    {
      if (_session != null)
      {
        obj.SessionObject = _session;
      }
    }

    #region Queries

    private static Meldanix.Data.StaticQuery.IQuery _getChartlessDocumentsByDocIDs = Meldanix.Data.StaticQuery.Select.From<chartlessdocs>().Where.Column(chartlessdocs.Columns.ITEMNUM).In.Values.EndQuery;

    #endregion

  }

}
