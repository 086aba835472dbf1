using System;
using System.Globalization;
using Meldanix.Types;
using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Utilities
{
    /// <summary>
    /// Builds keyword records for a document type from the element list the script supplies.
    /// </summary>
    internal static class KkrSerializer
    {
        /// <summary>
        /// A docTypeID of zero or less gives an empty list without reading kkrList. Otherwise the
        /// result always starts with a blank standalone record.
        /// </summary>
        public static KeywordRecordList CreateKeywordRecordList(Application app, ElementList kkrList, long docTypeID)
        {
            if (docTypeID <= 0) { return new KeywordRecordList(); }

            // Convert the document type from its ID to a docType object.
            var docType = app.Core.DocumentTypes.Find(docTypeID);
            if (docType == null)
            {
                throw new ArgumentException($"Could not find Document Type with ID {docTypeID}.");
            }

            // Go ahead and create combos of the document type and keyword record type since they're used a lot within
            // this method and we don't want to constantly look them up.
            var krtList = docType.KeywordRecordTypes;
            var docKRs = new KeywordRecordList();

            // Start by adding the standalone keyword record.
            docKRs.Add(krtList.Find(krt => krt.RecordType == RecordType.StandAlone)
                         .CreateEditableKeywordRecord().KeywordRecord);

            foreach (Element kkrElm in kkrList)
            {
                // An element with "GroupID" describes a whole multi-instance record, and an
                // element without it is a single keyword.
                if (kkrElm.ContainsProperty("GroupID"))
                {
                    // Grab the associated keyword record type.
                    var krt = krtList.Find(Convert.ToInt64(kkrElm["GroupID"]));
                    if (krt == null)
                    {
                        throw new Exception(
                            $"Could not find Keyword Record Type {kkrElm["GroupID"]} on Document Type.");
                    }

                    var kr = krt.CreateEditableKeywordRecord();
                    var valuesProvided = false;

                    // If we find keywords, add them to the keyword record and flag that we need to use this keyword
                    // record.
                    foreach (Element kwElm in kkrElm["keywords"] as ElementList)
                    {
                        // Attempt to create the keyword from the keyword element.
                        var kw = KeywordFromElement(app, kwElm);
                        // Blank keywords are still added to the record, but an all-blank group is
                        // dropped entirely.
                        if (!kw.IsBlank) { valuesProvided = true; }
                        kr.AddKeyword(kw);
                    }

                    // Only add the keyword record to the document if we have keyword values for it.
                    if (valuesProvided)
                    {
                        // If an ID is provided, assume the user wants to update the specified kr, otherwise we assume
                        // it should get just added.
                        if (kkrElm.ContainsProperty("ID"))
                        {
                            kr.KeywordRecord.ID = Convert.ToInt64(kkrElm["ID"]);
                        }

                        docKRs.Add(kr.KeywordRecord);
                    }
                }
                else
                {
                    // Attempt to create the keyword from the keyword element.
                    var kw = KkrSerializer.KeywordFromElement(app, kkrElm);

                    // Determine which keyword record type the keyword fits in.
                    var krt = krtList.Find(r => r.KeywordTypes.Contains(kw.KeywordType));
                    if (krt == null)
                    {
                        throw new Exception(
                            $"Could not find Keyword Record Type containing Keyword Type {kw.KeywordType.Name}");
                    }

                    // Indexed keyword
                    if (krt.RecordType == RecordType.Indexed)
                    {
                        // See if the document already contains a keyword record for the associated keyword record
                        // type.
                        var kr = docKRs.Find(krt);
                        if (kr == null)
                        {
                            kr = krt.CreateEditableKeywordRecord().KeywordRecord;
                            docKRs.Add(kr);
                        }
                        kr.Keywords.Add(kw);
                    }
                    // Standalone and any other keyword.
                    else
                    {
                        // Since we don't know if the document has an existing standalone keyword record, we've already
                        // created a blank standalone keyword record so we don't have to do a find each time. Then we
                        // just add the keyword to the existing standalone keyword record.

                        // We do now still need to ignore blank keyword values since they're not allowed to be set to
                        // standalone keywords.
                        if (!kw.IsBlank)
                        {
                            docKRs.StandaloneKeywordRecord.Keywords.Add(kw);
                        }
                    }
                }
            }

            return docKRs;
        }

        /// <summary>
        /// A null or empty "Value" gives a blank keyword of any data type. Numbers and dates are
        /// parsed with the invariant culture, so "1.5" means one and a half whatever the server
        /// locale is.
        /// </summary>
        public static Keyword KeywordFromElement(Application app, Element kkr)
        {
            // Get the keyword type
            var keywordType = app.Core.KeywordTypes.Find(Convert.ToInt64(kkr["ID"]));
            if (keywordType == null)
            {
                throw new Exception($"Could not find Keyword Type with ID {kkr["ID"]}.");
            }

            // Create a keyword object of the keyword type we got.
            Keyword kw;
            if (string.IsNullOrEmpty(Convert.ToString(kkr["Value"])))
            {
                kw = keywordType.CreateBlankKeyword();
            }
            else
            {
                switch (keywordType.DataType)
                {
                    case KeywordDataType.AlphaNumeric:
                        kw = keywordType.CreateKeyword(Convert.ToString(kkr["Value"]));
                        break;
                    case KeywordDataType.Numeric20:
                    case KeywordDataType.Currency:
                        kw = keywordType.CreateKeyword(Convert.ToDecimal(kkr["Value"], CultureInfo.InvariantCulture));
                        break;
                    case KeywordDataType.SpecificCurrency:
                        kw = keywordType.CreateKeyword(Convert.ToDecimal(kkr["Value"], CultureInfo.InvariantCulture));
                        // The currency format is looked up from the element's "CurrencyFormat" ID.
                        kw.CurrencyFormat =
                            app.Core.CurrencyFormats.Find(Convert.ToInt64(kkr["CurrencyFormat"]));
                        break;
                    case KeywordDataType.Numeric9:
                        kw = keywordType.CreateKeyword(Convert.ToInt64(kkr["Value"], CultureInfo.InvariantCulture));
                        break;
                    case KeywordDataType.FloatingPoint:
                        kw = keywordType.CreateKeyword(Convert.ToDouble(kkr["Value"], CultureInfo.InvariantCulture));
                        break;
                    case KeywordDataType.Date:
                    case KeywordDataType.DateTime:
                        kw = keywordType.CreateKeyword(Convert.ToDateTime(kkr["Value"], CultureInfo.InvariantCulture));
                        break;
                    default:
                        // Any data type not listed above is rejected, with its numeric value given
                        // in the message.
                        throw new InvalidOperationException($"Invalid Keyword datatype: {(int)keywordType.DataType}.");
                }
            }

            return kw;
        }
    }
}
