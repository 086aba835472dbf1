/*
 * Turns what a rule's resolver returns into slot values, letting the result's runtime type pick a
 * BuildSlotValues overload: a string gives one slot, and a string sequence gives one slot per
 * item.
 */
using System;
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
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Extensions;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Common.MedicalRecords.IHE;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.MedicalRecords.IHE.IHERules
{
	internal sealed class AttributeValueResolver : ValueResolutionBase
	{
		internal AttributeValueResolver() : base()
		{
		}

		public IEnumerable<ISlotValue>? GetSlotValues(IResolverProperties properties, IAttribute attribute, IRule rule)
		{
			// The value is dynamic, so the overload binds at runtime. A string matches only the
			// string overload because it is a sequence of chars, not of strings.
			dynamic? value = GetValueFromRule(properties, attribute, rule);
			if (value == null)
			{
				logNoValuesFound(rule);
				return null;
			}
			return BuildSlotValues(value, rule);
		}

		/// <summary>
		/// This is an iterator, so logging happens only when the caller enumerates it. An empty
		/// sequence logs once and yields nothing rather than null.
		/// </summary>
		private IEnumerable<ISlotValue> BuildSlotValues(IEnumerable<string> values, IRule rule)
		{
			if (values.Any() == false)
			{
				logNoValuesFound(rule);
			}

			foreach (var item in values)
			{
				logValue(rule, item);
				yield return new SlotValueModel(item);
			}
		}

		private IEnumerable<ISlotValue> BuildSlotValues(string value, IRule rule)
		{
			logValue(rule, value);
			yield return new SlotValueModel(value);
		}
	}
}
