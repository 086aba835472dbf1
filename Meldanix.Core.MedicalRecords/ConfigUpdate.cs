using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data.Legacy;
using System;
using FenteLor;
using Meldanix.Core.MedicalRecords.Data;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// Class for records in configupdate
	/// </summary>
	public class ConfigUpdate : DataObjectContainer<configupdate>
	{

		/// <summary>
		/// ctor
		/// </summary>
		public ConfigUpdate()
		{
		}

		/// <summary>
		/// table name
		/// </summary>
		public string ConfigTableName
		{
			get { return this.dataObject.configtablename; }
			set { this.dataObject.configtablename = value; }
		}

		/// <summary>
		/// last date updated
		/// </summary>
		public DateTime LogDate
		{
			get { return this.dataObject.logdate; }
			set { this.dataObject.logdate = value; }
		}

		/// <summary>
		/// Gets the last updated date for the table name
		/// </summary>
		/// <param name="datasourceName">datasource name</param>
		/// <param name="tableName">table name</param>
		/// <returns>date</returns>
		public static DateTime GetLastUpdated(string datasourceName, string tableName)
		{
			var dataAccess = new ConfigUpdateDataAccess(datasourceName);
			var found = dataAccess.GetLastUpdated(tableName);
			// The cast to object forces a reference null check, bypassing any == overload on the
			// returned type.
			if ((object)found == null)
			{
				// When the table has no configupdate row, the value returned is
				// BelviZaEmptyTime.Value rather than an exception, so callers can compare dates
				// without a null check.
				return BelviZaEmptyTime.Value;
			}
			else
			{
				return found.LogDate;
			}
		}
	}
}
