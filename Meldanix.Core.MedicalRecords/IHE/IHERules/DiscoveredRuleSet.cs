using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.IHE.IHERules
{
	/// <summary>
	/// Represents a set of rules including a potential default rule found in the discovery session.
	/// </summary>
	public class DiscoveredRuleSet : IDiscoveredRuleSet
	{
		/// <summary>
		/// Gets or sets the default rule identifier.
		/// </summary>
		/// <value>
		/// The default rule identifier.
		/// </value>
		public long DefaultRuleID { get; set; }

		/// <summary>
		/// Gets the found rules.
		/// </summary>
		/// <value>
		/// The found rules.
		/// </value>
		public IEnumerable<IRuleIdentity> FoundRules { get; set; }
	}
}
