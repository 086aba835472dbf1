/*
 * Wraps one HL7 table map row together with its table's name, and turns it into value translations
 * in either direction. FromID returns all mappings for a table number from a lookup fetched
 * through CoreUtility.GetDatasourceCollection for the session's data source. The two builders pair
 * a mapping with a value. The repository translation recognises the HL7 value and yields the
 * OnBase value, and the source translation does the reverse.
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
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.API.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.Base;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.HL7Template.API
{
	internal sealed class HL7TableMapValue : IHL7TableMapValue
	{
		#region Ctor

		public HL7TableMapValue( hl7tablemap tableMap, hl7table table )
		{
			Guard.VerifyArgumentNotNull<hl7table>( table, nameof( table ), null );
			Guard.VerifyArgumentNotNull<hl7tablemap>( tableMap, nameof( tableMap ), null );

			TableName = table.hl7tablename;
			// ID holds the mapping's table number rather than a row key, so several values can
			// share it. OnBaseValue comes from the new-value column and HL7Value from the
			// old-value column.
			ID = tableMap.hl7tablenum;
			OnBaseValue = tableMap.hl7newvalue;
			HL7Value = tableMap.hl7oldvalue;
		}

		#endregion

		#region IHL7TableMap Members

		public long ID { get; }

		public string HL7Value { get; }

		public string OnBaseValue { get; }

		public string TableName { get; }

		public static IEnumerable<IHL7TableMapValue> FromID( IDataAccessRoot root, long ID )
		{
			ILookup<long, IHL7TableMapValue> lookup = CoreUtility.GetDatasourceCollection<ILookup<long, IHL7TableMapValue>>( root.Session.DataSourceName, ( dataSource ) => root.HL7TableMapDataAccess.GetTableMapValuesByID(), CacheKey.HL7TableMapByIDLookup );

			// An ILookup returns an empty sequence for a table number with no mappings, so the
			// caller gets no values instead of an exception.
			return lookup[ID];
		}

		#endregion

		#region IValueTranslation Members

		public static IValueTranslation BuildRepositoryValueTranslation( IHL7TableMapValue tableMapValue, string value )
		{
			return new RepositoryValueTranslation()
			{
				TableMapValue = tableMapValue,
				Value = value
			};
		}

		public static IValueTranslation BuildSourceValueTranslation( IHL7TableMapValue tableMapValue, string value )
		{
			return new SourceValueTranslation()
			{
				TableMapValue = tableMapValue,
				Value = value
			};
		}

		#endregion

		#region Nested Type

		private sealed class RepositoryValueTranslation : IValueTranslation
		{
			public string Value { get; set; }

			public IHL7TableMapValue TableMapValue { get; set; }

			/// <summary>
			/// A null, empty or whitespace-only value never matches. Otherwise the comparison
			/// ignores case, so both "m" and "M" match an HL7Value of "M".
			/// </summary>
			public bool CanReplaceValues()
			{
				if( string.IsNullOrWhiteSpace( Value ) )
				{
					return false;
				}

				return Value.Equals( TableMapValue.HL7Value, StringComparison.OrdinalIgnoreCase );
			}

			public string GetReplacementValue()
			{
				return TableMapValue.OnBaseValue;
			}
		}

		private sealed class SourceValueTranslation : IValueTranslation
		{
			public string Value { get; set; }

			public IHL7TableMapValue TableMapValue { get; set; }

			/// <summary>
			/// Mirrors the repository check, but against OnBaseValue, so a matched value is turned
			/// back into its HL7 form.
			/// </summary>
			public bool CanReplaceValues()
			{
				if( string.IsNullOrWhiteSpace( Value ) )
				{
					return false;
				}

				return Value.Equals( TableMapValue.OnBaseValue, StringComparison.OrdinalIgnoreCase );
			}

			public string GetReplacementValue()
			{
				return TableMapValue.HL7Value;
			}
		}

		#endregion
	}
}
