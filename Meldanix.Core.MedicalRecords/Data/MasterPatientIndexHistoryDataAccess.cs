/*
 * Links merged (previous) master patient index numbers to current index records through the
 * mpihistory table. Each method opens its own DatabaseContext on the stored data source name,
 * except the lookup by external identifier, which uses the session's data source. A search by
 * previous numbers returns current index IDs, and a search by index IDs returns history rows. A
 * delete removes history rows for one previous number, scoped by assigning authority when account
 * numbers use one. A merged identifier resolves to one current index record or to null.
 */
using System;
using Meldanix;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier;
using Meldanix.Core.Scheduler;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
  public class MasterPatientIndexHistoryDataAccess
  {
    /// <summary>
    /// The In.Values placeholder takes one InClauseList, which is why callers pass the IDs in
    /// slices.
    /// </summary>
    private static IQuery _getMergedMasterPatientIndexNumbersForMasterPatientIndexIDs = (IQuery) Meldanix.Data.StaticQuery.Select.From<mpihistory>().Where.Column( (DatabaseColumn) mpihistory.Columns.MPINUM ).In.Values.EndQuery;
    private static IModifierQuery _deletePrevMPI = (IModifierQuery) Delete<mpihistory>.Where.Column( (DatabaseColumn) mpihistory.Columns.PREVMPINUMBER ).Equals.Value.EndQuery;
    private static IModifierQuery _deletePrevMPIAA = (IModifierQuery) Delete<mpihistory>.Where.Column( (DatabaseColumn) mpihistory.Columns.PREVMPINUMBER ).Equals.Value.And.Column( (DatabaseColumn) mpihistory.Columns.HL7ROOT ).Equals.Value.EndQuery;
    /// <summary>
    /// Matches the previous number together with an HL7ROOT that is null, equal to the given value,
    /// or a single space. Rows stored without an authority are therefore deleted along with the
    /// default-authority rows.
    /// </summary>
    private static IModifierQuery _deletePrevMPIDefaultAA = (IModifierQuery) Delete<mpihistory>.Where.Column( (DatabaseColumn) mpihistory.Columns.PREVMPINUMBER ).Equals.Value.And.BeginScope.Column( (DatabaseColumn) mpihistory.Columns.HL7ROOT ).Is.Null.Or.Column( (DatabaseColumn) mpihistory.Columns.HL7ROOT ).Equals.Value.Or.Column( (DatabaseColumn) mpihistory.Columns.HL7ROOT ).Equals.ConstantValue( (object) " " ).EndScope.EndQuery;
    /// <summary>
    /// Joins the index table to history on MPINUM and keeps rows whose previous number and HL7ROOT
    /// both match, in that argument order.
    /// </summary>
    private static IQuery _getMPIFromMergedIDWithAA = (IQuery) Meldanix.Data.StaticQuery.Select.From<mstrptindex>().InnerJoin<mpihistory>().On.Column( (DatabaseColumn) mstrptindex.Columns.MPINUM ).Equals.Column((DatabaseColumn) mpihistory.Columns.MPINUM).Where.Column( (DatabaseColumn) mpihistory.Columns.PREVMPINUMBER ).Equals.Value.And.Column((DatabaseColumn) mpihistory.Columns.HL7ROOT).Equals.Value.EndQuery;
    /// <summary>
    /// Same join as the query above, filtered on the previous number alone.
    /// </summary>
    private static IQuery _getMPIFromMergedID = (IQuery) Meldanix.Data.StaticQuery.Select.From<mstrptindex>().InnerJoin<mpihistory>().On.Column( (DatabaseColumn) mstrptindex.Columns.MPINUM ).Equals.Column((DatabaseColumn) mpihistory.Columns.MPINUM).Where.Column( (DatabaseColumn) mpihistory.Columns.PREVMPINUMBER ).Equals.Value.EndQuery;
    private static long prevMPIColLength = CoreUtility.GetTableColumnWidth(typeof (mpihistory), (string) mpihistory.Columns.PREVMPINUMBER);
    private static long hl7rootColLength = CoreUtility.GetTableColumnWidth(typeof (mpihistory), (string) mpihistory.Columns.HL7ROOT);
    private readonly string _dataSourceName;

    public MasterPatientIndexHistoryDataAccess( string datasourceName )
    {
      this._dataSourceName = datasourceName;
    }

    internal IEnumerable<long> GetMasterPatientIndexIDsForMergedMasterPatientIndexNumbers(
      IEnumerable<string> nonWildcardMasterPatientIndexNumbers,
      IEnumerable<string> wildcardMasterPatientIndexNumbers )
    {
      // The settings supply the row cap that is applied at the end of the query.
      MedicalSystemSettings medicalSystemSettings = MedicalSystemSettings.GetMedicalSystemSettings(this._dataSourceName);
      DynamicQuery queryBuilder = new DynamicQuery();
      queryBuilder.Add( Meldanix.Data.DynamicQuery.Select.From<mpihistory>().End );
      // Each exact number adds an equality term joined by Or, and each wildcard number adds a LIKE
      // term. For example, exact A1 and wildcard B% give PREVMPINUMBER = A1 OR PREVMPINUMBER LIKE
      // B%.
      foreach ( string mpiNumber in nonWildcardMasterPatientIndexNumbers )
        queryBuilder.Add( Where.Column( (DatabaseColumn) mpihistory.Columns.PREVMPINUMBER ).Equals.ConstantValue( (object) mpiNumber ).End, Connector.Or );
      foreach ( string mpiNumber in wildcardMasterPatientIndexNumbers )
        queryBuilder.Add( Where.Column( (DatabaseColumn) mpihistory.Columns.PREVMPINUMBER ).Like.ConstantValue( (object) mpiNumber ).End, Connector.Or );
      // Rows are capped at MaxChartSearchResultLimit, so when more rows match, some history rows
      // and their index IDs are left out.
      queryBuilder.Add( Where.MAXROWCOUNT( (int) medicalSystemSettings.MaxChartSearchResultLimit ).End );
      IEnumerable<AggregateDataObject> mpiHistoryRecords = new DatabaseContext(this._dataSourceName).Execute(queryBuilder.Compile());
      // The HashSet drops duplicates, so an index that absorbed several matching previous numbers
      // is returned once.
      HashSet<long> masterPatientIndexIDs = new HashSet<long>();
      masterPatientIndexIDs.AddRange( mpiHistoryRecords.Convert<AggregateDataObject, long>( (System.Func<AggregateDataObject, long>) (x => x.GetDataObject<mpihistory>().mpinum)) );
      return (IEnumerable<long>) masterPatientIndexIDs;
    }

    internal MasterPatientIndexHistoryList GetMergedMasterPatientIndexNumbersForMasterPatientIndexIDs( IEnumerable<long> masterPatientIDs )
    {
      DatabaseContext dbContext = new DatabaseContext(this._dataSourceName);
      MasterPatientIndexHistoryList histories = new MasterPatientIndexHistoryList();
      // The IDs are split into slices, each slice runs as its own IN query, and the results are
      // appended. An empty input yields an empty list.
      foreach ( InClauseList slice in masterPatientIDs.Slice<long>().AsInClauseList<long>() )
        histories.AddRange( dbContext.Execute( _getMergedMasterPatientIndexNumbersForMasterPatientIndexIDs, (object) slice ).Convert<AggregateDataObject, MasterPatientIndexHistory>( (System.Func<AggregateDataObject, MasterPatientIndexHistory>) (x => new MasterPatientIndexHistory( x.GetDataObject<mpihistory>() ))) );
      return histories;
    }

    internal void deletePrevMPINumber(string mpiNumber, string assigningAuthority)
    {
      DatabaseContext dbcontext = new DatabaseContext(this._dataSourceName);
      // The account number metadata decides whether assigning authority narrows the delete.
      ChartMetaData chartMetaData = ChartMetaData.GetChartMetaData(this._dataSourceName)[ChartMetaDataType.AccountNumber];
      if (chartMetaData.UsesAssigningAuthority)
      {
        // The comparison ignores case. When a non-blank default is configured, assigningAuthority
        // must not be null, because Equals is called on it. A match uses the default-aware delete,
        // which also clears rows with a null or blank root.
        if (!string.IsNullOrWhiteSpace(chartMetaData.AssigningAuthorityDefaultValue) && assigningAuthority.Equals(chartMetaData.AssigningAuthorityDefaultValue, System.StringComparison.InvariantCultureIgnoreCase))
          dbcontext.Execute(_deletePrevMPIDefaultAA, (object) mpiNumber, (object) assigningAuthority);
        else
          dbcontext.Execute(_deletePrevMPIAA, (object) mpiNumber, (object) assigningAuthority);
      }
      else
        dbcontext.Execute(_deletePrevMPI, (object) mpiNumber);
    }

    internal MasterPatientIndex GetMasterPatientIndexFromMergedIdentifier( Session session, IMasterPatientIndexExternalID identifer)
    {
      DatabaseContext dbContext = new DatabaseContext(session.DataSourceName);
      IEnumerable<AggregateDataObject> source = System.Linq.Enumerable.Empty<AggregateDataObject>();
      // The identifier's own flag chooses between the authority-scoped query and the number-only
      // query.
      if ( identifer.UsesAssigningAuthority)
        source = dbContext.Execute(_getMPIFromMergedIDWithAA, (object) identifer.PrimaryID, (object) identifer.AssigningAuthority);
      else
        source = dbContext.Execute(_getMPIFromMergedID, (object) identifer.PrimaryID);
      // Exactly one joined row is required. Zero rows or several rows give null, and one row
      // becomes a MasterPatientIndex bound to the session.
      return source.Count<AggregateDataObject>() != 1 ? (MasterPatientIndex) null : new MasterPatientIndex( session, source.First<AggregateDataObject>().GetDataObject<mstrptindex>());
    }
  }
}
