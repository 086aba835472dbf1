using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms;
using Meldanix.Core;
using Meldanix.Core.HTML;
using Meldanix.Keywords;

namespace Meldanix.Common.Core.Forms
{
    /// <summary>
    /// Helpers for HTML forms and their post data. A field's name says what it stands for:
    /// OBKey_Name_n and OBKey__id_n are keyword fields (the n-th field of that keyword type; spaces
    /// of a name written as underscores), OBKeyOp_ and OBKeyFlow_ before the same rest are that
    /// keyword field's operator and AND/OR/TO, OBDocumentDate, OBFromDate, OBToDate and OBFullText
    /// are the search dates and text, OBProperty_Name[_n] a system property, OBBtn_... and submit
    /// buttons; a name with no OB prefix is the author's own field (a workflow property).
    /// </summary>
    public static class HTMLUtil
    {
        private const string KeywordPrefix = "OBKey_";
        private const string KeywordOperationPrefix = "OBKeyOp_";
        private const string KeywordFlowPrefix = "OBKeyFlow_";
        private const string PropertyPrefix = "OBProperty_";
        private const string ButtonPrefix = "OBBtn";

        /// <summary>
        /// The keywords that the post data holds, read and validated as
        /// <see cref="HTMLServices.GetKeywordsFromPostDataWithValidation"/> does.
        /// </summary>
        public static KeywordList GetKeywordsFromPostData(Session session, PostData postData)
        {
            var keywords = new KeywordList();
            HTMLServices.GetKeywordsFromPostDataWithValidation(session, postData, keywords);
            return keywords;
        }

        /// <summary>
        /// Reads a field's name: the keyword type it names (from keywordTypes), what it stands for
        /// and its instance.
        /// </summary>
        public static KeywordControl GetKeyControl(KeywordTypeList keywordTypes, string name)
        {
            string elementName = name ?? string.Empty;
            string trimmed = elementName.Trim();
            string ident = null;
            long instance = 0;
            long typeId = 0;
            ElementType elementType = classify(trimmed);
            FormResult formResult = elementType == ElementType.ElementTypeFormResult ? getFormResult(trimmed) : FormResult.ContinueDefault;
            KeywordType keywordType = null;

            if (!ParseHTMLKeyField(trimmed, ref ident, ref instance, ref typeId))
            {
                instance = 1;
            }

            if (elementType == ElementType.ElementTypeKeyword || elementType == ElementType.ElementTypeHiddenKeyword ||
                elementType == ElementType.ElementTypeKeywordOperation || elementType == ElementType.ElementTypeKeywordFlowParam)
            {
                if (keywordTypes != null && !string.IsNullOrEmpty(ident))
                {
                    keywordType = typeId > 0 ? keywordTypes.Find(typeId) : keywordTypes.Find(ident.Replace('_', ' '));
                }
                // The operator and flow fields take the keyword field's form after their prefix.
                if (elementType == ElementType.ElementTypeKeyword && typeId > 0)
                {
                    elementType = ElementType.ElementTypeHiddenKeyword;
                }
            }

            return new KeywordControl(elementName, elementType, keywordType, instance, formResult);
        }

        /// <summary>
        /// Splits a field's name into its identifier, its instance (the "_n" ending, 1 when there is
        /// none) and, for the numbered keyword form (OBKey__id_n), the keyword type ID. The OBKey_,
        /// OBKeyOp_, OBKeyFlow_ and OBProperty_ prefixes are not part of the identifier. False when
        /// no identifier is left.
        /// </summary>
        public static bool ParseHTMLKeyField(string name, ref string ident, ref long instance, ref long typeId)
        {
            ident = null;
            instance = 1;
            typeId = 0;
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }

            string rest = name;
            bool keywordForm = false;
            foreach (string prefix in new[] { KeywordOperationPrefix, KeywordFlowPrefix, KeywordPrefix, PropertyPrefix })
            {
                if (rest.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                {
                    rest = rest.Substring(prefix.Length);
                    keywordForm = !string.Equals(prefix, PropertyPrefix, StringComparison.Ordinal);
                    break;
                }
            }

            int last = rest.LastIndexOf('_');
            long parsedInstance;
            if (last > 0 && long.TryParse(rest.Substring(last + 1), NumberStyles.None, CultureInfo.InvariantCulture, out parsedInstance))
            {
                instance = parsedInstance;
                rest = rest.Substring(0, last);
            }

            long parsedId;
            if (keywordForm && rest.StartsWith("_", StringComparison.Ordinal) &&
                long.TryParse(rest.Substring(1), NumberStyles.None, CultureInfo.InvariantCulture, out parsedId))
            {
                typeId = parsedId;
                rest = rest.Substring(1);
            }

            ident = rest;
            return ident.Length > 0;
        }

        /// <summary>
        /// How a posted field is taken as a workflow property: buttons are page fields, names with
        /// no OB prefix are properties, every other field is the product's own.
        /// </summary>
        public static HtmlKeywordIdType GetKeyIdentifierStyle(string name)
        {
            switch (classify((name ?? string.Empty).Trim()))
            {
                case ElementType.ElementTypeFormResult:
                case ElementType.ElementTypeSearch:
                    return HtmlKeywordIdType.IdTypePage;
                case ElementType.ElementTypePage:
                    return name.Trim().StartsWith(ButtonPrefix, StringComparison.OrdinalIgnoreCase) ? HtmlKeywordIdType.IdTypePage : HtmlKeywordIdType.IdTypeNone;
                case ElementType.ElementTypeNone:
                    return HtmlKeywordIdType.IdTypeProperty;
                default:
                    return HtmlKeywordIdType.IdTypeNone;
            }
        }

        /// <summary>The field name of the instance-th value of a keyword type, by its ID: OBKey__id_n.</summary>
        public static string MakeKeywordFieldNameWithID(long keywordTypeID, long instance)
        {
            return KeywordPrefix + "_" + keywordTypeID.ToString(CultureInfo.InvariantCulture) + "_" + instance.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>The field name of the first value of a keyword type, by its name: OBKey_Name_1.</summary>
        public static string MakeKeywordFieldNameWithName(string keywordTypeName)
        {
            return KeywordPrefix + keywordTypeName.Replace(' ', '_') + "_1";
        }

        /// <summary>
        /// The document's form controls by kind: checkboxes, radio buttons, selects, images, and every
        /// other input, textarea and button. An input with no type attribute is typed by its class.
        /// </summary>
        public static Dictionary<HtmlControlType, IList<HtmlAgilityPack.HtmlNode>> FillHTMLElementMap(HTMLDocument document)
        {
            var map = new Dictionary<HtmlControlType, IList<HtmlAgilityPack.HtmlNode>>();
            foreach (HtmlAgilityPack.HtmlNode node in document.Document.DocumentNode.Descendants())
            {
                HtmlControlType controlType;
                if (node.Name.Equals("input", StringComparison.OrdinalIgnoreCase))
                {
                    string type = node.GetAttributeValue("type", string.Empty);
                    if (string.IsNullOrEmpty(type))
                    {
                        type = node.GetAttributeValue("class", string.Empty);
                    }
                    if (type.Equals("checkbox", StringComparison.OrdinalIgnoreCase))
                    {
                        controlType = HtmlControlType.CheckBox;
                    }
                    else if (type.Equals("radio", StringComparison.OrdinalIgnoreCase))
                    {
                        controlType = HtmlControlType.Radio;
                    }
                    else
                    {
                        controlType = HtmlControlType.Other;
                    }
                }
                else if (node.Name.Equals("select", StringComparison.OrdinalIgnoreCase))
                {
                    controlType = HtmlControlType.Select;
                }
                else if (node.Name.Equals("img", StringComparison.OrdinalIgnoreCase))
                {
                    controlType = HtmlControlType.Image;
                }
                else if (node.Name.Equals("textarea", StringComparison.OrdinalIgnoreCase) ||
                         node.Name.Equals("button", StringComparison.OrdinalIgnoreCase))
                {
                    controlType = HtmlControlType.Other;
                }
                else
                {
                    continue;
                }

                IList<HtmlAgilityPack.HtmlNode> list;
                if (!map.TryGetValue(controlType, out list))
                {
                    list = new List<HtmlAgilityPack.HtmlNode>();
                    map.Add(controlType, list);
                }
                list.Add(node);
            }
            return map;
        }

        /// <summary>
        /// The keyword types whose keyword fields stand on the HTML form in controls of the given
        /// kind (Input: every input element; All: every control).
        /// </summary>
        public static KeywordTypeList GetKeywordTypesForHtmlForm(string dataSourceName, Stream htmlForm, HtmlControlType controlType)
        {
            Encoding encoding = StreamUtils.GetEncodingForSystem(dataSourceName, htmlForm, DisplayType.Html);
            var document = new HTMLDocument(htmlForm, encoding);
            Dictionary<HtmlControlType, IList<HtmlAgilityPack.HtmlNode>> map = FillHTMLElementMap(document);
            KeywordTypeList keywordTypes = KeywordType.GetKeywordTypes(dataSourceName);

            var result = new KeywordTypeList();
            foreach (KeyValuePair<HtmlControlType, IList<HtmlAgilityPack.HtmlNode>> entry in map)
            {
                foreach (HtmlAgilityPack.HtmlNode node in entry.Value)
                {
                    bool wanted = controlType == HtmlControlType.All ||
                                  (controlType == HtmlControlType.Input ? node.Name.Equals("input", StringComparison.OrdinalIgnoreCase) : entry.Key == controlType);
                    string name = node.GetAttributeValue("name", string.Empty);
                    if (!wanted || string.IsNullOrEmpty(name))
                    {
                        continue;
                    }

                    KeywordControl control = GetKeyControl(keywordTypes, name);
                    if (control.IsValid &&
                        (control.ElementType == ElementType.CharacterKeyword || control.ElementType == ElementType.NumericKeyword) &&
                        result.Find(control.KeywordType.ID) == null)
                    {
                        result.Add(control.KeywordType);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The keyword record type of the container that holds the control's keyword type; with no
        /// container (a custom query form) the stand-alone record type. False when the container
        /// does not use the keyword type.
        /// </summary>
        public static bool VerifyKeywordControlAndKeywordRecordType(KeywordControl keyControl, IKeywordTypeContainer container, out KeywordRecordType keywordRecordType)
        {
            keywordRecordType = null;
            if (keyControl == null || !keyControl.IsValid)
            {
                return false;
            }
            if (container == null)
            {
                keywordRecordType = KeywordRecordType.StandaloneKeywordRecordType;
                return true;
            }

            IKeywordRecordType recordType;
            if (!container.GetKeywordRecordTypeForKeywordType(keyControl.KeywordType, out recordType))
            {
                return false;
            }
            keywordRecordType = recordType as KeywordRecordType;
            return keywordRecordType != null;
        }

        /// <summary>
        /// Which record of the record type feeds the control: the control's instance for a multi
        /// instance group, else the one record (1). In a record the control's instance picks the
        /// keyword instead.
        /// </summary>
        public static long FindInstanceForKeywordControl(KeywordRecordType keywordRecordType, KeywordControl keyControl)
        {
            return keywordRecordType.Type == KeywordStorageType.MultiInstance ? keyControl.InstanceID : 1;
        }

        /// <summary>
        /// Whether the document's keywords hold the value of a checkbox, radio button or select
        /// option; a matching keyword is recorded as placed. Checkboxes and multiple selects match
        /// any value of the keyword type in the record; radio buttons and single selects only the
        /// value the control's instance picks, as text fields do.
        /// </summary>
        public static bool FindMatchKeywordOrDataset(bool stripCurrencySymbols, KeywordControl keyControl, IKeywordTypeContainer container,
                                                     KeywordRecordMapping keywordRecords, KeywordRecordMapping placedRecords,
                                                     string elementValue, bool multiSelect, HtmlControlType controlType)
        {
            KeywordRecordType recordType;
            if (!VerifyKeywordControlAndKeywordRecordType(keyControl, container, out recordType))
            {
                return false;
            }

            long instance = FindInstanceForKeywordControl(recordType, keyControl);
            KeywordRecord record;
            if (!keywordRecords.TryGetItem(recordType.ID, instance, out record))
            {
                return false;
            }

            var keywords = record.Keywords.GetKeywordsOfType(keyControl.KeywordType);
            var candidates = new List<Keyword>();
            if (multiSelect || controlType == HtmlControlType.CheckBox)
            {
                candidates.AddRange(keywords);
            }
            else
            {
                if (keywords.Count > 1)
                {
                    keywords.Reverse();
                }
                if (recordType.Type == KeywordStorageType.Multiple)
                {
                    if (keywords.Count >= keyControl.InstanceID && keyControl.InstanceID > 0)
                    {
                        candidates.Add(keywords[(int)keyControl.InstanceID - 1]);
                    }
                }
                else if (keywords.Count > 0)
                {
                    candidates.Add(keywords[0]);
                }
            }

            StringComparison comparison = keyControl.KeywordType.CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            foreach (Keyword keyword in candidates)
            {
                if (keyword == null || keyword.IsBlank)
                {
                    continue;
                }
                if (string.Equals(elementValue, keyword.GetNormalizedString(), comparison) ||
                    string.Equals(elementValue, GetFormDisplayString(stripCurrencySymbols, CultureInfo.CurrentCulture, keyword), comparison))
                {
                    placedRecords.CopyKeywordIntoRecordMap(recordType, instance, keyword);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A keyword's value as a form shows it; a currency value with its currency symbol unless
        /// stripCurrencySymbols is set. A blank keyword shows as an empty string.
        /// </summary>
        public static string GetFormDisplayString(bool stripCurrencySymbols, CultureInfo culture, Keyword keyword)
        {
            if (keyword == null || keyword.IsBlank)
            {
                return string.Empty;
            }
            if (keyword.KeywordType != null && keyword.KeywordType.IsCurrencyKind)
            {
                NumberFormatInfo format = culture.NumberFormat;
                if (keyword.CurrencyFormat != null && keyword.CurrencyFormat.CurrencyFormatInfo != null)
                {
                    format = keyword.CurrencyFormat.CurrencyFormatInfo;
                }
                decimal value = keyword.GetValue<decimal>();
                return stripCurrencySymbols ? value.ToString("N", format) : value.ToString("C", format);
            }
            return keyword.GetLocalizedString();
        }

        /// <summary>
        /// The pairs of a style string "PREFIX: key,value;key,value": the text before the first ':'
        /// is dropped, pairs are split at ';' and each at its first ','. Keys and values are
        /// trimmed; a pair with no ',' has an empty value.
        /// </summary>
        public static List<KeyValuePair<string, string>> ParseStyleStringToKeyValuePairList(string styleString)
        {
            var pairs = new List<KeyValuePair<string, string>>();
            if (string.IsNullOrEmpty(styleString))
            {
                return pairs;
            }

            string body = styleString;
            int colon = body.IndexOf(':');
            if (colon >= 0)
            {
                body = body.Substring(colon + 1);
            }

            foreach (string part in body.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int comma = part.IndexOf(',');
                string key = comma >= 0 ? part.Substring(0, comma) : part;
                string value = comma >= 0 ? part.Substring(comma + 1) : string.Empty;
                if (key.Trim().Length == 0 && value.Trim().Length == 0)
                {
                    continue;
                }
                pairs.Add(new KeyValuePair<string, string>(key.Trim(), value.Trim()));
            }
            return pairs;
        }

        /// <summary>
        /// A script for the form's browser page that makes the print style blocks (style and
        /// stylesheet link elements whose media names print) apply on screen and turns the
        /// screen-only ones off, so a page capture looks as the printed form. It returns the number of
        /// print style blocks it applied.
        /// </summary>
        public static string GetJavascriptToOnlyApplyPrintStyleBlocks()
        {
            return
                "(function () {" +
                " var applied = 0;" +
                " var blocks = document.querySelectorAll('style, link[rel~=\"stylesheet\"]');" +
                " for (var i = 0; i < blocks.length; i++) {" +
                "  var media = (blocks[i].getAttribute('media') || '').toLowerCase();" +
                "  if (media.indexOf('print') >= 0) { blocks[i].setAttribute('media', 'all'); blocks[i].disabled = false; applied++; }" +
                "  else if (media.indexOf('screen') >= 0) { blocks[i].disabled = true; }" +
                " }" +
                " return applied;" +
                "})();";
        }

        private static ElementType classify(string name)
        {
            if (name.Length == 0)
            {
                return ElementType.ElementTypeNone;
            }
            if (name.StartsWith(KeywordOperationPrefix, StringComparison.OrdinalIgnoreCase))
            {
                return ElementType.ElementTypeKeywordOperation;
            }
            if (name.StartsWith(KeywordFlowPrefix, StringComparison.OrdinalIgnoreCase))
            {
                return ElementType.ElementTypeKeywordFlowParam;
            }
            if (name.StartsWith(KeywordPrefix, StringComparison.OrdinalIgnoreCase))
            {
                return ElementType.ElementTypeKeyword;
            }
            if (name.StartsWith(PropertyPrefix, StringComparison.OrdinalIgnoreCase))
            {
                return ElementType.ElementTypeGlobalProperty;
            }
            if (name.Equals("OBDocumentDate", StringComparison.OrdinalIgnoreCase))
            {
                return ElementType.ElementTypeDate;
            }
            if (name.Equals("OBFromDate", StringComparison.OrdinalIgnoreCase))
            {
                return ElementType.ElementTypeFromDate;
            }
            if (name.Equals("OBToDate", StringComparison.OrdinalIgnoreCase))
            {
                return ElementType.ElementTypeToDate;
            }
            if (name.Equals("OBFullText", StringComparison.OrdinalIgnoreCase))
            {
                return ElementType.ElementTypeFullTextSearch;
            }
            if (name.StartsWith("OBBtnCQ", StringComparison.OrdinalIgnoreCase) || name.StartsWith("OBBtn_CQ", StringComparison.OrdinalIgnoreCase))
            {
                return ElementType.ElementTypeSearch;
            }
            if (name.Equals("submit", StringComparison.OrdinalIgnoreCase) || getFormResult(name) != FormResult.ContinueDefault)
            {
                return ElementType.ElementTypeFormResult;
            }
            if (name.StartsWith(ButtonPrefix, StringComparison.OrdinalIgnoreCase) ||
                name.Equals("OBDocumentType", StringComparison.OrdinalIgnoreCase) ||
                name.Equals("OBDocTypeName", StringComparison.OrdinalIgnoreCase) ||
                name.Equals("OBRevisionComment", StringComparison.OrdinalIgnoreCase) ||
                name.Equals("OBToken", StringComparison.OrdinalIgnoreCase) ||
                name.StartsWith("OBWeb_", StringComparison.OrdinalIgnoreCase))
            {
                return ElementType.ElementTypePage;
            }
            return ElementType.ElementTypeNone;
        }

        /// <summary>The result a button gives: yes for submit, OK and the save buttons, no for OBBtn_No.</summary>
        private static FormResult getFormResult(string name)
        {
            if (name.Equals("submit", StringComparison.OrdinalIgnoreCase) ||
                name.Equals("OBBtn_Yes", StringComparison.OrdinalIgnoreCase) ||
                name.Equals("OBBtn_OK", StringComparison.OrdinalIgnoreCase) ||
                name.Equals("OBBtn_Save", StringComparison.OrdinalIgnoreCase) ||
                name.Equals("OBBtn_SaveNoClose", StringComparison.OrdinalIgnoreCase) ||
                name.Equals("OBBtn_SaveAndClose", StringComparison.OrdinalIgnoreCase))
            {
                return FormResult.ContinueYes;
            }
            if (name.Equals("OBBtn_No", StringComparison.OrdinalIgnoreCase))
            {
                return FormResult.ContinueNo;
            }
            return FormResult.ContinueDefault;
        }
    }
}
