using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core;

namespace Meldanix.Core.Batch
{
	/// <summary>
	/// Defines the status step for a ISIS DocFlow process. 
	/// </summary>
	[XmlType(TypeName = "StatusQueue")]
	public class StatusStep : ICloneable
	{
		#region Constructors and Constructor Helpers
		
		/// <summary>
		/// Default Constructor
		/// </summary>
		public StatusStep()
		{
		}
		
		/// <summary>
		/// Constructor for the StatusStep object.  
		/// </summary>
		/// <param name="properties">QueueProperties object that contain the information to build the StatusStep.</param>
		public StatusStep(QueueProperties properties) 
		{
			// Only these four values come from the properties; UniqueID, RawSettings, Links and
			// the rest keep their defaults, so Links is null until assigned.
			StatusID = properties.StatusID;
			// The incoming ScanProcessFlags value becomes this step's BatchProcessFlags, which
			// backs all the flag properties below.
			BatchProcessFlags = properties.ScanProcessFlags;
			StatusCategoryID = properties.StatusCategoryID;
			DefaultPosition = properties.DefaultPosition;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Unique id assigned to the StatusQueue.  Helps link status steps to links.
		/// </summary>
		public System.Guid UniqueID { get; set;}

		/// <summary>
		/// Number of batches currently at this step
		/// </summary>
		[XmlIgnore]
		public long BatchCount { get; set; }

		/// <summary>
		/// Status Category ID for the Status
		/// </summary>
		public long StatusCategoryID {get; set;}

		/// <summary>
		/// ISIS DocFlow ID for the StatusStep.
		/// </summary>
		public long StatusID {get; set;}

		/// <summary>
		/// Gets and sets the flags for this status.
		/// </summary>
		public long BatchProcessFlags { get; set; }

		/// <summary>
		/// Default location for a status in the tree [not used.]
		/// </summary>
		public long DefaultPosition {get; set;}

		/// <summary>
		/// Order for a status to appear in the tree. 1 is the highest number in the list.
		/// The larger the number, the lower the placement in the tree.
		/// </summary>
		public int OrdinalPosition {get; set;}

        /// <summary>
        /// Gets or sets the raw settings for the queue.
        /// </summary>
        public long RawSettings { get; set; } 

		/// <summary>
		/// If the status has a sub-process, this is the name.
		/// A node can be a sub-process only if there is a Process Started link defined in the link list 
		/// and the From Node status is the same as this node.
		/// </summary>
		public string SubProcessName {get; set;}

		/// <summary>
		/// Identifies the scan process item (if the node is a sub-process)
		/// </summary>
		public int ScanProcessItem {get; set;}

		#endregion

		#region Public properties with default values

		/// <summary>
		/// True if the node is linked (in a join)
		/// </summary>
		public bool Linked {get; set;}
		
		/// <summary>
		/// Returns true if the status is a default status.
		/// Default is the constructor value: true
		/// </summary>
		public bool DefaultStatus
		{
            get { return _defaultStatus; }
            set { _defaultStatus = value; }
		}

		#endregion

		#region Public properties that define flags

		/// <summary>
		/// List of links between statuses.  Each Link contains the next status
		/// that is part of the process chain.
		/// </summary>
		public List<StatusStepLink> Links {get; set; }

		/// <summary>
		/// True in batches are required for this step.
		/// </summary>
		[XmlIgnore]
		public bool ContentRequired 
		{
			// ContentRequired, TransitionTo, TransitionFrom, InProgressFollows, CheckWorkstation
			// and Automate are all views onto bits of BatchProcessFlags, so they carry XmlIgnore
			// and reach XML only through the serialized BatchProcessFlags value.
			get { return FlagUtility.IsFlagSet( BatchProcessFlags, ScanProcessFlags.BatchesRequired); }
			// Setting a flag rewrites the whole BatchProcessFlags value, so it must happen after
			// any direct assignment to BatchProcessFlags or the bit is lost.
			set { BatchProcessFlags = FlagUtility.SetFlag( BatchProcessFlags, ScanProcessFlags.BatchesRequired, value); }
		}

		/// <summary>
		/// True if the batch is to transition to this step.
		/// </summary>
		[XmlIgnore]
		public bool TransitionTo
		{
			get { return FlagUtility.IsFlagSet( BatchProcessFlags, ScanProcessFlags.TransitionTo); }
			set { BatchProcessFlags = FlagUtility.SetFlag( BatchProcessFlags, ScanProcessFlags.TransitionTo, value); }
		}

		/// <summary>
		/// True if the batch ins to transition from this step.
		/// </summary>
		[XmlIgnore]
		public bool TransitionFrom
		{
			get { return FlagUtility.IsFlagSet( BatchProcessFlags, ScanProcessFlags.TransitionFrom); }
			set { BatchProcessFlags = FlagUtility.SetFlag( BatchProcessFlags, ScanProcessFlags.TransitionFrom, value); }
		}

		/// <summary>
		/// True if this status follows an In Progress status.
		/// </summary>
		[XmlIgnore]
		public bool InProgressFollows
		{
			get { return FlagUtility.IsFlagSet( BatchProcessFlags, ScanProcessFlags.InProgressFollows); }
			set { BatchProcessFlags = FlagUtility.SetFlag( BatchProcessFlags, ScanProcessFlags.InProgressFollows, value); }
		}

		/// <summary>
		/// True if the batch should be stopped by the workstation
		/// </summary>
		[XmlIgnore]
		public bool CheckWorkstation
		{
			get { return FlagUtility.IsFlagSet( BatchProcessFlags, ScanProcessFlags.CheckWorkstation); }
			set { BatchProcessFlags = FlagUtility.SetFlag( BatchProcessFlags, ScanProcessFlags.CheckWorkstation, value); }
		}

		/// <summary>
		/// True if the document should be automatically moved to the next queue.
		/// </summary>
		[XmlIgnore]
		public bool Automate
		{
			get { return FlagUtility.IsFlagSet( BatchProcessFlags, ScanProcessFlags.Automate); }
			set { BatchProcessFlags = FlagUtility.SetFlag( BatchProcessFlags, ScanProcessFlags.Automate, value); }
		}

		/// <summary>
		/// True if the status is a primary status (required before process completion) 
		/// </summary>
		public bool Primary { get; set; }

		/// <summary>
		/// Visibility flag.  Indicates whether the status should be seen in the tree.
		/// Default is set in the constructor 
		/// </summary>
		public bool Visible 
		{ 
			get { return _visible;} 
			set { _visible = value; }
		}

		/// <summary>
		/// True if the status is included in the workflow.
		/// Not used.
		/// Default is true.
		/// </summary>
		public bool Included 
		{ 
			get { return _included;} 
			set { _included = value; }
		}

		/// <summary>
		/// True if the status links to a work flow.
		/// </summary>
		[XmlIgnore]
		public bool InitiateWorkflow
		{
				// InitiateWorkflow and RequiredStop read RawSettings, not BatchProcessFlags, and
				// have no setter; they change only by assigning RawSettings.
				get { return FlagUtility.IsFlagSet(RawSettings, StatusQueueSettings.WORK_FLOW_QUEUE); }
		}

		/// <summary>
		/// True if the queue should stop ISIS DocFlow process [e.g. Deleted, Archived, or Exported.]
		/// </summary>
		[XmlIgnore]
		public bool RequiredStop
		{
			get { return FlagUtility.IsFlagSet(RawSettings, StatusQueueSettings.REQ_STOP); }
		}

		#endregion

		#region Overridden Methods

		/// <summary>
		/// Returns the string name for the status
		/// </summary>
		/// <returns>String name for the status</returns>
		public override string ToString()
		{
			// StatusID is cast straight to BatchStatus, so an ID with no matching enum member
			// still reaches GetStatusString as a bare number.
			return string.Format("{0}",BatchStatusConverter.GetStatusString((BatchStatus) StatusID));
		}

		#endregion

		#region Private variables which may have default values

		/// <summary>
		/// Field initializers make these three true under both constructors and during XML
		/// deserialization, so a saved document that omits them reads back as true rather than
		/// false.
		/// </summary>
		private bool _defaultStatus = true;
		private bool _visible = true;
		private bool _included = true;

		#endregion

		#region ICloneable Membes

		/// <summary>
		/// Returns a clone of the status step.
		/// </summary>
		/// <returns>New StatusStep with values set to the current status step values.</returns>
		public object Clone()
		{
			// MemberwiseClone copies every field, including _defaultStatus, _visible, _included
			// and the packed BatchProcessFlags, so the flag-backed properties come across without
			// being set one by one.
			StatusStep newQueue = this.MemberwiseClone() as StatusStep;
            // Links is replaced rather than shared, so adding or removing links on the copy never
            // changes the source's list. A source with null Links yields an empty list in the
            // clone, not null.
            newQueue.Links = new List<StatusStepLink>();
			// Each link is cloned as well, so editing a link's StatusID or Primary on the copy
			// leaves the source's links as they were.
			if ( this.Links != null )
				foreach ( StatusStepLink link in this.Links )
                    newQueue.Links.Add(link.Clone() as StatusStepLink);

            return newQueue;
		}

		#endregion
	}

	/// <summary>
	/// One outgoing edge of a StatusStep, naming the next status by StatusID. It is serialized as
	/// part of the parent's Links list.
	/// </summary>
	public class StatusStepLink : ICloneable
	{
		#region Public properties

		/// <summary>
		/// The Linked status ID.
		/// </summary>
        public long StatusID { get; set; }

        public Guid UniqueID { get; set; }

		/// <summary>
		/// Primary link [used for joins.]
		/// </summary>
        public bool Primary { get; set; }

        public bool IsDirectLink { get; set; }

		#endregion

		#region ICloneable Members

		/// <summary>
		/// Clone method.
		/// </summary>
		/// <returns>New StatusStepLink with the values set to the current values.</returns>
		public object Clone()
		{
			// All members are value types (long, Guid, bool), so a shallow copy is already fully
			// independent of the source.
			return this.MemberwiseClone();
		}

		#endregion
    }
}
