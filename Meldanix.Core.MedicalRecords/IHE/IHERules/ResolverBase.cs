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
using System;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.IHERules
{
	/// <summary>
	/// Base class of rules resolvers.
	/// </summary>
	public abstract class ResolverBase
	{
		#region private variables

		private readonly IResolverProperties _properties;
		private readonly IAttribute _attribute;
		private readonly IRule _rule;

		#endregion // private variables

		#region protected properties

		/// <summary>
		/// Gets the resolver properties.
		/// </summary>
		protected IResolverProperties ResolverProperties => _properties;

		/// <summary>
		/// Gets the attribute.
		/// </summary>
		protected IAttribute Attribute => _attribute;

		/// <summary>
		/// Gets the rule.
		/// </summary>
		protected IRule Rule => _rule;

		#endregion // protected properties

		#region constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="properties">The resolver properties.</param>
		/// <param name="attribute">The attribute.</param>
		/// <param name="rule">The rule.</param>
		protected ResolverBase(IResolverProperties properties, IAttribute attribute, IRule rule)
		{
			// The stored values are exposed unchanged to derived handlers, which receive them
			// through the three-argument constructor that Activator calls.
			_properties = properties;
			_attribute = attribute;
			_rule = rule;
		}

		#endregion // constructors
	}
}
