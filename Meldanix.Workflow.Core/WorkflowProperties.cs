using Meldanix.Workflow.Core.Data;
using Meldanix.Workflow.Shared;
using System;
using System.Collections.Generic;

namespace Meldanix.Workflow.Core
{
	/// <summary>
	/// Method to override the basic dictionary accessors to log changes in workflow traces
	/// </summary>
	/// <remarks>
	/// We need this class because it was not possible to override the [] for a dictionary, the alternative is to write a dictionary from scratch, but we only need one that is case insensitive.
	/// </remarks>
	internal class WorkflowProperties : Dictionary<string, object>, IWorkflowProperties
	{
		#region member variables

		// Pointer to the workflow trace.
		private readonly IWorkflowTrace _trace;

		#endregion //member variables

		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="trace"></param>
		public WorkflowProperties( IWorkflowTrace trace ) : base( StringComparer.InvariantCultureIgnoreCase)//comparing
		{
			Guard.VerifyArgumentNotNull( trace, "trace" );

			this._trace = trace;

			// Defaults are seeded so the typed getters never hit a missing key. Their casts assume
			// these types, so storing a value of another type under one of these keys through the
			// indexer makes the getter throw InvalidCastException.
			this[WorkflowPropertyKey.AllowBreakpoints] = false;
			this[WorkflowPropertyKey.StepBreakpoints] = false;
			this[WorkflowPropertyKey.BackgroundImageFile] = string.Empty;
			this[WorkflowPropertyKey.HtmlTextColor] = string.Empty;
			this[WorkflowPropertyKey.Platform] = ClientPlatforms.None;
			this[WorkflowPropertyKey.TaskExecutionDelay] = 0;
		}
		#endregion //Constructors

		#region Properties

		/// <summary>
		/// Settings that controls whether breakpoint support in workflow web client is on or off. Only used in  IsSdk client.
		/// </summary>
		public Boolean AllowBreakpoints
		{
			get { return (Boolean)this[WorkflowPropertyKey.AllowBreakpoints]; }
			set
			{
				this[WorkflowPropertyKey.AllowBreakpoints] = value;
				// Only the two breakpoint setters write to the trace; the other setters and direct
				// indexer writes are not traced.
				this._trace.Write( WorkflowTraceLevel.Properties, "Breakpoint Debug {0}", value ? "ON" : "OFF" );
			}
		}

		public Boolean StepBreakpoints
		{
			get { return (Boolean)this[WorkflowPropertyKey.StepBreakpoints]; }
			set
			{
				this[WorkflowPropertyKey.StepBreakpoints] = value;
				this._trace.Write( WorkflowTraceLevel.Properties, "Step Debug {0}", value ? "ON" : "OFF" );
			}
		}

		/// <summary>
		/// Settings that point out the background image of the workflow client. Only used in  IsSdk client.
		/// </summary>
		public String BackgroundImageFile
		{
			get { return (String)this[WorkflowPropertyKey.BackgroundImageFile]; }
			set { this[WorkflowPropertyKey.BackgroundImageFile] = value; }
		}

		/// <summary>
		/// Settings that point out the background color of the workflow client. Only used in  IsSdk client.
		/// </summary>
		public String HtmlTextColor
		{
			get { return (String)this[WorkflowPropertyKey.HtmlTextColor]; }
			set { this[WorkflowPropertyKey.HtmlTextColor] = value; }
		}

		/// <summary>
		/// Gets and Sets the Trace Level
		/// </summary>
		public WorkflowTraceLevel TraceLevel
		{
			// This is not kept in the dictionary; it reads and writes the trace's own level.
			get { return _trace.TraceLevel; }
			set { _trace.TraceLevel = value; }
		}

		public ClientPlatforms Platform
		{
			get { return (ClientPlatforms)this[WorkflowPropertyKey.Platform]; }
			set { this[WorkflowPropertyKey.Platform] = value; }
		}

		public int TaskExecutionDelay
		{
			// Convert is used instead of a cast, so numeric strings or other numeric types stored
			// through the indexer are still accepted.
			get { return System.Convert.ToInt32( this[WorkflowPropertyKey.TaskExecutionDelay] ); }
			set { this[WorkflowPropertyKey.TaskExecutionDelay] = value; }
		}

		#endregion //Properties

		/// <summary>
		/// Defines the raw Keys (Names of properties) for this collection.
		/// </summary>
		static class WorkflowPropertyKey
		{
			public const string AllowBreakpoints = "AllowBreakpoints";
			public const string StepBreakpoints = "StepBreakpoints";
			public const string BackgroundImageFile = "BackgroundImageFile";
			public const string HtmlTextColor = "HTMLTextColor";
			public const string Platform = "Platform";
			public const string TaskExecutionDelay = "TaskExecutionDelay";
		}
	}
}
