/*
 * Runs a bounded patient search: a subclass supplies the where clause and sort order, and Search
 * optionally uppercases values, runs one select and reports whether rows were cut off. The helpers
 * turn every filled field of one metadata type into an equality, LIKE or date-range condition.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.MedicalRecords;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using static Meldanix.EnumerableUtils;
using System;

namespace Meldanix.Core.MedicalRecords.ROI.Search.Data
{
  internal abstract class PatientSearchProviderDataAccessBase<T, TList> : DataAccessBase 
    where T : DataObjectContainerBase, new()
    where TList : DataObjectList<T>, new()
  {

    /// <summary>
    /// Search asks for one row more than this to detect overflow; the extra row is never returned.
    /// </summary>
    public static readonly long MAX_RESULT_COUNT = 100;

    protected Session Session { get; set; }

    protected abstract OrderClause OrderBy { get; }

    public PatientSearchProviderDataAccessBase(string datasourceName) : base(datasourceName) { }

    public PatientSearchProviderDataAccessBase(Session session) : base(session.DataSourceName)
    {
      this.Session = session;
    }

    /// <summary>
    /// Example: with the limit of 101, a select returning 101 rows has the row at index 100
    /// removed, so 100 are returned and isTruncated is true. Exactly 100 rows come back
    /// untruncated.
    /// </summary>
    public TList Search(ROISearchFieldList fields, out Boolean isTruncated)
    {
      isTruncated = false;

      // Values are uppercased in the caller's list in place, before the clause is built, so the
      // caller sees the changed values afterwards.
      if (MedicalSystemSettings.GetMedicalSystemSettings(DataSourceName).EnableCaseInsensitiveChartFields)
        fields.Action(field => { if (!string.IsNullOrEmpty(field.Value)) field.Value = field.Value.ToUpper(); });

      WhereClause whereClause = GetWhereClause(fields);

      // This fails when no field produced a condition, including when every field is empty.
      if (whereClause.IsEmpty)
        throw new MedicalRecordsException("Must provide search criteria");

      TList result = NewDataOperation().SelectList<TList>(whereClause, OrderBy, MAX_RESULT_COUNT + 1);

      if (result.Count > MAX_RESULT_COUNT)
      {
        isTruncated = true;
        result.RemoveAt((int)MAX_RESULT_COUNT);
      }

      return result;
    }

    protected abstract WhereClause GetWhereClause(ROISearchFieldList fields);

    protected void addTextConstraint(WhereClause whereClause, ROISearchFieldList fields, PatientMetaDataType type, string columnName)
    {
      fields.GetSubsetHasValue((long)type).Action(field =>
      {
        // A value containing a wildcard becomes a LIKE condition; any other value becomes a plain
        // equality.
        if (field.Value.HasWildcard())
          whereClause.Add(columnName, field.Value, Operator.Like);
        else
          whereClause.Add(columnName, field.Value);
      });
    }

    /// <summary>
    /// Covers the whole calendar day: for 12 May 1980 it adds &gt;= 1980-05-12 00:00 and &lt;
    /// 1980-05-13 00:00, so stored times within that day still match.
    /// </summary>
    protected static void addDateConstraint(WhereClause whereClause, ROISearchFieldList fields, PatientMetaDataType type, string column)
    {
      fields.GetSubsetHasValue((long)type).Action(field =>
      {
        if (field.HasValue())
        {
          whereClause.Add(column, field.DateValue.Date, Operator.GreaterOrEqual);
          whereClause.Add(column, field.DateValue.Date.AddDays(1), Operator.Less);
        }
      });
    }

    /// <summary>
    /// A session is attached only if one was given to the constructor; otherwise the state object
    /// is left unchanged.
    /// </summary>
    protected internal override void OnSessionAttach(ISessionState obj)
    {
      if (this.Session != null)
      {
        obj.SessionObject = Session;
      }
    }
  }
}
