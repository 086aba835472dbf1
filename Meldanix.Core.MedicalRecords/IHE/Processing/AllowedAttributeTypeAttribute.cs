/*
 * A class-level attribute that records which IHEAttributeType values a class accepts. Listing
 * types keeps exactly that list, while using the attribute with no arguments picks the
 * parameterless constructor and allows every value of the enum. The attribute can be applied once
 * per class and is not inherited by subclasses.
 */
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
using System.Linq;
using Meldanix.Common.Core.MedicalRecords.IHE;

namespace Meldanix.Core.MedicalRecords.IHE.Processing
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	internal sealed class AllowedAttributeTypeAttribute : Attribute
	{
		/// <summary>
		/// This holds either the array passed by the caller or the full enum sequence, and it is
		/// exposed unchanged through AllowedTypes.
		/// </summary>
		private readonly IEnumerable<IHEAttributeType> _allowedTypes;

		internal IEnumerable<IHEAttributeType> AllowedTypes
		{
			get { return _allowedTypes; }
		}

		public AllowedAttributeTypeAttribute(params IHEAttributeType[] types)
		{
			_allowedTypes = types;
		}

		public AllowedAttributeTypeAttribute()
		{
			_allowedTypes = GetAllAttributeTypes();
		}

		/// <summary>
		/// Enum.GetValues returns each declared member of IHEAttributeType, cast here to the typed
		/// enumeration.
		/// </summary>
		private IEnumerable<IHEAttributeType> GetAllAttributeTypes()
		{
			return Enum.GetValues(typeof(IHEAttributeType)).Cast<IHEAttributeType>();
		}
	}
}
