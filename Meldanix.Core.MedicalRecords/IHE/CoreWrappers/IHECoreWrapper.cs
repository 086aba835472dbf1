/*
 * Gives the IHE layer one entry point to session-bound core services: key generation, license
 * checks, the customer number, loading documents and file types, and building index values
 * (keywords) from incoming text. Most calls use the data source name of the session given to the
 * constructor. LoadDocument and LoadFileType use the session of the root passed to them instead. A
 * failed lookup is logged and returns null rather than throwing. CreateKeyword first resolves the
 * index type, then parses the text by that type's data type. Any failure gives null, which
 * DocumentStorageProvider.createKeywords drops.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Globalization;

using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.MedicalRecords.IHE;
using Meldanix.Core.License;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing;
using Meldanix.Data;
using Meldanix.Keywords;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.CoreWrappers
{
    /// <inheritdoc />
    public class IHECoreWrapper : ICoreWrapper
    {
        private readonly Session _session;
        /// <inheritdoc />
        public IHECoreWrapper(Session session)
        {
            // The session is not null-checked. A null session fails only at the first call that
            // reads its DataSourceName.
            _session = session;
        }

        /// <inheritdoc />
        public long GenerateLegacyKey(LegacyKeys key)
        {
            return KeyGenerator.GenerateLegacyKey(_session.DataSourceName, key);
        }

        /// <inheritdoc />
        public bool IsLicensed(ServerProductCode code)
        {
            // The license is checked again on every call against the session's data source. No
            // result is kept between calls.
            return LicenseManager.GetLicenseManager(_session.DataSourceName)
                                 .IsProductLicensed(code);
        }

        /// <inheritdoc />
        public long GetCustomerNumber()
        {
            return SystemProperties.GetSystemProperties(_session.DataSourceName)
                                   .CustomerNumber;
        }

        /// <inheritdoc />
        public Keyword CreateKeyword(
            IKeywordData keywordData)
        {
            Guard.VerifyArgumentNotNull(keywordData, nameof(keywordData));

            // A null type from getKeyType goes straight through to createKeywordInternal, which
            // then returns null without reading the value.
            var keyType = getKeyType(keywordData.KeywordTypeID);

            return createKeywordInternal(keyType, keywordData.Value);
        }

        /// <inheritdoc />
        public ICoreDocumentWrapper LoadDocument(
            IDataAccessRoot root,
            long documentID)
        {
            IHEWriter.WriteDebug(
                $"Loading document with ID: {documentID}");

            var document = Document.FromID(
                root.Session,
                documentID);

            // The error is logged here, so callers only need to check for null before using the
            // result.
            if (document == null)
            {
                IHEWriter.WriteError($"Document with ID: '{documentID}' was not found.");

                return null;
            }

            return new CoreDocumentWrapper(document);
        }

        /// <inheritdoc />
        public IFileTypeWrapper LoadFileType(
            IDataAccessRoot root,
            long fileTypeID)
        {
            var fileType =
                FileType.FromID(root.Session.DataSourceName, fileTypeID);

            if (fileType == null)
            {
                IHEWriter.WriteError($"FileType with ID: '{fileTypeID}' was not found.");

                return null;
            }

            return new FileTypeWrapper(fileType);
        }

        private KeywordType getKeyType(long keywordTypeID)
        {
            var keyType = KeywordType.FromID(_session.DataSourceName, keywordTypeID);

            // ID 0 is treated as not found even if a lookup would return a type for it; callers
            // get null and skip the value.
            if (keywordTypeID == 0 || keyType == null)
            {
                IHEWriter.WriteWarning($"Keyword type: {keywordTypeID} was not found.");

                return null;
            }

            return keyType;
        }

        /// <summary>
        /// Returns null for an unknown type or a value that cannot be parsed, so one bad value
        /// never aborts storing the whole document.
        /// </summary>
        private Keyword createKeywordInternal(
            KeywordType keyType,
            string value)
        {
            if (keyType == null)
                return null;

            // The index value is created before parsing. If parsing throws, this object is
            // discarded and null is returned.
            var keyword = keyType.CreateKeyword(_session);

            try
            {
                // Example: for a Long type, "42" becomes 42, but "4.2" makes long.Parse throw. The
                // catch below then logs the failure and returns null.
                switch (keyType.DataType)
                {
                    case KeywordDataType.Date:
                    case KeywordDataType.DateTime:
                        // The date pattern is picked from the value's own shape, then parsed with
                        // invariant culture so server regional settings cannot change the result.
                        var dateFormat = DateFormatter.Instance.GetDateFormat(value);
                        // Date/DateTime always parse to Invariant format
                        var dateValue = DateTime.ParseExact(value, dateFormat, DateTimeFormatInfo.InvariantInfo);
                        keyword.SetValue(dateValue);
                        break;
                    case KeywordDataType.Float:
                        // Invariant culture means "." is always the decimal separator: "12.5"
                        // parses as 12.5, while "12,5" throws and the value is dropped.
                        var floatValue = double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
                        keyword.SetValue(floatValue);
                        break;
                    case KeywordDataType.Numeric:
                    case KeywordDataType.Currency:
                    case KeywordDataType.Money:
                        // decimal.Parse uses NumberStyles.Number by default. Under invariant
                        // culture, "1,234.50" parses to 1234.50, with "," read as a thousands
                        // separator.
                        var decimalValue = decimal.Parse(value, CultureInfo.InvariantCulture);
                        keyword.SetValue(decimalValue);
                        break;
                    case KeywordDataType.Long:
                        var longValue = long.Parse(value, CultureInfo.InvariantCulture);
                        keyword.SetValue(longValue);
                        break;
                    case KeywordDataType.String:
                    case KeywordDataType.Memo:
                    case KeywordDataType.Barcode:
                    case KeywordDataType.OnBaseDataKey:
                        // Text types are passed through unparsed, so they cannot fail here.
                        keyword.SetValue(value);
                        break;
                    // Data types not listed leave the index value empty but still return it.
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                // The exception is logged first, then a message naming the rejected value and the
                // index type ID.
                IHEWriter.WriteError(e, true);
                IHEWriter.WriteError(
                    $"Could not store value: {value} under keyword: {keyType.ID}.");

                return null;
            }

            return keyword;
        }
    }
}
