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
using Meldanix.Core.MedicalRecords.IHE.HL7Template.API.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.HL7Template.Base
{
	/// <summary>
	/// This interface communicates if a value needs to be changed due to the translation.
	/// </summary>
	public interface IValueTranslation
	{
		/// <summary>
		/// The incoming value from the HL7 Message
		/// </summary>
		string Value { get; }
		/// <summary>
		/// The <see cref="IHL7TableMapValue"/> that was found as a result of translating the tables.
		/// </summary>
		IHL7TableMapValue TableMapValue { get; }

		/// <summary>
		/// Whether or not the value can be replaced with translated data
		/// </summary>
		bool CanReplaceValues();
		/// <summary>
		/// Gets a value from the translated <see cref="IHL7TableMapValue"/> or returns <see cref="Value"/> if <see cref="CanReplaceValues"/>
		/// is <code>false</code>
		/// </summary>
		string GetReplacementValue();
	}
}
