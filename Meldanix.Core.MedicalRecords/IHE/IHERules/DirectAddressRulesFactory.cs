/*
 * Looks up a community's Direct From and Direct To rules for one direction (system, inbound or
 * outbound) and wraps them in an IDirectAddressRules.
 */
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
using System;
using System.Collections.Generic;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Common.MedicalRecords.IHE;

namespace Meldanix.Core.MedicalRecords.IHE.IHERules
{
	internal static class DirectAddressRulesFactory
	{
		public static IDirectAddressRules? GetSystemDirectAddressRules(IDataAccessRoot root, long communityID)
		{
			return createDirectAddressRules(root, communityID, (r => r.IsSystemRule));
		}

		public static IDirectAddressRules? GetInboundDirectAddressRules(IDataAccessRoot root, long communityID)
		{
			return createDirectAddressRules(root, communityID, (r => r.IsInboundRule));
		}

		public static IDirectAddressRules? GetOutboundDirectAddressRules(IDataAccessRoot root, long communityID)
		{
			return createDirectAddressRules(root, communityID, (r => r.IsOutboundRule));
		}

		/// <summary>
		/// Each lambda captures the direction predicate, so a rule must pass both it and the From
		/// or To test before IHERule.FindRule picks it. For example, an inbound To rule needs
		/// IsInboundRule and IsDirectToRule.
		/// </summary>
		private static IDirectAddressRules? createDirectAddressRules(IDataAccessRoot root, long communityID, Func<IRule, bool> filter)
		{
			// Always returns a new object, even when neither rule is found. A missing rule stays
			// null, so callers check each property or use GetRules.
			return new DirectAddressRules {
				DirectFromRule = getDirectAddressRule(root, communityID, (r => filter(r) && r.IsDirectFromRule)),
				DirectToRule = getDirectAddressRule(root, communityID, (r => filter(r) && r.IsDirectToRule))
			};
		}

		private static IRule? getDirectAddressRule(IDataAccessRoot root, long communityID, Func<IRule, bool> filter)
		{
			return IHERule.FindRule(root, communityID, filter);
		}

		private class DirectAddressRules : IDirectAddressRules
		{
			public IRule? DirectFromRule { get; set; }
			public IRule? DirectToRule { get; set; }

			/// <summary>
			/// Yields only the rules that were found, From before To, so the sequence holds zero,
			/// one or two rules.
			/// </summary>
			public IEnumerable<IRule> GetRules()
			{
				if (DirectFromRule != null)
				{
					yield return DirectFromRule;
				}
				if (DirectToRule != null)
				{
					yield return DirectToRule;
				}
			}
		}
	}
}
