/*
 * Maintains the integration server's side of the event relay tables. It resolves the one relay
 * configuration flagged for EIS and claims batches of document events for polling. It clears
 * claimed events once they are acknowledged, removes events of purged documents, and stores and
 * loads hash-checked assembly and config blobs. A poll runs in order: QueryChangesForEIS calls
 * DeleteEventsForPurgedDocs, flags up to maxDocuments link rows as acquired, reads the acquired
 * rows and then moves them to in-processing; ClearEvents later marks in-processing rows processed
 * and deletes them. Each change to the event tables runs under the shared static
 * _ERSEventTablesLock, and ExtEventUrlNum scopes most statements to one configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

using Meldanix.Core;
using Meldanix.Core.ERS;
using Meldanix.Core.ERS.DefaultImpl;
using Meldanix.Core.ERS.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Common.Core.Utility;
using Meldanix.Types;
using Meldanix.Public;

namespace Meldanix.Integrations.Server
{
	public class EISEventDataManager : DefaultERSData
	{
		/// <summary>
		/// Static, so it serialises event-table writes across every instance in the process, not
		/// just within one manager.
		/// </summary>
		protected static object _ERSEventTablesLock = new Object();
		/// <summary>
		/// Reads the acquired events with their item rows. The first Value is bound to a process
		/// flag and the In.Values list to the doc type ids in QueryChangesForEIS, and rows come
		/// back ordered by item number so events of one item stay together.
		/// </summary>
		protected static IQuery _pollQueryEISNew = Select.From<externalevents>()
							.InnerJoin<urlxexternalevent>().On.Column(externalevents.Columns.EXTERNALEVENTNUM).Equals.Column(urlxexternalevent.Columns.EXTERNALEVENTNUM)
							.InnerJoin<itemdata>().On.Column(externalevents.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
							.Where
							.Column(urlxexternalevent.Columns.PROCESSFLAG).Equals.Value
							.And
							.Column(itemdata.Columns.ITEMTYPENUM).In.Values
							.OrderAscendingBy.Column(externalevents.Columns.ITEMNUM).EndQuery;

		/// <summary>
		/// Moves every row still at flag {1} for the doc types in {2} to flag {0}. {2} is pasted
		/// straight after "in", so the caller's clause text must carry its own parentheses. It is
		/// not limited to the batch size, so it moves every acquired row of those types.
		/// </summary>
		private static string _updatePollerAcquiredToInProcessing = "UPDATE dranerel.urlxexternalevent SET processflag = {0} where externaleventnum IN (\r\n                                                                                                select e1.externaleventnum from dranerel.externalevents e1 \r\n                                                                                                inner join dranerel.urlxexternalevent u1 on e1.externaleventnum = u1.externaleventnum\r\n                                                                                                inner join dranerel.itemdata itd on e1.itemnum = itd.itemnum\r\n                                                                                                where u1.processflag = {1} \r\n                                                                                                and itd.itemtypenum in {2})";

		/// <summary>
		/// First-poll claim on SQL Server: {0} is the new flag, {1} the batch size used by TOP, {2}
		/// and {6} the flag rows must not already have, {3} and {7} the configuration number, {4}
		/// an optional event-type filter (or empty) and {5} the doc type list. Purge events are
		/// excluded from the claim. For example, {1}=50 claims the 50 lowest matching event
		/// numbers.
		/// </summary>
		private static string _strfpollerAcquireUpdateQueryForDocTypesSQL = @"UPDATE dranerel.urlxexternalevent SET processflag = {0} 
                                    WHERE externaleventnum IN 
                                       (SELECT DISTINCT top {1} ee.externaleventnum from 
                                            dranerel.externalevents ee 
                                            INNER JOIN dranerel.urlxexternalevent ux ON ee.externaleventnum = ux.externaleventnum 
                                            INNER JOIN dranerel.itemdata itd ON ee.itemnum = itd.itemnum 
                                            WHERE ux.processflag <> {2} 
                                                AND ee.eventsource = " + (long)ExternalEventSource.DOCUMENT + @" 
                                                AND ee.actionnum <> " + (long)ExternalEvent.DocPurge + @"
                                                AND ux.exteventurlnum = {3} 
                                                {4} 
                                                AND itd.itemtypenum IN {5} 
                                            ORDER BY ee.externaleventnum 
                                        ) 
                                    AND processflag <> {6} 
                                    AND exteventurlnum = {7} ";
		/// <summary>
		/// Oracle form of the first-poll claim, with the same slot meanings. The limit sits on an
		/// ordered derived table, so rownum &lt;= {1} counts rows after the ORDER BY and keeps the
		/// lowest event numbers.
		/// </summary>
		private static string _strfpollerAcquireUpdateQueryForDocTypesORA = @"UPDATE dranerel.urlxexternalevent SET processflag = {0} 
                                    WHERE externaleventnum IN 
                                    (SELECT e1.externaleventnum FROM 
                                       (SELECT DISTINCT ee.externaleventnum from 
                                            dranerel.externalevents ee 
                                            INNER JOIN dranerel.urlxexternalevent ux ON ee.externaleventnum = ux.externaleventnum 
                                            INNER JOIN dranerel.itemdata itd ON ee.itemnum = itd.itemnum 
                                            WHERE ux.processflag <> {2} 
                                                AND ee.eventsource = " + (long)ExternalEventSource.DOCUMENT + @"
                                                AND ee.actionnum <> " + (long)ExternalEvent.DocPurge + @"
                                                AND ux.exteventurlnum = {3} 
                                                {4} 
                                                AND itd.itemtypenum IN {5} 
                                            ORDER BY ee.externaleventnum 
                                        ) 
                                        e1 WHERE rownum <= {1} 
                                      )
                                      AND processflag <> {6} 
                                      AND exteventurlnum = {7} ";
		private static string _strfpollerAcquireUpdateQueryForDocTypesDB2 = @"UPDATE dranerel.urlxexternalevent SET processflag = {0} 
                            WHERE externaleventnum IN
	                              (SELECT DISTINCT ee.externaleventnum 
                                       FROM dranerel.externalevents ee 
                                       INNER JOIN dranerel.urlxexternalevent ux ON ee.externaleventnum = ux.externaleventnum 
                                       INNER JOIN dranerel.itemdata itd ON ee.itemnum = itd.itemnum 
                                       WHERE ux.processflag <> {2} 
                                            AND ee.eventsource = " + (long)ExternalEventSource.DOCUMENT + @"
                                            AND ee.actionnum <> " + (long)ExternalEvent.DocPurge + @"
                                            AND ux.exteventurlnum = {3}
                                            {4} 
                                            AND itd.itemtypenum IN {5} 
                                       FETCH FIRST {1} ROWS ONLY
                                  )
                            AND processflag <> {6}
                            AND exteventurlnum = {7} ";


		/// <summary>
		/// Retry claim on SQL Server: only rows whose flag equals {2} or {3} (the two failure
		/// flags) are taken. The configuration number moves to {4} and {9}, the event filter to {5}
		/// and the doc type list to {6}.
		/// </summary>
		private static string _strspollerAcquireUpdateQueryForDocTypesSQL = @"UPDATE dranerel.urlxexternalevent SET processflag = {0} 
                                    WHERE externaleventnum IN 
                                       (SELECT DISTINCT top {1} ee.externaleventnum FROM 
                                            dranerel.externalevents ee 
                                            INNER JOIN dranerel.urlxexternalevent ux ON ee.externaleventnum = ux.externaleventnum 
                                            INNER JOIN dranerel.itemdata itd ON ee.itemnum = itd.itemnum 
                                            WHERE (ux.processflag = {2} OR ux.processflag = {3}) 
                                                AND ee.eventsource = " + (long)ExternalEventSource.DOCUMENT + @" 
                                                AND ee.actionnum <> " + (long)ExternalEvent.DocPurge + @" 
                                                AND ux.exteventurlnum = {4} 
                                                {5} 
                                                AND itd.itemtypenum IN {6} 
                                            ORDER BY ee.externaleventnum 
                                        ) 
                                    AND (processflag = {7} OR processflag = {8}) 
                                    AND exteventurlnum = {9} ";
		/// <summary>
		/// Oracle form of the retry claim, using the same slots as the SQL Server form and the same
		/// ordered derived table with rownum.
		/// </summary>
		private static string _strspollerAcquireUpdateQueryForDocTypesORA = @"UPDATE dranerel.urlxexternalevent SET processflag = {0} 
                                    WHERE externaleventnum IN 
                                    (SELECT e1.externaleventnum FROM 
                                       (SELECT DISTINCT ee.externaleventnum FROM 
                                            dranerel.externalevents ee 
                                            INNER JOIN dranerel.urlxexternalevent ux ON ee.externaleventnum = ux.externaleventnum 
                                            INNER JOIN dranerel.itemdata itd ON ee.itemnum = itd.itemnum 
                                            WHERE (ux.processflag = {2} OR ux.processflag = {3}) 
                                                AND ee.eventsource = " + (long)ExternalEventSource.DOCUMENT + @"
                                                AND ee.actionnum <> " + (long)ExternalEvent.DocPurge + @"
                                                AND ux.exteventurlnum = {4} 
                                                {5} 
                                                AND itd.itemtypenum IN {6}  
                                            ORDER BY ee.externaleventnum 
                                        ) 
                                            e1 WHERE rownum <= {1}
                                    ) 
                                    AND (processflag = {7} OR processflag = {8}) 
                                    AND exteventurlnum = {9} ";
		private static string _strspollerAcquireUpdateQueryForDocTypesDB2 = @"UPDATE dranerel.urlxexternalevent SET processflag = {0} 
                            WHERE externaleventnum IN
	                              (SELECT DISTINCT ee.externaleventnum 
                                       FROM dranerel.externalevents ee 
                                       INNER JOIN dranerel.urlxexternalevent ux ON ee.externaleventnum = ux.externaleventnum 
                                       INNER JOIN dranerel.itemdata itd ON ee.itemnum = itd.itemnum 
                                       WHERE (ux.processflag = {2} OR ux.processflag = {3} ) 
                                            AND ee.eventsource = " + (long)ExternalEventSource.DOCUMENT + @"
                                            AND ee.actionnum <> " + (long)ExternalEvent.DocPurge + @"
                                            AND ux.exteventurlnum = {4}
                                            {5} 
                                            AND itd.itemtypenum IN {6} 
                                       FETCH FIRST {1} ROWS ONLY
                                  )
                            AND (processflag = {7} OR processflag = {8}) 
                            AND exteventurlnum = {9} ";
		
		#region Unity Queries
		/// <summary>
		/// Unity-form first poll: the extra join to form instances and the uff.ufformnum IN {6}
		/// filter push the final flag and configuration slots to {7} and {8}. Items with no form
		/// instance row drop out through the inner join.
		/// </summary>
		private static string _firstpollingQueryForUnityFormsSQL = @"UPDATE dranerel.urlxexternalevent SET processflag = {0} 
                                    WHERE externaleventnum IN 
                                       (SELECT DISTINCT top {1} ee.externaleventnum from 
                                            dranerel.externalevents ee 
                                            INNER JOIN dranerel.urlxexternalevent ux ON ee.externaleventnum = ux.externaleventnum 
                                            INNER JOIN dranerel.itemdata itd ON ee.itemnum = itd.itemnum
                                            INNER join dranerel.ufforminstance uff ON ee.itemnum = uff.itemnum
                                            WHERE ux.processflag <> {2} 
                                                AND ee.eventsource = " + (long)ExternalEventSource.DOCUMENT + @" 
                                                AND ee.actionnum <> " + (long)ExternalEvent.DocPurge + @" 
                                                AND ux.exteventurlnum = {3} 
                                                {4} 
                                                AND itd.itemtypenum IN {5} 
                                                AND uff.ufformnum IN {6}
                                            ORDER BY ee.externaleventnum 
                                        ) 
                                    AND processflag <> {7} 
                                    AND exteventurlnum = {8} ";
		/// <summary>
		/// Oracle form of the Unity first poll; its slots match the SQL Server form above.
		/// </summary>
		private static string _firstpollingQueryForUnityFormsORA = @"UPDATE dranerel.urlxexternalevent SET processflag = {0} 
                                    WHERE externaleventnum IN 
                                    (SELECT e1.externaleventnum FROM 
                                       (SELECT DISTINCT ee.externaleventnum from 
                                            dranerel.externalevents ee 
                                            INNER JOIN dranerel.urlxexternalevent ux ON ee.externaleventnum = ux.externaleventnum 
                                            INNER JOIN dranerel.itemdata itd ON ee.itemnum = itd.itemnum 
                                            INNER join dranerel.ufforminstance uff ON ee.itemnum = uff.itemnum
                                            WHERE ux.processflag <> {2} 
                                                AND ee.eventsource = " + (long)ExternalEventSource.DOCUMENT + @"
                                                AND ee.actionnum <> " + (long)ExternalEvent.DocPurge + @" 
                                                AND ux.exteventurlnum = {3} 
                                                {4} 
                                                AND itd.itemtypenum IN {5}
                                                AND uff.ufformnum IN {6}
                                            ORDER BY ee.externaleventnum 
                                        ) 
                                        e1 WHERE rownum <= {1}
                                      )
                                      AND processflag <> {7} 
                                      AND exteventurlnum = {8} ";
		private static string _firstpollingQueryForUnityFormsDB2 = @"UPDATE dranerel.urlxexternalevent SET processflag = {0} 
                            WHERE externaleventnum IN
	                              (SELECT DISTINCT ee.externaleventnum 
                                       FROM dranerel.externalevents ee 
                                       INNER JOIN dranerel.urlxexternalevent ux ON ee.externaleventnum = ux.externaleventnum 
                                       INNER JOIN dranerel.itemdata itd ON ee.itemnum = itd.itemnum
                                       INNER join dranerel.ufforminstance uff ON ee.itemnum = uff.itemnum
                                       WHERE ux.processflag <> {2} 
                                            AND ee.eventsource = " + (long)ExternalEventSource.DOCUMENT + @"
                                            AND ee.actionnum <> " + (long)ExternalEvent.DocPurge + @"
                                            AND ux.exteventurlnum = {3}
                                            {4} 
                                            AND itd.itemtypenum IN {5} 
                                            AND uff.ufformnum IN {6}
                                       FETCH FIRST {1} ROWS ONLY
                                  )
                            AND processflag <> {7}
                            AND exteventurlnum = {8} ";

		/// <summary>
		/// Unity-form retry claim: retry flags in {2} and {3}, configuration number in {4} and
		/// {10}, event filter in {5}, doc types in {6} and form ids in {7}.
		/// </summary>
		private static string _subsequentpollingQueryForUnityFormsSQL = @"UPDATE dranerel.urlxexternalevent SET processflag = {0} 
                                    WHERE externaleventnum IN 
                                       (SELECT DISTINCT top {1} ee.externaleventnum FROM 
                                            dranerel.externalevents ee 
                                            INNER JOIN dranerel.urlxexternalevent ux ON ee.externaleventnum = ux.externaleventnum 
                                            INNER JOIN dranerel.itemdata itd ON ee.itemnum = itd.itemnum 
                                            INNER join dranerel.ufforminstance uff ON ee.itemnum = uff.itemnum
                                            WHERE (ux.processflag = {2} OR ux.processflag = {3}) 
                                                AND ee.eventsource = " + (long)ExternalEventSource.DOCUMENT + @"
                                                AND ee.actionnum <> " + (long)ExternalEvent.DocPurge + @"
                                                AND ux.exteventurlnum = {4} 
                                                {5} 
                                                AND itd.itemtypenum IN {6} 
                                                AND uff.ufformnum IN {7}
                                            ORDER BY ee.externaleventnum 
                                        ) 
                                    AND (processflag = {8} OR processflag = {9}) 
                                    AND exteventurlnum = {10} ";
		/// <summary>
		/// Oracle form of the Unity retry claim, using the same slots as the SQL Server form.
		/// </summary>
		private static string _subsequentpollingQueryForUnityFormsORA = @"UPDATE dranerel.urlxexternalevent SET processflag = {0} 
                                    WHERE externaleventnum IN 
                                    (SELECT e1.externaleventnum FROM 
                                       (SELECT DISTINCT ee.externaleventnum FROM 
                                            dranerel.externalevents ee 
                                            INNER JOIN dranerel.urlxexternalevent ux ON ee.externaleventnum = ux.externaleventnum 
                                            INNER JOIN dranerel.itemdata itd ON ee.itemnum = itd.itemnum 
                                            INNER join dranerel.ufforminstance uff ON ee.itemnum = uff.itemnum
                                            WHERE (ux.processflag = {2} OR ux.processflag = {3}) 
                                                AND ee.eventsource = " + (long)ExternalEventSource.DOCUMENT + @"
                                                AND ee.actionnum <> " + (long)ExternalEvent.DocPurge + @"
                                                AND ux.exteventurlnum = {4} 
                                                {5} 
                                                AND itd.itemtypenum IN {6} 
                                                AND uff.ufformnum IN {7}
                                            ORDER BY ee.externaleventnum 
                                        ) 
                                            e1 WHERE rownum <= {1} 
                                    ) 
                                    AND (processflag = {8} OR processflag = {9}) 
                                    AND exteventurlnum = {10} ";
		private static string _subsequentpollingQueryForUnityFormsDB2 = @"UPDATE dranerel.urlxexternalevent SET processflag = {0} 
                            WHERE externaleventnum IN
	                              (SELECT DISTINCT ee.externaleventnum 
                                       FROM dranerel.externalevents ee 
                                       INNER JOIN dranerel.urlxexternalevent ux ON ee.externaleventnum = ux.externaleventnum 
                                       INNER JOIN dranerel.itemdata itd ON ee.itemnum = itd.itemnum 
                                       INNER join dranerel.ufforminstance uff ON ee.itemnum = uff.itemnum
                                       WHERE (ux.processflag = {2} OR ux.processflag = {3} ) 
                                            AND ee.eventsource = " + (long)ExternalEventSource.DOCUMENT + @"
                                            AND ee.actionnum <> " + (long)ExternalEvent.DocPurge + @"
                                            AND ux.exteventurlnum = {4}
                                            {5} 
                                            AND itd.itemtypenum IN {6}
                                            AND uff.ufformnum IN {7}
                                       FETCH FIRST {1} ROWS ONLY
                                  )
                            AND (processflag = {8} OR processflag = {9}) 
                            AND exteventurlnum = {10} ";
		#endregion

		/// <summary>
		/// Removes event rows by number; the In.Values list is bound to the acknowledged event
		/// numbers in CleanupEIS.
		/// </summary>
		private static IModifierQuery<externalevents> _externalEventsDeleteAcknowledgedEvents =
						  Meldanix.Data.Delete<externalevents>.Where.Column(externalevents.Columns.EXTERNALEVENTNUM).In.Values.EndQuery;
		/// <summary>
		/// Removes the link rows for the same event numbers as the event delete.
		/// </summary>
		private static IModifierQuery<urlxexternalevent> _urlExternalEventsDeleteAcknowledgedEvents =
						   Meldanix.Data.Delete<urlxexternalevent>.Where.Column(urlxexternalevent.Columns.EXTERNALEVENTNUM).In.Values.EndQuery;
		/// <summary>
		/// Marks events processed only if they are still in-processing and belong to the bound
		/// configuration number. Rows at any other flag are left untouched.
		/// </summary>
		private static IModifierQuery<urlxexternalevent> _urlExternaleventsMarkAsSuccess =
					   Meldanix.Data.Update<urlxexternalevent>.Set.Column(urlxexternalevent.Columns.PROCESSFLAG).Equals.ConstantValue(ProcessFlag.POLLER_PROCESSED_EVENT).Where.Column(urlxexternalevent.Columns.PROCESSFLAG).Equals
																			   .ConstantValue(ProcessFlag.POLLER_IN_PROCESSING_EVENT).And.Column(urlxexternalevent.Columns.EXTEVENTURLNUM).Equals.Value.And.Column(urlxexternalevent.Columns.EXTERNALEVENTNUM).In.Values.EndQuery;
		
		/// <summary>
		/// Gives flag {0} to every link row whose event belongs to an item that has any event with
		/// action {1} from source {2}. This way all of a purged item's events are caught, not just
		/// the purge event itself.
		/// </summary>
		private static string _strUpdatePurgedInUrlExternalEvents = @"UPDATE dranerel.urlxexternalevent set processflag = {0} where externaleventnum IN (select dranerel.externalevents.externaleventnum from dranerel.externalevents where itemnum IN (select  ee.itemnum FROM dranerel.externalevents ee WHERE ee.actionnum = {1} and ee.eventsource = {2}))";
		/// <summary>
		/// Deletes every event of each item that has at least one link row at flag {0}. It depends
		/// on the link rows still carrying that flag, so it has to run before the link-row delete.
		/// </summary>
		private static string _strDeletePurgedInExternalEvents = @"delete from dranerel.externalevents where itemnum IN (select  ee.itemnum FROM dranerel.externalevents ee WHERE ee.externaleventnum IN (select externaleventnum from dranerel.urlxexternalevent where processflag = {0}))";
		private static string _strDeletePurgedInUrlExternalEvents = @"delete from dranerel.urlxexternalevent where processflag = {0}";
		private const string EIS_FLAG = "4";
		private string _strExtEventURLName;
		private long _lExtEventUrlnum;
		private const int EIS_BLAQPROCESSNUM = 1;
		private const string OR = "OR";
		/// <summary>
		/// Marker flag that DeleteEventsForPurgedDocs sets and then deletes by within one
		/// transaction.
		/// </summary>
		private const int EIS_PROCESSFLAG_FOR_PURGE = 1000;

		private string _datasource;

		/// <summary>
		/// Two Value placeholders, bound in order to the configuration name and the EIS flags
		/// value.
		/// </summary>
		private IQuery _getUrlNumQuery = Select.From<exteventurlconfig>().Where
			.Column(exteventurlconfig.Columns.EXTEVENTURLNAME).Equals.Value.And
			.Column(exteventurlconfig.Columns.FLAGS).Equals.Value.EndQuery;

		public string ExtEventURLName
		{
			get { return _strExtEventURLName; }
		}
		/// <summary>
		/// Returns the cached number when it is positive. Otherwise it looks the number up by name
		/// and EIS flag and caches it only when exactly one row matches. A failed lookup returns 0
		/// and sets StrErrorMessage, and because 0 is never cached the query runs again on the next
		/// read.
		/// </summary>
		public long ExtEventUrlNum
		{
			get
			{
				if (_lExtEventUrlnum > 0)
				{
					return _lExtEventUrlnum;
				}
				// The bind values follow the query's placeholder order: name first, then the EIS
				// flags value.
				DataObjectList<exteventurlconfig> list = StaticQueryExt.ExecuteList<exteventurlconfig>(_getUrlNumQuery, NewDataOperation(), ExtEventURLName, ERSServerMode.EIS);
				if (list == null || list.Count == 0)
				{
					StrErrorMessage = "Cannot find a valid Event Relay Server configuration with name: " + ExtEventURLName;
					ErrorViewerWriter.Write(-1, StrErrorMessage, Microsoft.Extensions.Logging.LogLevel.Error);
				}
				else if (list.Count > 1)
				{
					StrErrorMessage = String.Format("There are more than 1 Event Relay Server configurations with name: {0}, please fix it.", ExtEventURLName);
					ErrorViewerWriter.Write(-1, StrErrorMessage, Microsoft.Extensions.Logging.LogLevel.Error);
				}
				else
				{
					// Only reached with exactly one row, so the loop returns on its first pass.
					foreach (exteventurlconfig exteventurlconfig in list)
					{
						_lExtEventUrlnum = exteventurlconfig.exteventurlnum;
						return _lExtEventUrlnum;
					}
				}
				return 0;
			}
		}

		public string StrErrorMessage { get; set; }
		/// <summary>
		/// Looks up every configuration whose FLAGS equals the EIS mode. With zero or several
		/// matches it only sets StrErrorMessage and leaves the name null and the number 0. The
		/// constructor does not throw, so callers must check StrErrorMessage themselves.
		/// </summary>
		public EISEventDataManager(string datasource) : base(datasource)
		{
			_datasource = datasource;
			DataObjectList<exteventurlconfig> list = StaticQueryExt.ExecuteList<exteventurlconfig>(Select.From<exteventurlconfig>().Where.Column(exteventurlconfig.Columns.FLAGS).Equals.Value.EndQuery, NewDataOperation(), ERSServerMode.EIS);

			if (list == null || list.Count == 0)
			{
				StrErrorMessage = String.Format("Cannot find a valid Event Relay Server configuration for Enterprise Integration Server."); 
			}
			else if (list.Count > 1)
			{
				StrErrorMessage = String.Format("Found multiple Event Relay Server configurations for Enterprise Integration Server.");
			}
			else
			{
				_strExtEventURLName = list[0].exteventurlname;

				// _lExtEventUrlnum is still 0 here, so the getter runs its lookup by the name just
				// stored and caches the result.
				_lExtEventUrlnum = ExtEventUrlNum;
			}
		}

		/// <summary>
		/// Lists the distinct doc type ids mapped to any EIS-flagged configuration, in ascending
		/// order. Each id is resolved through DocumentType.FromID, and ids that resolve to null are
		/// left out of the list.
		/// </summary>
		public ElementList GetEISDocTypes()
		{

			var dataObjects = StaticQueryExt.ExecuteList(Select.Distinct.Columns(exteventurlxdoctype.Columns.ITEMTYPENUM)
				.From<exteventurlxdoctype>()
				.InnerJoin<exteventurlconfig>().On.Column(exteventurlxdoctype.Columns.EXTEVENTURLNUM).Equals.Column(exteventurlconfig.Columns.EXTEVENTURLNUM)
				.Where.Column(exteventurlconfig.Columns.FLAGS).Equals.Value
				.OrderAscendingBy.Column(exteventurlxdoctype.Columns.ITEMTYPENUM)
				.EndQuery, NewDataOperation(), ERSServerMode.EIS);
			var elementList = new ElementList("DocTypeElementList");
			foreach (AggregateDataObject dataObject in dataObjects)
			{

				// Only the item type column is selected, so only that field of the mapping object
				// is read.
				var doctypeRelation = dataObject.GetDataObject<exteventurlxdoctype>();
				DocumentType docType = DocumentType.FromID(_datasource, doctypeRelation.itemtypenum);

				if (docType != null)
				{
					Element element = new Element("docType");
					element["ID"] = docType.ID;
					element["Name"] = docType.Name;
					elementList.Add(element);
				}
			}
			return elementList;
		}

		/// <summary>
		/// Reports one element per joined row of doc type, item, event and link row, with no filter
		/// on configuration or flag. An item with several events, or an event with several link
		/// rows, therefore appears several times.
		/// </summary>
		public ElementList GetInboundDocStatus()
		{
			var dataObjects = StaticQueryExt.ExecuteList(Select.Distinct.Columns(doctype.Columns.All, itemdata.Columns.All, externalevents.Columns.All, urlxexternalevent.Columns.All)
				.From<doctype>()
				.InnerJoin<itemdata>().On.Column(doctype.Columns.ITEMTYPENUM).Equals.Column(itemdata.Columns.ITEMTYPENUM)
				.InnerJoin<externalevents>().On.Column(itemdata.Columns.ITEMNUM).Equals.Column(externalevents.Columns.ITEMNUM)
				.InnerJoin<urlxexternalevent>().On.Column(externalevents.Columns.EXTERNALEVENTNUM).Equals.Column(urlxexternalevent.Columns.EXTERNALEVENTNUM).EndQuery, NewDataOperation());

			ElementList elementList = new ElementList("InboundDocumentList");
			foreach (AggregateDataObject dataObject in dataObjects)
			{

				itemdata item = dataObject.GetDataObject<itemdata>();
				urlxexternalevent external = dataObject.GetDataObject<urlxexternalevent>();
				externalevents eEvent = dataObject.GetDataObject<externalevents>();
				doctype docTypeObject = dataObject.GetDataObject<doctype>();

				// Rows whose doc type id does not resolve are skipped, so the count can be lower
				// than the number of query rows.
				DocumentType docType = DocumentType.FromID(_datasource, docTypeObject.itemtypenum);


				if (docType != null)
				{
					Element element = new Element("InBoundDocuments");
					element["DocumentHandle"] = item.itemnum;
					element["DocumentTypeName"] = docTypeObject.itemtypename;
					element["DocumentTypeId"] = docTypeObject.itemtypenum;
					element["Flag"] = external.processflag;
					element["EventDate"] = eEvent.eventdate;
					element["ActionNumber"] = eEvent.actionnum;
					elementList.Add(element);
				}
			}
			return elementList;
		}

		/// <summary>
		/// Builds one "ERSConfig" element per EIS-flagged configuration, each holding its number,
		/// its name and a nested list of its mapped doc types. It throws when no configuration
		/// matches; it does not fall back to an empty list.
		/// </summary>
		public ElementList GetEISEventServerRelayConfiguration()
		{
			DataObjectList<exteventurlconfig> servers = StaticQueryExt.ExecuteList<exteventurlconfig>(Select.From<exteventurlconfig>()
				.Where.Column(exteventurlconfig.Columns.FLAGS).Equals.Value
				.EndQuery, NewDataOperation(), ERSServerMode.EIS);
			if (servers == null || servers.Count == 0)
			{
				throw new Exception("No ERS configuration found for EIS");
			}


			ElementList eisERSConfigurationsElementList = new ElementList("EventRelayServerConfigurationList");
			// Built once outside the loop and bound to each server's configuration number in turn.
			IQuery getDocTypesQuery = Select.From<exteventurlxdoctype>().Where.Column(exteventurlxdoctype.Columns.EXTEVENTURLNUM).Equals.Value.EndQuery;

			foreach (exteventurlconfig eisServer in servers)
			{
				Element eisServerProperitiesElement = new Element("ERSConfig");
				eisServerProperitiesElement.SetProperty("ERSConfigNum", eisServer.exteventurlnum);
				eisServerProperitiesElement.SetProperty("ERSConfigName", eisServer.exteventurlname);

				DataObjectList<exteventurlxdoctype> docTypesMapped =
					StaticQueryExt.ExecuteList<exteventurlxdoctype>(getDocTypesQuery, NewDataOperation(), eisServer.exteventurlnum);

				ElementList docTypesElementList = new ElementList("DocTypeElementList");

				foreach (exteventurlxdoctype docTypeRelationShip in docTypesMapped)
				{
					DocumentType docType = DocumentType.FromID(_datasource, docTypeRelationShip.itemtypenum);
					if (docType != null)
					{
						Element element = new Element("docType");
						element["ID"] = docType.ID;
						element["Name"] = docType.Name;
						docTypesElementList.Add(element);
					}

				}
				eisServerProperitiesElement.SetProperty("docTypeList", docTypesElementList);
				eisERSConfigurationsElementList.Add(eisServerProperitiesElement);
			}

			return eisERSConfigurationsElementList;
		}

		/// <summary>
		/// Runs under the shared lock and in one transaction. First it flags the link rows of
		/// purged items, then deletes those items' events, then the flagged link rows.
		/// </summary>
		public void DeleteEventsForPurgedDocs()
		{
			lock (_ERSEventTablesLock)
			{
				using (TransactionScope scope = ObtainTransactionScope())
				{
					String purgedDocQuery = String.Format(_strUpdatePurgedInUrlExternalEvents, (long)EIS_PROCESSFLAG_FOR_PURGE, (long)(ExternalEvent.DocPurge), (long)(ExternalEventSource.DOCUMENT));
					// The row count decides whether the deletes run; with nothing flagged they are
					// skipped and the empty transaction still commits.
					long retVal = NewDataOperation().ExecuteNonQuery(purgedDocQuery);
					if (retVal > 0)
					{
						purgedDocQuery = String.Format(_strDeletePurgedInExternalEvents, (long)EIS_PROCESSFLAG_FOR_PURGE);
						NewDataOperation().ExecuteNonQuery(purgedDocQuery);
						// Runs last because the event delete above finds its items through these
						// flagged link rows.
						purgedDocQuery = String.Format(_strDeletePurgedInUrlExternalEvents, (long)EIS_PROCESSFLAG_FOR_PURGE);
						NewDataOperation().ExecuteNonQuery(purgedDocQuery);
					}
					scope.Commit();
				}
			}
		}

		/// <summary>
		/// Claims up to maxDocuments events for this configuration and returns them wrapped as
		/// ERSData, or null when nothing was claimed. A first poll takes events not yet processed;
		/// a later poll only takes events at one of the two failure flags. isUnityForm adds the
		/// form-instance filter. Only SQL Server and Oracle are handled.
		/// </summary>
		public virtual IEnumerable<ERSData> QueryChangesForEIS(bool isFirstPoll, long maxDocuments, long[] doctypeids, long[] eventytpeids, long[] uformIds, bool isUnityForm)
		{
			IEnumerable<AggregateDataObject> pollQueryResult = null;
			String pollerUpdateQuery = null;
			// The template is chosen from three things: the provider, whether this is the first
			// poll, and whether the poll is for Unity forms.
			switch (Database.Properties.DatabaseProvider)
			{
				case DatabaseProvider.SQLServer:
					if (!isUnityForm)
						pollerUpdateQuery = (isFirstPoll) ? _strfpollerAcquireUpdateQueryForDocTypesSQL : _strspollerAcquireUpdateQueryForDocTypesSQL;
					else
						pollerUpdateQuery = (isFirstPoll) ? _firstpollingQueryForUnityFormsSQL : _subsequentpollingQueryForUnityFormsSQL;
					break;
				case DatabaseProvider.Oracle:
					if (!isUnityForm)
						pollerUpdateQuery = (isFirstPoll) ? _strfpollerAcquireUpdateQueryForDocTypesORA : _strspollerAcquireUpdateQueryForDocTypesORA;
					else
						pollerUpdateQuery = (isFirstPoll) ? _firstpollingQueryForUnityFormsORA : _subsequentpollingQueryForUnityFormsORA;
					break;
				case DatabaseProvider.DB2:
				// DB2 and every unlisted provider end here, before any purge or claim runs.
				default:
					throw new NotSupportedException("The database type is not supported");
			}

			// Clearing purged documents first keeps their events out of the claim. The method
			// takes and releases the lock itself, before the lock below is taken.
			DeleteEventsForPurgedDocs();

			lock (_ERSEventTablesLock)
			{
				// The clause text is placed straight after IN in the templates. The same text is
				// reused later for the in-processing update.
				String inClause = generateInClause(doctypeids);
				String uformInClause = String.Empty;
				if (isUnityForm)
				{
					uformInClause = generateInClause(uformIds);
				}
				String eventInClause;
				// Null or empty event ids leave slot {4}/{5} blank, so every action except purge
				// is eligible.
				if (eventytpeids == null || eventytpeids.Length == 0)
				{
					// no event filter, poll all events
					eventInClause = string.Empty;
				}
				else
				{
					// retrieve only the specified events
					eventInClause = " AND ee.actionnum IN " + generateInClause(eventytpeids) + " ";
				}

				// First-poll arguments follow the template slots. For example, maxDocuments=50
				// gives "top 50" on SQL Server or "rownum <= 50" on Oracle, and rows already at
				// the processed flag are skipped.
				if (isFirstPoll)
				{
					if (!isUnityForm)
						pollerUpdateQuery = string.Format(pollerUpdateQuery, (long)ProcessFlag.POLLER_ACQUIRE_EVENT, maxDocuments, (long)ProcessFlag.POLLER_PROCESSED_EVENT, ExtEventUrlNum, eventInClause, inClause, (long)ProcessFlag.POLLER_PROCESSED_EVENT, ExtEventUrlNum);
					else
						pollerUpdateQuery = string.Format(pollerUpdateQuery, (long)ProcessFlag.POLLER_ACQUIRE_EVENT, maxDocuments, (long)ProcessFlag.POLLER_PROCESSED_EVENT, ExtEventUrlNum, eventInClause, inClause, uformInClause, (long)ProcessFlag.POLLER_PROCESSED_EVENT, ExtEventUrlNum);
				}
				else
				{
					// The retry arguments put FAILED_EVENT and POLLER_ERROR_EVENT in both the
					// subquery filter and the outer filter, so only failed rows are re-claimed.
					if (!isUnityForm)
						pollerUpdateQuery = String.Format(pollerUpdateQuery, (long)ProcessFlag.POLLER_ACQUIRE_EVENT, maxDocuments, (long)ProcessFlag.FAILED_EVENT, (long)ProcessFlag.POLLER_ERROR_EVENT, ExtEventUrlNum, eventInClause, inClause, (long)ProcessFlag.FAILED_EVENT, (long)ProcessFlag.POLLER_ERROR_EVENT, ExtEventUrlNum);
					else
						pollerUpdateQuery = String.Format(pollerUpdateQuery, (long)ProcessFlag.POLLER_ACQUIRE_EVENT, maxDocuments, (long)ProcessFlag.FAILED_EVENT, (long)ProcessFlag.POLLER_ERROR_EVENT, ExtEventUrlNum, eventInClause, inClause, uformInClause, (long)ProcessFlag.FAILED_EVENT, (long)ProcessFlag.POLLER_ERROR_EVENT, ExtEventUrlNum);
				}

				// The number of link rows moved to the acquired flag; zero means nothing is read
				// and null is returned.
				long retVal = NewDataOperation().ExecuteNonQuery(pollerUpdateQuery);

				if (retVal > 0)
				{

					// Must run before the in-processing update, because this read selects rows by
					// the acquired flag.
					pollQueryResult = StaticQueryExt.ExecuteList(_pollQueryEISNew, NewDataOperation(), (long)ProcessFlag.POLLER_ACQUIRE_EVENT, new InClauseList(doctypeids));

					// Moves the rows just read from acquired to in-processing so a later claim or
					// read does not return them again as acquired.
					String inProcessingQuery = String.Format(_updatePollerAcquiredToInProcessing, (long)ProcessFlag.POLLER_IN_PROCESSING_EVENT, (long)ProcessFlag.POLLER_ACQUIRE_EVENT, inClause);
					NewDataOperation().ExecuteNonQuery(inProcessingQuery);
				}

			}
			//return Data instead of AggregateDataObject.
			if (pollQueryResult != null)
				return EnumerableUtils.Convert<AggregateDataObject, ERSData>(pollQueryResult, new Func<AggregateDataObject, ERSData>(
						(ado) => { return new ERSData() { Data = ado }; }
						));
			else
				return null;
		}
		/// <summary>
		/// Marks only in-processing rows of this configuration as processed; the event numbers
		/// arrive through ClearEvents.
		/// </summary>
		private void UpdateEIS(long[] eventnums)
		{
			lock (_ERSEventTablesLock)
			{
				StaticQueryExt.Execute(_urlExternaleventsMarkAsSuccess, NewDataOperation(), ExtEventUrlNum, new InClauseList(eventnums));
			}
		}

		/// <summary>
		/// Deletes the event rows and their link rows by number in one transaction, so a failure on
		/// either delete commits neither.
		/// </summary>
		private void CleanupEIS(long[] eventnums)
		{
			lock (_ERSEventTablesLock)

			{
				using (TransactionScope scope = ObtainTransactionScope())
				{
					StaticQueryExt.Execute(_externalEventsDeleteAcknowledgedEvents, NewDataOperation(), new InClauseList(eventnums));
					StaticQueryExt.Execute(_urlExternalEventsDeleteAcknowledgedEvents, NewDataOperation(), new InClauseList(eventnums));
					scope.Commit();
				}
			}
		}

		/// <summary>
		/// Null or empty input returns at once. Otherwise it marks the events processed and then
		/// deletes them, each step under the shared lock taken separately.
		/// </summary>
		public void ClearEvents(long[] eventnums)
		{
			if (eventnums == null || eventnums.Length == 0)
			{
				return;
			}
			UpdateEIS(eventnums);
			CleanupEIS(eventnums);
		}

		/// <summary>
		/// In one transaction, removes the keyset's existing assembly links and then inserts the
		/// DLL record, plus a config record when confighandle is positive. Only the link rows are
		/// deleted; older assembly records stay in their table.
		/// </summary>
		public void InsertEISAutoFillPath(long dllhandle, long confighandle, long keysetId)
		{
			using (TransactionScope scope = ObtainTransactionScope())
			{
				DeleteCurrentKeysetAssemblies(keysetId);
				InsertAssemblyInfo(dllhandle, keysetId, (long)EISBlobType.Dll);
				if (confighandle > 0)
				{
					InsertAssemblyInfo(confighandle, keysetId, (long)EISBlobType.Config);
				}

				scope.Commit();
			}
		}
		/// <summary>
		/// Inserts one assembly record for the blob and links it to the keyset. A datatype other
		/// than DLL or Config throws before anything is inserted.
		/// </summary>
		private void InsertAssemblyInfo(long handle, long keysetId, long datatype)
		{
			DataOperation dataOperation = NewDataOperation();
			eisassemblyinfo assembly = new eisassemblyinfo();
			assembly.datatype = datatype;
			assembly.obblobnum = handle;
			// Numbers are assigned as the current maximum plus one, with 101 used when the maximum
			// reads as 0. For example, a maximum of 105 gives 106.
			long max = dataOperation.SelectMax<eisassemblyinfo>(null, eisassemblyinfo.Columns.EISASSEMBLYNUM);
			if (max == 0)
			{
				assembly.eisassemblynum = 101;
			}
			else
			{
				assembly.eisassemblynum = max + 1;
			}
			if (datatype == (long)EISBlobType.Dll)
			{
				// For example, keyset 7 gives "AutoFill7" for a DLL and "AutoFillConfig7" for a
				// config.
				assembly.eisassemblyname = "AutoFill" + keysetId.ToString();
			}
			else if (datatype == (long)EISBlobType.Config)
			{
				assembly.eisassemblyname = "AutoFillConfig" + keysetId.ToString();
			}
			else
			{
				throw new Exception("Invalid DataType");
			}
			dataOperation.Insert(assembly);
			// Reads the record back by blob handle and uses its number for the keyset link.
			eisassemblyinfo returnedAssembly = StaticQueryExt.Execute<eisassemblyinfo>(
				Select.From<eisassemblyinfo>()
				.Where.Column(eisassemblyinfo.Columns.OBBLOBNUM).Equals.Value.EndQuery
				, NewDataOperation(), handle);
			eiskeysetxasminfo xassm = new eiskeysetxasminfo();
			xassm.eisassemblynum = returnedAssembly.eisassemblynum;
			xassm.keysettablenum = keysetId;
			NewDataOperation().Insert(xassm);
		}

		/// <summary>
		/// Removes every link row for the keyset, whatever the blob type.
		/// </summary>
		private void DeleteCurrentKeysetAssemblies(long keysetId)
		{
			DataOperation dataOperation = NewDataOperation();

			WhereClause deleteWhereClause = new WhereClause();
			deleteWhereClause.Add(eiskeysetxasminfo.Columns.KEYSETTABLENUM, keysetId);
			dataOperation.Delete<eiskeysetxasminfo>(deleteWhereClause);
		}

		/// <summary>
		/// Binds, in order, a keyset number and a blob type; it returns the blob handle and the
		/// stored hash.
		/// </summary>
		private static IQuery _getEISAutoFillBlobNumQuery = Select.Columns(eisassemblyinfo.Columns.OBBLOBNUM, eisassemblyinfo.Columns.HASHCODE).From<eisassemblyinfo>()
																			   .InnerJoin<eiskeysetxasminfo>().On.Column(eisassemblyinfo.Columns.EISASSEMBLYNUM).Equals.Column(eiskeysetxasminfo.Columns.EISASSEMBLYNUM)
																			   .Where.Column(eiskeysetxasminfo.Columns.KEYSETTABLENUM).Equals.Value.And.Column(eisassemblyinfo.Columns.DATATYPE).Equals.Value.EndQuery;
		/// <summary>
		/// Binds a key type number and a blob type through the data-set link table.
		/// </summary>
		private static IQuery _getEISDataSetBlobNumQuery = Select.Columns(eisassemblyinfo.Columns.OBBLOBNUM, eisassemblyinfo.Columns.HASHCODE).From<eisassemblyinfo>()
															   .InnerJoin<eisdatasetxasminfo>().On.Column(eisassemblyinfo.Columns.EISASSEMBLYNUM).Equals.Column(eisdatasetxasminfo.Columns.EISASSEMBLYNUM)
															   .Where.Column(eisdatasetxasminfo.Columns.KEYTYPENUM).Equals.Value.And.Column(eisassemblyinfo.Columns.DATATYPE).Equals.Value.EndQuery;

		/// <summary>
		/// Binds a filter type number and a blob type through the external-class link table.
		/// </summary>
		private static IQuery _getEISWorkViewExternalClassBlobNumQuery = Select.Columns(eisassemblyinfo.Columns.OBBLOBNUM, eisassemblyinfo.Columns.HASHCODE).From<eisassemblyinfo>()
															   .InnerJoin<eiswvextclassxasminfo>().On.Column(eisassemblyinfo.Columns.EISASSEMBLYNUM).Equals.Column(eiswvextclassxasminfo.Columns.EISASSEMBLYNUM)
															   .Where.Column(eiswvextclassxasminfo.Columns.FILTERTYPENUM).Equals.Value.And.Column(eisassemblyinfo.Columns.DATATYPE).Equals.Value.EndQuery;

		/// <summary>
		/// Binds only a blob type, so it returns every stored blob of that type.
		/// </summary>
		private static IQuery _getEISConfigBlobNumsQuery = Select.Columns(eisassemblyinfo.Columns.OBBLOBNUM, eisassemblyinfo.Columns.HASHCODE).From<eisassemblyinfo>().Where
			   .Column(eisassemblyinfo.Columns.DATATYPE).Equals.Value.EndQuery;

		internal enum EISProviderType : long
		{
			AutoFillKeyset = 1,
			KeywordDataSet = 2,
			WorkViewExternalClass = 3
		}

		internal enum EISBlobType : long
		{
			Dll = 1,
			Config = 2
		}
		/// <summary>
		/// Finds the DLL blob for the id through the provider's link table. It reads the whole blob
		/// into asmbytes and then checks it against the stored hash. With no matching row, or a
		/// provider type not listed, asmbytes stays null and nothing is checked.
		/// </summary>
		internal void GetEISAssembly(EISProviderType providerType, long itemTypeId, string datasourceName, out byte[] asmbytes)
		{
			asmbytes = null;
			AggregateDataObject result = null;
			if (providerType == EISProviderType.AutoFillKeyset)
			{
				result = StaticQueryExt.Execute(_getEISAutoFillBlobNumQuery, NewDataOperation(), itemTypeId, (long)EISBlobType.Dll);
			}
			else if (providerType == EISProviderType.WorkViewExternalClass)
			{
				result = StaticQueryExt.Execute(_getEISWorkViewExternalClassBlobNumQuery, NewDataOperation(), itemTypeId, (long)EISBlobType.Dll);
			}
			else if (providerType == EISProviderType.KeywordDataSet)
			{
				result = StaticQueryExt.Execute(_getEISDataSetBlobNumQuery, NewDataOperation(), itemTypeId, (long)EISBlobType.Dll);
			}

			if (result != null)
			{
				string hashCode = result.GetDataObject<eisassemblyinfo>().hashcode;
				long blobNum = result.GetDataObject<eisassemblyinfo>().obblobnum;
				using (Stream stream = BlobAccess<eisassemblydata>.ReadBlob(datasourceName, blobNum))
				{
					BinaryReader binaryReader = new BinaryReader(stream);
					// The length is cast to int, so the whole blob must fit in one byte array.
					asmbytes = binaryReader.ReadBytes((int)stream.Length);
				}
				verifyAssembly(hashCode, asmbytes, providerType, itemTypeId, EISBlobType.Dll);
			}
		}

		/// <summary>
		/// Hashes the bytes with SHA-1, converts the hash to a base-16 string and compares it
		/// ordinally, so letter case must match the stored hash. A mismatch throws with a message
		/// such as "Dll provided for AutoFillKeyset 12 is corrupt."
		/// </summary>
		private void verifyAssembly(String originalHash, byte[] dllBytes, EISProviderType providerType, long itemTypeId, EISBlobType blobType)
		{
			string newHash = Meldanix.Common.Converters.ConvertToBase16String(HashingUtility.HashToSHA1(dllBytes));
			if (string.Compare(newHash, originalHash, StringComparison.Ordinal) != 0)
			{
				throw new InvalidOperationException(string.Format("{0} provided for {1} {2} is corrupt.", blobType, providerType, itemTypeId));
			}
		}

		/// <summary>
		/// Writes every config blob whose SHA-1 matches its stored hash into tempDirectory as a
		/// file with a new GUID name and a .config extension. Blobs that fail the check are skipped
		/// without an error.
		/// </summary>
		internal void CreateTempConfigFiles(string datasourceName, string tempDirectory)
		{
			var configExecutableInfos = StaticQueryExt.ExecuteList<eisassemblyinfo>(_getEISConfigBlobNumsQuery, NewDataOperation(), (long)EISBlobType.Config);
			foreach (var eiswvextclassinfo in configExecutableInfos)
			{
				long blobNum = eiswvextclassinfo.obblobnum;
				string hashCode = eiswvextclassinfo.hashcode;
				using (Stream stream = BlobAccess<eisassemblydata>.ReadBlob(datasourceName, blobNum))
				{
					BinaryReader binaryReader = new BinaryReader(stream);
					byte[] ddlBytes =  binaryReader.ReadBytes((int)stream.Length);
					using (SHA1 sha1 = new SHA1Cng())
					{
						string newHash = Meldanix.Common.Converters.ConvertToBase16String(sha1.ComputeHash(ddlBytes));
						if (string.Compare(newHash, hashCode, StringComparison.Ordinal) == 0)
						{
							// The path is joined with a backslash, and a fresh GUID per file keeps
							// names unique even when the same blob is stored twice.
							System.IO.File.WriteAllBytes(string.Format(@"{0}\{1}" + ".config", tempDirectory, Guid.NewGuid()), ddlBytes);
						}
					}
				}
			}
		}

		/// <summary>
		/// An iterator, so the data-set query runs only when enumeration starts. It yields the key
		/// type number of every keyword data set whose type equals the KeywordDataSet value, 2.
		/// </summary>
		public IEnumerable<long> GetKeyTypesWithEISDatasource()
		{
			
				WhereClause whereClause = new WhereClause();
				whereClause.Add(keyworddataset.Columns.KEYWORDDATASETTYPE, (long)EISProviderType.KeywordDataSet);
				DataObjectList<keyworddataset> keyworddatasets = NewDataOperation().SelectList<DataObjectList<keyworddataset>>(whereClause);

				foreach (keyworddataset keyworddataset in keyworddatasets)
				{
					yield return keyworddataset.keytypenum;
				}
		}
	}
}
