/*
 * Builds a results grid's column list and a matching serializer for each document from a list of
 * query display items. Every displayed item adds one column and one value writer under the same
 * generated node name, so each value can be paired with its column. The value writers read a
 * document's display values through an IEnumerator<int> passed to them and advance it once each.
 * Their order must therefore follow the order of the displayed columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Common.Canvas;
using Meldanix.Core;
using Meldanix.Keywords;
using Meldanix.Localization;
using Meldanix.Types;
using Meldanix.Types.Serialization;

namespace Meldanix.Canvas.Services {
    public class DocumentDisplayColumnsHelper {

    	/// <summary>
    	/// A fixed instance shared by all callers; it is separate from the
    	/// DocumentDisplayColumns.Default that FromResults returns.
    	/// </summary>
    	private static Meldanix.Common.Canvas.DocumentDisplayColumns _default = new DefaultDocumentDisplayColumns();
    	public static Meldanix.Common.Canvas.DocumentDisplayColumns Default {
    		get { return _default; }
    	}

        /// <summary>
        /// A null or empty display item list falls back to the common default. Otherwise the
        /// results' session is passed on, so custom headings can be translated.
        /// </summary>
        public static Meldanix.Common.Canvas.DocumentDisplayColumns FromResults(DocumentResults results)
        {
            if (results.DisplayItems == null || results.DisplayItems.Count == 0) {
                return Meldanix.Common.Canvas.DocumentDisplayColumns.Default;
            }
            return FromDisplayItems(results.Session, results.DisplayItems); 
        }
        /// <summary>
        /// Cross-reference results pass no session, so their custom headings are never translated
        /// and the plain Heading is used.
        /// </summary>
        public static Meldanix.Common.Canvas.DocumentDisplayColumns FromResults(CrossReferenceResults results) {
            if (results.DisplayItems == null || results.DisplayItems.Count == 0) {
                return Meldanix.Common.Canvas.DocumentDisplayColumns.Default;
            }
            return FromDisplayItems(null, results.DisplayItems);
        }
        public static Meldanix.Common.Canvas.DocumentDisplayColumns FromDisplayItems(Session session, QueryDisplayItemList displayItems) {
            var columns = new Meldanix.Common.Canvas.DisplayColumnList();
#pragma warning disable 618
            // Warning 618 marks use of an obsolete member; it is turned off only around this call.
            var serializer = ElementSerializerFactory.BuildSerializer<IDocument>();
#pragma warning restore 618
            // To take advantage of the cached images, we pass the document type icon
            columns.Add(new DisplayColumn("icon", Strings.GetString("STR_RC_ICON"), 50L, false, false, true));
            // The first four values (icon, id, doctypeid, name) come before any keyword values and
            // use no enumerator. Only icon has a matching column.
            var addValue = serializer.AddValue<long>("icon", (doc) => DocumentTypeProperties.GetDocumentTypeProperties(doc as Document).IconID);
            // We need an ID to show multiple values of the same token type properly
            addValue = addValue.AddValue<long>("id", (doc) => doc.ID);
            // We will pass the document type id as an element that is not listed in the columns.
            addValue = addValue.AddValue<long>("doctypeid", (doc) => doc.DocumentType.ID);
            // This will be used for multiselect and will prevent us from having to do a document fetch to get the name for our events
            addValue = addValue.AddValue<string>("name", (doc) => doc.Name);

            // Items whose Display flag is false get neither a column nor a value writer. This
            // matches DisplayItemIterator, which skips the same items.
            foreach (QueryDisplayItem item in displayItems) {
                if (item.Display) {
                    // DisplayIndex 3 with a heading hash of 12345 gives "K3I12345"; a negative
                    // hash gives something like "K3I-12345". The index keeps two items with the
                    // same heading apart.
                    string nodeName = 'K' + item.DisplayIndex.ToString() + 'I' + item.Heading.GetHashCode();

                    var nodeLabel = item.Heading;
                    string displayToken;
                    // The heading is replaced only when there is a session, the item asks for a
                    // custom heading and the translation succeeds; in every other case the plain
                    // Heading stays.
                    if (session != null && item.UseCustomHeading && CustomQueryUtility.TryGetTranslatedTokenValue(session, item.DisplayToken as CustomQueryToken, out displayToken)) {
                        nodeLabel = displayToken;
                    }

                    var column = new DisplayColumn(nodeName, nodeLabel);
                    column.IsDate = item.DataType == KeywordDataType.Date;
                    column.IsDateTime = item.DataType == KeywordDataType.DateTime;
                    // Only currency columns are flagged as currency, so only they pick up the
                    // keyword type's currency format below.
                    column.IsCurrency = item.DataType == KeywordDataType.Currency;
                    // The format is attached only to currency columns whose keyword type has a
                    // currency format; other currency columns get none.
                    if (column.IsCurrency && item.KeywordType != null && item.KeywordType.CurrencyFormat != null) {
                        var currencyFormat = item.KeywordType.CurrencyFormat;
                        Types.Element formatElement = new Element("currencyFormat");
                        formatElement["ID"] = currencyFormat.ID;
                        formatElement["CurrencyName"] = currencyFormat.CurrencyName;
                        formatElement["CurrencyName"] = currencyFormat.CurrencyName;
                        formatElement["DecimalSymbol"] = currencyFormat.DecimalSymbol;
                        formatElement["GroupingSymbol"] = currencyFormat.GroupingSymbol;
                        formatElement["CurrencySymbol"] = currencyFormat.CurrencySymbol;
                        // The mask is stored as a 64-bit integer.
                        formatElement["CurrencyMask"] = Convert.ToInt64(currencyFormat.CurrencyMask);
                        formatElement["GroupingDigits"] = currencyFormat.GroupingDigits;
                        formatElement["DecimalPlaces"] = currencyFormat.DecimalPlaces;
                        formatElement["IsoCurrencyName"] = currencyFormat.IsoCurrencyName;
                        column.CurrencyFormat = formatElement;
                    }
                    column.IsInteger = item.DataType == KeywordDataType.Integer;
                    column.IsLong = item.DataType == KeywordDataType.LongInteger;
                    // The item's width is always treated as a fixed column width.
                    column.Size = DisplayColumn.SizeInfo.FixedColumnsWidth(item.ColumnWidth);
                    // Highlighted-text items are marked as markup, so their value is treated as
                    // markup.
                    column.IsMarkup = item.TokenValue == DisplayItemAttribute.HighlightedText;
                    // Wrap these types even if the column width is defined as a fixed size. This is because user can then click the column header to resize
                    column.TextWrapping = item.DataType == KeywordDataType.AlphaNumeric 
                        || item.DataType == KeywordDataType.MultiValueTagCloud 
                        || item.DataType == KeywordDataType.MonetaryValue 
                        || item.DataType == KeywordDataType.MultiValueAlphaNumeric;
                    // The filter type is an enum and is stored as a long.
                    column.FilterType = (long)item.FilterType;
                    column.FilterIndex = item.FilterIndex;
                    column.GroupIndex = item.GroupIndex;
                    columns.Add(column);
                    // If we mix value types in one lambda, it doesn't know how to parse. This helps the CLR sort it out.
                    if (column.IsDate || column.IsDateTime) {
                        addValue = addValue.AddValue<DateTime>(nodeName, (doc, obj) => {
                            var enumerator = obj as IEnumerator<int>;
                            // Each writer advances the shared enumerator exactly once before
                            // reading Current. Running the writers out of order, or skipping one,
                            // would put values under the wrong column.
                            enumerator.MoveNext();
                            return (doc as Document).DisplayItems[enumerator.Current].GetValue<DateTime>();
                        });
                    } else {
                        addValue = addValue.AddValue<String>(nodeName, (doc, obj) => {
                            var enumerator = obj as IEnumerator<int>;
                            enumerator.MoveNext();
                            return (doc as Document).DisplayItems[enumerator.Current].Value;
                        });
                    }
                }
            }
            // The serializer is built only after every value writer has been added, fixed ones
            // first and then one per displayed column.
            var serializeDocument = addValue.CreateSerializer();
            return new Meldanix.Common.Canvas.DocumentDisplayColumns(columns, serializeDocument);
        }
        /// <summary>
        /// A lighter variant. Columns are plain "c" elements with name, label, date flags and
        /// seqnum, with no icon, session, currency, width or filter data. The id, doctypeid and
        /// name values are still written first.
        /// </summary>
        public static Meldanix.Common.Canvas.DocumentDisplayColumns FromDisplayItemsForTC(QueryDisplayItemList displayItems) {
            var columns = new ElementList("c");
#pragma warning disable 618
            var addValue = ElementSerializerFactory.BuildSerializer<IDocument>()
#pragma warning restore 618
                .AddValue<long>("id", (doc) => doc.ID)
                .AddValue<long>("doctypeid", (doc) => doc.DocumentType.ID)
                .AddValue<string>("name", (doc) => doc.Name);
            
            foreach (QueryDisplayItem item in displayItems) {
                if (item.Display) {
                    // Here the name comes from the heading hash alone, so a hash of 12345 gives
                    // "K12345".
                    string nodeName = "K" + item.Heading.GetHashCode().ToString();
                    bool dt = item.DataType == KeywordDataType.Date;
                    bool dtm = item.DataType == KeywordDataType.DateTime;

                    var column = new Element("c");
                    column.SetProperty("name", nodeName);
                    column.SetProperty("label", item.Heading);
                    column.SetProperty("isdate", dt);
                    column.SetProperty("isdatetime", dtm);
                    // seqnum carries the item's DisplayIndex, so the column order can be rebuilt.
                    column.SetProperty("seqnum", item.DisplayIndex);
                    columns.Add(column);

                    // Dates get DateTime writers and everything else gets string writers, as in
                    // FromDisplayItems.
                    if (dt || dtm){
                        addValue = addValue.AddValue<DateTime>(nodeName, (doc, obj) => {
                            var enumerator = obj as IEnumerator<int>;
                            enumerator.MoveNext();
                            return (doc as Document).DisplayItems[enumerator.Current].GetValue<DateTime>();
                        });
                    }
                    else {
                        addValue = addValue.AddValue<String>(nodeName, (doc, obj) => {
                            var enumerator = obj as IEnumerator<int>;
                            enumerator.MoveNext();
                            return (doc as Document).DisplayItems[enumerator.Current].Value;
                        });
                    }
                }
            }
            // As in FromDisplayItems, the writers run in the order they were added.
            var serializeDocument = addValue.CreateSerializer();
            return new Meldanix.Common.Canvas.DocumentDisplayColumns(columns, serializeDocument);
        }
    }
}
