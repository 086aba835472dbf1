using System.Collections.Generic;
using Meldanix;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Schema = FenteLor;
using Meldanix.Workflow;
using System;
using System.Data;
using System.Linq;
using System.Text;

namespace Meldanix.Core.MedicalRecords.Data
{
   /// <summary>
   /// Provides data access facilities for the Chart object.
   /// </summary>
   public partial class ChartDataAccess : DataAccessBase
   {
      #region Public Methods

      /// <summary>
      /// Returns a GenericDataObjectList that represents the documents
      /// that are configured to display on the "Other Docs" tab for the
      /// clinical documents grid in the DAR. The resulting object is
      /// generic and not type safe because this query is joining
      /// different tables.
      /// </summary>
      /// <param name="chart">The Chart to retrieve the document list for.</param>
      /// <param name="userID">Id of the user that is logged in.
      /// This is needed to retrieve deficiencies.</param>
      /// <returns>GenericDataObjectList</returns>
      public GenericDataObjectList GetDocumentsForCodingOtherTabGeneric( Chart chart, long userID )
      {
         // An empty tab configuration returns an empty list without querying. This also keeps an
         // empty "IN ( )" out of the SQL, which would be invalid.
         DocumentTypeList dtl = chart.UIPreference.GetOtherTabDocumentTypes( _session );
         if ( dtl.Count <= 0 )
         {
            return new GenericDataObjectList();
         }

         StringBuilder cmdText = new StringBuilder( 512 );
         cmdText.Append( "SELECT item.itemnum, item.itemname, item.status, item.itemtypenum, " );
         cmdText.Append( "item.itemdate, chartitem.analysisstatus, COUNT(docdef.dfcynum) AS dfcyCnt, useritem.viewstatus, useritem.lastpageviewed " );
         cmdText.Append( "FROM dranerel.chartxitemdata chartitem, dranerel.itemdata item " );
         cmdText.Append( "LEFT OUTER JOIN dranerel.docdeficiency docdef ON (docdef.itemnum = item.itemnum) " );
         // userID is part of the outer-join condition, not of WHERE. That way documents with no
         // deficiency for this physician still appear, with dfcyCnt 0.
         cmdText.AppendFormat( "AND (docdef.physassignednum = {0}) ", userID );
         // This fragment has no trailing space, so the next line's "AND" follows straight after
         // ")"; SQL still parses it because the parenthesis separates the tokens.
         cmdText.AppendFormat( "LEFT OUTER JOIN dranerel.mruserxitemdata useritem ON (useritem.usernum = {0})", userID );
         cmdText.Append( "AND (useritem.itemnum = item.itemnum) " );

         // WHERE CLAUSE
         cmdText.Append( "WHERE (chartitem.itemnum = item.itemnum) " );
         cmdText.AppendFormat( "AND (chartitem.chtnum = {0}) ",
                               chart.ID );

         cmdText.Append( "AND (chartitem.itemtypenum IN ( " );

         // The type IDs are written as a comma-separated list with no trailing comma; for example
         // IDs 5, 9, 12 give "IN ( 5 , 9 , 12 ) ".
         for ( int i = 0; i < dtl.Count; i++ )
         {
            DocumentType dt = dtl[i];
            cmdText.AppendFormat( "{0}", dt.ID );

            if ( i < ( dtl.Count - 1 ) )
            {
               cmdText.Append( " , " );
            }
         }

         cmdText.Append( " ) ) " );

         cmdText.AppendFormat( "AND (item.status = {0}) ",
                               (int)Meldanix.Common.Core.Routing.DocumentStatus.Active );

         // chartitem.seqnum is in GROUP BY even though it is not selected, most likely because the
         // ORDER BY from DocListOrderByHelper refers to it. Every selected column that is not
         // aggregated must appear here too, or COUNT(dfcynum) will fail.
         cmdText.Append( "GROUP BY item.itemnum, item.itemname, item.status, item.itemtypenum, item.itemdate, chartitem.analysisstatus, chartitem.seqnum, useritem.viewstatus, useritem.lastpageviewed " );
         cmdText.Append( DocListOrderByHelper.GetSingleTabOrderByClause( "item", "chartitem" ) );

         return NewDataOperation().SelectList<GenericDataObjectList>( cmdText.ToString() );
      }

      /// <summary>
      /// Returns a GenericDataObjectList that represents the documents
      /// that are configured to display on the "Personal" tab for the
      /// clinical documents grid in the DAR. The resulting object is
      /// generic and not type safe because this query is joining
      /// different tables.
      /// </summary>
      /// <param name="chart">The Chart to retrieve the document list for.</param>
      /// <param name="userID">Id of the user that is logged in.
      /// This is needed to retrieve deficiencies.</param>
      /// <returns>GenericDataObjectList</returns>
      public GenericDataObjectList GetDocumentsForPersonalTabGeneric( Chart chart, long userID )
      {
         // The personal tab is built from the chart's UI preference, so its document types may
         // differ from those of the coding personal tab.
         PersonalTab personalTab = new PersonalTab( _session, userID, chart.UIPreferenceID );
         DocumentTypeList dtl = personalTab.DocumentTypes;

         if ( dtl.Count <= 0 )
         {
            return new GenericDataObjectList();
         }

         StringBuilder cmdText = new StringBuilder( 512 );
         cmdText.Append( "SELECT item.itemnum, item.itemname, item.status, item.itemtypenum, " );
         // This tab has no join to mruserxitemdata, so rows have no viewstatus or lastpageviewed
         // columns; callers reading those fields will not find them.
         cmdText.Append( "item.itemdate, chartitem.analysisstatus, COUNT(docdef.dfcynum) AS dfcyCnt " );

         cmdText.Append( "FROM dranerel.chartxitemdata chartitem, dranerel.itemdata item " );
         cmdText.Append( "LEFT OUTER JOIN dranerel.docdeficiency docdef ON (docdef.itemnum = item.itemnum) " );
         cmdText.AppendFormat( "AND (docdef.physassignednum = {0}) ", userID );

         // WHERE CLAUSE
         cmdText.Append( "WHERE (chartitem.itemnum = item.itemnum) " );
         cmdText.AppendFormat( "AND (chartitem.chtnum = {0}) ",
                               chart.ID );

         cmdText.Append( "AND (chartitem.itemtypenum IN ( " );

         for ( int i = 0; i < dtl.Count; i++ )
         {
            DocumentType dt = dtl[i];
            cmdText.AppendFormat( "{0}", dt.ID );

            if ( i < ( dtl.Count - 1 ) )
            {
               cmdText.Append( " , " );
            }
         }

         cmdText.Append( " ) ) " );

         cmdText.AppendFormat( "AND (item.status = {0}) ",
                               (int)Meldanix.Common.Core.Routing.DocumentStatus.Active );

         cmdText.Append( "GROUP BY item.itemnum, item.itemname, item.status, item.itemtypenum, item.itemdate, chartitem.analysisstatus, chartitem.seqnum " );
         cmdText.Append( DocListOrderByHelper.GetSingleTabOrderByClause( "item", "chartitem" ) );

         return NewDataOperation().SelectList<GenericDataObjectList>( cmdText.ToString() );
      }

      /// <summary>
      /// Returns a GenericDataObjectList that represents the documents
      /// that are configured to display on the "Personal" tab for the
      /// clinical documents grid in the Coding Review window. The 
      /// resulting object is generic and not type safe because this
      /// query is joining different tables.
      /// </summary>
      /// <param name="chart">The Chart to retrieve the document list for.</param>
      /// <param name="userID">Id of the user that is logged in.
      /// This is needed to retrieve deficiencies.</param>
      /// <returns>GenericDataObjectList</returns>
      public GenericDataObjectList GetDocumentsForCodingPersonalTabGeneric( Chart chart, long userID )
      {
         // The coding personal tab reads the user's settings by data source and user only; the
         // chart's UI preference is not used.
         DocumentTypeList dtl = PersonalTabDocumentTypeSettings.GetDocumentTypes( _session.DataSourceName, userID );

         if ( dtl.Count <= 0 )
         {
            return new GenericDataObjectList();
         }

         StringBuilder cmdText = new StringBuilder( 512 );
         cmdText.Append( "SELECT item.itemnum, item.itemname, item.status, item.itemtypenum, " );
         cmdText.Append( "item.itemdate, chartitem.analysisstatus, COUNT(docdef.dfcynum) AS dfcyCnt, useritem.viewstatus, useritem.lastpageviewed  " );

         cmdText.Append( "FROM dranerel.chartxitemdata chartitem, dranerel.itemdata item " );
         cmdText.Append( "LEFT OUTER JOIN dranerel.docdeficiency docdef ON (docdef.itemnum = item.itemnum) " );
         cmdText.AppendFormat( "AND (docdef.physassignednum = {0}) ", userID );
         cmdText.AppendFormat( "LEFT OUTER JOIN dranerel.mruserxitemdata useritem ON (useritem.usernum = {0})", userID );
         cmdText.Append( "AND (useritem.itemnum = item.itemnum) " );

         // WHERE CLAUSE
         cmdText.Append( "WHERE (chartitem.itemnum = item.itemnum) " );
         cmdText.AppendFormat( "AND (chartitem.chtnum = {0}) ",
                               chart.ID );

         cmdText.Append( "AND (chartitem.itemtypenum IN ( " );

         for ( int i = 0; i < dtl.Count; i++ )
         {
            DocumentType dt = dtl[i];
            cmdText.AppendFormat( "{0}", dt.ID );

            if ( i < ( dtl.Count - 1 ) )
            {
               cmdText.Append( " , " );
            }
         }

         cmdText.Append( " ) ) " );

         cmdText.AppendFormat( "AND (item.status = {0}) ",
                               (int)Meldanix.Common.Core.Routing.DocumentStatus.Active );

         cmdText.Append( "GROUP BY item.itemnum, item.itemname, item.status, item.itemtypenum, item.itemdate, chartitem.analysisstatus, chartitem.seqnum, useritem.viewstatus, useritem.lastpageviewed  " );
         cmdText.Append( DocListOrderByHelper.GetSingleTabOrderByClause( "item", "chartitem" ) );

         return NewDataOperation().SelectList<GenericDataObjectList>( cmdText.ToString() );
      }

      #endregion

      #region Private Methods

      /// <summary>
      /// This method appends a condition to a where clause which checks the
      /// facilitynum column of the chart table against the list of authorized
      /// facilities.  If no authorized facilities are found a false condition
      /// will be appended.
      /// </summary>
      private void appendFacilityRestrictions( WhereClause whereClause )
      {
         MedicalFacilityList mfl = MedicalFacility.GetAuthorizedFacilities( _session );

         // if the user has access to ALL medical facilities, no changes are needed
         if ( MedicalFacility.GetMedicalFacilities( _session.DataSourceName ).Count == mfl.Count )
            return;

         if ( mfl.Count > 0 )
         {
            WhereClause innerWhere = new WhereClause();
            for ( int i = 0; i < mfl.Count; i++ )
            {
               MedicalFacility mf = mfl[i];
               innerWhere.Add( chart.Columns.FACILITYNUM, mf.ID,
                               Connector.Or );
            }

            whereClause.Add( innerWhere,
                             Connector.And );
            return;
         }

         // user has no facilities assigned therefore we should not find anything so use bad facility
         whereClause.Add( chart.Columns.FACILITYNUM, 0 );
      }

      /// <summary>
      /// This method appends a condition to a StringBuilder which checks the
      /// facilitynum column of the chart table against the list of authorized
      /// facilities.  If no authorized facilities are found a false condition
      /// will be appended.
      /// </summary>
      private void appendFacilityRestrictions( StringBuilder builder, string chartTableAlias )
      {
         // format alias so the columns can be written as alias.facilitytype
         if ( !String.IsNullOrEmpty( chartTableAlias ) )
         {
            // The dot is added here so the column is written as alias.facilitynum; with a null or
            // empty alias the column is written without a qualifier.
            chartTableAlias += ".";
         }
         else
         {
            chartTableAlias = String.Empty;
         }

         MedicalFacilityList mfl = MedicalFacility.GetAuthorizedFacilities( _session );

         // if the user has access to ALL medical facilities, no changes are needed
         if ( MedicalFacility.GetMedicalFacilities( _session.DataSourceName ).Count == mfl.Count )
            return;

         if ( mfl.Count > 0 )
         {
            builder.AppendFormat( " AND {0}facilitynum IN ( ", chartTableAlias );
            for ( int i = 0; i < mfl.Count; i++ )
            {
               if ( i > 0 )
               {
                  builder.Append( ", " );
               }
               MedicalFacility mf = mfl[i];
               builder.AppendFormat( "{0}", mf.ID );
            }
            builder.Append( " ) " );
            return;
         }

         // user has no facilities assigned therefore we should not find anything so use bad facility
         builder.AppendFormat( " AND ({0}facilitynum = 0) ",
                               chartTableAlias );
      }

      /// <summary>
      /// This method appends a condition to a join where clause which
      /// checks the facilitynum column of the chart table against the list
      /// of authorized facilities.  If no authorized facilities are found
      /// a false condition will be appended.
      /// </summary>
      private void appendFacilityRestrictions( JoinWhereClause jwhereClause,
                                               JoinTable jChart )
      {
         MedicalFacilityList mfl = MedicalFacility.GetAuthorizedFacilities( _session );

         // if the user does not have access to ALL medical facilities, insert facilitynum in (list of assigned facilities)
         if ( MedicalFacility.GetMedicalFacilities( _session.DataSourceName ).Count != mfl.Count )
         {
            if ( mfl.IsEmpty )
            {
               jwhereClause.Add( jChart[chart.Columns.FACILITYNUM], 0 );
               return;
            }

            JoinWhereClause innerWhere = new JoinWhereClause();
            foreach ( MedicalFacility mf in mfl )
            {
               // The per-facility terms are joined with Or inside innerWhere, and the group is
               // added with And. This gives "AND (f = 1 OR f = 2 ...)" and keeps the Or terms from
               // loosening the outer clause.
               innerWhere.Add( jChart[chart.Columns.FACILITYNUM], mf.ID, Connector.Or );
            }

            jwhereClause.Add( innerWhere, Connector.And );
         }
      }

      /// <summary>
      /// This method appends a condition to a StringBuilder which checks
      /// the defunitnum column of the chart table against the Medical
      /// Units assigned to the current user.  No condition will be appended
      /// if the user has no assigned Units.
      /// </summary>
      private void appendUnitRestrictions( StringBuilder builder, string chartTableAlias )
      {
         // With unit-based security off, no unit filter is added at all. With it on but no
         // assigned units, nothing is added either, unlike the facility filter, so the user sees
         // every unit.
         if ( MedicalSystemSettings.GetMedicalSystemSettings( _session.DataSourceName ).EnableUnitBasedSecurity )
         {
            // format alias so the columns can be written as alias.facilitytype
            if ( !String.IsNullOrEmpty( chartTableAlias ) )
            {
               chartTableAlias += ".";
            }
            else
            {
               chartTableAlias = String.Empty;
            }
            MedicalUnitList mulUnitsWithAccess = MedicalUnit.GetAssignedMedicalUnits( _session );

            if ( mulUnitsWithAccess.Count > 0 )
            {
               builder.AppendFormat( " AND {0}defunitnum IN ( ", chartTableAlias );

               for ( int i = 0; i < mulUnitsWithAccess.Count; ++i )
               {
                  if ( i > 0 )
                  {
                     builder.Append( ", " );
                  }

                  MedicalUnit mul = mulUnitsWithAccess[i];
                  builder.AppendFormat( "{0}", mul.ID );
               }

               builder.Append( " ) " );
            }
         }
      }

      /// <summary>
      /// This method appends a condition to a StringBuilder which checks
      /// the codingqueuenum column of the chart table against the list of
      /// authorized coding queues.  If no authorized coding queues are 
      /// found a false condition will be appended.
      /// </summary>
      private void appendQueueRestrictions( StringBuilder builder, string chartTableAlias )
      {
         // format alias so the columns can be written as alias.codingqueuetype
         if ( !String.IsNullOrEmpty( chartTableAlias ) )
         {
            chartTableAlias += ".";
         }
         else
         {
            chartTableAlias = String.Empty;
         }
         CodingQueueList cql = CodingQueue.GetQueuesForSession( _session );

         CodingQueue unassignedQueue = new CodingQueue();
         // The coding queue ID 100 is always added to the session's queues, so the IN list also
         // covers charts in that queue; this also means the Count > 0 branch is always taken and
         // the "codingqueuenum = 0" fallback below is never reached.
         unassignedQueue.ID = 100;
         // Adding to cql changes the list returned by GetQueuesForSession; if that list is shared
         // or cached, the extra entry stays there for later callers too.
         cql.Add( unassignedQueue );

         if ( cql.Count > 0 )
         {
            builder.AppendFormat( " AND {0}codingqueuenum IN ( ", chartTableAlias );
            for ( int i = 0; i < cql.Count; i++ )
            {
               if ( i > 0 )
               {
                  builder.Append( ", " );
               }
               builder.AppendFormat( "{0}", cql[i].ID );
            }
            builder.Append( " ) " );
            return;
         }

         // user has no queues assigned therefore we should not find anything
         builder.AppendFormat( " AND ({0}codingqueuenum = 0) ",
                               chartTableAlias );
      }

      /// <summary>
      /// Provides part of a sql statement for retrieving the list 
      /// of VIP charts accessible to a user. This method will add the
      /// appropriate restriction so that non-VIP charts are also omitted
      /// from the parent where statement.
      /// </summary>
      /// <param name="props">Database properties for the datasource. Used
      /// when retrieving the current datetime to compare to the VIPACcess
      /// records.</param>
      /// <param name="builder">Use this StringBuilder to add the OR
      /// conditions.</param>
      /// <param name="userID">Id of the user whose restrictions need
      /// to be added.</param>
      private static void appendVIPChartRestrictions( DatabaseProperties props,
                                                      StringBuilder builder,
                                                      long userID )
      {
         StringBuilder vipRestrictions = new StringBuilder();

         // The current time is formatted as a SQL literal for this provider, and expiry dates on
         // or after it (>=) count as still valid.
         string dateNow = DBUtils.GetSQLValue( props, DateTime.Now );

         // A chart passes if it is not VIP, or if the user is its attending, admitting or primary
         // care physician, or if the user has consultant or chart access that has not expired. The
         // caller's FROM must define the aliases chtextension, consltphyacc and chartaccess.
         vipRestrictions.AppendFormat( "chart.{0} = 0 OR ", Schema.chart.Columns.VIPFLAG );

         vipRestrictions.AppendFormat( "( chart.{0} = 1 AND ( chart.{1} = {4} OR chart.{2} = {4} OR chtextension.{3} = {4} ) ) OR ",
                                       Schema.chart.Columns.VIPFLAG, Schema.chart.Columns.ATTENDPHYSNUM, Schema.chart.Columns.ADMITPHYSNUM,
                                       Schema.chtextension.Columns.PRIMCAREPHYSNUM, userID );

         vipRestrictions.AppendFormat( "( chart.{0} = 1 AND consltphyacc.{1} = {2} AND consltphyacc.{3} >= {4} ) OR ",
                                       Schema.chart.Columns.VIPFLAG, Schema.consltphysacc.Columns.CONSULTPHYSNUM,
                                       userID, Schema.consltphysacc.Columns.ACCESSEXPIREDATE, dateNow );

         vipRestrictions.AppendFormat( "( chart.{0} = 1 AND chartaccess.{1} = {2} AND chartaccess.{3} >= {4} )",
                                       Schema.chart.Columns.VIPFLAG, Schema.chartaccess.Columns.USERNUM,
                                       userID, Schema.chartaccess.Columns.ACCESSEXPIREDATE, dateNow );

         builder.AppendFormat( " AND ( {0} ) ", vipRestrictions );
      }

      private string retrieveAnalysisChartCountSql( long userId )
      {
         return buildAnalysisChartSql( userId );
      }

      private string buildAnalysisChartSql( long userID )
      {
         var countSqlBuilder = new StringBuilder( 256 );
         countSqlBuilder.Append( "SELECT COUNT(DISTINCT chart.chtnum) FROM dranerel.chart chart " );
         countSqlBuilder.Append( "INNER JOIN dranerel.chartanalysis analysis ON chart.chtnum = analysis.chtnum " );
         // The hold conditions sit in the ON clause, not in WHERE, so charts with no hold row
         // still come through with ch.chtnum NULL; moving them to WHERE would turn this into an
         // inner join and drop every unheld chart.
         countSqlBuilder.AppendFormat( "LEFT OUTER JOIN dranerel.mrusercharthold ch ON (ch.chtnum = chart.chtnum AND ch.status <> {0} AND ch.usernum = {1} AND ch.queuetype = {2}) ", (int)ChartHoldStatus.Added, userID, (int)ChartHoldQueueType.Analysis );
         countSqlBuilder.AppendFormat( "WHERE chart.{0} = {1} ", chart.Columns.MRCONTROLSYS, Convert.ToInt64( MedicalControlSystem.MRMS ) );
         // The status is the literal 12, not a named ChartStatus member; if the enum values
         // change, this line has to be changed by hand.
         countSqlBuilder.AppendFormat( "AND (analysis.{0} = {1}) ", chartanalysis.Columns.CHTSTATUS, 12 );
         countSqlBuilder.AppendFormat( "AND (analysis.{0} = {1}) ", chartanalysis.Columns.ANALYSTNUM, userID );
         // Only rows with no matching hold survive this test: a chart held by this user in the
         // analysis queue, with any status other than Added, matches the outer join and is dropped
         // from the count.
         countSqlBuilder.Append( " AND ch.chtnum IS NULL " );
         appendFacilityRestrictions( countSqlBuilder, "chart" );
         appendUnitRestrictions( countSqlBuilder, "chart" );
         return countSqlBuilder.ToString();
      }

      private long retrieveReanalysisAssignedChartCount()
      {
         // Query MedicalFacility
         var medicalFacilities = MedicalFacility.GetAuthorizedFacilities( _session )
                                                .Select( f => f.ID );

         // Query MedicalSystemSettings 
         var enableUnitBasedSecurity = MedicalSystemSettings.GetMedicalSystemSettings( _session.DataSourceName )
                                                            .EnableUnitBasedSecurity;
         var chtCount = 0L;
         // The facility IDs are sliced into InClauseList batches, and a count is run for each
         // batch and added up. For example, if there are two facility batches and three unit
         // batches, the query runs 2 × 3 = 6 times.
         foreach ( InClauseList medicalFacilityList in medicalFacilities.Slice()
                                                                        .AsInClauseList() )
         {
            if ( enableUnitBasedSecurity )
            {
               // Query MedicalUnit
               var medicalUnits = MedicalUnit.GetAssignedMedicalUnits( _session )
                                             .Select( f => f.ID );
               foreach ( InClauseList medicalUnitList in medicalUnits.Slice()
                                                                     .AsInClauseList() )
               {
                  // Each batch count is a DISTINCT count within that batch. Since a chart has one
                  // facility and one default unit, the batches do not overlap, so adding them
                  // gives the total.
                  var countChartAggregate = _getReanalysisChartCountWithUnitRestrictionsQuery.Execute( NewDataOperation(),
                                                                                                       new object[] { _session.User.ID, _session.User.ID, medicalUnitList, medicalFacilityList } );
                  chtCount += countChartAggregate.GetSqlDistinctCount( chart.Columns.CHTNUM ).Value;
               }
            }
            else
            {
               var countChartAggregate = _getReanalysisChartCountQuery.Execute( NewDataOperation(),
                                                                                new object[] { _session.User.ID, _session.User.ID, medicalFacilityList } );
               chtCount += countChartAggregate.GetSqlDistinctCount( chart.Columns.CHTNUM ).Value;
            }
         }

         // Return total of chart count
         return chtCount;
      }

      private string retrieveReanalysisUnassignedChartCountSql()
      {
         return buildReanalysisUnassignedChartSql();
      }

      private string buildReanalysisUnassignedChartSql()
      {
         var countSqlBuilder = new StringBuilder( 256 );
         countSqlBuilder.Append( "SELECT COUNT(DISTINCT chart.chtnum) FROM dranerel.chart chart, dranerel.chartanalysis analysis " );
         countSqlBuilder.AppendFormat( "WHERE chart.{0} = {1} ", chart.Columns.MRCONTROLSYS, Convert.ToInt64( MedicalControlSystem.MRMS ) );
         countSqlBuilder.AppendFormat( "AND (chart.{0} = analysis.{1}) ", chart.Columns.CHTNUM, chartanalysis.Columns.CHTNUM );
         countSqlBuilder.AppendFormat( "AND (analysis.{0} = {1} OR analysis.{0} = {2}) ", chartanalysis.Columns.CHTSTATUS, (long)ChartStatus.ReanalysisNeeded,
                                       (long)ChartStatus.PhysicianReanalysis );
         countSqlBuilder.AppendFormat( "AND (analysis.{0} = {1}) ", chartanalysis.Columns.REANALYSTNUM, 0 );
         appendFacilityRestrictions( countSqlBuilder, "chart" );
         appendUnitRestrictions( countSqlBuilder, "chart" );
         return countSqlBuilder.ToString();
      }

      private long buildCompletionChartCountSql( long physicianUserId )
      {
         // The numbers 1, 205, 22 and -22 are positional arguments of the static completion query;
         // their order must match its parameters.
         var result = _getCompletionChartCountOfQuery.Execute( NewDataOperation(),
                                                               physicianUserId,
                                                               1,
                                                               205,
                                                               22,
                                                               -22 );
         return result.GetSqlCount( chart.Columns.CHTNUM ).Value;
      }

      private string buildUserChartHoldLeftOuterJoin( long userID,
                                                      long queueID,
                                                      ChartHoldQueueType holdQueueType )
      {
         var builder = new StringBuilder();

         builder.Append( "LEFT OUTER JOIN dranerel.mrusercharthold mrusercharthold ON " );
         // The ON condition is left open with a trailing "AND ", and one of the two branches below
         // must close it with the queue test and ")".
         builder.AppendFormat( "(mrusercharthold.{0} = chart.{1} AND mrusercharthold.{2} <> {3} AND mrusercharthold.{4} = {5} AND mrusercharthold.{6} = {7} AND ",
                               mrusercharthold.Columns.CHTNUM, chart.Columns.CHTNUM, mrusercharthold.Columns.STATUS, (int)ChartHoldStatus.Added, mrusercharthold.Columns.USERNUM, userID,
                               mrusercharthold.Columns.QUEUETYPE, (int)holdQueueType );

         // In a workflow coding system, holds are matched on statenum (the workflow state) instead
         // of codingqueuenum, so queueID stands for a different column depending on the system.
         if ( ( holdQueueType == ChartHoldQueueType.WorkflowCoding ) ||
              WorkflowUtility.IsWorkflowCodingSystem( _session ) )
         {
            builder.AppendFormat( "mrusercharthold.{0} = {1}) ", mrusercharthold.Columns.STATENUM, queueID );
         }
         else
         {
            builder.AppendFormat( "mrusercharthold.{0} = {1}) ", mrusercharthold.Columns.CODINGQUEUENUM, queueID );
         }

         return builder.ToString();
      }

      private string buildCodingChartCountSqlUnity( long userID,
                                                    long queueID )
      {
         StringBuilder countSqlBuilder = new StringBuilder();

         countSqlBuilder.Append( "SELECT COUNT(DISTINCT chart.chtnum) " );
         countSqlBuilder.Append( "FROM dranerel.chart chart " );
         countSqlBuilder.Append( "INNER JOIN dranerel.chartcodeflow chartcodeflow ON chart.chtnum = chartcodeflow.chtnum " );
         countSqlBuilder.Append( buildUserChartHoldLeftOuterJoin( userID, queueID, ChartHoldQueueType.CodingUnity ) );

         countSqlBuilder.AppendFormat( "WHERE chart.{0} = {1} ", chart.Columns.MRCONTROLSYS, Convert.ToInt64( MedicalControlSystem.MRMS ) );
         countSqlBuilder.AppendFormat( "AND chart.{0} IN ( SELECT chartanalysis.{1} FROM  dranerel.chartanalysis chartanalysis ", chart.Columns.CHTNUM, chartanalysis.Columns.CHTNUM );
         // This is a correlated subquery on chtnum. It has two format arguments but only {0} is
         // used; both name chtnum.
         countSqlBuilder.AppendFormat( "WHERE (chartanalysis.{0} =  chart.{0}) ", chartanalysis.Columns.CHTNUM, chart.Columns.CHTNUM );
         countSqlBuilder.AppendFormat( "AND (chartanalysis.{0} =  {1}) )", chartanalysis.Columns.CHTSTATUS, (long)ChartStatus.Coding );
         appendFacilityRestrictions( countSqlBuilder, "chart" );
         appendUnitRestrictions( countSqlBuilder, "chart" );
         countSqlBuilder.AppendFormat( "AND (chartcodeflow.{0} <> 1) ", chartcodeflow.Columns.ISCOMPLETED );
         countSqlBuilder.AppendFormat( "AND (chartcodeflow.{0} = {1}) ", chartcodeflow.Columns.USERNUM, userID );

         // Outside workflow coding, the chart is also matched on coding queue; in workflow mode
         // the state and life-cycle filters added by the workflow variant take its place.
         if ( false == WorkflowUtility.IsWorkflowCodingSystem( _session ) )
         {
            countSqlBuilder.AppendFormat( "AND (chartcodeflow.{0} = {1}) ", chartcodeflow.Columns.CODINGQUEUENUM, queueID );
         }
         // The mrusercharthold alias comes from buildUserChartHoldLeftOuterJoin, so the two must
         // keep the same alias.
         countSqlBuilder.Append( "AND mrusercharthold.chtnum IS NULL " );

         return countSqlBuilder.ToString();
      }

      private string buildWorkflowCodingChartCountSqlUnity( long userID,
                                                            Meldanix.Workflow.IQueue codingQueue )
      {
         // The fragments added below assume the base SQL ends with a WHERE chain, so they can be
         // appended as more AND terms.
         StringBuilder countSqlBuilder = new StringBuilder( buildCodingChartCountSqlUnity( userID, codingQueue.ID ) );

         countSqlBuilder.AppendFormat( "AND (chartcodeflow.{0} = {1}) ", chartcodeflow.Columns.LCNUM, codingQueue.LifeCycleID );
         countSqlBuilder.AppendFormat( "AND (chartcodeflow.{0} = {1}) ", chartcodeflow.Columns.STATENUM, codingQueue.ID );

         return countSqlBuilder.ToString();
      }


      private string buildWorkflowCodingUnassignedChartCountSql( IQueue codingQueue )
      {
         StringBuilder countSqlBuilder = new StringBuilder( 256 );

         countSqlBuilder.Append( "SELECT COUNT( DISTINCT chart.chtnum ) " );
         countSqlBuilder.Append( "FROM dranerel.chart chart " );
         countSqlBuilder.AppendFormat( "JOIN dranerel.chartcodeflow ccf ON chart.{0} = ccf.{1} ", chart.Columns.CHTNUM, chartcodeflow.Columns.CHTNUM );
         countSqlBuilder.AppendFormat( "JOIN dranerel.chartanalysis anlys ON anlys.{0} = chart.{1} ", chartanalysis.Columns.CHTNUM, chart.Columns.CHTNUM );

         string workflowQuery = WorkflowUtility.GetWorkflowChartsSubSelect( _session, codingQueue );

         // A legacy queue with activity-instance items joins the workflow subselect on its display
         // value; a CoreWorkflow queue filters with IN below. Other kinds get no workflow filter.
         if ( codingQueue.WorkItemType == WorkItemType.ActivityInstance &&
              codingQueue is ILegacyQueue )
         {
            countSqlBuilder.AppendFormat( "JOIN( {0} ) wrkflow ON chart.{1} = wrkflow.ki78_dispValue ", workflowQuery, chart.Columns.CHTNUM );
         }

         countSqlBuilder.AppendFormat( "WHERE chart.{0} = {1} ", chart.Columns.MRCONTROLSYS, Convert.ToInt64( MedicalControlSystem.MRMS ) );
         countSqlBuilder.AppendFormat( "AND anlys.{0} =  {1} ", chartanalysis.Columns.CHTSTATUS, (long)ChartStatus.Coding );

         appendFacilityRestrictions( countSqlBuilder, "chart" );
         appendUnitRestrictions( countSqlBuilder, "chart" );

         // This repeats the JOIN condition on line 598; it filters nothing extra.
         countSqlBuilder.AppendFormat( "AND (chart.{0} = ccf.{1}) ", chart.Columns.CHTNUM, chartcodeflow.Columns.CHTNUM );

         countSqlBuilder.AppendFormat( "AND (ccf.{0} = {1}) ", chartcodeflow.Columns.USERNUM, (long)Meldanix.Workflow.WorkflowConstants.UNASSIGNED_USER_ID );
         countSqlBuilder.AppendFormat( "AND (ccf.{0} = {1}) ", chartcodeflow.Columns.LCNUM, codingQueue.LifeCycleID );
         countSqlBuilder.AppendFormat( "AND (ccf.{0} = {1}) ", chartcodeflow.Columns.STATENUM, codingQueue.ID );

         if ( codingQueue.WorkItemType == WorkItemType.CoreWorkflow )
         {
            countSqlBuilder.AppendFormat( "AND (chart.{0} IN ({1})) ", chart.Columns.CHTNUM, workflowQuery );
         }

         return countSqlBuilder.ToString();
      }

      private string buildWorkflowAnalysisChartCountSQL( long userID,
                                                         IQueue analysisQueue )
      {
         // add the workflow restrictions
         StringBuilder countSqlBuilder = new StringBuilder( buildAnalysisChartSql( userID ) );
         countSqlBuilder.AppendFormat( " AND chart.{0} in ({1})",
                                       chart.Columns.CHTNUM,
                                       WorkflowUtility.GetWorkflowChartsSubSelect( _session, analysisQueue ) );
         return countSqlBuilder.ToString();
      }

      private string buildWorkflowAnalysisUnassignedChartCountSQL( IQueue analysisQueue )
      {
         // add the workflow restrictions
         StringBuilder countSqlBuilder = new StringBuilder( buildAnalysisChartSql( (long)WorkflowConstants.UNASSIGNED_USER_ID ) );
         countSqlBuilder.AppendFormat( " AND chart.{0} in ({1})",
                                       chart.Columns.CHTNUM,
                                       WorkflowUtility.GetWorkflowChartsSubSelect( _session, analysisQueue ) );
         return countSqlBuilder.ToString();
      }

      private string buildQAChartCountSql( long userId )
      {
         var countSqlBuilder = new StringBuilder( 175 );
         countSqlBuilder.Append( "SELECT COUNT(DISTINCT chart.chtnum) FROM dranerel.chart chart, dranerel.chartanalysis analysis " );
         countSqlBuilder.AppendFormat( "WHERE chart.{0} = {1} ", chart.Columns.MRCONTROLSYS, Convert.ToInt64( MedicalControlSystem.MRMS ) );
         countSqlBuilder.AppendFormat( "AND (chart.{0} = analysis.{1}) ", chart.Columns.CHTNUM, chartanalysis.Columns.CHTNUM );
         countSqlBuilder.AppendFormat( "AND ( (analysis.{0} = {1}) ) ", chartanalysis.Columns.REANALYSTNUM, userId );
         countSqlBuilder.AppendFormat( "AND ( (analysis.{0} IN ({1}, {2}, {3}) ) ) ", chartanalysis.Columns.CHTSTATUS, (long)ChartStatus.QA, (long)ChartStatus.QAReanalysis,
                                       (long)ChartStatus.PhysicianQA );
         appendFacilityRestrictions( countSqlBuilder, "chart" );
         appendUnitRestrictions( countSqlBuilder, "chart" );
         return countSqlBuilder.ToString();
      }

      /// <summary>
      /// Returns a new list that keeps only MRMS-controlled charts; the input list is left
      /// unchanged, and an empty input gives an empty list.
      /// </summary>
      private static ChartList filterForMRMSControlSystem( ChartList chartList )
      {
         var mrmsCharts = new ChartList();
         foreach ( var chart in chartList )
         {
            if ( chart.MRControlSys.IsMRMS() )
            {
               mrmsCharts.Add( chart );
            }
         }

         return mrmsCharts;
      }

      #endregion
   }
}
