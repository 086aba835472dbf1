/*
 * Fills the Direct From and To header addresses of a registry object list from the given direct
 * address rules, resolving each one through its attribute and the reflection lookup in
 * ValueResolutionBase.
 */
using System;
using System.Collections.Generic;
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
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.IHERules
{
	internal sealed class DirectAddressValueResolver : ValueResolutionBase
	{
		internal DirectAddressValueResolver() : base()
		{
		}

		/// <summary>
		/// A missing rule leaves its header untouched, while a rule whose resolver yields nothing
		/// sets the header to null. When there are several values, only the first is kept.
		/// </summary>
		public void SetDirectAddressValues(IDataAccessRoot root, IResolverProperties properties, IRegistryObjectList registryObjectList, IDirectAddressRules directAddressRules)
		{
			//set Direct From and To
			if (directAddressRules.DirectFromRule != null)
			{
				// The rule's own AttributeID selects the attribute passed to its resolver.
				IAttribute attribute = IHEAttribute.FromID(root, directAddressRules.DirectFromRule.AttributeID);
				registryObjectList.DirectAddressHeaderFrom = GetSingleValue(properties, attribute, directAddressRules.DirectFromRule);
			}
			if (directAddressRules.DirectToRule != null)
			{
				IAttribute attribute = IHEAttribute.FromID(root, directAddressRules.DirectToRule.AttributeID);
				registryObjectList.DirectAddressHeaderTo = GetSingleValue(properties, attribute, directAddressRules.DirectToRule);
			}
		}
	}
}
