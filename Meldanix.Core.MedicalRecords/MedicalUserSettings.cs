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
using Meldanix.Core.MedicalRecords;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using System;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// Holds one user's default medical-records queue, stored as defaultstatenum, and saves or
	/// loads it through MedicalUserSettingsDataAccess with the session supplied at construction.
	/// </summary>
	public class MedicalUserSettings : CoreDataObjectContainerSessionBased<medusersettings>
	{
		/// <summary>
		/// Marked obsolete with error set to true, so any call to this constructor fails to
		/// compile; instances must carry a Session.
		/// </summary>
		[Obsolete("Do not use. Prefer MedicalUserSettings(Session session) instead.",true )]
		public MedicalUserSettings()
		{
		}

		public MedicalUserSettings(Session session)
		{
			Session = session;
		}

		public long UserId
		{
			get => dataObject.usernum;
			set => dataObject.usernum = value;
		}

		public long DefaultQueueId
		{
			get => dataObject.defaultstatenum;
			set => dataObject.defaultstatenum = value;
		}

		public void Save()
		{
			// The row's user number must equal the session user's ID, so a settings object
			// carrying another user's ID throws before anything is written.
			if (dataObject.usernum != Session.User.ID)
			{
				throw new InvalidOperationException("Users may only set their own Settings");
			}

			var dataAccess = new MedicalUserSettingsDataAccess(Session);
			dataAccess.Save(this);
		}

		public static MedicalUserSettings GetMedicalSettings(Session session)
		{
			var dataAccess = new MedicalUserSettingsDataAccess(session);
			// The session is passed along in full, so the data access decides whose settings to
			// load from it.
			return dataAccess.GetMedicalUserSettings(session);
		}
	}
}
