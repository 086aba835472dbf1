/*
 * Wraps one stored history record of an attribute change on an object and turns it into display
 * text. Plain fields come straight from the record. Attribute names come from the stock list for
 * IDs 1 to 100, from the attribute provider above 100, and read "System Event" for 0 or below.
 * Start and end values go through one type-driven step: empty booleans become "False",
 * "memoID:<n>" references are replaced by memo text from the history memo provider, rich text
 * loses its HTML tags, and the short forms are cut at 250 characters. Extension methods pick
 * single entries out of a sequence of histories.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Logging;
using FenteLor;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Providers;
using Enumerable = System.Linq.Enumerable;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Core.ObjectHistory
    /// </summary>
    internal class ObjectHistory : BasicDataObjectContainer<rmobjecthistory>, IObjectHistory
    {
        private readonly ICoreAbsStrings _strings;
        private readonly IDataObjectHelper _dataObjectHelper;
        /// <summary>
        /// Limit for the short StartValue and EndValue forms; longer text keeps its first 250
        /// characters plus "...", so at most 253 characters.
        /// </summary>
        private const int MAX_LENGTH = 250;

        /// <summary>
        /// Fails at once on a null string resource or helper, or a data source name that is null,
        /// empty or whitespace; the helper is kept so the providers are read through it on every
        /// access.
        /// </summary>
        internal ObjectHistory(string dataSourceName, rmobjecthistory dataObjectIn,
            IDataObjectHelper dataObjectHelper, ICoreAbsStrings strings)
            : base(dataObjectIn)
        {
            Guard.VerifyArgumentNotNull(strings);
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));
            _strings = strings;
            DataSourceName = dataSourceName;
            _dataObjectHelper = dataObjectHelper;
        }

        /// <inheritdoc />
        public string DataSourceName { get; private set; }

        /// <inheritdoc />
        public IAttributeProvider AttributeProvider => _dataObjectHelper.ProviderAccess.AttributeProvider;

        /// <inheritdoc />
        public IHistMemoProvider HistMemoProvider => _dataObjectHelper.ProviderAccess.HistMemoProvider;

        /// <inheritdoc />
        public long ID
        {
            // ID is the record's transaction ID, not the object's ID; GetEntry matches on it
            // together with AttributeID.
            get => DataObject.transactionid;
            set => DataObject.transactionid = value;
        }

        /// <inheritdoc />
        public long ObjectID => DataObject.objectid;

        /// <inheritdoc />
        public long ClassID => DataObject.classid;

        /// <inheritdoc />
        public long AttributeID => DataObject.attributeid;

        /// <inheritdoc />
        public DateTime TransactionDate => DataObject.transactiondate;

        /// <inheritdoc />
        public string UserName => DataObject.username;

        /// <inheritdoc />
        public string AttributeName
        {
            get
            {
                var ret = string.Empty;
                // Three ranges pick the source of the name: 0 or below is a system event, 1 to 100
                // a stock attribute, anything higher is looked up by data source and ID; ID 56,
                // for example, goes to the stock list.
                if (AttributeID <= 0)
                {
                    ret = "System Event";
                }
                else if (AttributeID <= 100)
                {
                    // A stock ID with no match throws, unlike the lookup above 100, which only
                    // logs.
                    var stockAttribute = (IAttribute)AttributeProvider.GetStockAttributes().Find(AttributeID);
                    if (stockAttribute == null)
                    {
                        throw new Exception(String.Format("Failed to match stock attribute from ID {0}.", AttributeID));
                    }
                    ret = stockAttribute.Name;
                }
                else
                {
                    if (Attribute == null)
                    {
                        // An unresolved attribute falls back to a localized string whose key has
                        // the attribute ID appended, and a warning goes to the error viewer
                        // instead of an exception.
                        ret = _strings.GetString("STR_WV_ATTRIBUTE_COLON" + AttributeID);
                        ErrorViewerWriter.Write(
                            -1,
                            "Warning: Failed to find attribute from ID: " + AttributeID + ". " +
                            "Cannot resolve attribute name for history logs."
                        );
                    }
                    else
                    {
                        ret = Attribute.Name;
                    }
                }
                return ret;
            }
        }

        /// <inheritdoc />
        public string AttributeDisplayName
        {
            get
            {
                var ret = string.Empty;
                // Same ranges as AttributeName, but a missing attribute just leaves the result
                // empty, with no exception and no log entry.
                if (AttributeID <= 0)
                {
                    ret = "System Event";
                }
                else if (AttributeID <= 100)
                {
                    var stockAttribute = AttributeProvider.GetStockAttributes().Find(AttributeID);
                    if (stockAttribute != null)
                    {
                        ret = stockAttribute.DisplayNameLocalized;
                    }
                }
                else if (Attribute != null)
                {
                    ret = Attribute.DisplayNameLocalized;
                }
                return ret;
            }
        }

        /// <inheritdoc />
        public IAttribute Attribute => AttributeProvider.FromID(DataSourceName, AttributeID);

        /// <inheritdoc />
        public string StartValue => GetStartValue(true);

        /// <inheritdoc />
        public string FullStartValue => GetStartValue(false);

        /// <inheritdoc />
        public string EndValue => GetEndValue(true);

        /// <inheritdoc />
        public string FullEndValue => GetEndValue(false);

        /// <inheritdoc/>
        public string GetEndValue(bool truncateAtMaxLength)
        {
            // GetStartValue repeats these steps on the start value, so a change here usually
            // belongs there too.
            var value = DataObject.endvalue;
            var attrType = Attribute?.Type;
            // If the attribute can't be resolved, attrType is null, no case matches and the raw
            // value is kept; each read of Attribute calls FromID again.
            switch (attrType)
            {
                case AttributeType.Boolean:
                    if (string.IsNullOrEmpty(value))
                    {
                        value = bool.FalseString;
                    }
                    break;
                case AttributeType.Memo:
                // Encrypted memos are resolved only when the data length is over 256; shorter ones
                // keep their stored value.
                case AttributeType.MemoEnc when Attribute.DataLen > 256:
                case AttributeType.MemoElectronicPackage:
                    value = getMemoValue(value);
                    break;
                case AttributeType.RichTextEnc:
                    // Rich text is resolved only when it holds a memo reference, and the fetched
                    // memo is reduced to plain text.
                    if (!string.IsNullOrEmpty(value) && value.StartsWith("memoID:",
                        StringComparison.InvariantCultureIgnoreCase))
                    {
                        value = AttributeValueFormattedText.StripHtmlTags(getMemoValue(value));
                    }
                    break;
            }

            // Null skips truncation because the lifted comparison null > 250 is false. A
            // 300-character value becomes its first 250 characters plus "...", while FullEndValue
            // passes false and keeps all 300.
            if (truncateAtMaxLength && value?.Length > MAX_LENGTH)
            {
                value = value.Substring(0, MAX_LENGTH) + "...";
            }

            return value;
        }

        /// <inheritdoc/>
        public string GetStartValue(bool truncateAtMaxLength)
        {
            var value = DataObject.startvalue;
            var attrType = Attribute?.Type;
            switch (attrType)
            {
                case AttributeType.Boolean:
                    if (string.IsNullOrEmpty(value))
                    {
                        value = bool.FalseString;
                    }
                    break;
                case AttributeType.Memo:
                case AttributeType.MemoEnc when Attribute.DataLen > 256:
                case AttributeType.MemoElectronicPackage:
                    value = getMemoValue(value);
                    break;
                case AttributeType.RichTextEnc:
                    if (!string.IsNullOrEmpty(value) && value.StartsWith("memoID:",
                        StringComparison.InvariantCultureIgnoreCase))
                    {
                        value = AttributeValueFormattedText.StripHtmlTags(getMemoValue(value));
                    }
                    break;
            }

            if (truncateAtMaxLength && value?.Length > MAX_LENGTH)
            {
                value = value.Substring(0, MAX_LENGTH) + "...";
            }

            return value;
        }

        /// <summary>
        /// Get the history memo value
        /// If the value doesn't start with memoID, return the passed in value
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private string getMemoValue(string value)
        {
            // The prefix test ignores case; values without it, null included, are returned
            // unchanged.
            if (value != null && value.StartsWith("memoID:", StringComparison.InvariantCultureIgnoreCase))
            {
                var id = value.Replace("memoID:", "");
                // The rest must be a whole number, or Convert.ToInt64 throws to the caller of the
                // value property; "memoID:42" gives 42.
                var historyId = Convert.ToInt64(id);
                var memoValue = string.Empty;
                // An ID of 0 or less returns an empty string without calling the provider.
                if (historyId > 0)
                {
                    var history = HistMemoProvider.GetDecryptedMemoHistory(DataSourceName, historyId, Attribute);
                    // A missing memo yields the localized missing-text message formatted with the
                    // ID, plus a warning naming the attribute.
                    if (history == null)
                    {
                        memoValue = string.Format(
                            _strings.GetString("STR_RC_WV_MISSING_MEMOTEXT"), historyId);
                        var msg = string.Format("Warning: Failed to get the history record text for attribute: " +
                            "{0} ({1}) [{2}]", Attribute.Name, Attribute.ID, id);
                        ErrorViewerWriter.Write(-1, msg);
                    }
                    else
                    {
                        memoValue = history.Memo;
                    }
                }
                return memoValue;
            }

            return value;
        }

        public object _dataObjectHelperProviderAccess { get; private set; }
    }

    /// <summary>
    /// WorkView provides the ability to historize object 
    /// instance changes to meet auditing need and maintain object data quality. 
    /// </summary>
    internal static class ObjectHistoryExtensions
    {
        /// <summary>
        /// Finds the institution change.
        /// </summary>
        /// <param name="objectHistories">The object histories.</param>
        /// <returns>IObjectHistory.</returns>
        public static IObjectHistory FindInstitutionChange(this IEnumerable<IObjectHistory> objectHistories)
        {
            // Returns the first history with attribute ID 56, or null; every element must be an
            // ObjectHistory, as the foreach casts each item and throws InvalidCastException
            // otherwise.
            foreach (ObjectHistory objectHistory in objectHistories)
            {
                if (objectHistory.AttributeID == 56)
                {
                    return objectHistory;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the entry.
        /// </summary>
        /// <param name="objectHistories">The object histories.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="attributeId">The attribute identifier.</param>
        /// <returns>IObjectHistory.</returns>
        public static IObjectHistory GetEntry(this IEnumerable<IObjectHistory> objectHistories, long id, long attributeId)
        {
            // Both IDs must match; the scan runs in sequence order, so among duplicates the
            // earliest wins, and null means no match.
            foreach (IObjectHistory objectHistory in objectHistories)
            {
                if ((objectHistory.ID == id) && (objectHistory.AttributeID == attributeId))
                {
                    return objectHistory;
                }
            }
            return null;
        }
    }
}
