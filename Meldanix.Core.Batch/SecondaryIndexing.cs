/*
 * Turns posted form XML into keyword records for secondary indexing, and compares such records
 * with a document's existing keywords. GetKeywordRecordListFromXmlData reads a form template's
 * data-bound fields and repeaters, builds a keyword per field, and groups the keywords into
 * records by the document type's keyword record types. ComparePrimaryAndSecondaryIndexingKeywords
 * takes that list (or any record list) and pairs each original keyword or multi-instance record
 * with its closest secondary counterpart using a character-position similarity score. It emits one
 * element per pairing and one per leftover secondary item. The private helpers do the scoring, the
 * element building and the conversion of form values into normalized keyword strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms;
using Meldanix.Core.Forms;
using Meldanix.Keywords;
using Meldanix.Types;
using Meldanix.Types.Emit;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;

namespace Meldanix.Core.Batch
{
    /// <summary>
    /// the secondary indexing class.
    /// </summary>
    public static class SecondaryIndexing
    {
        /// <summary>
        /// Returns a keyword record list from an xml string using the specified document type and form template.
        /// </summary>
        /// <param name="session">the Session.</param>
        /// <param name="docType">the document type.</param>
        /// <param name="xmlData">the xml string containing keyword information.</param>
        /// <param name="templateId">the template ID.</param>
        /// <param name="revisionNumber">the template revision number.</param>
        /// <returns>A keyword record list.</returns>
        public static KeywordRecordList GetKeywordRecordListFromXmlData(Session session, DocumentType docType, string xmlData, long templateId, long revisionNumber)
        {
            // Both true flags are passed straight to the repository; the template's Fields and
            // Repeaters drive everything below, so the XML is read only through this template's
            // field definitions.
            UnityForm formTemplate = ((IUnityFormRepository)new Meldanix.Core.Forms.FormTemplateRepository(session)).GetFormTemplateByID(templateId, revisionNumber, true, true);
            XmlFormInput dataInput = new XmlFormInput(xmlData);
            // Maps each reference-type record type to the single record built for it, so that all
            // fields of one record type land in one record rather than one record per field.
            Dictionary<KeywordRecordType, KeywordRecord> keywordRecords = new Dictionary<KeywordRecordType, KeywordRecord>();
            KeywordRecordList keywordRecordsForSecondaryIndexing = new KeywordRecordList();
            KeywordList standaloneKeywords = new KeywordList();
            // Reference records enter the output in the order their first field appears. Repeater
            // records follow them, and the standalone record, if any, comes last.
            foreach (FormField formField in formTemplate.Fields)
            {
                if (formField.FieldSource == (long)FieldSource.Data)
                {
                    FieldValue fullValue;
                    // The success flag is ignored; a field missing from the XML leaves fullValue
                    // null and still yields a keyword with an empty normalized value.
                    dataInput.TryGetValue(formField, out fullValue);
                    Keyword keywordFromFormField = getKeywordFromUnityFormField(session, formField, fullValue);
                    // A null keyword means the field's source parameter named no known keyword
                    // type, so the field is skipped entirely.
                    if (keywordFromFormField != null)
                    {
                        KeywordRecordType keywordRecordTypeForSecondaryIndexingKeyword = null;
                        // Only record types stored as Reference are grouped here. A keyword type
                        // with no record type in this document type, or with any other storage
                        // type, falls through to the standalone list.
                        if (docType.GetKeywordRecordTypeForKeywordType(keywordFromFormField.KeywordType.ID, out keywordRecordTypeForSecondaryIndexingKeyword) && keywordRecordTypeForSecondaryIndexingKeyword.Type == KeywordStorageType.Reference)
                        {
                            KeywordRecord currentKrDataObject;
                            // First field seen for this record type creates the record and adds it
                            // to the output once; later fields of the same type reuse it.
                            if (!keywordRecords.TryGetValue(keywordRecordTypeForSecondaryIndexingKeyword, out currentKrDataObject))
                            {
                                currentKrDataObject = keywordRecordTypeForSecondaryIndexingKeyword.CreateKeywordRecord(session);
                                keywordRecords.Add(keywordRecordTypeForSecondaryIndexingKeyword, currentKrDataObject);
                                keywordRecordsForSecondaryIndexing.Add(currentKrDataObject);
                            }

                            currentKrDataObject.SetKeyword(keywordFromFormField);
                        }
                        else
                        {
                            // A second keyword object is built from the same field and value
                            // rather than reusing keywordFromFormField.
                            standaloneKeywords.Add(getKeywordFromUnityFormField(session, formField, fullValue));
                        }
                    }
                }
            }

            foreach (RepeaterFormField formFieldRepeater in formTemplate.Repeaters)
            {
                long id;
                List<RepeaterItem> fieldValues;
                // Repeaters only count when their source is Data and the XML holds values for
                // them; the returned id is not used.
                if (formFieldRepeater.FieldSource == (long)FieldSource.Data && dataInput.TryGetRepeaterValues(formFieldRepeater, out id, out fieldValues))
                {
                    if (fieldValues != null)
                    {
                        // The repeater's source parameter is read as a keyword record type ID. If
                        // the document type has no such record type, the repeater's rows are
                        // dropped.
                        KeywordRecordType krt = docType.KeywordRecordTypes.Find(Convert.ToInt64(formFieldRepeater.FieldSourceParameter));
                        if (krt != null)
                        {
                            // Each repeater row becomes its own record, so three rows give three
                            // records of the same type, all added to the output.
                            foreach (RepeaterItem ri in fieldValues)
                            {
                                KeywordRecord krDataObject = krt.CreateKeywordRecord(session);
                                krDataObject.ID = Convert.ToInt64(formFieldRepeater.FieldSourceParameter);
                                foreach (RepeaterFieldValue repValue in ri.Values)
                                {
                                    krDataObject.SetKeyword(getKeywordFromUnityFormField(session, repValue.Field as FormField, repValue.Value));
                                }

                                keywordRecordsForSecondaryIndexing.Add(krDataObject);
                            }
                        }
                    }
                }
            }

            // Standalone keywords are bundled into a single record only when at least one exists,
            // so an all-reference form adds no empty standalone record.
            if (standaloneKeywords.Count > 0)
            {
                KeywordRecord standaloneKrDataObject = KeywordRecordType.StandaloneKeywordRecordType.CreateKeywordRecord(session, standaloneKeywords);
                keywordRecordsForSecondaryIndexing.Add(standaloneKrDataObject);
            }

            return keywordRecordsForSecondaryIndexing;
        }

        /// <summary>
        /// Creates an ElementList containing the comparison results from a primary and seconday indexing keyword record list.
        /// </summary>
        /// <param name="session">The Session.</param>
        /// <param name="document">The Document.</param>
        /// <param name="secondaryIndexingKeywords">The Keyword records.</param>
        /// <returns>An ElementList.</returns>
        public static Meldanix.Types.ElementList ComparePrimaryAndSecondaryIndexingKeywords(Session session, Document document, KeywordRecordList secondaryIndexingKeywords)
        {
            KeywordList originalKeywords = new KeywordList();
            KeywordRecordList originalMultiKeywordRecords = new KeywordRecordList();
            // Keywords of Standalone and Reference records are flattened into one list and matched
            // one by one, while Independent records are matched as whole records.
            KeywordList secondaryKeywords = getNonMikgKeywordListFromKeywordRecordList(secondaryIndexingKeywords);
            KeywordRecordList secondaryMikgRecords = new KeywordRecordList(secondaryIndexingKeywords.Where<KeywordRecord>(record => record.Type == KeywordStorageType.Independent));
            // With no document, the original lists stay empty, so every secondary keyword and
            // record is reported as unmatched with an empty original value.
            if (document != null)
            {
                originalKeywords = getNonMikgKeywordListFromKeywordRecordList(document.KeywordRecords);
                originalMultiKeywordRecords = new KeywordRecordList(document.KeywordRecords.Where<KeywordRecord>(record => record.Type == KeywordStorageType.Independent));
            }

            Meldanix.Types.ElementList resultsElement = new Meldanix.Types.ElementList("Keywords");
            foreach (Keyword originalKeyword in originalKeywords)
            {
                // Candidates are limited to the same keyword type, so a value is never paired
                // across types.
                KeywordList matchingKeywords = new KeywordList(secondaryKeywords.Where<Keyword>(key => key.KeywordType.ID == originalKeyword.KeywordType.ID));
                Keyword matchingKeyword = findBestKeywordMatch(originalKeyword, matchingKeywords);
                string matchingKeywordValue = matchingKeyword != null ? matchingKeyword.LocalizedString : string.Empty;
                // This loop runs only when document is non-null (otherwise originalKeywords is
                // empty), which is why document.DocumentType needs no null check here.
                resultsElement.Add(getKeywordAsElement(session, originalKeyword, document.DocumentType, originalKeyword.LocalizedString, matchingKeywordValue));
                // Removing the chosen match stops it from pairing with a second original keyword
                // of the same type and keeps it out of the unmatched pass below.
                secondaryKeywords.Remove(matchingKeyword);
            }

            foreach (KeywordRecord originalKeywordRecord in originalMultiKeywordRecords)
            {
                // Records are paired only with secondary records of the same keyword record type,
                // then scored by their first keyword.
                KeywordRecordList matchingKeywordRecords = new KeywordRecordList(secondaryMikgRecords.Where<KeywordRecord>(record => record.KeywordRecordTypeID == originalKeywordRecord.KeywordRecordTypeID));
                KeywordRecord matchingKeywordRecord = findBestKeywordRecordMatch(originalKeywordRecord, matchingKeywordRecords);
                resultsElement.Add(getKeyRecordElementFromOriginalRecord(session, originalKeywordRecord, matchingKeywordRecord, document.DocumentType));
                secondaryMikgRecords.Remove(matchingKeywordRecord);
            }

            // Whatever survives the removals above had no original counterpart; each gets an empty
            // OrigValue.
            foreach (Keyword unmatchedKeyword in secondaryKeywords)
            {
                resultsElement.Add(getKeywordAsElement(session, unmatchedKeyword, document?.DocumentType, string.Empty, unmatchedKeyword.LocalizedString));
            }

            foreach (KeywordRecord unmatchedKeywordRecord in secondaryMikgRecords)
            {
                resultsElement.Add(getKeyRecordElementFromSecondaryRecordWithoutMatch(session, unmatchedKeywordRecord, document?.DocumentType));
            }

            return resultsElement;
        }

        /// <summary>
        /// Scores how alike two strings are by position, from 0 to 1: the share of character
        /// positions that agree once the shorter string is padded with spaces to the longer length.
        /// For example, "12" against "123" pads to "12 ", one position differs, and the
        /// left-aligned score is 2/3. The higher of two alignment scores is returned. With both
        /// strings empty, the division is 0/0 and yields NaN, which never compares greater than the
        /// best score.
        /// </summary>
        private static float findMacthCode(string originalKeyword, string secondaryIndexingKeyword)
        {
            string alignedToLeft = string.Empty;
            string alignedToRight = string.Empty;
            // Whichever string is shorter (or the original, on equal length) becomes the one that
            // is padded, so index loops over longerStringLength stay within both strings.
            if (originalKeyword.Length <= secondaryIndexingKeyword.Length)
            {
                alignedToLeft = originalKeyword;
                alignedToRight = secondaryIndexingKeyword;
            }
            else
            {
                alignedToLeft = secondaryIndexingKeyword;
                alignedToRight = originalKeyword;
            }

            int lengthDifference = alignedToRight.Length - alignedToLeft.Length;
            int longerStringLength = alignedToRight.Length;
            int charMissmatchCount = 0;
            for (int i = 0; i < lengthDifference; i++)
            {
                alignedToLeft += " ";
            }

            for (int i = 0; i < longerStringLength; i++)
            {
                if (alignedToLeft[i] != alignedToRight[i])
                {
                    charMissmatchCount++;
                }
            }

            float alignedLeftMatchCode = (float)(longerStringLength - charMissmatchCount) / longerStringLength;
            alignedToLeft.TrimEnd(new char[] { ' ' });
            charMissmatchCount = 0;
            // Leading spaces are added so the padded string is shifted right by the length
            // difference before the second count.
            for (int i = 0; i < lengthDifference; i++)
            {
                alignedToLeft = " " + alignedToLeft;
            }

            // The second count compares the first longerStringLength positions of the shifted
            // string against the longer string.
            for (int i = longerStringLength - 1; i >= 0; i--)
            {
                if (alignedToLeft[i] != alignedToRight[i])
                {
                    charMissmatchCount++;
                }
            }

            float alignedRightMatchCode = (float)(longerStringLength - charMissmatchCount) / longerStringLength;
            return Math.Max(alignedLeftMatchCode, alignedRightMatchCode);
        }

        /// <summary>
        /// Returns the first candidate whose first keyword has the same type and normalized value
        /// as the original's first keyword. Failing that, it returns the candidate with the highest
        /// score, ties keeping the earlier one because the comparison is strict. An empty candidate
        /// list returns null.
        /// </summary>
        private static KeywordRecord findBestKeywordRecordMatch(KeywordRecord originalKeywordRecord, KeywordRecordList matchingKeywordRecords)
        {
            KeywordRecord bestMatch = null;
            Keyword originalFirstKeyword = originalKeywordRecord.Keywords.FirstOrDefault<Keyword>();
            float curMatchCode = 0;
            // Starting below zero lets the first candidate with any real score, even 0, become the
            // best match.
            float bestMatchCode = -1;
            foreach (KeywordRecord keywordRecord in matchingKeywordRecords)
            {
                Keyword firstKeyword = keywordRecord.Keywords.FirstOrDefault<Keyword>();
                // A candidate with no keywords is compared as an empty string with keyword type 0,
                // so it can never be an exact match.
                string firstKeywordValue = firstKeyword != null ? firstKeyword.NormalizedString : string.Empty;
                long firstKeywordTypeID = firstKeyword != null ? firstKeyword.KeywordType.ID : 0;
                if (originalFirstKeyword.KeywordType.ID == firstKeywordTypeID && originalFirstKeyword.NormalizedString.Equals(firstKeywordValue))
                {
                    return keywordRecord;
                }

                curMatchCode = findMacthCode(originalFirstKeyword.NormalizedString, firstKeywordValue);
                if (curMatchCode > bestMatchCode)
                {
                    bestMatchCode = curMatchCode;
                    bestMatch = keywordRecord;
                }
            }

            return bestMatch;
        }

        /// <summary>
        /// Same rule as the record version, but per keyword: exact type and normalized value wins
        /// at once, otherwise the highest score, with earlier candidates winning ties. The caller
        /// already filters by type, so the type test only matters for the value.
        /// </summary>
        private static Keyword findBestKeywordMatch(Keyword originalKeyword, KeywordList matchingKeywords)
        {
            Keyword bestMatch = null;
            float curMatchCode = 0;
            float bestMatchCode = -1;
            foreach (Keyword keyword in matchingKeywords)
            {
                string keyValue = keyword.NormalizedString;
                long keyTypeID = keyword.KeywordType.ID;
                if (originalKeyword.KeywordType.ID == keyTypeID && originalKeyword.NormalizedString.Equals(keyValue))
                {
                    return keyword;
                }

                curMatchCode = findMacthCode(originalKeyword.NormalizedString, keyValue);

                if (curMatchCode > bestMatchCode)
                {
                    bestMatchCode = curMatchCode;
                    bestMatch = keyword;
                }
            }

            return bestMatch;
        }

        private static KeywordList getNonMikgKeywordListFromKeywordRecordList(KeywordRecordList keywordRecordList)
        {
            KeywordList standaloneKeywords = new KeywordList();
            // Independent records are left out because the comparison handles them as whole
            // records.
            foreach (KeywordRecord record in keywordRecordList.Where<KeywordRecord>(record => record.Type == KeywordStorageType.Standalone || record.Type == KeywordStorageType.Reference))
            {
                standaloneKeywords.AddRange(record.Keywords);
            }

            return standaloneKeywords;
        }

        private static Meldanix.Types.Element getKeywordAsElement(Session session, Keyword keyword, DocumentType docType, string originalKeywordValue, string secondaryIndexingKeywordValue)
        {
            // The element's key names, including the spelling of ExcludeFromSecIndeixng, are part
            // of the produced output, so changing them changes what consumers of the element
            // receive.
            return new Meldanix.Types.Element("keyword")
            {
                ["ID"] = keyword.KeywordType.ID,
                ["Name"] = keyword.KeywordType.Name,
                ["OrigValue"] = originalKeywordValue,
                ["SecValue"] = secondaryIndexingKeywordValue,
                ["ExcludeFromSecIndeixng"] = shouldExcludeKeywordFromSecondaryIndexing(session, keyword.KeywordType, docType)
            };
        }

        /// <summary>
        /// Lists every keyword of the original record, each paired with the first keyword of the
        /// same type in the matched secondary record. Secondary keywords whose type is absent from
        /// the original record are not reported here.
        /// </summary>
        private static Meldanix.Types.Element getKeyRecordElementFromOriginalRecord(Session session, KeywordRecord originalKeywordRecord, KeywordRecord secondaryIndexingKeywordRecordMatch, DocumentType docType)
        {
            Meldanix.Types.Element resultsElement = new Meldanix.Types.Element("keywordRecord");
            resultsElement["GroupID"] = originalKeywordRecord.KeywordRecordTypeID;
            Meldanix.Types.ElementList keywordsElement = new Meldanix.Types.ElementList("keywords");
            foreach (Keyword originalKeyword in originalKeywordRecord.Keywords)
            {
                var matchingKey = secondaryIndexingKeywordRecordMatch != null ?
                                     secondaryIndexingKeywordRecordMatch.Keywords.Where<Keyword>(key => key.KeywordType.ID == originalKeyword.KeywordType.ID).FirstOrDefault()
                                     : null;
                // An empty secondary value marks either no matched record or no keyword of that
                // type inside it.
                string matchingKeywordValue = matchingKey != null ? matchingKey.LocalizedString : string.Empty;
                keywordsElement.Add(getKeywordAsElement(session, originalKeyword, docType, originalKeyword.LocalizedString, matchingKeywordValue));
            }

            resultsElement["keywords"] = keywordsElement;
            return resultsElement;
        }

        private static Meldanix.Types.Element getKeyRecordElementFromSecondaryRecordWithoutMatch(Session session, KeywordRecord secondaryKeywordRecord, DocumentType docType)
        {
            Meldanix.Types.Element resultsElement = new Meldanix.Types.Element("keywordRecord");
            resultsElement["GroupID"] = secondaryKeywordRecord.KeywordRecordTypeID;
            Meldanix.Types.ElementList keywordsElement = new Meldanix.Types.ElementList("keywords");
            foreach (Keyword secondaryIndexingKeyword in secondaryKeywordRecord.Keywords)
            {
                keywordsElement.Add(getKeywordAsElement(session, secondaryIndexingKeyword, docType, string.Empty, secondaryIndexingKeyword.LocalizedString));
            }

            resultsElement["keywords"] = keywordsElement;
            return resultsElement;
        }

        /// <summary>
        /// Without a document type (the no-document case) or a keyword type, the keyword is
        /// reported as not excluded.
        /// </summary>
        private static bool shouldExcludeKeywordFromSecondaryIndexing(Session session, KeywordType keywordType, DocumentType docType)
        {
            if (docType == null || keywordType == null)
            {
                return false;
            }

            return keywordType.ExcludeFromDoubleBlindIndexing(docType);
        }

        private static Keyword getKeywordFromUnityFormField(Session session, FormField field, FieldValue fieldValue)
        {
            Keyword returnValue = null;
            // The format decides whether the value is normalized with its mask kept, see
            // getUnityFieldValueFormat.
            ValueFormat valFormat = getUnityFieldValueFormat(field, session.DataSourceName);

            // Normalization runs only for a value whose text is non-empty; null or empty values
            // become an empty normalized string.
            string keyValue = fieldValue != null && fieldValue.Value != null && !string.IsNullOrEmpty(fieldValue.Value.ToString()) ? fieldValue.GetNormalizedString(valFormat) : string.Empty;
            // The field's source parameter is read as a keyword type ID; an unknown ID makes this
            // method return null.
            KeywordType kt = KeywordType.FromID(session.DataSourceName, Convert.ToInt64(field.FieldSourceParameter));
            if (kt != null)
            {
                returnValue = KeywordType.CreateKeyword(session, kt);
                returnValue.SetNormalizedString(keyValue);
            }

            return returnValue;
        }

        private static ValueFormat getUnityFieldValueFormat(FormField field, string dataSource)
        {
            // Defaults are unmasked, with normalized date-only and date-time formats.
            ValueFormat returnValue = new ValueFormat
            {
                Masked = false,
                NormalizedDateFormat = DateTimeFormat.DateOnly,
                NormalizedDateTimeFormat = DateTimeFormat.DateTime
            };

            // Masking is turned on only when the field is data-bound, has a non-empty mask, and
            // its keyword type is set to store the mask; any other field keeps the unmasked
            // default.
            if (field is FormField && field.FieldSource == (long)FieldSource.Data && !string.IsNullOrEmpty(field.Mask))
            {
                // set mask preference for punctuation fields
                long kwType = Convert.ToInt64(field.FieldSourceParameter);
                KeywordType kt = KeywordType.GetKeywordTypes(dataSource).Find(kwType);
                if (kt != null && kt.StoreMask)
                {
                    returnValue.Masked = true;
                }
            }

            return returnValue;
        }
    }
}
