using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Meldanix.Unity.Extensions;

namespace Meldanix.Unity
{
	/// <summary>
	/// Each keyword type has a set of properties that define its behavior. Many keyword types can exist within
	/// one document type and a document can have many pages containing many keyword types. Keyword types are
	/// defined in the document type (<see cref="DocumentType.GetKeywordTypes()"/>) and exist in the document
	/// (<see cref="Document.GetKeywordRecords()"/>).
	/// </summary>
	public sealed class KeywordType : UnityObject, IIndexed, IIndexedByID, IIndexedByName
	{
		#region Constructors

		internal KeywordType( Application app ) : base( app )
		{

		}

		#endregion Constructors

		#region Properties

		#region Instance

		/// <summary>
		/// Whether the associated keyword values can be indexed as case sensitive or not.
		/// (Note that this property will return an invalid result if the type is
		/// <see cref="Meldanix.Unity.KeywordDataType.Numeric9"/> or
		/// <see cref="Meldanix.Unity.KeywordDataType.Numeric20"/>.)
		/// </summary>
		public bool CaseSensitive { get; internal set; }
		/// <summary>
		/// The currency format to display values with (<see langword="null"/> unless the
		/// keyword type is <see cref="Meldanix.Unity.KeywordDataType.SpecificCurrency"/>).
		/// </summary>
		public CurrencyFormat CurrencyFormat
		{
			get
			{
				return Application.Core.CurrencyFormats.Find( CurrencyFormatID );
			}
		}
		/// <summary>
		/// The attribute field length of the keyword. All keyword types have this attribute.
		/// This attribute is only applicable for Alphanumeric keywords. It is zero for numeric,
		/// decimal, floating point and datetime keywords. If it is a date or floating point
		/// hardcoded keyword, then it is the mask minimum length.
		/// </summary>
		public long DataLength { get; internal set; }
		/// <summary>
		/// The type of keyword. See <see cref="Meldanix.Unity.KeywordDataType"/> for a descriptions of each value.
		/// </summary>
		public KeywordDataType DataType
		{
			get
			{
				// Every server data type must map here; a value not listed throws, so new server
				// types need a case before DataType can be read.
				switch( InternalDataType )
				{
					case OnBaseKeywordDataType.AlphaNumericSingleTableMixedCaseValues:
					case OnBaseKeywordDataType.AlphaNumericSingleTableUpperCaseValues:
					case OnBaseKeywordDataType.AlphaNumericDualTableMixedCaseValues:
					case OnBaseKeywordDataType.AlphaNumericDualTableUpperCaseValues:
						return KeywordDataType.AlphaNumeric;
					case OnBaseKeywordDataType.Currency:
						return KeywordDataType.Currency;
					case OnBaseKeywordDataType.Date:
						return KeywordDataType.Date;
					case OnBaseKeywordDataType.DateTime:
						return KeywordDataType.DateTime;
					case OnBaseKeywordDataType.FloatingPoint:
						return KeywordDataType.FloatingPoint;
					case OnBaseKeywordDataType.Numeric20:
						return KeywordDataType.Numeric20;
					case OnBaseKeywordDataType.Numeric9:
						return KeywordDataType.Numeric9;
					case OnBaseKeywordDataType.SpecificCurrency:
						return KeywordDataType.SpecificCurrency;
					case OnBaseKeywordDataType.Undefined:
						return KeywordDataType.Undefined;
					default:
						throw new InvalidOperationException( string.Format( "Unknown Keyword Data Type specified: {0}", InternalDataType ) );
				}
			}
		}
		/// <summary>
		/// The default value used to initialize keywords of this type in users'
		/// clients for new documents. This kind of value is not actually stored
		/// in the keyword type - instead, users' clients query for it on specific
		/// document type instances using the document type's ID and the keyword type's ID.
		/// </summary>
		[Obsolete( "This method always returns null. Use " + nameof( CreateKeywordWithDefaultValue ) + "(DocumentType) instead." )]
		[EditorBrowsable( EditorBrowsableState.Never )]
		public string DefaultValue { get; internal set; }
		/// <summary>
		/// Determines if the full length of the keyword needs to be entered or not.
		/// </summary>
		public bool FullFieldRequired { get; internal set; }
		/// <summary>
		/// Describes which keyset (if any) to show values for.
		/// </summary>
		public long KeysetID { get; internal set; }
		/// <summary>
		/// Determines if the keyword value must exist in the dataset.
		/// </summary>
		public bool KeywordMustExistInDataSet { get; internal set; }
		/// <summary>
		/// If the keyword type has <see cref="HasMask"/> true, this will be the
		/// unprocessed mask (see the user guides for more information on creating masks).
		/// </summary>
		public string MaskedString { get; internal set; }
		/// <summary>
		/// A static value used to pre-fill static keywords in users' clients for new or
		/// unsaved documents (which also sets the keyword value to read-only). Otherwise,
		/// this value is not actually used by either the server or client library.
		/// </summary>
		public string Static { get; internal set; }
		private string _translatedName;
		/// <summary>
		/// The translated name (if available) for the keyword type.
		/// If no translation was available, this will return the <see cref="Name"/>.
		/// </summary>
		public string TranslatedName
		{
			get
			{
				return _translatedName ?? Name;
			}
			internal set
			{
				_translatedName = value;
			}
		}
		/// <summary>
		/// Describes whether the keyword is being indexed on its values from other
		/// keywords in the dataset.
		/// </summary>
		public bool UseDataSet { get; internal set; }
		/// <summary>
		/// Determines if the keyword allows drop down list
		/// </summary>
		public bool AllowsDropDownList { get; internal set; }
		/// <summary>
		/// The unique ID of the keyword type - this is a required value when
		/// instantiating <see cref="Keyword"/> or <see cref="KeywordTypeConfiguration"/> instances.
		/// </summary>
		public long ID { get; internal set; }
		/// <summary>
		/// The unique (per document type) name of the keyword type.
		/// </summary>
		public string Name { get; internal set; }
		internal long CurrencyFormatID { get; set; }
		internal OnBaseKeywordDataType InternalDataType { get; set; }
		internal bool HasMask
		{
			get
			{
				return !string.IsNullOrEmpty( MaskedString );
			}
		}

		#endregion Instance

		#endregion Properties

		#region Methods

		#region Instance

		/// <summary>
		/// Creates a blank keyword. This kind of keyword (and only this kind of keyword)
		/// can be used in the <see cref="KeywordRecordType.CreateEditableKeywordRecord()"/>
		/// method, though it is still allowed to be used in other methods (like
		/// <see cref="Document.IndexWithDefaults(string, KeywordList)"/>,
		/// <see cref="Document.IndexWithDefaults(string, System.IO.Stream, System.IO.Stream, string, KeywordList)"/>,
		/// etc.).
		/// </summary>
		/// <returns>A keyword of this type with its IsBlank property set to true.</returns>
		public Keyword CreateBlankKeyword()
		{
			Keyword kw = MakeKeyword();
			// Set after MakeKeyword, which always clears IsBlank.
			kw.IsBlank = true;
			return kw;
		}

		/// <summary>
		/// Creates a keyword of this type with an integer value.
		/// </summary>
		/// <param name="value">The value for the new keyword.</param>
		/// <returns>A keyword of this type with the given value.</returns>
		/// <exception cref="InvalidOperationException">The keyword type is not compatible with integers.</exception>
		public Keyword CreateKeyword( long value )
		{
			Keyword kw = MakeKeyword();
			switch( DataType )
			{
				case KeywordDataType.Currency:
				case KeywordDataType.Numeric20:
				case KeywordDataType.SpecificCurrency:
					// A long is widened into the decimal field for Currency and SpecificCurrency
					// as well as Numeric20.
					kw.Numeric20Value = value;
					break;
				case KeywordDataType.FloatingPoint:
					// Large longs lose precision when stored as a double; for example values above
					// 2^53 may not round-trip.
					kw.FloatingPointValue = value;
					break;
				case KeywordDataType.Numeric9:
					kw.Numeric9Value = value;
					break;
				default:
					throw new InvalidOperationException( "The keyword type (" + Name + ") is incompatible with the desired value type: long." );
			}
			return kw;
		}

		/// <summary>
		/// Creates a keyword of this type with a decimal value.
		/// </summary>
		/// <param name="value">The value for the new keyword.</param>
		/// <returns>A keyword of this type with the given value.</returns>
		/// <exception cref="InvalidOperationException">The keyword type is not compatible with decimals.</exception>
		[SuppressMessage( "Style", "IDE0078:Use pattern matching", Justification = "Cannot use until version 16.1.0 or higher" )]
		public Keyword CreateKeyword( decimal value )
		{
			Keyword kw = MakeKeyword();
			switch( DataType )
			{
				case KeywordDataType.Currency:
				case KeywordDataType.Numeric20:
				case KeywordDataType.SpecificCurrency:
					kw.Numeric20Value = value;
					break;
				default:
					throw new InvalidOperationException( "The keyword type (" + Name + ") is incompatible with the desired value type: decimal." );
			}
			return kw;
		}

		/// <summary>
		/// Creates a keyword of this type with a <see cref="DateTime"/> value.
		/// </summary>
		/// <param name="value">The value for the new keyword.</param>
		/// <returns>A keyword of this type with the given value.</returns>
		/// <exception cref="InvalidOperationException">The keyword type is not compatible with DateTimes.</exception>
		[SuppressMessage( "Style", "IDE0078:Use pattern matching", Justification = "Cannot use until version 16.1.0 or higher" )]
		public Keyword CreateKeyword( DateTime value )
		{
			Keyword kw = MakeKeyword();
			switch( DataType )
			{
				case KeywordDataType.Date:
				case KeywordDataType.DateTime:
					kw.InternalDateTimeValue = value;
					break;
				default:
					throw new InvalidOperationException( "The keyword type (" + Name + ") is incompatible with the desired value type: DateTime." );
			}
			return kw;
		}

		/// <summary>
		/// Creates a keyword of this type with a double value.
		/// </summary>
		/// <param name="value">The value for the new keyword.</param>
		/// <returns>A keyword of this type with the given value.</returns>
		/// <exception cref="InvalidOperationException">The keyword type is not compatible with doubles.</exception>
		[SuppressMessage( "Style", "IDE0078:Use pattern matching", Justification = "Cannot use until version 16.1.0 or higher" )]
		public Keyword CreateKeyword( double value )
		{
			Keyword kw = MakeKeyword();
			switch( DataType )
			{
				case KeywordDataType.FloatingPoint:
					kw.FloatingPointValue = value;
					break;
				case KeywordDataType.Currency:
				case KeywordDataType.SpecificCurrency:
					// Currency values taken as double go through Convert.ToDecimal, which throws
					// OverflowException for values outside the decimal range.
					kw.Numeric20Value = Convert.ToDecimal( value );
					break;
				default:
					throw new InvalidOperationException( "The keyword type (" + Name + ") is incompatible with the desired value type: double." );
			}
			return kw;
		}

		/// <summary>
		/// Creates a keyword of this type with a string value.
		/// </summary>
		/// <param name="value">The value for the new keyword.</param>
		/// <returns>A keyword of this type with the given value.</returns>
		/// <exception cref="InvalidOperationException">The keyword type is not compatible with strings.</exception>
		[SuppressMessage( "Style", "IDE0078:Use pattern matching", Justification = "Cannot use until version 16.1.0 or higher" )]
		public Keyword CreateKeyword( string value )
		{
			Keyword kw = MakeKeyword();
			switch( DataType )
			{
				case KeywordDataType.AlphaNumeric:
					if( string.IsNullOrEmpty( value ) )
					{
						// An empty string yields a blank keyword instead of an empty value, and
						// the keyword made above is dropped.
						return CreateBlankKeyword();
					}
					kw.AlphaNumericValue = value;
					break;
				case KeywordDataType.Numeric9:
					// A numeric string is accepted only for masked types; the original text is
					// kept as MaskedValue for display.
					if( string.IsNullOrEmpty( value ) || !HasMask || !long.TryParse( value, out long longValue ) )
					{
						throw new InvalidOperationException( string.Format( "The Keyword's ({0}) data type ({1}) is incompatible with the desired value: {2}", Name, kw.KeywordType.DataType, value ) );
					}
					kw.Numeric9Value = longValue;
					kw.MaskedValue = value;
					break;
				case KeywordDataType.Numeric20:
					if( string.IsNullOrEmpty( value ) || !HasMask || !decimal.TryParse( value, out _ ) )
					{
						throw new InvalidOperationException( string.Format( "The Keyword's ({0}) data type ({1}) is incompatible with the desired value: {2}", Name, kw.KeywordType.DataType, value ) );
					}
					// Parsed twice: TryParse only validates, and Convert.ToDecimal with the
					// current culture stores the value.
					kw.Numeric20Value = Convert.ToDecimal( value );
					kw.MaskedValue = value;
					break;
				default:
					throw new InvalidOperationException( "The keyword type (" + Name + ") is incompatible with the desired value type: string." );
			}
			return kw;
		}

		/// <summary>
		/// Creates a keyword of this type using the default value (if any) of this keyword type for the
		/// given document type.
		/// </summary>
		/// <param name="documentType">The document type with a default value for a keyword of this type.</param>
		/// <returns>A keyword of this type with its value set to the default value.</returns>
		/// <exception cref="InvalidOperationException">The keyword type is incompatible with the value specified in the document type's configuration for this keyword type.</exception>
		[SuppressMessage( "Style", "IDE0078:Use pattern matching", Justification = "Cannot use until version 16.1.0 or higher" )]
		public Keyword CreateKeywordWithDefaultValue( DocumentType documentType )
		{
			if( documentType == null )
			{
				throw ArgumentExceptions.ObjectNull( nameof( documentType ) );
			}
			var value = documentType.GetDefaultValueForKeywordType( ID );
			// No configured default means a blank keyword, not an error.
			if( string.IsNullOrEmpty( value ) )
			{
				return CreateBlankKeyword();
			}
			var kw = MakeKeyword();
			switch( DataType )
			{
				case KeywordDataType.AlphaNumeric:
					kw.AlphaNumericValue = value;
					break;
				case KeywordDataType.Numeric9:
					// These conversions use the current culture and throw FormatException or
					// OverflowException on bad values, not InvalidOperationException.
					kw.Numeric9Value = Convert.ToInt64( value );
					break;
				case KeywordDataType.Numeric20:
				case KeywordDataType.SpecificCurrency:
				case KeywordDataType.Currency:
					kw.Numeric20Value = Convert.ToDecimal( value );
					break;
				case KeywordDataType.FloatingPoint:
					kw.FloatingPointValue = Convert.ToDouble( value );
					break;
				case KeywordDataType.Date:
				case KeywordDataType.DateTime:
					kw.InternalDateTimeValue = Convert.ToDateTime( value );
					break;
				default:
					throw new InvalidOperationException( "The keyword type (" + Name + ") is incompatible with the configured default value: " + value + "." );
			}
			return kw;
		}

		/// <summary>
		/// Gets the complete set of choices available in a keyword dataset of this type.
		/// </summary>
		/// <returns><see cref="KeywordDataSet"/> instance with a list of <see cref="KeywordDataSetValue"/> instances.</returns>
		public KeywordDataSet GetDropDownValues()
		{
			// An empty filter asks for all values.
			return GetDropDownValues( string.Empty );
		}

		/// <summary>
		/// Gets a filtered list of choices from the keyword dataset, containing values that begin
		/// with the given search value.
		/// </summary>
		/// <param name="partialValue">The value to filter the search.</param>
		/// <returns><see cref="KeywordDataSet"/> instance with a list of <see cref="KeywordDataSetValue"/> instances.</returns>
		public KeywordDataSet GetDropDownValues( string partialValue )
		{
			return Application.CoreContext.CoreServiceAccess.GetKeywordDropDownValues( ID, partialValue );
		}

		/// <summary>
		/// Gets a list of choices from the keyword dataset associated with this KeywordType.
		/// </summary>
		/// <returns><see cref="KeywordDataSet"/> instance with a list of <see cref="KeywordDataSetValue"/> instances.</returns>
		public KeywordDataSet GetKeywordDataSet()
		{
			return Application.CoreContext.CoreServiceAccess.GetKeywordDataSet( ID );
		}

		#endregion Instance

		#region Framework

		/// <summary>
		/// Overriden framework method. Gets the hash code for this object.
		/// </summary>
		/// <returns>The hash code of the object.</returns>
		public override int GetHashCode()
		{
			return ID.GetHashCode();
		}

		#endregion Framework

		#region Helpers

		private Keyword MakeKeyword()
		{
			// Keywords hold only the type ID, not the type itself; SpecificCurrency also copies
			// the currency format so the value can be shown in it.
			Keyword kw = new Keyword( Application ) { KeywordTypeID = ID };
			if( DataType == KeywordDataType.SpecificCurrency )
			{
				kw.CurrencyFormatID = CurrencyFormatID;
			}
			kw.IsBlank = false;
			return kw;
		}

		#endregion

		#endregion Methods
	}
	public class KeywordTypeList : SearchableIndexedList<KeywordType>
	{
		#region Constructors

		internal KeywordTypeList() : base()
		{
		}

		internal KeywordTypeList( Application application ) : base()
		{
			Application = application;
		}

		#endregion

		#region Fields

		#region Instance

		internal Application Application;
		#endregion

		#endregion
	}

	internal class KeywordTypeListImplementation : KeywordTypeList, System.Collections.IEnumerable
	{
		#region Constructors

		public KeywordTypeListImplementation( Application application ) : base( application ) { }

		#endregion

		#region Properties

		#region Instance

		public override int Count
		{
			get
			{
				return getKeywordTypeList().Count;
			}
		}

		public override KeywordType this[ int index ]
		{
			get
			{
				return getKeywordTypeList()[ index ];
			}
		}

		#endregion

		#endregion

		#region Methods

		#region Instance

		/// <summary>
		/// If the item is not found, the cache will automatically be updated to mark the item as null, so if a new item
		/// is added with the same ID in the future, the cache will not try to give you the now-stale data.
		/// Not thread-safe with the other Find and getKeywordTypeList methods.
		/// </summary>
		public override KeywordType Find( long id )
		{
			if( id < 0 )
			{
				return null;
			}
			if( !Application.TryGetUserItem( id, out KeywordType item ) )
			{
				item = Application.CoreContext.CoreServiceAccess.GetKeywordTypesByIdsOrNames( new System.Collections.Generic.List<long> { id }, null )?.FirstOrDefault();
				Application.AddItemToCache( item );
			}
			return item;
		}

		/// <summary>
		/// If the item is not found, the cache will automatically be updated to mark the item as null, so if a new item
		/// is added with the same name in the future, the cache will not try to give you the now-stale data.
		/// Not thread-safe with the other Find and getKeywordTypeList methods.
		/// </summary>
		public override KeywordType Find( string name )
		{
			if( string.IsNullOrEmpty( name ) )
			{
				return null;
			}
			if( !Application.TryGetUserItem( name, out KeywordType item ) )
			{
				item = Application.CoreContext.CoreServiceAccess.GetKeywordTypesByIdsOrNames( null, new System.Collections.Generic.List<string> { name } )?.FirstOrDefault();
				Application.AddItemToCache( item );
			}
			return item;
		}

		public override bool Contains( KeywordType item )
		{
			if( item == null )
			{
				return false;
			}
			// Looks in the global cache, while Find uses the user cache; a cached item decides the
			// result without loading the list.
			if( Application.TryGetGlobalItem( item.ID, out KeywordType foundItem ) )
			{
				return EqualityComparer<KeywordType>.Default.Equals( item, foundItem );
			}
			return getKeywordTypeList().Contains( item );
		}

		public override void CopyTo( KeywordType[] array, int arrayIndex )
		{
			if( array == null )
			{
				throw new ArgumentNullException( "array" );
			}
			if( arrayIndex < 0 )
			{
				throw new ArgumentOutOfRangeException( "arrayIndex" );
			}
			if( arrayIndex > array.Length )
			{
				throw new ArgumentException( "arrayIndex" );
			}
			getKeywordTypeList().CopyTo( array, arrayIndex );
		}

		public override System.Collections.Generic.IEnumerator<KeywordType> GetEnumerator()
		{
			return getKeywordTypeList().GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		private System.Collections.Generic.IList<KeywordType> getKeywordTypeList()
		{
			if( !Application.TryGetUserList( out System.Collections.Generic.IList<KeywordType> items ) )
			{
				// Loaded once per cache and reused by Count, the indexer, CopyTo and enumeration.
				items = Application.CoreContext.CoreServiceAccess.GetKeywordTypes();
				Application.AddUserListToCache( items );
			}
			return items;
		}

		#endregion

		#endregion
	}
}
