using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using HtmlAgilityPack;
using Meldanix.Common.Core.Adapters;
using Meldanix.Common.Core.Forms;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms;
using Meldanix.Keywords;
using Guard = Meldanix.Common.Guard;
using KeywordRecordType = Meldanix.Common.Core.Keywords.KeywordRecordType;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Builds e-form pages for a form filler context and reads posted form fields back into
    /// keyword records. A field's name says which keyword it holds (see <see cref="HTMLUtil"/>):
    /// OBKey_Name_n or OBKey__id_n; OBDocumentDate is the document date; other fields are the
    /// form author's own and keep their posted values.
    /// </summary>
    public class FormGenerator
    {
        private readonly FormFillerContextBase _context;
        private readonly GenerationOptions _options;

        public FormGenerator(FormFillerContextBase context)
            : this(context, new GenerationOptions())
        {
        }

        public FormGenerator(FormFillerContextBase context, GenerationOptions options)
        {
            Guard.VerifyArgumentNotNull(context, "context");
            _context = context;
            _options = options ?? new GenerationOptions();
        }

        /// <summary>
        /// The e-form template of the context's document type, filled with the options' post data
        /// (or, without it, with the document's stored form data and keywords), expanded through
        /// the auto-fill keyset when asked, as a UTF-8 HTML page. The template itself (no document,
        /// or the template's own document) is filled only from post data and the keyset.
        /// </summary>
        public Meldanix.Core.PageData GetElectronicFormPage()
        {
            IDocumentType documentType = _context.DocumentType;
            bool isTemplate = !_context.HasDocument || _context.DocumentId == _context.TemplateDocumentId;

            PostData postData = _options.PostData;
            if ((postData == null || postData.IsEmpty) && !isTemplate)
            {
                postData = _context.GetPostData();
            }

            KeywordRecordList records;
            if (postData != null && !postData.IsEmpty)
            {
                records = new KeywordRecordList();
                GetKeywordRecordsFromPostData(postData, documentType, records);
            }
            else
            {
                records = isTemplate ? new KeywordRecordList() : _context.KeywordRecords;
            }

            if (_options.Autofill && _options.KeysetId > 0)
            {
                records = _context.ExpandKeysets(records, _options.KeysetId, _options.KeysetInstanceId, _options.KeysetDataInstanceId);
            }

            HTMLDocument html;
            IDocumentAdapter template = _context.GetDocument(_context.TemplateDocumentId);
            using (Stream templateStream = _context.GetPageStream(template.GetPage()))
            {
                html = new HTMLDocument(templateStream, _context.Encoding);
            }

            html.SetFormDocumentType(documentType.ID);
            if (isTemplate)
            {
                html.ClearDocumentID();
            }
            else
            {
                html.SetFormDocumentID(_context.DocumentId);
            }

            bool readOnly = _options.ReadOnly || (_context.HasDocument && _context.Page != null && _context.CheckReadOnly(false));
            fill(html, documentType, records, postData, readOnly);

            var output = new Meldanix.Common.PagedMemoryStream(32768);
            html.SaveToStream(output, Encoding.UTF8);
            output.Position = 0;

            var page = new Meldanix.Core.PageData(output, Meldanix.Common.Core.ExtensionString.htm);
            page.GeneralProperties.ContentType = "text/html";
            return page;
        }

        /// <summary>
        /// Adds the keywords of the posted keyword fields to keywordRecords, in the records of
        /// documentType that hold their keyword types (fields of other keyword types are left
        /// out). Stand-alone values join the list's stand-alone record when it has one.
        /// </summary>
        public void GetKeywordRecordsFromPostData(PostData postData, IDocumentType documentType, KeywordRecordList keywordRecords)
        {
            DateTime? documentDate;
            GetKeywordRecordsFromPostData(postData, documentType, keywordRecords, out documentDate);
        }

        /// <summary>
        /// As the other overload; documentDate is the posted OBDocumentDate, null when none was
        /// posted or it is blank.
        /// </summary>
        public void GetKeywordRecordsFromPostData(PostData postData, IDocumentType documentType, KeywordRecordList keywordRecords, out DateTime? documentDate)
        {
            Guard.VerifyArgumentNotNull(postData, "postData");
            Guard.VerifyArgumentNotNull(keywordRecords, "keywordRecords");
            documentDate = null;

            KeywordTypeList keywordTypes = _context.KeywordTypes;
            CultureInfo culture = _context.Culture;
            var mapping = new KeywordRecordMapping();
            var recordTypes = new List<KeywordRecordType>();

            foreach (string name in postData.FieldNames)
            {
                KeywordControl control = HTMLUtil.GetKeyControl(keywordTypes, name);
                if (control.ElementType == ElementType.ElementTypeDate)
                {
                    string text = (postData.GetFirstValue(name) ?? string.Empty).Trim();
                    DateTime date;
                    if (text.Length > 0)
                    {
                        if (DateTime.TryParse(text, culture, DateTimeStyles.None, out date))
                        {
                            documentDate = date;
                        }
                        else if (!_options.IsDisplayBadEformParsing)
                        {
                            throw new InvalidOperationException("The value '" + text + "' could not be set for the document date.");
                        }
                    }
                    continue;
                }

                KeywordRecordType recordType;
                if ((control.ElementType != ElementType.ElementTypeKeyword && control.ElementType != ElementType.ElementTypeHiddenKeyword) ||
                    !HTMLUtil.VerifyKeywordControlAndKeywordRecordType(control, documentType, out recordType))
                {
                    continue;
                }

                long instance = HTMLUtil.FindInstanceForKeywordControl(recordType, control);
                foreach (string value in postData.GetValues(name))
                {
                    Keyword keyword;
                    if (tryCreateKeyword(control.KeywordType, value.Replace("\r\n", "  ").Trim(), culture, out keyword))
                    {
                        mapping.CopyKeywordIntoRecordMap(recordType, instance, keyword);
                    }
                }
            }

            using (keywordRecords.WritableContext())
            {
                KeywordRecord standAlone = keywordRecords.GetStandAloneRecord();
                foreach (KeywordRecord record in mapping.Values)
                {
                    if (standAlone != null && record.KeywordRecordType.Type == KeywordStorageType.StandAlone)
                    {
                        foreach (Keyword keyword in record.Keywords)
                        {
                            standAlone.AddKeyword(keyword);
                        }
                    }
                    else
                    {
                        keywordRecords.Add(record);
                    }
                }
            }
        }

        /// <summary>
        /// A keyword of the type holding the text: dates and currency amounts read in the culture,
        /// other values as their localized string; a blank text gives a blank keyword. False when
        /// the text is no value of the type and bad values may be shown.
        /// </summary>
        private bool tryCreateKeyword(KeywordType keywordType, string text, CultureInfo culture, out Keyword keyword)
        {
            keyword = keywordType.CreateKeyword(_context.Session);
            if (text.Length == 0)
            {
                return true;
            }

            if (keywordType.IsDateKind())
            {
                DateTime date;
                if (DateTime.TryParse(text, culture, DateTimeStyles.None, out date))
                {
                    keyword.SetValue(date);
                    return true;
                }
            }
            else if (keywordType.IsCurrencyKind)
            {
                decimal amount;
                if (decimal.TryParse(text, NumberStyles.Currency, culture.NumberFormat, out amount))
                {
                    keyword.SetValue(amount);
                    return true;
                }
            }
            else
            {
                keyword.SetLocalizedString(text);
                return true;
            }

            if (_options.IsDisplayBadEformParsing)
            {
                return false;
            }
            throw new InvalidOperationException("The value '" + text + "' could not be set for keyword type '" + keywordType.Name + "'.");
        }

        /// <summary>
        /// Writes the values into the form's controls: a keyword field takes its keyword's value
        /// (a check box, radio button or option is set when it holds one of the values), another
        /// field its posted value. Controls of keyword types that are read-only for the session,
        /// or every control when the page is read-only, cannot be changed.
        /// </summary>
        private void fill(HTMLDocument html, IDocumentType documentType, KeywordRecordList records, PostData postData, bool readOnly)
        {
            KeywordTypeList keywordTypes = _context.KeywordTypes;
            KeywordRecordMapping recordMap = KeywordRecordMapping.CreateMapping(records);
            var placedMap = new KeywordRecordMapping();
            bool strip = _context.StripCurrencySymbols;

            foreach (KeyValuePair<HtmlControlType, IList<HtmlNode>> entry in HTMLUtil.FillHTMLElementMap(html))
            {
                foreach (HtmlNode node in entry.Value)
                {
                    string name = node.GetAttributeValue("name", string.Empty);
                    if (entry.Key == HtmlControlType.Image || name.Length == 0)
                    {
                        continue;
                    }

                    KeywordControl control = HTMLUtil.GetKeyControl(keywordTypes, name);
                    bool isKeyword = control.IsValid &&
                        (control.ElementType == ElementType.ElementTypeKeyword || control.ElementType == ElementType.ElementTypeHiddenKeyword);
                    string[] posted = postData != null ? postData.GetValues(name) : new string[0];

                    switch (entry.Key)
                    {
                        case HtmlControlType.CheckBox:
                        case HtmlControlType.Radio:
                        {
                            string value = node.GetAttributeValue("value", "on");
                            if (isKeyword)
                            {
                                setFlag(node, "checked", HTMLUtil.FindMatchKeywordOrDataset(strip, control, documentType, recordMap, placedMap, value, false, entry.Key));
                            }
                            else if (postData != null && postData.ContainsName(name))
                            {
                                setFlag(node, "checked", Array.IndexOf(posted, value) >= 0);
                            }
                            break;
                        }
                        case HtmlControlType.Select:
                        {
                            bool multiple = node.Attributes["multiple"] != null;
                            foreach (HtmlNode option in node.Descendants("option"))
                            {
                                string value = option.GetAttributeValue("value", HtmlEntity.DeEntitize(option.InnerText).Trim());
                                if (isKeyword)
                                {
                                    setFlag(option, "selected", HTMLUtil.FindMatchKeywordOrDataset(strip, control, documentType, recordMap, placedMap, value, multiple, entry.Key));
                                }
                                else if (postData != null && postData.ContainsName(name))
                                {
                                    setFlag(option, "selected", Array.IndexOf(posted, value) >= 0);
                                }
                            }
                            break;
                        }
                        default:
                        {
                            string type = node.GetAttributeValue("type", "text").ToLowerInvariant();
                            if (node.Name.Equals("button", StringComparison.OrdinalIgnoreCase) ||
                                type == "submit" || type == "button" || type == "reset" || type == "image")
                            {
                                continue;
                            }

                            string text = isKeyword ? keywordText(control, documentType, recordMap, strip) : (posted.Length > 0 ? posted[0] : null);
                            if (text != null)
                            {
                                if (node.Name.Equals("textarea", StringComparison.OrdinalIgnoreCase))
                                {
                                    node.InnerHtml = HtmlDocument.HtmlEncode(text);
                                }
                                else
                                {
                                    node.SetAttributeValue("value", HtmlDocument.HtmlEncode(text));
                                }
                            }
                            break;
                        }
                    }

                    if (readOnly || (isKeyword && documentType.IsKeywordTypeReadOnlyForSession(_context.Session, control.KeywordType)))
                    {
                        bool textual = entry.Key == HtmlControlType.Other;
                        setFlag(node, textual ? "readonly" : "disabled", true);
                    }
                }
            }
        }

        /// <summary>
        /// The form text of the keyword a text field shows: in a multi instance group the field's
        /// instance picks the record, elsewhere it picks the n-th value of the keyword type. Null
        /// when there is no such value.
        /// </summary>
        private string keywordText(KeywordControl control, IDocumentType documentType, KeywordRecordMapping recordMap, bool strip)
        {
            KeywordRecordType recordType;
            KeywordRecord record;
            if (!HTMLUtil.VerifyKeywordControlAndKeywordRecordType(control, documentType, out recordType) ||
                !recordMap.TryGetItem(recordType.ID, HTMLUtil.FindInstanceForKeywordControl(recordType, control), out record))
            {
                return null;
            }

            KeywordList keywords = record.Keywords.GetKeywordsOfType(control.KeywordType);
            long index = recordType.Type == KeywordStorageType.MultiInstance ? 0 : control.InstanceID - 1;
            if (index < 0 || index >= keywords.Count)
            {
                return null;
            }
            return HTMLUtil.GetFormDisplayString(strip, _context.Culture, keywords[(int)index]);
        }

        private static void setFlag(HtmlNode node, string attribute, bool set)
        {
            if (set)
            {
                node.SetAttributeValue(attribute, attribute);
            }
            else
            {
                node.Attributes.Remove(attribute);
            }
        }
    }
}
