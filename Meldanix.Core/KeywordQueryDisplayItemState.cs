using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Localization;
using System;
using System.Collections.Generic;

namespace Meldanix.Core {
	/// <summary>
	/// A keyword based display column for
	/// a Query
	/// </summary>
	internal class KeywordQueryDisplayItemState : QueryDisplayItemState {
		/// <summary>
		/// KeywordType is not null-checked here; ToString tolerates null, but DataType, Heading and
		/// CreateSortElement dereference it.
		/// </summary>
		private KeywordType _keywordType;
		private IQueryDisplayItem _token;

		/// <summary>
		/// Creates a new instance of the
		/// QueryDisplayItemState class.
		/// </summary>
		/// <param name="parent">
		/// The parent QueryDisplayItem;
		/// required.
		/// </param>
		/// <param name="token">
		/// The item's CustomQueryToken.
		/// Optional. Pass null if none.
		/// </param>
		/// <param name="keywordType">
		/// The associated KeywordType;
		/// required.
		/// </param>
		internal KeywordQueryDisplayItemState(QueryDisplayItem parent, IQueryDisplayItem token, KeywordType keywordType)
			:base(parent) {
			_keywordType = keywordType;
			_token = token;
		}
		/// <summary>
		/// The token type, for keyword
		/// columns this will be TokenType.Keyword.
		/// </summary>
		internal override DisplayItemTokenType TokenType {
			get { return DisplayItemTokenType.Keyword; }
		}

		/// <summary>
		/// Will always return -1.
		/// </summary>
		internal override DisplayItemAttribute Token {
			// A keyword column has no DisplayItemAttribute, so -1 marks "none"; TokenType is
			// Keyword.
			get { return DisplayItemAttribute.Invalid; }
		}

		/// <summary>
		/// Gets or Sets the CustomQueryToken used.
		/// </summary>
		internal override IQueryDisplayItem DisplayToken {
			get { return _token; }
			set { _token = value; }
		}

		/// <summary>
		/// The Keyword referenced by this column header.
		/// </summary>
		internal override KeywordType KeywordType {
			get { return _keywordType; }
		}

		/// <summary>
		/// Gets The DataType for this Element
		/// </summary>
		internal override Meldanix.Keywords.KeywordDataType DataType {
			get { return _keywordType.DataType; }
		}

		/// <summary>
		/// The heading to be used for this column.  Normally just
		/// the name of the Keyword, unless the column has a custom
		/// CustomQueryToken.
		/// </summary>
		internal override string Heading {
			get {
				// The custom heading is used only when the token asks for one and is a
				// CustomQueryToken; any other token type falls back to the keyword's localized
				// name.
				if (_token != null && _token.UseCustomHeading) {
					if (_token is CustomQueryToken) {
						return ((CustomQueryToken)_token).Value;
					}
				}
				return KeywordType.GetLocalizedName();
			}
		}

		/// <summary>
		/// True only if the item has a CustomQueryToken
		/// that uses a custom heading.
		/// </summary>
		internal override bool UseCustomHeading {
			get {
				if (_token == null || !_token.UseCustomHeading) { return false; }
				return true;
			}
		}

		/// <summary>
		/// Creates a QueryElement to be used to sort on
		/// this item.
		/// </summary>
		/// <param name="sortTables">
		/// The set of tables that already contain columns.
		/// </param>
		/// <param name="queryElements">
		/// The list to add the new element to.
		/// </param>
		/// <param name="state">
		/// The current QueryBuilding state.
		/// </param>
		/// <param name="desc">
		/// The query's QueryClauseDescription
		/// </param>
		/// <param name="session">
		/// The Session that the Query will run on.
		/// </param>
		/// <param name="queryType">
		/// The QueryType.
		/// </param>
		internal override void CreateSortElement(Session session, QueryClauseDescription desc, HashSet<string> sortTables, QueryStateBase state, QueryElementSet queryElements, KeyQueryType queryType) {
			// A sort element is built only if the keyword is known to the query: listed in its
			// keyword types, given a forced storage, or listed by its context. Otherwise a
			// NullQueryElement holds the sort position.
			if (desc.KeywordTypes.Find(this.KeywordType.ID) != null
				|| desc.ForceStorage.TryGetValue(this.KeywordType, out KeywordRecordType storageID)
				|| (desc.Context != null && desc.Context.KeywordTypes.Find(this.KeywordType.ID) != null)) {

				bool isDisplay = true;
				// One keyword element that is not the primary display for this parent makes this
				// element a non-display one.
				foreach (IQueryElement elem in queryElements) {
					if (elem is KeywordQueryElement
						&& !elem.IsPrimaryDisplay(this.Parent)) {
						isDisplay = false;
						break;
					}
				}

				// The per-record-type counter lives in the shared build state, so it counts across
				// every display item of the same query.
				Dictionary<KeywordRecordType, long> usageCount = state.GetItem<Dictionary<KeywordRecordType, long>>("displayItemRecordUsageCount");
				if (usageCount == null) { 
					usageCount = new Dictionary<KeywordRecordType, long>();
					state.SetItem("displayItemRecordUsageCount", usageCount);
				}

				KeywordQueryElement queryElement = new KeywordQueryElement(queryType, KeywordType, isDisplay, true, session);
				// Without a context, the record type must come from ForceStorage; the outer test
				// may have passed only through KeywordTypes, hence the throw.
				if (desc.Context == null) {
					if (desc.ForceStorage.TryGetValue(this.KeywordType, out KeywordRecordType recType)) {
						queryElement.ForceKeywordRecordType(recType);
					} else {
						throw new InvalidOperationException("No StorageID for KeywordType: " + KeywordType.ID.ToString());
					}
				} else {
					queryElement.Context = desc.Context;
				}

				KeywordRecordType krt = queryElement.KeywordRecordType;
				long keywordQueryElementUsageCount;
				// The first use of a record type stores and assigns 0; later uses get 1, 2 and so
				// on. Three keywords on one record type get 0, 1 and 2.
				if (usageCount.TryGetValue(krt, out keywordQueryElementUsageCount)) {
					++keywordQueryElementUsageCount;
					usageCount[krt] = keywordQueryElementUsageCount;
				} else {
					usageCount.Add(krt, keywordQueryElementUsageCount);
				}
				queryElement.RecordUsageCount = keywordQueryElementUsageCount;

				if (isDisplay) {
					queryElement.Tag = "disp";
				} else {
					queryElement.Tag = "0";
				}

				// A table already joined under either tag is reused: the element is not primary,
				// and it takes that table's tag so it reads from the same join.
				if (sortTables.Contains(queryElement.TableName + "_0")) {
					queryElement.PrimaryTable = false;
					queryElement.Tag = "0";
				} else if (sortTables.Contains(queryElement.TableName + "_disp")) {
					queryElement.PrimaryTable = false;
					queryElement.Tag = "disp";
				}
				else {
					// The first element for a table registers it as name plus "_disp" or "_0",
					// matching its tag, so later elements find it.
					if (isDisplay) {
						sortTables.Add(queryElement.TableName + "_disp");
					} else {
						sortTables.Add(queryElement.TableName + "_0");
					}
				}

				queryElement.ContainsDisplayColumn = true;
				queryElements.Add(queryElement);

			} else {
				queryElements.Add(new NullQueryElement() {
					SortItem = this.Parent
				});
			}
		}

		/// <summary>
		/// Returns the underlying KeywordType's ToString
		/// </summary>
		/// <returns></returns>
		public override string ToString() {
			return _keywordType != null ? _keywordType.ToString() : "Keyword Type not set";
		}
	}
}
