/*
 * Serves four requests that return a WorkView object's change history or event log, two of them
 * also returning display column definitions. Each validates the session, loads the object through
 * the inherited cached GetObject, and checks the ViewHistory right on the object's class before
 * reading history or log entries. History rows come from the history provider by data source and
 * object ID, while event log rows are read from the loaded object. Both are turned into element
 * lists by two static serializers, and the column keys sent to the client match the short names
 * those serializers emit.
 */
namespace Meldanix.Canvas.Services.WorkView
{
	using System;
	using System.Text;
	using Meldanix.Common.Core;
	using Meldanix.Common.Canvas;
	using Meldanix.Localization;
	using Meldanix.Providers;
	using Meldanix.Services;
	using Meldanix.Types;
	using Meldanix.Types.Serialization;
	using Meldanix.WorkView;
	using Meldanix.WorkView.Providers;
	using Meldanix.WorkView.Core;
	using Meldanix.Core;
	using System.Runtime.CompilerServices;
    using Meldanix.Logging;
	using Meldanix.Common;
    using Meldanix.Types.Emit;
	using IEventLog = Meldanix.WorkView.IEventLog;

	/// <summary>
	/// Returns the history and event log of objects.
	/// </summary>
	[ServiceClass(typeof(CanvasProvider), @"WorkView\ObjectHistory")]
	public class ObjectHistoryService : WorkViewService
	{
        /// <summary>
        /// Built once in the static constructor and shared by both history methods; its renamed
        /// keys (id, date, user, attrname, start, end) are the same keys
        /// GetObjectHistoryWithColumns uses for its columns.
        /// </summary>
        private static readonly ElementSerializer<IObjectHistory> _objectHistory;
        /// <summary>
        /// Shared by both event log methods; its keys (id, type, date, user, desc) must stay in
        /// step with the columns built in GetObjectEventLogWithColumns.
        /// </summary>
        private static readonly ElementSerializer<IEventLog> _objectEventLog;

        static ObjectHistoryService()
        {
            // Only the properties added here are emitted, each under the name given by the
            // RenameTo call that follows it, so renaming one here also requires changing the
            // matching DisplayColumn key.
            _objectHistory = ElementSerializerFactory.BuildSerializer<IObjectHistory>()
                .AddProperty(nameof(IObjectHistory.ID))
                .RenameTo("id")
                .AddProperty(nameof(IObjectHistory.TransactionDate))
                .RenameTo("date")
                .AddProperty(nameof(IObjectHistory.UserName))
                .RenameTo("user")
                .AddProperty(nameof(IObjectHistory.AttributeName))
                .RenameTo("attrname")
                .AddProperty(nameof(IObjectHistory.StartValue))
                .RenameTo("start")
                .AddProperty(nameof(IObjectHistory.EndValue))
                .RenameTo("end")
                .CreateSerializer();

            _objectEventLog = ElementSerializerFactory.BuildSerializer<IEventLog>()
                .AddProperty(nameof(IEventLog.ID))
                .RenameTo("id")
                .AddProperty(nameof(IEventLog.EventTypeAsString))
                .RenameTo("type")
                .AddProperty(nameof(IEventLog.EventDate))
                .RenameTo("date")
                .AddProperty(nameof(IEventLog.UserName))
                .RenameTo("user")
                .AddProperty(nameof(IEventLog.Description))
                .RenameTo("desc")
                .CreateSerializer();
        }

		[ServiceMethod("GetObjectHistory")]
		[ServiceParameter("ObjectID", true, ServiceParameterDirection.In)]
		[ServiceParameter("objHistory", false, ServiceParameterDirection.Out)]
		private void GetObjectHistory()
		{
            // The session is checked first so that no request property or object lookup runs for
            // an invalid session.
            this.EnsureValidSession();
            // A missing ObjectID defaults to 0, which GetObject rejects with an ArgumentException
            // before any lookup is made.
            long objectID = GetRequestProperty("ObjectID", 0L);
            IObject wvObject = GetObject(objectID);
            // The result is not needed: the helper either returns true or throws, so reaching the
            // next line means the right is present.
            isUserHasHistoryRights(wvObject.Class, Session);

            // The history is fetched by data source and ID rather than from the loaded object,
            // which here serves only the rights check.
            ICoreObjectList<IObjectHistory> history = ServiceProvider.GetRequiredService<IObjectHistoryProvider>().GetHistoryFor(Session.DataSourceName, objectID);
            if (history == null)
            {
                // Only a null list is an error; an empty list passes and yields an empty element
                // list.
                throw new ArgumentException($"Failed to locate Object history for object {objectID}");
            }
            SoaResponse.AddParameter("objHistory", _objectHistory.CreateElementList(history));
		}

		[ServiceMethod("GetObjectHistoryWithColumns")]
		[ServiceParameter("ObjectID", true, ServiceParameterDirection.In)]
		[ServiceParameter("objHistory", false, ServiceParameterDirection.Out)]
		[ServiceParameter("displaycolumns", false, ServiceParameterDirection.Out)]
        private void GetObjectHistoryWithColumns()
		{
            this.EnsureValidSession();
            long objectID = GetRequestProperty("ObjectID", 0L);
            IObject wvObject = GetObject(objectID);
            isUserHasHistoryRights(wvObject.Class, Session);

            ICoreObjectList<IObjectHistory> history = ServiceProvider.GetRequiredService<IObjectHistoryProvider>().GetHistoryFor(Session.DataSourceName, objectID);
            if (history == null)
            {
                throw new ArgumentException($"Failed to locate Object history for object {objectID}");
            }
            SoaResponse.AddParameter("objHistory", _objectHistory.CreateElementList(history));

            //History of Object
            DisplayColumnList historyDC = new DisplayColumnList();
            // Each column key matches a serializer key so the client can bind columns to row
            // fields; only the date column is flagged as a date-time.
            historyDC.Add(new DisplayColumn("id", Strings.GetString("Transaction ID"), 100));
            historyDC.Add(new DisplayColumn("date", Strings.GetString("Transaction Date"), 150) { IsDateTime = true });
            historyDC.Add(new DisplayColumn("user", Strings.GetString("User Name"), 100));
            historyDC.Add(new DisplayColumn("attrname", Strings.GetString("Attribute Name"), 100));
            historyDC.Add(new DisplayColumn("start", Strings.GetString("Start Value"), 100));
            historyDC.Add(new DisplayColumn("end", Strings.GetString("End Value"), 100));

            SoaResponse.AddParameter("displaycolumns", historyDC);
		}

		[ServiceMethod("GetObjectEventLog")]
		[ServiceParameter("ObjectID", true, ServiceParameterDirection.In)]
		[ServiceParameter("objEventLog", false, ServiceParameterDirection.Out)]
        private void GetObjectEventLog()
		{
            this.EnsureValidSession();
            long objectID = GetRequestProperty("ObjectID", 0L);
            IObject wvObject = GetObject(objectID);
            isUserHasHistoryRights(wvObject.Class, Session);

            // Unlike the history methods, the entries come from the loaded object itself rather
            // than from a provider.
            ICoreObjectList<IEventLog> eventLog = wvObject.EventLogEntries;
            if (eventLog == null)
            {
                throw new ArgumentException($"Failed to locate Object history for object {objectID}");
            }
            SoaResponse.AddParameter("objEventLog", _objectEventLog.CreateElementList(eventLog));
		}

		[ServiceMethod("GetObjectEventLogWithColumns")]
		[ServiceParameter("ObjectID", true, ServiceParameterDirection.In)]
		[ServiceParameter("objEventLog", false, ServiceParameterDirection.Out)]
		[ServiceParameter("displaycolumns", false, ServiceParameterDirection.Out)]
        private void GetObjectEventLogWithColumns()
		{
            this.EnsureValidSession();
            long objectID = GetRequestProperty("ObjectID", 0L);
            IObject wvObject = GetObject(objectID);

            // The helper never returns false, so this block runs whenever no
            // InsufficientRightsException was thrown.
            if (isUserHasHistoryRights(wvObject.Class, Session))
            {
                ICoreObjectList<IEventLog> eventLog = wvObject.EventLogEntries;
                if (eventLog == null)
                {
                    throw new ArgumentException($"Failed to locate Object history for object {objectID}");
                }
                SoaResponse.AddParameter("objEventLog", _objectEventLog.CreateElementList(eventLog));

                //Event Log of Object
                DisplayColumnList eventLogDC = new DisplayColumnList();
                // Keys here mirror the _objectEventLog serializer names, with the description
                // column given the widest value, 200.
                eventLogDC.Add(new DisplayColumn("id", Strings.GetString("Event ID"), 100));
                eventLogDC.Add(new DisplayColumn("type", Strings.GetString("Event Type"), 150));
                eventLogDC.Add(new DisplayColumn("date", Strings.GetString("Event Date"), 150) { IsDateTime = true });
                eventLogDC.Add(new DisplayColumn("user", Strings.GetString("User Name"), 100));
                eventLogDC.Add(new DisplayColumn("desc", Strings.GetString("Description"), 200));

                SoaResponse.AddParameter("displaycolumns", eventLogDC);
            }
        }

        /// <summary>
        /// Returns true only when the session's rights on the class include ViewHistory; otherwise
        /// it throws instead of returning false, which is why callers may ignore its result.
        /// </summary>
        private bool isUserHasHistoryRights(IClass objectClass, Session session)
        {
            // HasFlag tests only the ViewHistory bit, so a rights value that combines ViewHistory
            // with other rights still passes.
            if (objectClass.GetRights(session).HasFlag(AccessRight.ViewHistory))
            {
                return true;
            }
            throw new InsufficientRightsException("This user does not have sufficient rights to view history.");
        }

	}
}
