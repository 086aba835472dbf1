using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary><see cref="codingflowxqueue">Cross-Reference table for lifecycles and coding queues</see> used to create lifecycles</summary>
	/// <seealso cref="Meldanix.Core.MedicalRecords.CodingQueue">CodingQueue Class</seealso>
	public class CodingFlowXQueue : CoreDataObjectContainerSessionBased<codingflowxqueue>
	{
		#region Ctor

		/// <summary>Creates an instance of the CodingFlowXQueue class</summary>
		public CodingFlowXQueue()
		{
		}

		#endregion

		#region Properties

		/// <summary>Gets or sets the CodingFlow ID</summary>
		public long LifecycleID
		{
			get { return dataObject.codingflownum; }
			set { dataObject.codingflownum = value; }
		}

		/// <summary>Gets or sets the unique ID for the coding queue.</summary>
		public long QueueID
		{
			get { return dataObject.codingqueuenum;}
			set { dataObject.codingqueuenum = value; }
		}

		/// <summary>Gets or sets the sequence number</summary>
		public long SequenceNumber
		{
			get { return dataObject.seqnum; }
			set { dataObject.seqnum = value; }
		}
		
		/// <summary>Gets or sets the transit type</summary>
		public TransitType TransitType
		{
			// The stored number is cast straight to the enum; an undefined value is not rejected.
			get { return (TransitType)dataObject.transittype; }
			set { dataObject.transittype = (long)value; }
		}

		#endregion
	}
}
