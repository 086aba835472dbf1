/*
 * Wraps an object ID and its ConfigLockType as an ICoreAbsLockable, and turns that configuration
 * type into the matching LockType when LockType is read. LockKeyID is not set by the constructor
 * and stays 0 until assigned.
 */
using Meldanix.Common.Core;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using System;

namespace Meldanix.ReportingDashboards.Configuration
{
	/// <summary>
	/// Defines the scope of an object configuration lock
	/// </summary>
	public class ConfigLockScope : ICoreAbsLockable
	{
		/// <summary>
		/// All-argument constructor
		/// </summary>
		public ConfigLockScope(long id, ConfigLockType scope)
		{
			ID = id;
			Type = scope;
		}

		#region ICoreAbsLockable implementation
		public long ID { get; set; }
		public ConfigLockType Type { get; set; }
		public long LockKeyID { get; set; }
		/// <summary>
		/// Nothing is stored here: each read returns the current local time, so two reads give
		/// different values.
		/// </summary>
		public DateTime LockTime { get { return DateTime.Now; } }
		public LockType LockType
		{
			get
			{
				switch(Type)
				{
					case ConfigLockType.Dashboard: return LockType.Dashboard;
					case ConfigLockType.Report: return LockType.ReportEngineReport;
					case ConfigLockType.DataProvider: return LockType.ReportEngineDataProvider;
                    case ConfigLockType.DepthAnalyseConfiguration: return LockType.ReportEngineDepthAnalysisConfiguration;
					// Any unmapped type fails here when LockType is read, not when the scope is
					// constructed.
					default:
						throw new InvalidOperationException("Unrecognized type: " + Type.ToString());
				}
			}
		}
		#endregion
	}
}
