using System;
using Meldanix.Common.Core.Keywords;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Keywords;
using Meldanix.Workflow;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
	/// <summary>
	/// An item used as the display token in a document query.
	/// </summary>
	[Serializable()]
	public class DocumentDisplayItem : IDocumentDisplayItem, IWorkItemDisplayItem
	{
		private QueryDisplayItemState _state = null;
		private object _value = null; 
		private ICurrencyFormat _currencyFormat = null;
		private Session _session = null;

		public DocumentDisplayItem( QueryDisplayItem item )
		{
			// The item keeps its own copy of the query item's state, so setting Display, Sort or
			// the indexes here leaves the source QueryDisplayItem unchanged.
			_state = item.CopyState();
		}//public DocumentDisplayItem()


		/// <summary>
		/// Loader path: the value is read from the loader at the state's Index. A non-null loader
		/// switches initialize into read-only mode, where raw column values are converted with
		/// Convert rather than cast to IKeywordValue.
		/// </summary>
		internal void Initialize(Session session, IDataObjectLoader loader)
		{			
			// The session must be set before initialize, because the currency and keyword branches
			// read _session.
			Guard.VerifyArgumentNotNull(session, "Session", null);
			_session = session;
			object keywordValue = loader.GetValue(OnBaseUtility.CastToInt32(_state.Index));
			initialize(keywordValue, loader);
		}


		/// <summary>
		/// Null fieldValue returns early and leaves _value null, so Value reads as an empty string.
		/// Passing no loader means non-attribute tokens must carry IKeywordValue instances.
		/// </summary>
		public void InitializeFromValue(Session session, object fieldValue)
		{
			Guard.VerifyArgumentNotNull(session, "Session", null);
			_session = session;
			if(fieldValue == null)
				return;
			initialize(fieldValue, null);
		}


		/// <summary>
		/// Null and DBNull both leave _value unset. Otherwise the value is stored in a typed form
		/// that getValueString and GetValue&lt;T&gt; later cast back, so the stored type must match
		/// the DataType case.
		/// </summary>
		private void initialize(object fieldValue, IDataObjectLoader loader)
		{
			if(fieldValue == null)
				return;
			if(fieldValue.GetType() == typeof(DBNull))
				return;
			bool readonlyMode = (loader != null);

			switch(_state.DataType)
			{
				case KeywordDataType.DateTime:
				case KeywordDataType.Date:
					DateTime dateVal = DateTime.MaxValue;
					// Attribute tokens hold plain dates even outside read-only mode, so they are
					// converted. Other keyword tokens are unwrapped from IKeywordValue<DateTime>.
					if (readonlyMode || _state.TokenType == DisplayItemTokenType.Attribute || _state.TokenType == DisplayItemTokenType.WVAttribute)
					{
						dateVal = 
							Convert.ToDateTime(fieldValue);
					}
					else
					{
						dateVal = ((IKeywordValue<DateTime>)fieldValue).Value;
					}
					// A date that IsBelviZaNull reports as the null marker is stored as null, so it
					// displays as an empty string instead of a real date.
					if(dateVal.IsBelviZaNull() == false)
					{
						_value = dateVal;
					}
					else
					{
						_value = null;
					}
					break;
				case KeywordDataType.Currency:
					// Without a keyword type the default currency format is used. The format is
					// chosen before the value so that CurrencyFormatID reflects it even if the
					// conversion below throws.
					if(_state.KeywordType != null)
						_currencyFormat = _session.CurrencyFormatProvider.GetCurrencyFormatByID(_state.KeywordType.CurrencyFormatID);
					else
						_currencyFormat = CurrencyFormatUtility.GetDefault();

					decimal currency = -1;
					// Unlike Date, a plain Attribute token here is still cast to
					// IKeywordValue<decimal> unless the item is in read-only mode.
					if (readonlyMode || _state.TokenType == DisplayItemTokenType.WVAttribute)
					{
						currency = Convert.ToDecimal(fieldValue);
					}
					else
					{
						currency = ((IKeywordValue<decimal>)fieldValue).Value;
					}
					_value = currency;
					break;
				case KeywordDataType.Float:
					double floatValue = double.MaxValue;
					if (readonlyMode || _state.TokenType == DisplayItemTokenType.WVAttribute)
					{
						floatValue = Convert.ToDouble(fieldValue);
					}
					else
					{
						floatValue = ((IKeywordValue<double>)fieldValue).Value;
					}
					_value = floatValue;
					break;
				case KeywordDataType.WVCurrency:
					decimal wvCurrency = -1;
					// In the loader path the currency format ID sits in the column right after the
					// value, at Index + 1. This branch dereferences loader, so a WVAttribute item
					// set up through InitializeFromValue, with no loader, fails here.
					if (readonlyMode || _state.TokenType == DisplayItemTokenType.WVAttribute)
					{
						// Datacolumn NAME not index - so need +1
						object wvCurrencyPrefix = loader.GetValue(OnBaseUtility.CastToInt32(_state.Index) + 1);
						_currencyFormat = _session.CurrencyFormatProvider.GetCurrencyFormatByID(Convert.ToInt64(wvCurrencyPrefix));
						wvCurrency = Convert.ToDecimal(fieldValue);
					}
					else
					{
						// This path needs KeywordType to be non-null, unlike the Currency case,
						// which falls back to a default format.
						_currencyFormat = _session.CurrencyFormatProvider.GetCurrencyFormatByID(_state.KeywordType.CurrencyFormatID);
						wvCurrency = ((IKeywordValue<decimal>)fieldValue).Value;
					}
					_value = wvCurrency;
					break;
				case KeywordDataType.SingleChoice:
				case KeywordDataType.MultiValue:
				case KeywordDataType.AlphaNumeric:
				case KeywordDataType.WVAlphaNumeric:
					if(_state.KeywordType == null)
					{
						// With no keyword type, trailing spaces are trimmed, so a value padded as
						// "ABC   " displays as "ABC".
						_value = fieldValue.ToString().TrimEnd(' ');
					}
					else
					{
						if (_state.KeywordType.IsSynonym)
						{
							// Synonym keywords store a number that is looked up in SynonymLookup.
							// A failed lookup is written to the error viewer before entry is used.
							long keywordValueSynonymNumber = Convert.ToInt64(fieldValue);
							if (!_state.KeywordType.SynonymLookup.TryGetValue(keywordValueSynonymNumber, out KeywordType.Thesaurus.Entry entry))
							{
								Meldanix.Logging.ErrorViewerWriter.WriteMessage("Cannot find localized keyword value for keywordnum #" + Convert.ToString(keywordValueSynonymNumber));
							}
							_value = entry.GetBestValue();
						}
						else
						{
							// The value is decrypted when the keyword type needs it, normalized,
							// then converted to the session's localized string form.
							string keywordValue = EncryptedKeywordUtility.DecryptIfNecessary(fieldValue, _state.KeywordType).ToString();
							Meldanix.Common.Core.Keywords.Keyword keyword = _state.KeywordType.CreateKeyword(_session);
							keyword.SetNormalizedString(keywordValue);
							_value = keyword.GetLocalizedString();
						}
					}
					break;
				case KeywordDataType.Numeric:
					decimal numericValue = -1;
					if (readonlyMode || _state.TokenType == DisplayItemTokenType.Attribute || _state.TokenType == DisplayItemTokenType.WVAttribute)
					{
						numericValue = Convert.ToDecimal(fieldValue);
					}
					else
					{
						numericValue = ((IKeywordValue<decimal>)fieldValue).Value;
					}
					_value = numericValue;
					break;
				case KeywordDataType.Integer:
					long longValue = long.MaxValue;
					if (readonlyMode || _state.TokenType == DisplayItemTokenType.Attribute || _state.TokenType == DisplayItemTokenType.WVAttribute)
					{
						longValue = Convert.ToInt64(fieldValue);
					}
					else
					{
						longValue = ((IKeywordValue<long>)fieldValue).Value;
					}
					_value = longValue;
					break;
				default:
					_value = fieldValue.ToString().TrimEnd(' ');
					break;
			}
		} //private void initialize(object fieldValue, IDataObjectLoader loader)


		/// <summary>
		/// Formats the stored value for display. The casts assume initialize stored the type that
		/// matches DataType. Float is shown with six decimals, so 1.5 becomes "1.500000".
		/// </summary>
		private string getValueString()
		{
			if(_value == null)
				return string.Empty;
			if(_value is string)
				return (string)_value;
			switch(_state.DataType)
			{
				case KeywordDataType.Date:
					return DateTimeFormatUtility.ToString((DateTime)_value, DateTimeFormat.Date);
				case KeywordDataType.DateTime:
					return DateTimeFormatUtility.ToString((DateTime)_value, DateTimeFormat.DateTime);
				case KeywordDataType.Float:
					return ((double)_value).ToString("F6");
				case KeywordDataType.Currency:
				case KeywordDataType.WVCurrency:
					// Without a currency format, the current culture's currency format is used.
					if(_currencyFormat != null)
						return CurrencyFormatUtility.GetString(_currencyFormat, (decimal)_value);
					else
						return ((decimal)_value).ToString("c", System.Globalization.CultureInfo.CurrentCulture.NumberFormat);
				default:
					return _value.ToString();
			} //switch(_state.DataType)
		} //private string getValueString()


		/// <summary>
		/// Gets the raw value of the item as the specified type.
		/// </summary>
		public T GetValue<T>()
		{
			// A null value returns default(T), for example 0 for long. Otherwise this is an
			// unboxing cast, so T must be exactly the stored type, such as decimal for Numeric, or
			// it throws InvalidCastException.
			if(_value == null)
			{
				return default(T);
			}
			return (T)_value;
		}


		/// <summary>
		/// Gets a value indicating the type of the display item.
		/// </summary>
		/// <remarks>
		/// <para>Use the Type to determine how this item was created.</para>
		/// <para>You can use TokenValue to get the number.</para>
		/// </remarks>
		public DisplayItemTokenType Type
		{
			get { return _state.TokenType; }
		}


		/// <summary>
		/// Gets the token value used to create this item.
		/// </summary>
		/// <remarks>
		/// <para><i>Keyword</i> - <see cref="DisplayItemAttribute"/> userdefs are negative.</para>
		/// <para><i>Document</i> - Returns 0.</para>
		/// <para><i>Idle</i> - Returns <see cref="IdleDisplayItemAttribute"/>.</para>
		/// </remarks>
		public DisplayItemAttribute TokenValue
		{
			get { return _state.Token; }
		}
		WorkItemDisplayItemAttribute IWorkItemDisplayItem.TokenValue
		{
			// The two enums carry the same persisted numbers.
			get { return (WorkItemDisplayItemAttribute)this.TokenValue; }
		}


		/// <summary>
		/// Gets the OnBase keyword type object for the item.
		/// </summary>
		public KeywordType KeywordType
		{
			get { return _state.KeywordType; }
		}

		IKeywordType IDocumentDisplayItem.KeywordType => this.KeywordType;

		public string WVDataColumnName
		{
			get
			{
				// Only Workview state carries a data column name. All other items return an empty
				// string.
				if (_state is WorkviewQueryDisplayItemState)
				{
					return (_state as WorkviewQueryDisplayItemState).DataColumnName;
				}
				return "";
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if the item should be displayed.
		/// </summary>
		/// <remarks>
		/// <para>True: The item to be displayed.</para>
		/// <para>False: The item will not be displayed; however, it may still be used
		/// for sorting, grouping, or filtering.</para>
		/// </remarks>
		public bool Display
		{
			get { return _state.Display; }
			set { _state.Display = value; }
		}


		/// <summary>
		/// Gets or sets a value indicating if the item should be used for sorting.
		/// </summary>
		public bool Sort
		{
			get { return _state.Sort; }
			set { _state.Sort = value; }
		}


		/// <summary>
		/// Gets the sorting order of the item.
		/// </summary>
		/// <remarks>
		/// <para>If the item is not used for sorting, <see cref="Meldanix.DisplayItemOrder.Neither"/> is returned.</para>
		/// </remarks>
		public DisplayItemOrder SortOrder
		{
			get { return _state.SortOrder; }
		}


		/// <summary>
		/// Gets or sets the display index of the item.
		/// </summary>
		/// <remarks>
		/// This can be thought of as the zero-based position of the item in the result set.
		/// More specifically, this value can be used to determine the relative order
		/// of two different items encountered in the <see cref="DocumentDisplayItemList"/> (on a <see cref="DocumentQueryResult"/>).
		/// One could perform this same comparison by looking at the <see cref="Index"/>,
		/// but having the display index makes it easier.
		/// </remarks>
		public long DisplayIndex
		{
			get { return _state.DisplayIndex; }
			set { _state.DisplayIndex = value; }
		}


		/// <summary>
		/// Gets or sets the zero-based sorting index.
		/// </summary>
		/// <remarks>
		/// If the item is being used for sorting multiple items, this value
		/// can be used to determine what is the highest priority.
		/// Consider the case where you have three items to sort (using this method):
		/// <list type="bullet">
		/// <item>0 -- Sorting Index</item>
		/// <item>1 -- Sorting Index</item>
		/// <item>2 -- Not Sorting</item>
		/// </list>
		/// </remarks>
		public long SortIndex
		{
			get { return _state.SortIndex; }
			set { _state.SortIndex = value; }
		}


		/// <summary>
		/// Gets or sets the zero-based index at which this DisplayItem will be grouped.
		/// </summary>
		/// <remarks>
		/// Setting a positive value will cause the DisplayItem to participate
		/// in the grouping of document query results.  Setting a negative value
		/// will exclude the DisplayItem from grouping.
		/// </remarks>
		public long GroupIndex
		{
			get { return _state.GroupIndex; }
			set { _state.GroupIndex = value; }
		}


		/// <summary>
		/// Gets or sets the zero-based index in which this DisplayItem will be filtered.
		/// </summary>
		/// <remarks>
		/// Setting a positive value will cause the DisplayItem to participate
		/// in the filtering of document query results.  Setting a negative value will exclude the DisplayItem from filtering.
		/// </remarks>
		public long FilterIndex
		{
			get { return _state.FilterIndex; }
			set { _state.FilterIndex = value; }
		}


		/// <summary>
		/// Gets or sets the filter type of the item.
		/// </summary>
		/// <remarks>
		/// Filter types not valid for the item are ignored.  If the filter type is <see cref="DisplayItemFilterType.Default"/>,
		/// the default filter type for the keyword is used.
		/// </remarks>
		public DisplayItemFilterType FilterType
		{
			get { return _state.FilterType; }
			set { _state.FilterType = value; }
		}


		/// <summary>
		/// Gets the index of the DisplayItem in its containing DocumentDisplayItemList.
		/// </summary>
		public long Index
		{
			get { return _state.Index; }
		}


		/// <summary>
		/// Gets the <see cref="KeywordDataType"/> of the item.
		/// </summary>
		public KeywordDataType DataType
		{
			get { return _state.DataType; }
		}


		/// <summary>
		/// Gets the custom heading for the item.
		/// </summary>
		public string Heading
		{
			get { return _state.Heading; }
		}


		/// <summary>
		/// Gets the suggested width for the item (in pixels).
		/// </summary>
		public long Width
		{
			get { return _state.Width; }
		}

		/// <summary>
		/// Gets or sets the value of the item.
		/// </summary>
		public string Value
		{
			get { return this.getValueString(); }
			// The setter stores a string, which the Value getter returns as is, and GetValue<T>
			// then only works with T as string.
			set { _value = value; }
		}


		/// <summary>
		/// Gets the CurrencyFormatID of the item.
		/// </summary>
		/// <remarks>
		/// This is only relevant for <see cref="KeywordDataType.Currency"/> or
		/// <see cref="KeywordDataType.WVCurrency"/> keywords.  For all others, 0 is always returned.
		/// </remarks>
		public long CurrencyFormatID
		{
			get
			{
				if(_currencyFormat != null)
					return _currencyFormat.ID;
				return 0; //None
			}
		}


		/// <summary>
		/// Gets a value indicating whether or not a user-provided heading should be used when rendering this item.
		/// </summary>
		/// <seealso cref="Heading"/>
		/// <remarks>
		/// For example, a document handle might show a <i>Document #</i> heading in the client results,
		/// but in the Document Query Designer, the heading might be named <i>OnBase Handle</i>.
		/// </remarks>
		public bool UseCustomHeading
		{
			get { return _state.UseCustomHeading; }
		}


		/// <summary>
		/// The underlying query display token.
		/// </summary>
		/// <remarks>
		/// This should only be used for comparison against other display item tokens.  DO NOT use this
		/// to create your own query object!  Use the appropriate QueryDisplayItemFactory.CreateAppropriateDisplayItem()
		/// instead.
		/// </remarks>
		public IQueryDisplayItem DisplayToken
		{
			get { return _state.DisplayToken; }
		}
	} //public class DocumentDisplayItem


	/// <summary>
	/// Read-only wrapper around the display items of one result. It wraps the given list rather
	/// than copying it.
	/// </summary>
	[Serializable()]
	public class DocumentDisplayItemList : System.Collections.ObjectModel.ReadOnlyCollection<DocumentDisplayItem>
	{
		public DocumentDisplayItemList(System.Collections.Generic.IList<DocumentDisplayItem> list)
			: base(list)
		{
		}
	}
}
