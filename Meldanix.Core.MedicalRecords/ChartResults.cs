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
using FenteLor;
using System;

using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// Represents the results from a chart query.
	/// </summary>
	internal class ChartResults
		: DataObjectResultsBase<Chart>, ICoreSessionState, ISessionState
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ChartResults"/> class.
		/// </summary>
		[Obsolete("Do not use.")]
		public ChartResults()
			: base()
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// Session and SessionObject share this one field, so setting either changes both.
		/// </summary>
		private Session _session;

		/// <summary>
		/// Gets or sets the session.
		/// </summary>
		/// <value>The session.</value>
		public new Session Session
		{
			get { return _session; }
			set { _session = value; }
		}


		/// <summary>
		/// Gets or sets the session object.
		/// </summary>
		/// <value>The session object.</value>
		public object SessionObject
		{
			get { return _session; }
			// A non-Session object sets the field to null instead of throwing.
			set { _session = value as Session; }
		}


		#endregion

		#region Methods

		/// <summary>
		/// Creates the object.
		/// </summary>
		protected override Chart createObject()
		{
			// Each chart created from the results gets the session current at creation time; set
			// the session before enumerating.
			return new Chart(_session);
		}

		#endregion
	}
}
