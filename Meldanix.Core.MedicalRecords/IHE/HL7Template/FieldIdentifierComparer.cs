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
using Meldanix.Core.MedicalRecords.IHE.HL7Template.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.HL7Template
{
	/// <summary>
	/// Used to compare two <see cref="IFieldIdentifier"/>.
	/// </summary>
	public class FieldIdentifierComparer : IEqualityComparer<IFieldIdentifier>
	{
		#region Fields

		/// <summary>
		/// The comparer holds no state, so one shared instance is enough.
		/// </summary>
		private static readonly FieldIdentifierComparer _instance = new FieldIdentifierComparer();
		#endregion

		#region Properties

		/// <summary>
		/// Retrieves the singleton instance of <see cref="FieldIdentifierComparer"/>.
		/// </summary>
		public static FieldIdentifierComparer Instance
		{
			get
			{
				return _instance;
			}
		}

		#endregion

		#region Constructors

		private FieldIdentifierComparer() { }

		#endregion

		#region IEqualityComparer Implementations

		/// <summary>
		/// Compares two <see cref="IFieldIdentifier"/> and returns if they are equal or not.
		/// </summary>
		/// <param name="x">The first field.</param>
		/// <param name="y">The second field.</param>
		/// <returns><c>True</c> if the two <see cref="IFieldIdentifier"/> are the same. <c>False</c> otherwise.</returns>
		public Boolean Equals(IFieldIdentifier x, IFieldIdentifier y)
		{
			// Two nulls count as equal, and a null never equals a non-null identifier.
			if(x == null && y == null)
			{
				return true;
			}

			if(x == null || y == null)
			{
				return false;
			}

			return x.ComponentId == y.ComponentId &&
					x.FieldId == y.FieldId &&
					x.SubcomponentId == y.SubcomponentId;
		}

		/// <summary>
		/// Returns a hash code for the given <see cref="IFieldIdentifier"/>.
		/// </summary>
		/// <param name="obj">The field.</param>
		/// <returns>A hash code built from the field, component and subcomponent IDs.</returns>
		public int GetHashCode(IFieldIdentifier obj)
		{
			if(obj == null)
			{
				return 0;
			}

			// The multiply-xor mix may overflow. Unchecked lets it wrap instead of throwing.
			unchecked
			{
				// Uses the same three IDs as Equals, so identifiers that are equal always produce
				// the same hash.
				int hash = obj.FieldId.GetHashCode();
				hash = (hash * 397) ^ obj.ComponentId.GetHashCode();
				hash = (hash * 397) ^ obj.SubcomponentId.GetHashCode();
				return hash;
			}
		}
		#endregion
	}
}
