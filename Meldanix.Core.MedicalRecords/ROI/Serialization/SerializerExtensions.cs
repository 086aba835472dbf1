using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Core.MedicalRecords.Serialization;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using Meldanix.Types.Serialization;

namespace Meldanix.Core.MedicalRecords.ROI.Serialization
{
	/// <summary>
	/// Contains extensions methods for the OnBase da serializers
	/// </summary>
	public static class SerializerExtensions
	{
		#region Confidentiality Code IDs by Type
		/// <summary>
		/// Add confidentiality code by the type of the TList
		/// </summary>
		/// <typeparam name="T">Type of the data being serialized</typeparam>
		/// <param name="ap">An <see cref="IAddValue{T}"/></param>
		/// <param name="name">Name to store in the xml</param>
		/// <returns><see cref="IPostAddValue{T}"/></returns>
		public static IPostAddValue<T> AddConfidentialityCodeIDs<T>(this IAddValue<T> ap, string name)
			where T : IDataIndexedById
		{
			// The serializer state must implement IROIConfidentialityCodeContainer. Otherwise the
			// cast yields null and the call throws.
			return ap.AddValue(name, (o, state) => (state as IROIConfidentialityCodeContainer).GetConfidentialityCodes(o.ID));
		}
		#endregion

		/// <summary>The generic value serializer.</summary>
		public static ElementSerializer<Value> genericValueSerializer =
			ElementSerializerFactory.BuildSerializer<Value>()
			.AddProperty("ID")
			.CreateSerializer();
	}
}
