using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.BarcodeRecognition;
using Meldanix.Impersonation;
using Meldanix.Keywords;
using Meldanix.Types;
using Meldanix.Types.Serialization;


namespace Meldanix.Core.Scanning
{
    /// <summary>
    /// Contains helper methods for setting the default values for document type specific keywords during scanning
    /// </summary>
    public static class BarcodeDefaultKeywordHelper
    {
        /// <summary>
        /// Method used to set the default values of document type specific keywords in the keyword set property if the document type is different from the document type sent previously
        /// </summary>
        /// <param name="session">The session that contains the database connection</param>
        /// <param name="previousDocTypeID">The ID for the previous document type</param>
        /// <param name="barcodeProperties">Additional properties used during barcode recognition</param>
        public static void ProcessDefaultKeywordsForDocument(Session session, long previousDocTypeID, IBarcodeProperties barcodeProperties)
        {
            // When either keep-keywords setting is on, entered values carry forward between
            // documents, so no defaults are applied at all.
            if (barcodeProperties.Settings.KeepCommonKeywords || barcodeProperties.Settings.KeepKeywords)
            {
                return;
            }

            // Defaults are only reloaded from the database when the document type changes;
            // otherwise the cached set from the previous call is reused.
            if (previousDocTypeID != barcodeProperties.CurrentDocTypeID)
            {
                barcodeProperties.CurrentDefaultKeywordSet = ExtractDefaultKeywords(getDefaultKeywordListForDocumentType(session, barcodeProperties.CurrentDocTypeID));
            }

            // Runs on every call, even when the document type is unchanged, so each new keyword
            // set receives the cached defaults.
            addDefaultKeywordsToList(barcodeProperties.CurrentDefaultKeywordSet, barcodeProperties.CurrentKeywordSet);
        }

        /// <summary>
        /// Method used to extract the default values only
        /// </summary>
        /// <param name="inputList">The elementlist that contains detailed information about document type specific keywords</param>
        /// <returns>Returns elementlist containing just the value/defaultvalue pair for keywords</returns>
        public static ElementList ExtractDefaultKeywords(ElementList inputList)
        {
            var outputList = new ElementList();
            // A null input list yields an empty result rather than throwing.
            foreach (Element keywordElement in inputList ?? Enumerable.Empty<Element>())
            {
                // A keyword is kept only when it has a non-empty default and its value matches
                // that default ignoring case; other ungrouped keywords are dropped.
                if (compareElementValueWithDefaultValue(keywordElement))
                {
                    outputList.Add(keywordElement);
                }
                else if (keywordElement.ContainsProperty("GroupID"))
                {
                    // Groups are always kept; the clone gets a new keyword list so the source
                    // group is not modified.
                    var group = keywordElement.Clone() as Element;
                    var groupedKeywords = new ElementList();
                    foreach (Element keyword in keywordElement.GetProperty("keywords") as ElementList ?? new ElementList())
                    {
                        if (compareElementValueWithDefaultValue(keyword))
                         {
                            groupedKeywords.Add(keyword);
                        }
                        else
                        {
                            // Non-default grouped members keep their place in the group but lose
                            // their value, so the group's shape stays complete.
                            var clonedKeyword = keyword.Clone() as Element;
                            clonedKeyword["Value"] = string.Empty;
                            groupedKeywords.Add(clonedKeyword);
                        }
                    }

                    group["keywords"] = groupedKeywords;
                    outputList.Add(group);
                }
            }
            
            return outputList;
        }

        /// <summary>
        /// Method used to retrieve a list of keywords and any context information (eg., required for archival) associated with the document type
        /// </summary>
        /// <param name="session">The session that contains the database connection</param>
        /// <param name="docTypeID">The ID of the document type</param>
        /// <returns>Returns a list of keywords with any context specific information</returns>
        private static ElementList getDefaultKeywordListForDocumentType(Session session, long docTypeID)
        {
            // The list name "keywordRecord" identifies the container when serialized.
            var defaultKeywordList = new ElementList("keywordRecord");
            DocumentType docType = DocumentType.GetDocumentTypes(session.DataSourceName).Find(docTypeID);
            
            foreach (KeywordRecordType keywordRecord in KeywordDisplayUtility.GetDisplayKeywords(docType))
            {
                // Single-instance and standard keywords are added flat, one element each, while
                // multi-instance records are added as one group element holding their keywords.
                if ((keywordRecord.Type == KeywordStorageType.SingleInstance) || (keywordRecord.Type == KeywordStorageType.Standard))
                {
                    // SIK Group Member keywords and standard keywords are stored normally so can use the raw element
                    foreach (KeywordType keywordType in keywordRecord.KeywordTypes)
                    {
                        Element kywdElement = _keywordTypeSerializer.CreateElement(keywordType);
                        
                        // Storage type is also needed for the display mechanism
                        if (keywordRecord.Type == KeywordStorageType.SingleInstance)
                        {
                            // Marks the element so that addDefaultKeywordsToList can avoid
                            // overwriting a value already entered for it.
                            kywdElement.SetProperty("SIKGMember", true);
                        }
                        addContextInformationToKeywordTypeElement(session, kywdElement, keywordType, docType);
                        // Value starts equal to DefaultValue, so ExtractDefaultKeywords keeps it
                        // whenever the default is non-empty.
                        kywdElement.SetProperty("Value", keywordType.DefaultValue(session, docType));
                        kywdElement.SetProperty(nameof(keywordType.CurrencyFormat), keywordType.CurrencyFormat);
                        defaultKeywordList.Add(kywdElement);
                    }
                }
                else if (keywordRecord.Type == KeywordStorageType.MultiInstance)
                {
                    // Compound keyword "Groups" need the grouping data passed around like the api
                    Element groupElement = _keywordRecordTypeSerializer.CreateElement(keywordRecord);
                    // The list is stored under "keywords"; ExtractDefaultKeywords reads that exact
                    // property name.
                    var keywords = new ElementList("Keywords");
                    
                    foreach (KeywordType keywordType in keywordRecord.KeywordTypes)
                    {
                        Element kywdElement = _keywordTypeSerializer.CreateElement(keywordType);
                        addContextInformationToKeywordTypeElement(session, kywdElement, keywordType, docType);
                        kywdElement.SetProperty("Value", keywordType.DefaultValue(session, docType));
                        kywdElement.SetProperty(nameof(keywordType.CurrencyFormat), keywordType.CurrencyFormat);
                        keywords.Add(kywdElement);
                    }
                    groupElement.SetProperty("keywords", keywords);

                    defaultKeywordList.Add(groupElement);
                }
            }

            return defaultKeywordList;
        }

        /// <summary>
        /// Method used to add the default keywords to a given list
        /// This method assumes that the value for a specific keyword in the target list is blank if it hasn't been set already
        /// </summary>
        /// <param name="defaultKeywordList">The list containing default keywords</param>
        /// <param name="targetList">The list into which the default keywords are to be added</param>
        private static void addDefaultKeywordsToList(ElementList defaultKeywordList, ElementList targetList)
        {
            // Matches are collected first and appended after the loop, so targetList is not
            // changed while it is being enumerated.
            var toAdd = new ElementList();
            foreach (Element defaultKeyword in defaultKeywordList)
            {
                // Only flagged single-instance members are checked against existing values; all
                // other defaults are added without any check.
                if (!defaultKeyword.ContainsProperty("SIKGMember")
                                    || Convert.ToBoolean(defaultKeyword.GetProperty("SIKGMember").ToString()) == false)
                {
                    toAdd.Add(defaultKeyword);
                    continue;
                }

                // Despite its name, this flag is true when no value has been entered yet, meaning
                // the default should be added.
                bool valueFound = true;
                foreach (Element targetKeyword in targetList)
                {
                    // A target entry with the same Name and a non-empty Value counts as already
                    // entered, so the default is skipped.
                    if (targetKeyword.ContainsProperty("Name")
                        && defaultKeyword.ContainsProperty("Name")
                        && targetKeyword.GetProperty("Name").ToString()
                            .Equals(defaultKeyword.GetProperty("Name").ToString())
                        && targetKeyword.GetProperty("Value").ToString().IsNotNullOrEmpty())
                    {
                        valueFound = false;
                        break;
                    }
                }
                if (valueFound)
                {
                    toAdd.Add(defaultKeyword);
                }
            }

            // Defaults are appended, not merged, so a keyword without the flag may end up in the
            // list twice.
            targetList.AddRange(toAdd);
        }

        /// <summary>
        /// These flags travel with each element so the barcode panel can enable or disable fields
        /// without another lookup.
        /// </summary>
        private static void addContextInformationToKeywordTypeElement(Session session, Element targetElement, KeywordType kt, DocumentType docType)
        {
            // attach info nessisary for enable / disable in barcode panel 
            targetElement.SetProperty("requiredForRetrieval", kt.RequiredForRetrieval(docType));
            targetElement.SetProperty("requiredForArchival", kt.RequiredForArchival(docType));
            targetElement.SetProperty("Hidden", docType.IsHidden(session, kt));
            targetElement.SetProperty("ReadOnly", docType.IsReadOnly(session, kt));
            targetElement.SetProperty("DefaultValue", kt.DefaultValue(session, docType));
            // 0 is used when the document type or its cascading data set info is absent.
            targetElement.SetProperty("CascadingDataSetID", docType?.CascadingDataSetInfos?.GetCascadingDataSetID(kt) ?? 0);
        }

        /// <summary>
        /// An empty or missing DefaultValue never counts as a match, so a blank value is not
        /// treated as equal to a blank default.
        /// </summary>
        private static bool compareElementValueWithDefaultValue(Element e)
        {
            return e.ContainsProperty("DefaultValue")
                            && !string.IsNullOrEmpty(e.GetProperty("DefaultValue").ToString())
                            && string.Equals(
                                e.GetProperty("Value").ToString(), 
                                e.GetProperty("DefaultValue").ToString(),
                                System.StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// "Name" holds the localized name, and addDefaultKeywordsToList compares on it, so
        /// matching depends on that localized text.
        /// </summary>
        private static ElementSerializer<KeywordType> _keywordTypeSerializer = ElementSerializerFactory.BuildSerializer<KeywordType>()
                                .AddProperty("ID")
                                .AddValue<string>("Name", kt => kt.NameLocalized)
                                .AddValue<long>("DataType", kt => (long)kt.DataType)
                                .AddProperty("Mask")
                                .AddProperty("Static")
                                .AddProperty("FullFieldRequired")
                                .AddProperty("DataLength")
                                .AddProperty("KeysetID")
                                .AddProperty("CurrencyFormatID")
                                .AddProperty("RawKeyTypeFlags")
                                .AddProperty("Invisible")
                                .AddProperty("UsesDataSet")
                                .AddProperty("DropDownList")
                                .AddProperty("MustExist")
                                .AddProperty("MustBeUnique")
                                .AddProperty("InformationOnly")
                                .AddProperty("CaseSensitive")
                                .AddProperty("ProcessFileName")
                                .AddProperty("DistributionType")
                                .AddProperty("NotForRetrieval")
                                .AddProperty("StoreMask")
                                .AddProperty("Masked")
                                .AddProperty("ForceLeftToRight")
                                .CreateSerializer();

        /// <summary>
        /// Only the record ID is serialized, as "GroupID"; ExtractDefaultKeywords uses that
        /// property to recognise group elements.
        /// </summary>
        private static ElementSerializer<KeywordRecordType> _keywordRecordTypeSerializer = ElementSerializerFactory.BuildSerializer<KeywordRecordType>()
                                .AddValue<long>("GroupID", krt => krt.ID)
                                .CreateSerializer();
    }
}
