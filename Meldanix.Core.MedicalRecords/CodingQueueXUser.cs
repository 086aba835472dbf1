using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Common.Core;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary><see cref="codingqueuexuser">Cross Reference table Coding Accounts and users</see></summary>
	/// <seealso cref="Meldanix.Core.MedicalRecords.CodingQueue">Coding Account Class</seealso>
	public class CodingQueueXUser : CoreDataObjectContainerSessionBased<codingqueuexuser>
	{
		#region Ctor

		/// <summary>Creates an instance of the CodingQueueXUser class</summary>
		public CodingQueueXUser()
		{
		}

		#endregion

		#region MRConstants QueueId

		/// <summary>Gets or sets the unique ID for the CodingQueue.</summary>
		public long QueueID
		{
			get { return dataObject.codingqueuenum; }
			set { dataObject.codingqueuenum = value; }
		}
		#endregion

		#region MRConstants UserId

		/// <summary>Gets or sets the unique ID for the user.</summary>
		public long UserID
		{
			get { return dataObject.usernum; }
			set { dataObject.usernum = value; }
		}
		#endregion

		#region Distributables Interface
		/// <summary>Returns the list of users for a given queue</summary>
		/// <param name="session">Session object</param>
		/// <param name="queueID">queue id</param>
		/// <returns>CodingQueueXUserList</returns>
		public static CodingQueueXUserList GetCodingQueueXUsers(Session session, long queueID)
		{
			// Reads from the data store on every call with no caching; the result is the user rows
			// for the one queue.
			var dao = new CodingQueueXUserDataAccess(session);
			return dao.GetCodingQueueXUsers(queueID);
		}
		#endregion
	}
}
