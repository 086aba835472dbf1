using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text.RegularExpressions;

namespace Meldanix.Common.Core.WorkView {
    public static class WorkViewUtilities {
        private static readonly Regex PlainIdentifier = new Regex("^[A-Za-z_][A-Za-z0-9_]*$", RegexOptions.Compiled);

        /// <summary>Splits a dotted address such as "12.34.56" into its IDs; empty parts are skipped.</summary>
        public static long[] ConvertDottedStringToInt64Array(string dottedString) {
            if (string.IsNullOrEmpty(dottedString)) return new long[0];
            return dottedString.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(part => long.Parse(part.Trim(), CultureInfo.InvariantCulture)).ToArray();
        }
        /// <summary>
        /// The data type of a stock (system) attribute, by its stock attribute ID as callers cast it
        /// (WVAttribute.StockAttributes): IDs, class IDs, statuses and institution are numbers, the
        /// names and users text, the creation and revision dates date-times; any other ID is Unknown.
        /// </summary>
        public static Meldanix.WorkView.AttributeType GetDataType(this SystemAttributeType type) {
            switch ((long)type) {
                case 1: case 3: case 4: case 7: case 8: case 51: case 52: case 55: case 56:
                    return Meldanix.WorkView.AttributeType.LargeInt;
                case 2: case 5: case 54: case 97: case 98: case 99:
                    return Meldanix.WorkView.AttributeType.Alphanumeric;
                case 6: case 53:
                    return Meldanix.WorkView.AttributeType.DateTime;
                default:
                    return Meldanix.WorkView.AttributeType.Unknown;
            }
        }
        /// <summary>
        /// The id a Central Doc Storage document is written under in place of its item number: the
        /// number of its source (the key the viewer's open patterns are listed under), a colon,
        /// and the document's id in that source, e.g. "1:ABC123".
        /// </summary>
        public static string CreateUniversalDocumentId(Meldanix.WorkView.DocumentSourceType source, string universalDocumentId) {
            return ((int)source).ToString(CultureInfo.InvariantCulture) + ":" + universalDocumentId;
        }
        /// <summary>
        /// Whether the current account may write to the directory, by its access rules as
        /// WorkViewUtility.HasRightsToDirectory reads them: a matching deny of WriteData gives
        /// false at once, a matching allow true, no matching rule false. An unreadable or missing
        /// directory gives false; where access rules are not supported, true.
        /// </summary>
        public static bool HasRightsToDirectoryEx(string path) {
            try {
                WindowsIdentity currentIdentity = WindowsIdentity.GetCurrent();
                AuthorizationRuleCollection rules = Directory.GetAccessControl(path).GetAccessRules(true, true, typeof(SecurityIdentifier));
                bool allowed = false;
                foreach (FileSystemAccessRule rule in rules) {
                    if (rule.IdentityReference == currentIdentity.User || currentIdentity.Groups.Contains(rule.IdentityReference)) {
                        if ((rule.FileSystemRights & FileSystemRights.WriteData) == FileSystemRights.WriteData) {
                            if (rule.AccessControlType == AccessControlType.Allow) allowed = true;
                            else return false;
                        }
                    }
                }
                return allowed;
            }
            catch (UnauthorizedAccessException) { return false; }
            catch (ArgumentNullException) { return false; }
            catch (IOException) { return false; }
            catch (PlatformNotSupportedException) { return true; }
            catch (SystemException) { return true; }
        }
        /// <summary>
        /// The kind of database an ODBC external class's source is, by the provider of the external
        /// database its ODBC source, user and password open: SQL Server as SQL (the name the
        /// external queries test), Oracle and DB2 by name, any other source as plain ODBC.
        /// </summary>
        public static Meldanix.WorkView.WorkViewDatabaseProvider GetWorkViewDatabaseProvider(Meldanix.WorkView.IClass wvClass) {
            Meldanix.Data.Database.OnBaseDatabase externalDB = Meldanix.Data.Database.DatabaseFactory.CreateExternalDatabase(
                wvClass.ODBCSourceName.Trim(), wvClass.ODBCUserName.Trim(), wvClass.NormalizedODBCPassword);
            switch (externalDB.Properties.DatabaseProvider) {
                case Meldanix.Data.DatabaseProvider.MSSqlServer: return Meldanix.WorkView.WorkViewDatabaseProvider.SQL;
                case Meldanix.Data.DatabaseProvider.Oracle: return Meldanix.WorkView.WorkViewDatabaseProvider.Oracle;
                case Meldanix.Data.DatabaseProvider.DB2: return Meldanix.WorkView.WorkViewDatabaseProvider.DB2;
                default: return Meldanix.WorkView.WorkViewDatabaseProvider.ODBC;
            }
        }
        /// <summary>
        /// The name of the table holding the class's objects, as the configuration repository's
        /// WVUtilities.GetWVClassTableName gives it: an extension class has an underscore before
        /// its ID (rmobjectinstance_42), a standard class none (rmobjectinstance42).
        /// </summary>
        public static string GetTableName(FenteLor.rmclass wvClass) {
            if (wvClass.extendsclassid > 0) return "rmobjectinstance_" + wvClass.classid.ToString();
            return "rmobjectinstance" + wvClass.classid.ToString();
        }
        /// <summary>Quotes the name's parts only when one of them is not a plain identifier.</summary>
        public static string EscapeDBNamePartsIfNecessary(string name) {
            return DBIdentifierShouldBeEscaped(name) ? EscapeDBNameParts(name) : name;
        }
        /// <summary>The CSS text-align value of the alignment; None (Blank) is no value.</summary>
        public static string GetTextAlignValue(this Meldanix.WorkView.CSSTextAlign align) {
            return align == Meldanix.WorkView.CSSTextAlign.None ? string.Empty : CssKeyword(align.ToString());
        }
        /// <summary>The CSS (and HTML) vertical-align value of the alignment.</summary>
        public static string GetHtmlVAlignValue(this Meldanix.WorkView.CSSVerticalAlignment align) {
            return CssKeyword(align.ToString());
        }
        /// <summary>
        /// Returns the separated list with the value in it: the list as it is when it already holds the
        /// value, else the list with the value appended after the separator.
        /// </summary>
        public static string EnsureStringIsPresent(string value, string list, string separator) {
            if (string.IsNullOrEmpty(value)) return list;
            if (string.IsNullOrEmpty(list)) return value;
            string[] parts = list.Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries);
            return parts.Contains(value) ? list : list + separator + value;
        }
        /// <summary>
        /// The date written in a legacy (core, "%m/%d/%y" style) date format, as the macro and report
        /// date formatters ask for it; the format is turned into .NET's by DateTimeFormatUtility.
        /// </summary>
        public static string ConvertLegacyDateFormat(string legacyFormat, DateTime date) {
            return date.ToString(Meldanix.Common.DateTimeFormatUtility.GetDateFormatString(legacyFormat));
        }
        public static object TestAndReportIfIllegalSQLCharacters(object arg1, object arg2) { throw new NotImplementedException(); }
        /// <summary>The CSS border-style value of the style; Blank is no value.</summary>
        public static string GetBorderStyleValue(this Meldanix.WorkView.CSSBorderStyle style) {
            return style == Meldanix.WorkView.CSSBorderStyle.Blank ? string.Empty : CssKeyword(style.ToString());
        }
        /// <summary>The CSS font-weight value of the weight; Blank is no value.</summary>
        public static string GetFontWeightValue(this Meldanix.WorkView.CSSFontWeight weight) {
            return weight == Meldanix.WorkView.CSSFontWeight.Blank ? string.Empty : CssKeyword(weight.ToString());
        }
        /// <summary>A CSS keyword is the member's name in lower case ("Justified" is "justify").</summary>
        private static string CssKeyword(string name) {
            return name == "Justified" ? "justify" : name.ToLowerInvariant();
        }
        /// <summary>
        /// Parses an operator's text ("=", "&amp;lt;", "!=", "LIKE", "IS NULL", the codes "9" and "10")
        /// as Meldanix.Common.WorkView.WorkViewUtility does, and gives the WorkView operator of that
        /// name; text it does not know throws there.
        /// </summary>
        public static Meldanix.WorkView.wvOperator StringOperatorToWvOperator(string op) {
            switch (global::Meldanix.Common.WorkView.WorkViewUtility.StringOperatorToWvOperator(op)) {
                case global::Meldanix.Common.WorkView.wvOperator.Equal: return Meldanix.WorkView.wvOperator.Equal;
                case global::Meldanix.Common.WorkView.wvOperator.LessThan: return Meldanix.WorkView.wvOperator.LessThan;
                case global::Meldanix.Common.WorkView.wvOperator.GreaterThan: return Meldanix.WorkView.wvOperator.GreaterThan;
                case global::Meldanix.Common.WorkView.wvOperator.LessThanEqual: return Meldanix.WorkView.wvOperator.LessThanEqual;
                case global::Meldanix.Common.WorkView.wvOperator.GreaterThanEqual: return Meldanix.WorkView.wvOperator.GreaterThanEqual;
                case global::Meldanix.Common.WorkView.wvOperator.NotEqual: return Meldanix.WorkView.wvOperator.NotEqual;
                case global::Meldanix.Common.WorkView.wvOperator.Soundex: return Meldanix.WorkView.wvOperator.Soundex;
                case global::Meldanix.Common.WorkView.wvOperator.Like: return Meldanix.WorkView.wvOperator.Like;
                case global::Meldanix.Common.WorkView.wvOperator.NotLike: return Meldanix.WorkView.wvOperator.NotLike;
                case global::Meldanix.Common.WorkView.wvOperator.Null: return Meldanix.WorkView.wvOperator.Null;
                case global::Meldanix.Common.WorkView.wvOperator.NotNull: return Meldanix.WorkView.wvOperator.NotNull;
                case global::Meldanix.Common.WorkView.wvOperator.In: return Meldanix.WorkView.wvOperator.In;
                default: return Meldanix.WorkView.wvOperator.NotIn;
            }
        }
        /// <summary>"OR" or "1" is the OR connector; anything else, null included, is AND.</summary>
        public static Meldanix.WorkView.wvConnector StringConnectorToWvConnector(string conn) {
            switch (conn) {
                case "OR":
                case "1":
                    return Meldanix.WorkView.wvConnector.OrConnector;
                default:
                    return Meldanix.WorkView.wvConnector.AndConnector;
            }
        }
        /// <summary>
        /// A number is the grouping's value; "(" opens on the left, ")" closes on the right, "()" does
        /// both; empty or other text is no grouping.
        /// </summary>
        public static Meldanix.WorkView.wvGrouping StringGroupingToWvGrouping(string grouping) {
            if (string.IsNullOrEmpty(grouping)) return Meldanix.WorkView.wvGrouping.NoParens;
            long groupingValue;
            if (long.TryParse(grouping, NumberStyles.Integer, CultureInfo.InvariantCulture, out groupingValue))
                return (Meldanix.WorkView.wvGrouping)groupingValue;
            switch (grouping) {
                case "(":
                    return Meldanix.WorkView.wvGrouping.LeftOpen;
                case ")":
                    return Meldanix.WorkView.wvGrouping.RightClosed;
                case "()":
                    return Meldanix.WorkView.wvGrouping.BothOpen;
                default:
                    return Meldanix.WorkView.wvGrouping.NoParens;
            }
        }
        /// <summary>Marks a catch block whose exception is deliberately ignored.</summary>
        public static void IgnoreException() {
        }
        /// <summary>
        /// A WorkView object name is one or more letters, digits and underscores (it becomes an
        /// identifier in scripts and markup); an empty name is not valid.
        /// </summary>
        public static bool IsValidTextForWorkviewObjectName(string name) {
            return !string.IsNullOrEmpty(name) && name.All(c => char.IsLetterOrDigit(c) || c == '_');
        }
        /// <summary>
        /// The most decimal places a type keeps, as WorkView's attribute service gives them: Float 6,
        /// Currency 9, any other type 0.
        /// </summary>
        public static long GetMaxPrecisionForType(Meldanix.WorkView.AttributeType attrType) {
            switch (attrType) {
                case Meldanix.WorkView.AttributeType.Float:
                    return 6L;
                case Meldanix.WorkView.AttributeType.Currency:
                    return 9L;
                default:
                    return 0L;
            }
        }
        /// <summary>The fewest decimal places a type keeps: Float and Currency 1, any other type 0.</summary>
        public static long GetMinPrecisionForType(Meldanix.WorkView.AttributeType attrType) {
            return attrType == Meldanix.WorkView.AttributeType.Float || attrType == Meldanix.WorkView.AttributeType.Currency ? 1L : 0L;
        }
        /// <summary>
        /// The text of a WorkView operator, as Meldanix.Common.WorkView.WorkViewUtility writes the
        /// operator of the same name; an operator that has no text there throws.
        /// </summary>
        public static string OperatorToString(Meldanix.WorkView.wvOperator op) {
            global::Meldanix.Common.WorkView.wvOperator common;
            switch (op) {
                case Meldanix.WorkView.wvOperator.Equal: common = global::Meldanix.Common.WorkView.wvOperator.Equal; break;
                case Meldanix.WorkView.wvOperator.LessThan: common = global::Meldanix.Common.WorkView.wvOperator.LessThan; break;
                case Meldanix.WorkView.wvOperator.GreaterThan: common = global::Meldanix.Common.WorkView.wvOperator.GreaterThan; break;
                case Meldanix.WorkView.wvOperator.LessThanEqual: common = global::Meldanix.Common.WorkView.wvOperator.LessThanEqual; break;
                case Meldanix.WorkView.wvOperator.GreaterThanEqual: common = global::Meldanix.Common.WorkView.wvOperator.GreaterThanEqual; break;
                case Meldanix.WorkView.wvOperator.NotEqual: common = global::Meldanix.Common.WorkView.wvOperator.NotEqual; break;
                case Meldanix.WorkView.wvOperator.Soundex: common = global::Meldanix.Common.WorkView.wvOperator.Soundex; break;
                case Meldanix.WorkView.wvOperator.Like: common = global::Meldanix.Common.WorkView.wvOperator.Like; break;
                case Meldanix.WorkView.wvOperator.NotLike: common = global::Meldanix.Common.WorkView.wvOperator.NotLike; break;
                case Meldanix.WorkView.wvOperator.Null: common = global::Meldanix.Common.WorkView.wvOperator.Null; break;
                case Meldanix.WorkView.wvOperator.NotNull: common = global::Meldanix.Common.WorkView.wvOperator.NotNull; break;
                case Meldanix.WorkView.wvOperator.In: common = global::Meldanix.Common.WorkView.wvOperator.In; break;
                case Meldanix.WorkView.wvOperator.NotIn: common = global::Meldanix.Common.WorkView.wvOperator.NotIn; break;
                default: throw new Exception("Invalid operator.");
            }
            return global::Meldanix.Common.WorkView.WorkViewUtility.OperatorToString(common);
        }
        /// <summary>Writes the exception to the trace and goes on.</summary>
        public static void LogAndIgnoreException(Exception exception) {
            if (exception != null) Trace.TraceWarning(exception.ToString());
        }
        /// <summary>
        /// The attribute's column in its class's instance table: its type's prefix and its ID (an
        /// alphanumeric longer than 256 characters is kept in the text table, prefix tk).
        /// </summary>
        public static string GetColumnName(FenteLor.rmattribute attribute) {
            var type = (Meldanix.WorkView.AttributeType)attribute.datatype;
            bool isLongChar = type == Meldanix.WorkView.AttributeType.Char && attribute.datalength > 256;
            return Meldanix.WorkView.Extensions.Extensions.AttributePrefix(type, isLongChar) + attribute.attributeid.ToString(CultureInfo.InvariantCulture);
        }
        /// <summary>True when a (possibly dotted) database name has a part that is not a plain identifier.</summary>
        public static bool DBIdentifierShouldBeEscaped(string identifier) {
            if (string.IsNullOrEmpty(identifier)) return false;
            return identifier.Split('.').Any(part => !PlainIdentifier.IsMatch(part));
        }
        /// <summary>Quotes each part of a dotted database name, doubling any quote inside a part.</summary>
        public static string EscapeDBNameParts(string name) {
            if (string.IsNullOrEmpty(name)) return name;
            return string.Join(".", name.Split('.').Select(part =>
                part.Length > 1 && part.StartsWith("\"") && part.EndsWith("\"") ? part : "\"" + part.Replace("\"", "\"\"") + "\""));
        }
        /// <summary>
        /// The width in pixels a filter column gets when none is stored: room for the heading or for
        /// a value of the attribute's type, whichever is longer (an alphanumeric by its data length,
        /// at most 50 characters), at 7 pixels a character plus 16 of padding.
        /// </summary>
        public static int GetDefaultColumnWidth(Meldanix.WorkView.AttributeType attributeType, string heading, long dataLen) {
            int valueChars;
            switch (attributeType) {
                case Meldanix.WorkView.AttributeType.ShortInt: valueChars = 6; break;
                case Meldanix.WorkView.AttributeType.LargeInt: valueChars = 11; break;
                case Meldanix.WorkView.AttributeType.Currency:
                case Meldanix.WorkView.AttributeType.Float:
                case Meldanix.WorkView.AttributeType.Decimal: valueChars = 15; break;
                case Meldanix.WorkView.AttributeType.Date: valueChars = 10; break;
                case Meldanix.WorkView.AttributeType.DateTime: valueChars = 20; break;
                case Meldanix.WorkView.AttributeType.Boolean: valueChars = 5; break;
                case Meldanix.WorkView.AttributeType.Char:
                case Meldanix.WorkView.AttributeType.EncryptedAlphanumeric: valueChars = (int)Math.Min(Math.Max(dataLen, 1L), 50L); break;
                case Meldanix.WorkView.AttributeType.Text:
                case Meldanix.WorkView.AttributeType.FormattedText: valueChars = 50; break;
                default: valueChars = 10; break;
            }
            int headingChars = heading == null ? 0 : heading.Length;
            return Math.Max(valueChars, headingChars) * 7 + 16;
        }
        /// <summary>
        /// The name with every character that IsValidTextForWorkviewObjectName does not allow left
        /// out.
        /// </summary>
        public static string RemoveSpecialCharacters(string name) {
            if (string.IsNullOrEmpty(name)) return name;
            return new string(name.Where(c => char.IsLetterOrDigit(c) || c == '_').ToArray());
        }
        /// <summary>
        /// The kind of description a component's description-held property is stored as: the title
        /// (a component's help text) and the help text properties are help text descriptions.
        /// </summary>
        public static Meldanix.WorkView.DescriptionType GetDescriptionTypeFromComponentProperty(Meldanix.WorkView.ComponentProperty property) {
            switch (property) {
                case Meldanix.WorkView.ComponentProperty.Title:
                case Meldanix.WorkView.ComponentProperty.HelpText:
                case Meldanix.WorkView.ComponentProperty.ComponentPropHelpText:
                    return Meldanix.WorkView.DescriptionType.ComponentHelpText;
                default:
                    throw new ArgumentException("The component property " + property + " is not held in a description.", nameof(property));
            }
        }
        /// <summary>Appends the suffix (a unit such as "px") when the value is a whole number.</summary>
        public static string AppendStringIfValueIsLong(object value, string suffix) {
            string text = Convert.ToString(value, CultureInfo.InvariantCulture);
            return long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out _) ? text + suffix : text;
        }
        /// <summary>
        /// The name of the component property a style stands for, as its change is announced:
        /// "background-color" is BackgroundColor; a custom property's leading dashes go.
        /// </summary>
        public static string GetPropertyNameForStyleName(string styleName) {
            if (string.IsNullOrEmpty(styleName)) return styleName;
            return string.Concat(styleName.Split(new[] { '-' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(part => char.ToUpperInvariant(part[0]) + part.Substring(1)));
        }
        /// <summary>
        /// The layout a user's column settings are saved under for a filter execution context: the
        /// inverse of <see cref="GetExecutionContextForLayoutType"/>.
        /// </summary>
        public static Meldanix.WorkView.LayoutType GetLayoutTypeForExecutionContext(Meldanix.WorkView.FilterExecutionContext context) {
            switch (context) {
                case Meldanix.WorkView.FilterExecutionContext.Normal:
                    return Meldanix.WorkView.LayoutType.FilterBarFilter;
                case Meldanix.WorkView.FilterExecutionContext.Embedded:
                    return Meldanix.WorkView.LayoutType.EmbeddedFilter;
                case Meldanix.WorkView.FilterExecutionContext.ContextualTaskPane:
                    return Meldanix.WorkView.LayoutType.OutlookContextualTaskPaneFilter;
                case Meldanix.WorkView.FilterExecutionContext.Calendar:
                    return Meldanix.WorkView.LayoutType.CalendarFilter;
                default:
                    throw new NotSupportedException($"Filter execution context {context} not supported.");
            }
        }
        public static object WVDataTypeToKeywordDataType(object arg1) { throw new NotImplementedException(); }
        /// <summary>
        /// The WorkView object type of a WorkView repository item type (the reverse of
        /// GetRepoItemTypeForObjectType); a type with no WorkView object type throws.
        /// </summary>
        public static Meldanix.WorkView.ObjectType GetObjectTypeForRepoItemType(this Meldanix.Common.Core.Repository.RepositoryItemType itemType) {
            foreach (var pair in ObjectTypeRepoItemTypes) {
                if (pair.Value == itemType) return pair.Key;
            }
            throw new ArgumentException("The repository item type " + itemType + " has no WorkView object type.", nameof(itemType));
        }
        /// <summary>
        /// Keeps a text cell from being read as a formula by Excel: a value starting with =, +, - or @
        /// gets a leading apostrophe. Item1 tells whether the value was changed, Item2 is the value.
        /// </summary>
        public static Tuple<bool, string> GetSanitizedExcelValue(string value) {
            if (!string.IsNullOrEmpty(value) && "=+-@".IndexOf(value[0]) >= 0) return Tuple.Create(true, "'" + value);
            return Tuple.Create(false, value);
        }
        /// <summary>The filter execution context a saved layout belongs to.</summary>
        public static Meldanix.WorkView.FilterExecutionContext GetExecutionContextForLayoutType(Meldanix.WorkView.LayoutType layoutType) {
            switch (layoutType) {
                case Meldanix.WorkView.LayoutType.FilterBarFilter:
                    return Meldanix.WorkView.FilterExecutionContext.Normal;
                case Meldanix.WorkView.LayoutType.EmbeddedFilter:
                    return Meldanix.WorkView.FilterExecutionContext.Embedded;
                case Meldanix.WorkView.LayoutType.OutlookContextualTaskPaneFilter:
                    return Meldanix.WorkView.FilterExecutionContext.ContextualTaskPane;
                case Meldanix.WorkView.LayoutType.CalendarFilter:
                    return Meldanix.WorkView.FilterExecutionContext.Calendar;
                default:
                    throw new NotSupportedException($"Layout type {layoutType} not supported.");
            }
        }
        /// <summary>
        /// The WorkView object types that are repository items, with their repository item types
        /// (the WV-named member of the same item).
        /// </summary>
        private static readonly System.Collections.Generic.KeyValuePair<Meldanix.WorkView.ObjectType, Meldanix.Common.Core.Repository.RepositoryItemType>[] ObjectTypeRepoItemTypes =
            new System.Collections.Generic.Dictionary<Meldanix.WorkView.ObjectType, Meldanix.Common.Core.Repository.RepositoryItemType> {
                { Meldanix.WorkView.ObjectType.Action, Meldanix.Common.Core.Repository.RepositoryItemType.WVAction },
                { Meldanix.WorkView.ObjectType.Application, Meldanix.Common.Core.Repository.RepositoryItemType.WVApplication },
                { Meldanix.WorkView.ObjectType.Attribute, Meldanix.Common.Core.Repository.RepositoryItemType.WVAttribute },
                { Meldanix.WorkView.ObjectType.Class, Meldanix.Common.Core.Repository.RepositoryItemType.WVClass },
                { Meldanix.WorkView.ObjectType.DataSet, Meldanix.Common.Core.Repository.RepositoryItemType.WVDataSet },
                { Meldanix.WorkView.ObjectType.DataSetValue, Meldanix.Common.Core.Repository.RepositoryItemType.WVDataSetValue },
                { Meldanix.WorkView.ObjectType.Filter, Meldanix.Common.Core.Repository.RepositoryItemType.WVFilter },
                { Meldanix.WorkView.ObjectType.FilterBar, Meldanix.Common.Core.Repository.RepositoryItemType.WVFilterBar },
                { Meldanix.WorkView.ObjectType.Resource, Meldanix.Common.Core.Repository.RepositoryItemType.WVResource },
                { Meldanix.WorkView.ObjectType.Screen, Meldanix.Common.Core.Repository.RepositoryItemType.WVScreen },
                { Meldanix.WorkView.ObjectType.ScreenAction, Meldanix.Common.Core.Repository.RepositoryItemType.WVScreenAction },
                { Meldanix.WorkView.ObjectType.View, Meldanix.Common.Core.Repository.RepositoryItemType.WVView },
                { Meldanix.WorkView.ObjectType.Sequence, Meldanix.Common.Core.Repository.RepositoryItemType.WVSequence },
                { Meldanix.WorkView.ObjectType.AttributeKeytypeMap, Meldanix.Common.Core.Repository.RepositoryItemType.WVAttributeKeyTypeMap },
                { Meldanix.WorkView.ObjectType.DocFolder, Meldanix.Common.Core.Repository.RepositoryItemType.WVDocFolder },
                { Meldanix.WorkView.ObjectType.Notification, Meldanix.Common.Core.Repository.RepositoryItemType.WVNotification },
                { Meldanix.WorkView.ObjectType.Timer, Meldanix.Common.Core.Repository.RepositoryItemType.WVTimer },
                { Meldanix.WorkView.ObjectType.GlobalStyles, Meldanix.Common.Core.Repository.RepositoryItemType.WVGlobalStyle },
                { Meldanix.WorkView.ObjectType.MaskDef, Meldanix.Common.Core.Repository.RepositoryItemType.WVAttributeMaskDefinition },
                { Meldanix.WorkView.ObjectType.Mask, Meldanix.Common.Core.Repository.RepositoryItemType.WVAttributeMask },
                { Meldanix.WorkView.ObjectType.LOBInfo, Meldanix.Common.Core.Repository.RepositoryItemType.WVLOBInfo },
                { Meldanix.WorkView.ObjectType.MobileComponent, Meldanix.Common.Core.Repository.RepositoryItemType.WVMobileComponent },
                { Meldanix.WorkView.ObjectType.MobileApp, Meldanix.Common.Core.Repository.RepositoryItemType.WVMobileApp },
                { Meldanix.WorkView.ObjectType.ConstraintSet, Meldanix.Common.Core.Repository.RepositoryItemType.WVConstraintSet },
                { Meldanix.WorkView.ObjectType.Description, Meldanix.Common.Core.Repository.RepositoryItemType.WVDescription },
                { Meldanix.WorkView.ObjectType.Operation, Meldanix.Common.Core.Repository.RepositoryItemType.WVOperation },
                { Meldanix.WorkView.ObjectType.FloatingActionButton, Meldanix.Common.Core.Repository.RepositoryItemType.WVMobileFloatingActionButton },
                { Meldanix.WorkView.ObjectType.FloatingActionButtonProp, Meldanix.Common.Core.Repository.RepositoryItemType.WVMobileFloatingActionButtonProperty },
                { Meldanix.WorkView.ObjectType.MobileAppProp, Meldanix.Common.Core.Repository.RepositoryItemType.WVMobileAppProperty },
                { Meldanix.WorkView.ObjectType.ModuleAssociation, Meldanix.Common.Core.Repository.RepositoryItemType.WVModuleAssociation },
                { Meldanix.WorkView.ObjectType.Component, Meldanix.Common.Core.Repository.RepositoryItemType.WVComponent },
                { Meldanix.WorkView.ObjectType.ComponentProp, Meldanix.Common.Core.Repository.RepositoryItemType.WVComponentProperty },
                { Meldanix.WorkView.ObjectType.ComponentStyle, Meldanix.Common.Core.Repository.RepositoryItemType.WVComponentStyle },
            }.ToArray();
        /// <summary>
        /// The repository item type of a WorkView object type; an object type that is no repository
        /// item of its own is Unknown.
        /// </summary>
        public static Meldanix.Common.Core.Repository.RepositoryItemType GetRepoItemTypeForObjectType(this Meldanix.WorkView.ObjectType objectType) {
            foreach (var pair in ObjectTypeRepoItemTypes) {
                if (pair.Key == objectType) return pair.Value;
            }
            return Meldanix.Common.Core.Repository.RepositoryItemType.Unknown;
        }
        /// <summary>The CSS border-collapse value ("collapse" or "separate").</summary>
        public static string GetBorderCollapseValue(this Meldanix.WorkView.CSSBorderCollapse collapse) {
            return CssKeyword(collapse.ToString());
        }
        /// <summary>
        /// Calls the generic method methodName of type (public or not, instance or static) on
        /// instance, closed over genericArgument, with parameters; returns what it returns.
        /// </summary>
        public static object CallGenericMethodWithReflection(Type type, object instance, string methodName, Type genericArgument, object[] parameters) {
            System.Reflection.MethodInfo method = type.GetMethod(methodName,
                System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static);
            return method.MakeGenericMethod(genericArgument).Invoke(instance, parameters);
        }
        public static TResult CallGenericMethodWithReflection<TResult>(Type type, object instance, string methodName, Type genericArgument, object[] parameters) {
            return (TResult)CallGenericMethodWithReflection(type, instance, methodName, genericArgument, parameters);
        }
        /// <summary>
        /// The repository item type an operation's value names, by the operation property: a class,
        /// attribute, action or mobile component; any other property's value names no item
        /// (Unknown).
        /// </summary>
        public static Meldanix.Common.Core.Repository.RepositoryItemType GetValueRepoItemTypeForOperationProperty(Meldanix.WorkView.OperationProperty property) {
            switch (property) {
                case Meldanix.WorkView.OperationProperty.WVClass:
                    return Meldanix.Common.Core.Repository.RepositoryItemType.WVClass;
                case Meldanix.WorkView.OperationProperty.WVAttribute:
                    return Meldanix.Common.Core.Repository.RepositoryItemType.WVAttribute;
                case Meldanix.WorkView.OperationProperty.WVAction:
                    return Meldanix.Common.Core.Repository.RepositoryItemType.WVAction;
                case Meldanix.WorkView.OperationProperty.MobileComponent:
                    return Meldanix.Common.Core.Repository.RepositoryItemType.WVMobileComponent;
                default:
                    return Meldanix.Common.Core.Repository.RepositoryItemType.Unknown;
            }
        }
    }
}
