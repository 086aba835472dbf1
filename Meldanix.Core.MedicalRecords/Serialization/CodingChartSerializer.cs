using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.MedicalRecords;
using Meldanix.Data;
using Meldanix.Types;
using Meldanix.Types.Serialization;
using Meldanix.Workflow;
using Meldanix.Workflow.Providers;
using System;
using System.Collections.Generic;


namespace Meldanix.Core.MedicalRecords.Serialization
{
	/// <summary>
	/// Provides Coding specific Chart object serialization to ElementList objects, for client presentation.
	/// </summary>
	public static class CodingChartSerializer
	{
		#region Public Properties

		/// <summary>
		/// Serializes a Chart object to an ElementList.
		/// </summary>
		public static ElementSerializer<Chart> CodingChart
		{
			get { return _codingChartSerializer; }
		}

		/// <summary>
		/// Serializes a Chart object to an ElementList.
		/// </summary>
		public static ElementSerializer<Chart> CodingAdminChart
		{
			get { return _codingAdminChartSerializer; }
		}

		/// <summary>
		/// Serializes a Chart object to an ElementList.
		/// </summary>
		public static ElementSerializer<Chart> CodingChartWithState
		{
			get { return _codingChartSerializerWithStatus; }
		}

		#endregion

		#region Private Methods
		/// <summary>
		/// A callback that produces the Coding queue owner status.
		/// </summary>
		/// <param name="p">The chart being serialized.</param>
		/// <param name="o">The state object.</param>
		/// <returns>The chart owner status.</returns>
		private static CodingChartOwnerStatus getOwnerStatus( Chart p, object o )
		{
			// Unlike the merged-text callbacks in ChartSerializer, a missing or wrongly typed
			// state object throws here instead of yielding an empty value.
			CodingChartSerializerState state = o as CodingChartSerializerState;
			Chart chart = p;

			if( null == state )
			{
				throw new ArgumentException( String.Format( "A CodingChartSerializerState must be passed as the state object when serializing type '{0}'. [example: CreateElement(item,CodingChartSerializerState)]", p.GetType() ) );
			}

			ChartCodeFlowList ccfList = state.ChartCodeFlowList;

			if( null == ccfList )
			{
				throw new ArgumentException( String.Format( "The ChartCodeFlowList property must not be null when serializing type '{0}'.", p.GetType() ) );
			}

			// Get the matching chart code flow record
			ChartCodeFlow matchedChartCodeFlow = ccfList.Find(
				delegate( ChartCodeFlow codeFlow )
				{
					// A flow counts only if it is for this chart and for the queue the chart is
					// currently in; flows from other queues leave the status None.
					return codeFlow.ChartID == chart.ID
						&& codeFlow.QueueID == chart.QueueID;
				} );

			// Check for current queue
			if( null == matchedChartCodeFlow )
			{
				return CodingChartOwnerStatus.None;
			}

			// We are definitely in the correct queue.
			// Now we need to verify the number of records for the same chart.
			List<ChartCodeFlow> chartCodeFlows = state.GetChartCodeFlows( chart.ID );
			// Decided from every flow the state holds for this chart, not only the one matched
			// above. Two or more means a collision, exactly one is split by whether a completed
			// flow exists, and zero falls back to None.
			if( chartCodeFlows.Count > 1 )
			{
				// More than one chart code flow for the same chart means a collision
				return CodingChartOwnerStatus.Collision;
			}
			else if( chartCodeFlows.Count == 1 )
			{
				int completedChartFlows = state.GetCompletedChartCodeFlows( chart.ID ).Count;

				if( completedChartFlows >= 1 )
				{
					// Someone else owns it already 
					return CodingChartOwnerStatus.AlreadyOwned;
				}
				else
				{
					// Everything seems to be ok
					return CodingChartOwnerStatus.OK;
				}

			}
			else
			{
				// Error happened on other serializer, or something is 
				// going wrong with the state object.
				return CodingChartOwnerStatus.None;
			}
		}

		/// <summary>
		/// A callback that produces WaitingOnPhysQuery value.
		/// </summary>
		/// <param name="p">The chart being serialized.</param>
		/// <param name="o">The state object.</param>
		/// <returns>true if the chart has any physician queries</returns>
		private static bool getWaitingOnPhysQuery( Chart p, object o )
		{
			CodingChartSerializerState state = o as CodingChartSerializerState;

			if( null == state )
			{
				throw new ArgumentException( String.Format( "A CodingChartSerializerState must be passed as the state object when serializing type '{0}'. [example: CreateElement(item,CodingChartSerializerState)]", p.GetType() ) );
			}

			if( null == state.PhysicianQueryDeficiencies )
			{
				throw new ArgumentException( String.Format( "The PhysicianQueryDeficiencies property must not be null when serializing type '{0}'.", p.GetType() ) );
			}

			// True when at least one physician query deficiency in the state belongs to this
			// chart.
			return ( null != state.PhysicianQueryDeficiencies.FindForChartID( p.ID ) );
		}

		/// <summary>
		/// A callback that produces WaitingOnAnalystReview value.
		/// </summary>
		/// <param name="p">The chart being serialized.</param>
		/// <param name="o">The state object.</param>
		/// <returns>true if the chart has any analyst review notes</returns>
		private static bool getWaitingOnAnalystReview( Chart p, object o )
		{
			CodingChartSerializerState state = o as CodingChartSerializerState;

			if( null == state )
			{
				throw new ArgumentException( String.Format( "A CodingChartSerializerState must be passed as the state object when serializing type '{0}'. [example: CreateElement(item,CodingChartSerializerState)]", p.GetType() ) );
			}

			if( null == state.ActiveAnalystReviewNotes )
			{
				throw new ArgumentException( String.Format( "The ActiveAnalystReviewNotes property must not be null when serializing type '{0}'.", p.GetType() ) );
			}

			// True when at least one active analyst review note in the state belongs to this
			// chart.
			return ( null != state.ActiveAnalystReviewNotes.FindForChartID( p.ID ) );
		}

		/// <summary>
		/// A callback that produces HasCorrections value.
		/// </summary>
		/// <param name="chart">The chart being serialized.</param>
		/// <param name="o">The state object.</param>
		/// <returns>true if the chart has any correction tasks</returns>
		private static bool getHasCorrectionTask( Chart chart, object o )
		{
			CodingChartSerializerState state = o as CodingChartSerializerState;

			if( null == state )
			{
				throw new ArgumentException( String.Format( "A CodingChartSerializerState must be passed as the state object when serializing type '{0}'. [example: CreateElement(item,CodingChartSerializerState)]", chart.GetType() ) );
			}

			if( null == state.CorrectionTasks )
			{
				throw new ArgumentException( String.Format( "The CorrectionTasks property must not be null when serializing type '{0}'.", chart.GetType() ) );
			}

			return state.CorrectionTasks.HasTaskForChart( chart.ID );
		}
		#endregion

		#region Private Fields

		private static ElementSerializer<Chart> _codingChartSerializer =
			ChartSerializer.GetBaseChart()
			.AddProperty( "LifecycleID" )
			.AddProperty( "FacilityNumber" )
			.AddProperty( "CoderID" )
				.AddDisplayName( "CodingUser", "CoderID", "STR_RC_NOT_APPLICABLE" )
			.AddValue<long>( "QueueID", delegate( Chart p ) {

				// In a workflow coding system the workflow queue ID is used; otherwise the chart's
				// QueueID is converted to a long. The -1 start value is always overwritten by one
				// of the two branches.
				long queueId = -1;

				if( WorkflowUtility.IsWorkflowCodingSystem( p.Session ) )
				{
					queueId = p.CodingWorkflowQueueID;
				}
				else
				{
					queueId = Convert.ToInt64( p.QueueID );
				}

				return queueId;
			} )
			.AddValue<string>( "QueueName", delegate( Chart p ) {

				// Stays empty when the queue cannot be found, so the column is blank instead of
				// failing. The workflow branch uses the localized queue name.
				string queueName = string.Empty;

				if( WorkflowUtility.IsWorkflowCodingSystem( p.Session ) )
				{
					IQueue queue = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IQueueProvider>().GetQueue( p.Session.DataSourceName, p.CodingWorkflowQueueID );
					if( null != queue )
					{
						queueName = queue.NameLocalized;
					}
				}
				else
				{
					Meldanix.Core.MedicalRecords.CodingQueue queue = Meldanix.Core.MedicalRecords.CodingQueue.GetQueue( p.Session, p.QueueID );

					if( null != queue )
					{
						queueName = queue.Name;
					}
				}

				return queueName;
			} )
		.CreateSerializer();


		private static ElementSerializer<ChartHold> _chartHoldAdminSerializer =
			Serializer.CreateIPostAddProperty<ChartHold>(
				"Type",
				"ReasonText" )
				.CreateSerializer();

		private static ElementSerializer<Chart> _codingAdminChartSerializer =
			ChartSerializer.GetBaseChart()
			.AddProperty( "LifecycleID" )
			.AddProperty( "FacilityNumber" )
			.AddProperty( "CoderID" )
				.AddDisplayName( "CodingUser", "CoderID", "STR_RC_NOT_APPLICABLE" )
				.AddValue<long>( "QueueID", delegate( Chart p ) {

					long queueId = -1;

					if( WorkflowUtility.IsWorkflowCodingSystem( p.Session ) )
					{
						queueId = p.CodingWorkflowQueueID;
					}
					else
					{
						queueId = Convert.ToInt64( p.QueueID );
					}

					return queueId;
				} )
			.AddValue<string>( "QueueName", delegate( Chart p ) {

				string queueName = string.Empty;

				if( WorkflowUtility.IsWorkflowCodingSystem( p.Session ) )
				{
					IQueue queue = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IQueueProvider>().GetQueue( p.Session.DataSourceName, p.CodingWorkflowQueueID );
					if( null != queue )
					{
						queueName = queue.NameLocalized;
					}
				}
				else
				{
					Meldanix.Core.MedicalRecords.CodingQueue queue = Meldanix.Core.MedicalRecords.CodingQueue.GetQueue( p.Session, p.QueueID );

					if( null != queue )
					{
						queueName = queue.Name;
					}
				}

				return queueName;
			} )
			.AddValue<ElementList>( "ChartHolds", delegate( Chart p ) {

				ElementList holds = new ElementList();

				// Holds are fetched per chart, so each chart serialized with this serializer
				// issues its own query.
				holds = _chartHoldAdminSerializer.CreateElementList( ChartHold.GetAllChartHoldsOnChartForCodingAdmin( p.Session, p.ID ) );

				return holds;
			} )
		.CreateSerializer();


		/// <summary>
		/// Its OwnerStatus, WaitingOnPhysQuery, WaitingOnAnalystReview and HasCorrections callbacks
		/// throw unless a CodingChartSerializerState with those lists filled in is passed as the
		/// state object.
		/// </summary>
		private static ElementSerializer<Chart> _codingChartSerializerWithStatus =
				ChartSerializer.GetBaseChart()
				.AddProperty( "LifecycleID" )
				.AddProperty( "FacilityNumber" )
				.AddProperty( "IsOnCodingHold" )
					.RenameTo( "Suspended" )
				.AddProperty( "CoderID" )
					.AddDisplayName( "CodingUser", "CoderID", "STR_RC_NOT_APPLICABLE" )
				.AddValue<long>( "QueueID", delegate( Chart p ) {

					long queueId = -1;

					if( WorkflowUtility.IsWorkflowCodingSystem( p.Session ) )
					{
						queueId = p.CodingWorkflowQueueID;
					}
					else
					{
						queueId = Convert.ToInt64( p.QueueID );
					}

					return queueId;
				} )
				.AddValue<string>( "QueueName", delegate( Chart p ) {

					string queueName = string.Empty;
					if( WorkflowUtility.IsWorkflowCodingSystem( p.Session ) )
					{
						IQueue queue = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IQueueProvider>().GetQueue( p.Session.DataSourceName, p.CodingWorkflowQueueID );
						if( null != queue )
						{
							queueName = queue.NameLocalized;
						}
					}
					else
					{
						Meldanix.Core.MedicalRecords.CodingQueue queue = Meldanix.Core.MedicalRecords.CodingQueue.GetQueue( p.Session, p.QueueID );

						if( null != queue )
						{
							queueName = queue.Name;
						}
					}

					return queueName;
				} )
				.AddValue<CodingChartOwnerStatus>( "OwnerStatus", delegate( Chart p, object o ) { 
					return getOwnerStatus( p, o ); } )
				.AddValue<string>( "WaitingOnPhysQuery", delegate( Chart p, object o ) { 
					// The boolean is sent as its string form, "True" or "False".
					return Convert.ToString( getWaitingOnPhysQuery( p, o ) ); } )
				.AddValue<string>( "WaitingOnAnalystReview", delegate( Chart p, object o ) { 
					return Convert.ToString( getWaitingOnAnalystReview( p, o ) ); } )
				.AddValue<string>( "SuspendedReason", delegate( Chart p, object o ) {
					return p.CodingHoldReason; } )
				.AddValue<string>( "HasCorrections", delegate( Chart c, object o ) {
					return Convert.ToString( getHasCorrectionTask( c, o ) ); } )			
			.CreateSerializer();

		#endregion
	}
}
