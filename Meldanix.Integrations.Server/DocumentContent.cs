using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;

namespace Meldanix.Integrations.Server
{
    /// <summary>
    /// Provides the ability to serialize the properties of a document commonly requested via a webservice
    /// </summary>
    public class DocumentContent : OnBaseObjectContent
    {
        /// <summary>
        /// The backing OnBase Document (Meldanix.Core) that is wrapped by this instance.
        /// </summary>
        protected Document     _document;
        private const string   STR_KEYWORD               = "Keyword";
        private const string   STR_SINGLE_INSTANCE_GROUP = "Single instance keyword group";
        private const string   STR_MULTI_INSTANCE_GROUP  = "Multi instance keyword group";

        /// <summary>
        /// Constructor for class <see cref="DocumentContent"/>
        /// </summary>
        /// <param name="session">session to use</param>
        /// <param name="document">document to serialize</param>
        /// <param name="msgGeneratorType">Legacy interface that contains, among other things, the canonical name of the document.</param>
        public DocumentContent(Session session, Document document, IMessageGeneratorType msgGeneratorType, SerializerOptions arguments = null)
            : base(session, msgGeneratorType, arguments)
        {
            _document = document;
        }

        #region OnBaseObjectContent Override

        /// <summary>
        /// Writes this object's data using the provided format writer.
        /// </summary>
        protected override void formatData(IFormatWriter formatWriter)
        {
            // The root element takes the operation's canonical name, and the namespace is only
            // used by formats that support one.
            SerializeDocument(formatWriter, _msgGeneratorType.Operation.CanonicalName, _msgGeneratorType.TargetNamespace);
        }

        #endregion

        /// <summary>
        /// Serializes the document to the incoming format writer
        /// </summary>
        /// <param name="rootName">Name to use for the root property of the serialized object. (ex. Document)</param>
        /// <param name="targetNamespace">Namespace to use for serialization formats that support namespaces (ex. XML)</param>
        private void SerializeDocument(IFormatWriter formatWriter, string rootName, string targetNamespace)
        {
            formatWriter.WriteStartIndicator( FormatWriterTagType.OverallSerialization, rootName, targetNamespace);

            WriteDocumentDetails(formatWriter);

            formatWriter.WriteEndIndicator(FormatWriterTagType.OverallSerialization);
        }

        /// <summary>
        /// Writes the document details like document properties, attachments, and content when applicable.
        /// </summary>
        protected virtual void WriteDocumentDetails(IFormatWriter formatWriter)
        {
            // Properties are written before keywords, and attachments come last. Reading the
            // keywords here is also what records any missing required keywords.
            WriteDocumentProperties(formatWriter );
            WriteDocumentKeywords(formatWriter );
            WriteAttachments(formatWriter);
        }

        // DOCUMENT PROPERTIES
        private void WriteDocumentProperties(IFormatWriter formatWriter)
        {
            formatWriter.WriteStartIndicator(FormatWriterTagType.Object, "DocumentProperties", "");

            // The serializer options decide whether document population data and the document
            // bytes are included.
            writedocumentProperties( formatWriter, _document, _serializerOptions.IncludeCurrentDocumentDocPop, _serializerOptions.IncludeCurrentDocumentBytes);
            WriteWorkflowProperties( formatWriter );

            formatWriter.WriteEndIndicator(FormatWriterTagType.Object);
        }
        // DOCUMENT KEYWORDS

        /// <summary>
        /// Writes all the keyword types on the document object (Meldanix.Core.Document) for non-workflow serialization.
        /// </summary>
        private void WriteDocumentKeywords(IFormatWriter formatWriter)
        {
            formatWriter.WriteStartIndicator(FormatWriterTagType.Object, "Keywords", "");

            //Get the keywords in the logical structure.
            //  This structure is designed with serialization formats in mind, and can easily be converted
            //      to an array of objects in JSON, or a set of elements and tags in XML.
            var keywordsForSerialization = GetKeywordsForSerialization();

            // The sections are always written in the order multi instance, single instance, then
            // standalone. Each wrapper object is emitted even when it is empty.
            formatWriter.WriteStartIndicator(FormatWriterTagType.Object, "Multi_Instance_Keyword_Group", "");

            //Write the multi instance keyword records, if there are any.
            foreach (var mi in keywordsForSerialization.MIKG_Records)
            {
                WriteMIKG( formatWriter, mi);
            }

            formatWriter.WriteEndIndicator(FormatWriterTagType.Object);
            formatWriter.WriteStartIndicator(FormatWriterTagType.Object, "Single_Instance_Keyword_Group", "");

            //Write the single instance keyword records, if there are any.
            foreach (var si in keywordsForSerialization.SIKG_Records)
            {
                WriteSIKG( formatWriter, si );
            }

            formatWriter.WriteEndIndicator(FormatWriterTagType.Object);
            formatWriter.WriteStartIndicator(FormatWriterTagType.Object, "StandAlone", "");

            //Write the stand alone keywords, if there are any.
            foreach (var pair in keywordsForSerialization.Standalone)
            {
                WriteStandAlone( formatWriter, pair.Key, pair.Value);
            }

            formatWriter.WriteEndIndicator(FormatWriterTagType.Object);

            formatWriter.WriteEndIndicator(FormatWriterTagType.Object);
        }

        // SERIALIZE KEYS
        private void WriteMIKG(IFormatWriter formatWriter, DocumentUtility.MIKG mikg)
        {
            // The array and each object within it both take the group's canonical name. That lets
            // formats like XML repeat one element per record.
            formatWriter.WriteStartIndicator(FormatWriterTagType.Array, mikg.Name, "");
            foreach (var mips in mikg.Keywords)
            {
                formatWriter.WriteStartIndicator(FormatWriterTagType.ObjectWithinArray, mikg.Name, "");
                foreach (var keyTypeCanonicalName in mips)
                {
                    WriteKeyAndValue(formatWriter, keyTypeCanonicalName.Key, keyTypeCanonicalName.Value, FormatWriterTagType.Element);
                }
                formatWriter.WriteEndIndicator(FormatWriterTagType.ObjectWithinArray);
            }
            formatWriter.WriteEndIndicator(FormatWriterTagType.Array);
        }
        private void WriteSIKG(IFormatWriter formatWriter, DocumentUtility.SIKG sikg)
        {
            formatWriter.WriteStartIndicator(FormatWriterTagType.Object, sikg.Name, "");
            foreach (var keyTypeName in sikg.Keywords)
            {
                WriteKeyAndValue(formatWriter, keyTypeName.Key, keyTypeName.Value, FormatWriterTagType.Element);
            }
            formatWriter.WriteEndIndicator(FormatWriterTagType.Object);

        }
        /// <summary>
        /// This method is protected so derived serializers can write standalone-shaped arrays. A
        /// null list would throw, because values is enumerated.
        /// </summary>
        protected void WriteStandAlone(IFormatWriter formatWriter, string keyTypeName, List<string> values)
        {

            formatWriter.WriteStartIndicator(FormatWriterTagType.Array, keyTypeName, "");
            foreach (var value in values)
            {
                // Each value is written as its own array element named after the keyword type. So
                // a keyword with values "a" and "b" gives two elements with the same name.
                formatWriter.WriteStartIndicator(FormatWriterTagType.ElementWithinArray, keyTypeName, "");
                //for standalone keywords the type name is the key
                formatWriter.WriteString(value);
                formatWriter.WriteEndIndicator(FormatWriterTagType.ElementWithinArray);
            }
            formatWriter.WriteEndIndicator(FormatWriterTagType.Array);
        }

        // GET KEYWORDS
        private List<DocumentUtility.SIKG> GetSIKGKeywordsForSerialization()
        {
            var result = new List<DocumentUtility.SIKG>();
            foreach (var sikgOpItem in _operationItems.GetChildOpItemsOfType(0, EISFieldType.SIKG))
            {
                var keywordRecordType = getKeywordRecordType(sikgOpItem);
                if (keywordRecordType == null)
                {
                    continue;
                }

                // Only the first single-instance record of this type is used. A missing record
                // means the group is left out of the output entirely, so it is marked missing
                // instead of being written.
                var keywordRecord = _document.KeywordRecords.Find(kwrec => kwrec.Type == KeywordStorageType.SingleInstance && kwrec.KeywordRecordType.ID == sikgOpItem.ObjectID);
                // Even though the storage type for a keyword record type is single instance,
                // this keyword record may not exist if all the keywords in the group are empty.
                // If this is the case, we should throw the validation exception.
                if (keywordRecord == null)
                {
                    markOperationItemAsMissingIfRequired(sikgOpItem);
                    continue;
                }

                var sikgForDocument = new DocumentUtility.SIKG( sikgOpItem.CanonicalName );

                foreach (var kwOpItem in _operationItems.GetChildOpItemsOfType(sikgOpItem.ID, EISFieldType.Keyword))
                {
                    var keyType = KeywordType.FromID(_session.DataSourceName, kwOpItem.ObjectID);
                    EISServiceUtil.VerifyArgumentNotNull(keyType, "KeywordType", kwOpItem.ObjectID);
                    var keyword = keywordRecord.Keywords.Find(kw => kw.KeywordType == keyType);
                    // Every keyword op item under a group that is found must have a matching
                    // keyword in the record. Otherwise this check fails.
                    EISServiceUtil.VerifyArgumentNotNull(keyword, STR_KEYWORD, keyType.ID);
                    
                    var keyValue = DocumentUtility.GetKeywordValueAsString(keyword);

                    // An empty value is still stored below, so the key appears in the output. It
                    // is also recorded as missing when the keyword is required.
                    if (string.IsNullOrEmpty(keyValue))
                    {
                        markOperationItemAsMissingIfRequired(kwOpItem);
                    }

                    // An assignment through the indexer means a repeated canonical name overwrites
                    // the earlier entry.
                    sikgForDocument.Keywords[kwOpItem.CanonicalName] = keyValue;
                }

                result.Add(sikgForDocument);
            }

            return result;
        }

        private List<DocumentUtility.MIKG> GetMIKGKeywordsForSerialization()
        {
            var result = new List<DocumentUtility.MIKG>();
            foreach (var mikgOpItem in _operationItems.GetChildOpItemsOfType(0, EISFieldType.MIKG))
            {
                var keywordRecordType = getKeywordRecordType(mikgOpItem);
                if (keywordRecordType == null)
                {
                    continue;
                }

                // This is a deferred query over KeywordRecords. It is evaluated again by Any() and
                // again by the foreach below.
                var keywordRecords = _document.KeywordRecords.Where<KeywordRecord>(kwrec => kwrec.Type == KeywordStorageType.MultipleInstance && kwrec.KeywordRecordType.ID == mikgOpItem.ObjectID);
                // Even though the storage type for a keyword record type is multi instance,
                // there may not be any keyword records if all the keywords in the group are empty.
                // If this is the case, we should throw the validation exception.
                if (!keywordRecords.Any())
                {
                    markOperationItemAsMissingIfRequired(mikgOpItem);
                    continue;
                }

                var mikgForSerialization = new DocumentUtility.MIKG(mikgOpItem.CanonicalName);

                foreach (var keywordRecord in keywordRecords)
                {
                    // Each keyword record becomes its own dictionary, so every instance of the
                    // group turns into one object inside the group's array.
                    var keywordDictionary = new Dictionary<string, string>();
                    foreach (var kwOpItem in _operationItems.GetChildOpItemsOfType(mikgOpItem.ID, EISFieldType.Keyword))
                    {
                        var keyType = KeywordType.FromID(_session.DataSourceName, kwOpItem.ObjectID);
                        EISServiceUtil.VerifyArgumentNotNull(keyType, "KeywordType", kwOpItem.ObjectID);
                        var keyword = keywordRecord.Keywords.Find(kw => kw.KeywordType == keyType);
                        
                        EISServiceUtil.VerifyArgumentNotNull(keyword, STR_KEYWORD, keyType.ID);
                        var keyValue = DocumentUtility.GetKeywordValueAsString(keyword);

                        // An empty value is still written under its canonical name, and it is also
                        // marked missing when required. The output keeps the key and the
                        // validation errors report it.
                        if (string.IsNullOrEmpty(keyValue))
                        {
                            markOperationItemAsMissingIfRequired(kwOpItem);
                        }

                        // An assignment through the indexer means two op items with the same
                        // canonical name do not throw. The later one overwrites the earlier value.
                        keywordDictionary[kwOpItem.CanonicalName] = keyValue;
                    }

                    mikgForSerialization.Keywords.Add(keywordDictionary);
                }

                result.Add(mikgForSerialization);
            }

            return result;
        }
        /// <summary>
        /// Gets the stand alone keywords on the document.
        /// </summary>
        private Dictionary<string, List<string>> GetStandaloneKeywordsForSerialization()
        {
            var standAloneKeywords = new Dictionary<string, List<string>>();
            // A parent ID of 0 selects op items at the top level. Here those are keywords that sit
            // outside any group.
            var standAloneKeyOpItems = _operationItems.GetChildOpItemsOfType(0, EISFieldType.Keyword);
            if (standAloneKeyOpItems.Any())
            {
                var standAloneKeyRecord = _document.KeywordRecords.Find(kwrec => kwrec.Type == KeywordStorageType.Standalone);
                // A standalone record is only required when at least one standalone op item
                // exists. With none, an empty dictionary is returned.
                EISServiceUtil.VerifyArgumentNotNull(standAloneKeyRecord, "Cannot find stand alone keyword record on document " + _document.ID);
                foreach (var kwOpItem in standAloneKeyOpItems)
                {
                    var keyType = getKeywordType(kwOpItem, _document.DocumentType.KeywordTypes);
                    if (keyType == null)
                    {
                        continue;
                    }
                    // A standalone keyword type can hold several values, so all matching keywords
                    // are collected in record order.
                    var keywordValueList = standAloneKeyRecord.Keywords
                        .Where<Keyword>(key => key.KeywordType == keyType)
                        .Select(key => DocumentUtility.GetKeywordValueAsString(key))
                        .ToList();

                    // No values means an empty list is still written as an empty array. The item
                    // is also marked missing when required.
                    if (keywordValueList.Count == 0)
                    {
                        markOperationItemAsMissingIfRequired(kwOpItem);
                    }
                    standAloneKeywords[kwOpItem.CanonicalName] = keywordValueList;
                }
            }

            return standAloneKeywords;
        }

        private KeywordType getKeywordType(EISGatewayOpItem keywordOpItem, KeywordTypeList keywordTypes)
        {
            var keyType = KeywordType.FromID(_session.DataSourceName, keywordOpItem.ObjectID);
            EISServiceUtil.VerifyArgumentNotNull(keyType, "KeywordType", keywordOpItem.ObjectID);

            // When IgnoreMissingKeywordTypesOnDocument is set, a type that is absent from the
            // document type is still returned. It then yields no values and an empty array.
            if (!_serializerOptions.IgnoreMissingKeywordTypesOnDocument && !keywordTypes.Contains(keyType))
            {
                throw new Exception($"KeywordType '{keyType.NameLocalized}' not found on DocumentType '{_document.DocumentType.NameLocalized}'");
            }

            return keyType;
        }

        /// <summary>
        /// Gets the keyword record type corresponding to the multi or single instance keyword op item.
        /// </summary>
        /// <param name="keyTypeGroupOpItem">Multi or single instance keywor op item</param>
        /// <returns>Keyword record type with the id matching the ObjectID of the op item</returns>
        private KeywordRecordType getKeywordRecordType(EISGatewayOpItem keyTypeGroupOpItem)
        {
            KeywordRecordType keywordRecordType = null;

            // Any op item type other than SIKG or MIKG leaves the result null.
            if (keyTypeGroupOpItem.ObjectType == EISFieldType.SIKG)
            {
                keywordRecordType = _document.DocumentType.KeywordRecordTypes.Find(krt =>
                    krt.Type == KeywordStorageType.SingleInstance &&
                    krt.ID == keyTypeGroupOpItem.ObjectID);
            }
            else if (keyTypeGroupOpItem.ObjectType == EISFieldType.MIKG)
            {
                keywordRecordType = _document.DocumentType.KeywordRecordTypes.Find(krt =>
                    krt.Type == KeywordStorageType.MultipleInstance &&
                    krt.ID == keyTypeGroupOpItem.ObjectID);
            }

            // When the ignore option is set, null is returned instead of throwing. Callers skip
            // the group, and it is not marked missing.
            if (!_serializerOptions.IgnoreMissingKeywordTypesOnDocument && keywordRecordType == null)
            {
                var kw = KeywordRecordType.GetKeywordRecordTypes(_session.DataSourceName).Find(keyTypeGroupOpItem.ObjectID);
                throw new Exception($"KeywordType group '{kw.NameLocalized}' not found on DocumentType '{_document.DocumentType.NameLocalized}'");
            }

            return keywordRecordType;
        }

        internal DocumentUtility.DocumentKeywords GetKeywordsForSerialization()
        {
            // Building these lists also marks missing required items as a side effect. Each getter
            // runs once per call.
            return new DocumentUtility.DocumentKeywords()
            {
                SIKG_Records = GetSIKGKeywordsForSerialization(),
                MIKG_Records = GetMIKGKeywordsForSerialization(),
                Standalone = GetStandaloneKeywordsForSerialization()
            };
        }

        protected override List<string> getValidationErrors()
        {
            List<string> validationErrors = new List<string>();

            // Missing keywords are reported first, followed by each kind of group and the keywords
            // nested in it.
            EISServiceUtil.AppendValidationErrorMessages( GetMissingItemsByParentID(EISFieldType.Keyword), STR_KEYWORD, validationErrors );

            EISServiceUtil.AppendValidationErrorMessages(GetMissingItems(EISFieldType.SIKG), STR_SINGLE_INSTANCE_GROUP, validationErrors);
            // Nested keywords are reported only for groups whose entry in _requiredItemsDictionary
            // is true. Keywords inside optional groups add no errors here.
            var requiredSikgItems = _requiredItemsDictionary.Where(kvp => kvp.Key.ObjectType == EISFieldType.SIKG && kvp.Value)?.Select(kv => kv.Key);
            if (requiredSikgItems != null)
            {
                foreach (var sikgOpItem in requiredSikgItems)
                {
                    // The group kind and its canonical name are passed along so the message names
                    // the group the keyword belongs to.
                    EISServiceUtil.AppendValidationErrorMessages(GetMissingItemsByParentID(EISFieldType.Keyword, sikgOpItem.ID), STR_KEYWORD, validationErrors, STR_SINGLE_INSTANCE_GROUP.ToLower(), sikgOpItem.CanonicalName);
                }
            }

            // Multi instance groups are handled the same way as single instance groups above,
            // using the MIKG types.
            EISServiceUtil.AppendValidationErrorMessages(GetMissingItems(EISFieldType.MIKG), STR_MULTI_INSTANCE_GROUP, validationErrors);
            var requiredMikgItems = _requiredItemsDictionary.Where(kvp => kvp.Key.ObjectType == EISFieldType.MIKG && kvp.Value)?.Select(kv => kv.Key);
            if (requiredMikgItems.Any())
            {
                foreach (var mikgOpItem in requiredMikgItems)
                {
                    // The message for each missing keyword includes the multi instance group's
                    // canonical name.
                    EISServiceUtil.AppendValidationErrorMessages(GetMissingItemsByParentID(EISFieldType.Keyword, mikgOpItem.ID), STR_KEYWORD, validationErrors, STR_MULTI_INSTANCE_GROUP.ToLower(), mikgOpItem.CanonicalName);
                }
            }
            // NOTE: There is no check for standalone keywords here, since the form does not track a standalone keyword collection, only individual required keywords, which is handled above
            // The required keyword check is on a single keyword, so you may have potentially submitted 0 matching keywords due to the metadata configuration.


            return validationErrors;
        }

        #region INamedTypeSerializableObject Implementation

        /// <summary>
        /// Gets the object ID of the document.
        /// </summary>
        public override long MessageObjectID { get { return _document.ID; } }

        #endregion
    }
}
