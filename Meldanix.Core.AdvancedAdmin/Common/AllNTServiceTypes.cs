namespace Meldanix.Core.AdvancedAdmin.Common
{
	using System.Collections.Generic;
	using Microsoft.Extensions.Logging;

	/// <summary>Utility: list of known service names for system components</summary>
	public static class AllNTServiceTypes
	{
		/// <summary>Formal service names - dictionary of component type used for unique dictionary key.</summary>
		public static readonly Dictionary<Enumerations.ComponentType, string> formalNames = new Dictionary<Enumerations.ComponentType, string>
		{
			{ Enumerations.ComponentType.UnityScheduler,      "Meldanix.Core.Scheduler.NTService" },
			{ Enumerations.ComponentType.DistributionService, "Meldanix.Core.Distribution.NTService" }
		};

		/// <summary>Common service names - dictionary of component type used for unique dictionary key.</summary>
		public static readonly Dictionary<Enumerations.ComponentType, string> commonNames = new Dictionary<Enumerations.ComponentType, string>
		{
			{ Enumerations.ComponentType.UnityScheduler,      "UnityScheduler" },
			{ Enumerations.ComponentType.DistributionService, "DistributionService" }
		};
	}
}
