using System;
using System.Collections.Generic;
using Meldanix;
using Meldanix.Data.Legacy;
using Meldanix.Common;

namespace Meldanix.Core.Batch
{
	/// <summary>
	/// Represents a <see cref="ScanQueue"/> to <see cref="User"/> to <see cref="Workstation"/> record.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Meldanix.StyleCop.CSharp.DocumentationRules", "SA1649:Documentation file must match first type", Justification = "Partial class.")]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Meldanix.StyleCop.CSharp.DocumentationRules", "SA1652:EnableXmlDocumentationOutput", Justification = "This is a generated file.")]
	public class ScanQueueXUserWorkstation : Meldanix.Core.CoreDataObjectContainerSessionBased<FenteLor.scanqueuexusrxws>, Meldanix.Data.Legacy.IDataIndexedById
	{
        /// <summary>
		/// Creates a ScanQueueXUserWorkstation object.
		/// </summary>
		[Obsolete("Do not use.", true)]
		public ScanQueueXUserWorkstation() { }

        /// <summary>
		/// Initializes a new instance of the <see cref="ScanQueueXUserWorkstation"/> class.
		/// </summary>
		/// <param name="sqId">
		/// The ID of the Scan Queue associated with this object.
		/// </param>
		/// <param name="session">
		/// The <see cref="Session"/> the user is in.
		/// </param>
		/// <param name="sortOrder">
		/// The sort order.  This value has no inherent meaning.
		/// It is just used to easily display the list of scan queues in a specific order to the user in scan queue door.
		/// </param>
		public ScanQueueXUserWorkstation(long sqId, Session session, long sortOrder)
		{
			// The user and workstation are taken from the session, so session.User and
			// session.Workstation must be set before this constructor runs.
			this.dataObject.scanqueueid = sqId;
			this.dataObject.usernum = session.User.ID;
			this.dataObject.registernum = session.Workstation.ID;
			// The sort order only fixes the display order of queues for this user and workstation.
			// The two-argument constructor passes zero.
			this.dataObject.sortorder = sortOrder;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ScanQueueXUserWorkstation"/> class.
		/// </summary>
		/// <param name="sqId">
		/// The ID of the Scan Queue associated with this object.
		/// </param>
		/// <param name="session">
		/// The <see cref="Session"/> the user is in.
		/// </param>
		/// <remarks>
		/// This is the constructor used by the thick client scan queue door.  The default
		/// sortOrder will be zero because the thick doesn't necessarily have to parrot the information
		/// in SQXUsrXWS.  The thick client has fewer dependencies on this table than the thin client.
		/// </remarks>
		public ScanQueueXUserWorkstation(long sqId, Session session)
			: this(sqId, session, 0)
		{
		}

		/// <summary>
		/// Gets the ID of the ScanQueue this ScanQueueXUserWorkstation record represents.
		/// </summary>
		/// <value>
		/// The ScanQueue ID.
		/// </value>
		public long ID
		{
			get
			{
				// ID is the scan queue ID. The same value repeats across users and workstations
				// for one queue.
				return this.dataObject.scanqueueid;
			}
			internal set
			{
				this.dataObject.scanqueueid = value;
			}
		}

		/// <summary>
		/// Gets the ID of the User this ScanQueueXUserWorkstation record represents.
		/// </summary>
		/// <value>
		/// The User ID.
		/// </value>
		public long UserID
		{
			get
			{
				return this.dataObject.usernum;
			}
		}

		/// <summary>
		/// Gets the ID of the Workstation this ScanQueueXUserWorkstation record represents.
		/// </summary>
		/// <value>
		/// The Workstation ID.
		/// </value>
		public long WorkstationID
		{
			get
			{
				return this.dataObject.registernum;
			}
		}

		/// <summary>
		/// Gets the sort order of the Queue for the User.
		/// </summary>
		/// <value>
		/// The SortOrder.
		/// </value>
		public long SortOrder
		{
			get
			{
				return this.dataObject.sortorder;
			}
			internal set
			{
				this.dataObject.sortorder = value;
			}
		}
	}
}
