/*
 * Adapts a timer-action context, a blob store and a data-contract serializer into
 * ITimerActionDataAccess. The factory's database-context overload builds all three from that
 * context and its data source name, then hands them to the overload that constructs the adapter.
 * Row reads are mapped into TimerAction objects and settings are deserialized from a blob stream.
 * The count and queue-time queries pass to the context after argument checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Infrastructure;
using Meldanix.Core.Scanning;
using Meldanix.Core.Scanning.Data;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Data.Legacy.Extensions;
using GuardLegacy = Meldanix.Common.Guard;
using TimerActionContext = Meldanix.Core.Infrastructure.TimerActionContext;
using Meldanix.Data;

namespace Meldanix.Core.DataAccessAdapter
{
	/// <summary>
	/// A factory to create a new <see cref="ITimerActionDataAccess"/>
	/// </summary>
	public class TimerActionDataAccessAdapterFactory : TimerActionDataAccessRegistry.ITimerActionDataAccessFactory
	{
		/// <summary>
		/// Creates a new instance of <see cref="ITimerActionDataAccess"/> using the specified <paramref name="dbContext"/>
		/// </summary>
		/// <param name="dbContext">The database context</param>
		public ITimerActionDataAccess Create(DatabaseContext dbContext)
		{
			// Each call creates a fresh serializer wrapper and a blob accessor typed to
			// sptimeractionblob for the context's data source.
			return Create(TimerActionContext.Create(dbContext), BlobDataAccessFactory.Instance.Create<sptimeractionblob>(dbContext.DataSourceName), new DataContractSerializerWrapper());
		}

		public ITimerActionDataAccess Create(ITimerActionContext context, IBlobDataAccess<sptimeractionblob> blobDataAccess, DataContractSerializerWrapper dataConSerializer)
		{
			return new TimerActionDataAccessAdapter(context, blobDataAccess, dataConSerializer);
		}
	}

	public class TimerActionDataAccessAdapter : ITimerActionDataAccess
	{
		private ITimerActionContext _context;
		private IBlobDataAccess<sptimeractionblob> _blobDataAccess;
		private DataContractSerializerWrapper _dataConSerializer;

		#region Constructors

		/// <summary>
		/// Internal constructor, use <see cref="TimerActionDataAccessAdapterFactory"/>
		/// </summary>
		/// <param name="context"></param>
		/// <param name="blobDataAccess"></param>
		/// <param name="dataConSerializer"></param>
		internal TimerActionDataAccessAdapter(ITimerActionContext context, IBlobDataAccess<sptimeractionblob> blobDataAccess, DataContractSerializerWrapper dataConSerializer)
		{
			_context = context;
			_blobDataAccess = blobDataAccess;
			_dataConSerializer = dataConSerializer;
		}

		#endregion

		#region ITimerActionDataAccess Members

		/// <summary>
		/// Gets a timer action by its ID.
		/// </summary>
		/// <param name="timerActionID">The numeric ID of the timer action to get.</param>
		/// <returns>If found, the timer action data, otherwise null.</returns>
		public TimerAction GetTimerActionByActionID(long timerActionID)
		{
			// A missing row yields null rather than an empty TimerAction.
			var timerAction = this._context.GetTimerActionByActionID(timerActionID);

			if(timerAction != null)
			{
				return new TimerAction(timerAction);
			}

			return null;
		}

		public IReadOnlyCollection<TimerAction> GetTimerActionsByTimerID(long timerID)
		{
			var list = new List<TimerAction>();

			// Each row is converted with As, so the result is an empty list, never null, when the
			// timer has no actions.
			foreach(var timerAction in _context.GetTimerActionsByTimerID(4L, timerID))
			{
				list.Add(timerAction.As<sptimeraction, TimerAction>());
			}

			return list;
		}

		public TimerActionSettings GetTimerActionSettings(long blobID)
		{
			TimerActionSettings result = null;

			// An ID of zero or less returns null without touching the blob store.
			if(blobID > 0)
			{
				// The stream is disposed on every path. An empty blob and a SerializationException
				// only log a warning and leave the result null. Other exceptions from reading or
				// from the cast propagate.
				using(var stream = _blobDataAccess.ReadBlob(blobID))
				{
					if(stream.Length <= 0)
					{
						DiagnosticsLogger.WriteWarning(string.Format("sptimeractionblob {0} is empty or missing; timer action settings may be lost.", blobID));
					}
					else
					{
						try
						{
							result = (TimerActionSettings) _dataConSerializer.ReadObject(stream);
						}
						catch(SerializationException)
						{
							DiagnosticsLogger.WriteWarning(string.Format("Failed to deserialize sptimeractionblob {0}; timer action settings may be lost.", blobID));
						}
					}
				}
			}

			return result;
		}

		public long GetInboundDocSetCountForStepForDateRange(long stepId, DateTime startDateTime, DateTime endDateTime)
		{
			// stepId must be non-zero, and neither date may equal new DateTime(), the default
			// value. The outbound count applies the same checks.
			GuardLegacy.VerifyArgumentNotZero(stepId, "stepId");
			GuardLegacy.VerifyArgumentNotTrue(startDateTime.Equals(new DateTime()), "startDateTime");
			GuardLegacy.VerifyArgumentNotTrue(endDateTime.Equals(new DateTime()), "endDateTime");
			return this._context.GetInboundDocSetCountForStepForDateRange(4L, stepId, startDateTime, endDateTime);
		}

		public long GetOutboundDocSetCountForStepForDateRange(long stepId, DateTime startDateTime, DateTime endDateTime)
		{
			GuardLegacy.VerifyArgumentNotZero(stepId, "stepId");
			GuardLegacy.VerifyArgumentNotTrue(startDateTime.Equals(new DateTime()), "startDateTime");
			GuardLegacy.VerifyArgumentNotTrue(endDateTime.Equals(new DateTime()), "endDateTime");
			return _context.GetOutboundDocSetCountForStepForDateRange(4L, stepId, startDateTime, endDateTime);
		}

		public List<itemdataxstatus> GetItemDataXStatusForStep(long stepId)
		{
			// ToList enumerates the context's result immediately, so the query runs inside this
			// call.
			return this._context.GetItemDataXStatusForStep(stepId).ToList();
		}

		public List<TimerActionDataAccess.TimeInQueue> GetTimeBasedNotifications(long stepId)
		{
			var timesInQueue = new List<TimerActionDataAccess.TimeInQueue>();

			// A null or empty result gives an empty list.
			var docSets = _context.GetTimeBasedNotifications(stepId);

			if(docSets != null && docSets.HasItems())
			{
				TimerActionDataAccess.TimeInQueue timeInQueue = null;

				foreach (var result in docSets)
				{
					//Start time is the arrival time into the queue, the timestamp of when the Doc Set/batch moved into the queue.
					var startTime = result.logdate;

					//End time is the current time of when the check is happening.
					var endTime = this._context.GetDataSourceTime();

					// The data-source clock is read again for every row, so each entry spans from
					// its logdate to the moment that row was processed. The DateTime property of
					// the clock value serves as the end.
					timeInQueue = new TimerActionDataAccess.TimeInQueue(startTime, endTime.DateTime);

					timesInQueue.Add(timeInQueue);
				}
			}

			return timesInQueue;
		}

		public long Update<T>(T dataObject) where T : DataObject => _context.Update(dataObject);

		#endregion ITimerActionDataAccess Members
	}
}
