/*
 * Describes and carries out document operations for a web-service gateway: reading a document's
 * properties and keywords, updating its standalone keywords, archiving a new document, and
 * returning a document's bytes or URL. GetRequestSchema, GetResponseSchema and ExecuteOperation
 * each switch on CurrentOperation.ActionType, so an action's request schema, response schema and
 * handler are chosen by that one value. The schema builders shape their keyword elements from the
 * operation's op items, filtered against the document type given by CurrentOperation.ObjectID. The
 * handlers bind the prefix ns0 to ProjectNamespace and read input XML with paths that start at the
 * operation's CanonicalName. Update and archive mark every op item found in the input as available
 * before validateParameters checks the required items. Each handler writes an element named
 * CanonicalName + "Response" that wraps CanonicalName + "Result".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Linq;

using Meldanix;
using Meldanix.Core;
using Meldanix.Common.Core.Integrations.Exceptions;
using Meldanix.Common.Core.Keywords;
using Meldanix.Integrations.Messaging;
using Meldanix.Integrations.Server;
using Meldanix.Keywords;
using FenteLor;
using Meldanix.Types;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;

using static Meldanix.Integrations.WebServicesPublishing.Core.WSPDocumentUtility;

namespace Meldanix.Integrations.WebServicesPublishing.Core
{
    /// <summary>
    /// Document-category handler. The session, CurrentOperation, ProjectNamespace and the
    /// required-item tracking it relies on are all held by CategoryHandlerBase and set through the
    /// constructor.
    /// </summary>
    internal class DocumentHandlerBase : CategoryHandlerBase
    {
        #region Constants
        /// <summary>
        /// Used as the element name in the bytes request schema. getDocumentBytes reads the same
        /// element through the literal path segment "overlay", so both must change together.
        /// </summary>
        public const string Overlay = "overlay";
        /// <summary>
        /// Used as the element name in the bytes request schema. getDocumentBytes reads it through
        /// the literal path segment "includeAnnotations", so the constant and that path must stay
        /// in step.
        /// </summary>
        public const string IncludeAnnotations = "includeAnnotations";
        /// <summary>
        /// XSD built-in type name. It is paired with XmlNamespace to type the overlay and
        /// includeAnnotations elements.
        /// </summary>
        internal const string BooleanType = "boolean";
        /// <summary>
        /// Name of the top element in the archive request. archiveDocument selects its FileInfo and
        /// Keywords children through the literal "DocumentArchiveData" path segment.
        /// </summary>
        public const string DocumentArchiveData = "DocumentArchiveData";
        /// <summary>
        /// Groups MIMEType, Base64FileStream and FileExtension in the archive request.
        /// archiveDocument reads each of them through the literal "FileInfo" path segment.
        /// </summary>
        public const string FileInfo = "FileInfo";
        /// <summary>
        /// Names the base64 content element in both the archive request and the bytes response. The
        /// Stream overload of CreateXmlNode always writes an element with this name.
        /// </summary>
        public const string Base64FileStream = "Base64FileStream";
        /// <summary>
        /// Element for the optional MIME type in the archive request. The value is matched
        /// case-insensitively against import file types in getFileTypeFromMimeType.
        /// </summary>
        public const string MimeType = "MIMEType";
        public const string FileExtension = "FileExtension";
        /// <summary>
        /// Lowercase element name used only in the bytes response. The archive request uses
        /// FileExtension for its input instead.
        /// </summary>
        public const string Extension = "extension";
        #endregion

        #region constructor
        /// <summary>
        /// All state is set up by CategoryHandlerBase. This class adds no fields of its own.
        /// </summary>
        public DocumentHandlerBase(Session session, EISGatewayOperation operation, string projectNamespace) : base(session, operation, projectNamespace) { }
        #endregion


        #region Handle Contract Details
        /// <summary>
        /// Sets the XML Schema which describes the format of request messages which are accepted by this category.
        /// Element name matches the chosen document operation.
        /// Target Namespace matches the generated project namespace
        /// ElementFormDefault is Qualified.
        /// ElementXmlRoot is defined in CreateXmlRootElementDelegate
        /// Target Element is "DocumentData" of complex type within which all other elements related to each operation are defined.
        /// </summary>
        public override XmlSchema GetRequestSchema()
        {
            // Only the action type decides the request shape. The operation's op items matter only
            // in the keyword sections built by the add* helpers.
            EISActionType actionType = CurrentOperation.ActionType;


            // ElementFormDefault Qualified puts local elements in the target namespace as well.
            // This is why every step of the handlers' XPath queries carries the ns0 prefix.
            XmlSchema schema = new XmlSchema
                                        {
                                            TargetNamespace = ProjectNamespace,
                                            ElementFormDefault = XmlSchemaForm.Qualified
                                        };

            // The root element takes the operation's CanonicalName, which is the first step of
            // every "//ns0:" + CanonicalName query in the handlers.
            XmlSchemaElement rootElement = new XmlSchemaElement { Name = CurrentOperation.CanonicalName };

            var complexType = new XmlSchemaComplexType();
            XmlSchemaSequence sequence = null;

            // RequestDocumentURL and ReadDocument share one request shape, which holds only a
            // document handle. Any other action type throws, so a schema is never produced for an
            // operation that ExecuteOperation cannot run.
            switch (actionType)
            {
                case EISActionType.UpdateKeywordsAction:
                    sequence = generateSequenceForUpdate();
                    break;
                case EISActionType.RequestDocumentBytesAction:
                    sequence = generateSequenceForBytes();
                    break;
                case EISActionType.ArchiveDocumentAction:
                    sequence = generateRequestSequenceForArchive();
                    break;
                case EISActionType.RequestDocumentURLAction:
                    sequence = generateSequenceWithDocumentHandle();
                    break;
                case EISActionType.ReadDocumentAction:
                    sequence = generateSequenceWithDocumentHandle();
                    break;
                default:
                    throw new Exception(string.Format("Operation {0} not supported in Document category.", actionType));
            }

            // The chosen sequence becomes the content of an anonymous complex type on the root
            // element. No named types are added to the schema.
            complexType.Particle = sequence;

            rootElement.SchemaType = complexType;

            schema.Items.Add(rootElement);

            return schema;
        }
        /// <summary>
        /// Mirrors GetRequestSchema for responses. The element names CanonicalName + "Response" and
        /// + "Result" match what each handler writes with XmlWriter.
        /// </summary>
        public override XmlSchema GetResponseSchema()
        {
            EISActionType actionType = CurrentOperation.ActionType;

            XmlSchema responseSchema = new XmlSchema
                                          {
                                              TargetNamespace = ProjectNamespace,
                                              ElementFormDefault = XmlSchemaForm.Qualified
                                          };
            // The name must equal the outer element that handlers write, CanonicalName +
            // "Response", or responses will not match this schema.
            var responseElement = new XmlSchemaElement { Name = CurrentOperation.CanonicalName + "Response" };
            var complexType = new XmlSchemaComplexType();
            XmlSchemaSequence sequence = null;

            switch (actionType)
            {
                case EISActionType.RequestDocumentBytesAction:
                    sequence = generateResponseSequenceForBytes();
                    break;
                case EISActionType.RequestDocumentURLAction:
                    sequence = generateResponseSequenceForDocUrl();
                    break;
                case EISActionType.UpdateKeywordsAction:
                case EISActionType.ArchiveDocumentAction:
                    // Update and archive both declare one Result value of LongType. updateDocument
                    // writes an int status code, and archiveDocument writes the new document's
                    // long handle.
                    sequence = generateResponseSequenceWithSimpleType(LongType);
                    break;
                case EISActionType.ReadDocumentAction:
                    sequence = generateResponseSequenceForRead();
                    break;
                // Same rule as the request schema: action types without a response shape throw
                // instead of yielding an empty schema.
                default:
                    throw new Exception(string.Format("Operation {0} not supported in Document category.", actionType));
            }

            complexType.Particle = sequence;
            responseElement.SchemaType = complexType;
            responseSchema.Items.Add(responseElement);

            return responseSchema;
        }
        /// <summary>
        /// Builds DocumentArchiveData with two children: FileInfo (MIMEType, Base64FileStream,
        /// FileExtension) and Keywords. archiveDocument reads the same structure back.
        /// </summary>
        private XmlSchemaSequence generateRequestSequenceForArchive()
        {
            var archiveElement = new XmlSchemaSequence();

            var dDocumentArchiveElement = new XmlSchemaElement { Name = DocumentArchiveData };
            var complexType = new XmlSchemaComplexType();
            var sequence = new XmlSchemaSequence();

            var fileInfoElement = new XmlSchemaElement { Name = FileInfo };
            var fileInfoComplexType = new XmlSchemaComplexType();
            var fileInfoSequence = new XmlSchemaSequence();

            // All three file fields are plain strings. Base64 decoding and extension fallback
            // happen at run time in archiveDocument, not through schema types.
            fileInfoSequence.Items.Add(new XmlSchemaElement { Name = MimeType, SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace) });
            fileInfoSequence.Items.Add(new XmlSchemaElement { Name = Base64FileStream, SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace) });
            fileInfoSequence.Items.Add(new XmlSchemaElement { Name = FileExtension, SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace) });

            fileInfoComplexType.Particle = fileInfoSequence;
            fileInfoElement.SchemaType = fileInfoComplexType;

            // The Keywords section is built from the operation's op items. A document type with no
            // matching record types yields empty wrapper elements instead of omitting them.
            var keywordsElement = new XmlSchemaElement { Name = Keywords };
            var keywordsComplexType = new XmlSchemaComplexType();
            var keywordSequence = new XmlSchemaSequence();
            // The calls run in the order addMIKG, addSIKG, addStandAlone, which fixes the element
            // order in the sequence. generateResponseSequenceForRead and writeKeywords use the
            // same order.
            addMIKG(keywordSequence);
            addSIKG(keywordSequence);
            addStandAlone(keywordSequence);

            keywordsComplexType.Particle = keywordSequence;
            keywordsElement.SchemaType = keywordsComplexType;

            // FileInfo comes before Keywords, so a request that validates against this schema must
            // send the file data first.
            sequence.Items.Add(fileInfoElement);
            sequence.Items.Add(keywordsElement);
            complexType.Particle = sequence;
            dDocumentArchiveElement.SchemaType = complexType;
            archiveElement.Items.Add(dDocumentArchiveElement);
            return archiveElement;
        }
        /// <summary>
        /// Append to the existing schema sequence, a standalone element and all its
        /// child elements (of type array of string) with the standalone keywords listed in the
        /// operation with each child element named using their the CanonicalName property of the 
        /// operation item.
        /// </summary>
        /// <param name="sequence">the sequence to which the element definition is appended</param>
        private void addStandAlone(XmlSchemaSequence sequence)
        {
            // Always appended, even when no standalone keyword qualifies. In that case it is an
            // element with an empty sequence.
            var standAlone = new XmlSchemaElement { Name = StandAlone };

            var saComplexType = new XmlSchemaComplexType();
            var saSequence = new XmlSchemaSequence();

            // The null-conditional below means a null document type gives a null standalone record
            // type, so no child elements are added.
            var dt = DocumentType.FromID(_session, CurrentOperation.ObjectID);
            var operationItems = CurrentOperation.GetOpItems(_session);
            // Takes the first record type with StandAlone storage. Only its keyword types can
            // appear as children.
            var standAloneRecordType = dt?.KeywordRecordTypes.Find(krt =>
                {
                    return krt.Type == KeywordStorageType.StandAlone;
                });

            // Only keyword op items with ParentObjectID 0 are candidates. These op items come from
            // GetOpItems(_session), while addSIKG and addMIKG read the OpItems property.
            foreach (var child in (operationItems).Filter(opitem => opitem.ObjectType == EISFieldType.Keyword && opitem.ParentObjectID == 0))
            {
                // A keyword op item is emitted only if its ObjectID is a keyword type of the
                // standalone record type. Keywords that belong only to a group record are left
                // out.
                if (standAloneRecordType != null && standAloneRecordType.KeywordTypes.Find(child.ObjectID) != null)
                {
                    // Named CanonicalName followed by Collection and typed as an array of strings.
                    // updateDocument and archiveDocument strip the Collection suffix to find the
                    // op item again, and each child value becomes one keyword.
                    var childElement = new XmlSchemaElement { Name = child.CanonicalName + Collection, SchemaTypeName = new XmlQualifiedName(ArrayOfString, ArraySerializationNamespace) };
                    saSequence.Items.Add(childElement);
                }

            }

            saComplexType.Particle = saSequence;
            standAlone.SchemaType = saComplexType;

            sequence.Items.Add(standAlone);
        }
        /// <summary>
        /// Append to the existing schema sequence, a single instance keyword group  and all its
        /// child elements (of type string) with the single instance keyword group listed in the
        /// operation with each child element named using their the CanonicalName property of the 
        /// operation item.
        /// </summary>
        /// <param name="sequence">the sequence to which the element definition is appended</param>
        private void addSIKG(XmlSchemaSequence sequence)
        {
            // Always appended. Inside it there is one element per single-instance group op item
            // whose ID is a keyword record type of the document type.
            var sikg = new XmlSchemaElement { Name = Sikg };

            var sikgComplexType = new XmlSchemaComplexType();
            var sikgSequence = new XmlSchemaSequence();

            var dt = DocumentType.FromID(_session, CurrentOperation.ObjectID);
            // Scans every op item of type SingleInstanceKeywordGroup. Groups whose ObjectID is not
            // a record type of the document type are skipped, which also skips all of them when dt
            // is null.
            foreach (var opItem in (CurrentOperation.OpItems).Filter(opitem => opitem.ObjectType == EISFieldType.SingleInstanceKeywordGroup))
            {

                var recordType = dt?.KeywordRecordTypes.Find(opItem.ObjectID);
                if (recordType == null)
                    continue;

                var sikgElement = new XmlSchemaElement { Name = opItem.CanonicalName };
                var sikgElementComplexType = new XmlSchemaComplexType();

                var sequenceinside = new XmlSchemaSequence();

                // For each group, every keyword op item is checked again. Only those whose
                // ObjectID is among the record type's keyword types become string children, in
                // op-item order.
                foreach (var keywordOpItem in (CurrentOperation.OpItems).Filter(opitem => opitem.ObjectType == EISFieldType.Keyword))
                {
                    if (recordType.KeywordTypes.Find(keywordOpItem.ObjectID) == null)
                        continue;

                    var element = new XmlSchemaElement
                                        {
                                            Name = keywordOpItem.CanonicalName,
                                            SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace)
                                        };
                    sequenceinside.Items.Add(element);
                }

                sikgElementComplexType.Particle = sequenceinside;
                sikgElement.SchemaType = sikgElementComplexType;
                // MinOccurs 0 lets a request leave a group out entirely. Whether a group is in
                // fact required is checked at run time by validateParameters, not by this schema.
                sikgElement.MinOccurs = 0;

                sikgSequence.Items.Add(sikgElement);
            }

            sikgComplexType.Particle = sikgSequence;
            sikg.SchemaType = sikgComplexType;

            sequence.Items.Add(sikg);

        }
        /// <summary>
        /// Append to the existing schema sequence, a multi instance keyword group  and all its
        /// child elements (of type string) with the multi instance keyword group listed in the
        /// operation with each child element named using their the CanonicalName property of the 
        /// operation item.
        /// </summary>
        /// <param name="sequence">the sequence to which the element definition is appended</param>
        private void addMIKG(XmlSchemaSequence sequence)
        {
            // Builds one element per multi-instance group op item, named CanonicalName +
            // Collection. It wraps a repeatable child named after the group itself, and that child
            // lists the group's keyword elements.
            var mikg = new XmlSchemaElement { Name = Mikg };

            var mikgComplexType = new XmlSchemaComplexType();
            var mikgSequence = new XmlSchemaSequence();

            var dt = Meldanix.Core.DocumentType.FromID(_session, CurrentOperation.ObjectID);
            foreach (var opItem in (CurrentOperation.OpItems).Filter(opitem => opitem.ObjectType == EISFieldType.MultiInstanceKeywordGroup))
            {
                // As in addSIKG, op items whose ObjectID is not a record type of the document type
                // are skipped. A null dt skips all of them.
                var recordType = dt?.KeywordRecordTypes.Find(opItem.ObjectID);
                if (recordType == null)
                    continue;

                // The Collection-suffixed wrapper holds the repeated instances. writeKeywords
                // writes this same wrapper, with one inner element per keyword record of the
                // group.
                var mikgElement = new XmlSchemaElement { Name = opItem.CanonicalName + Collection };

                var mikgElementComplexType = new XmlSchemaComplexType();
                var sequenceinside = new XmlSchemaSequence();

                mikgElementComplexType.Particle = sequenceinside;
                mikgElement.SchemaType = mikgElementComplexType;
                // MinOccurs 0 on the wrapper allows the whole group to be absent from a request.
                // Presence is checked at run time, not by the schema.
                mikgElement.MinOccurs = 0;

                // The inner element comes from EISServiceUtil.CreateUnboundedNode and carries the
                // group's own CanonicalName. archiveDocument matches instance elements to
                // MultiInstanceKeywordGroup op items by this name.
                var unoundedKeywordElement = EISServiceUtil.CreateUnboundedNode(opItem.CanonicalName);

                var keywordElementComplexType = new XmlSchemaComplexType();
                var unboundedSequence = new XmlSchemaSequence();

                // Same keyword filter as addSIKG. A keyword op item appears here only if its
                // ObjectID is a keyword type of this group's record type.
                foreach (var keywordOpItem in (CurrentOperation.OpItems).Filter(opitem => opitem.ObjectType == EISFieldType.Keyword))
                {
                    if (recordType.KeywordTypes.Find(keywordOpItem.ObjectID) == null)
                        continue;

                    var element = new XmlSchemaElement
                    {
                        Name = keywordOpItem.CanonicalName,
                        SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace)
                    };
                    unboundedSequence.Items.Add(element);
                }

                keywordElementComplexType.Particle = unboundedSequence;
                unoundedKeywordElement.SchemaType = keywordElementComplexType;

                // The inner repeated element goes into the wrapper's sequence, and the wrapper
                // goes into the section sequence. Each group therefore nests two levels below the
                // section element.
                sequenceinside.Items.Add(unoundedKeywordElement);
                mikgSequence.Items.Add(mikgElement);
            }

            mikgComplexType.Particle = mikgSequence;
            mikg.SchemaType = mikgComplexType;

            sequence.Items.Add(mikg);
        }
        /// <summary>
        /// Update requests carry DocumentHandle and a Keywords element holding only the StandAlone
        /// section, because updateDocument reads only standalone keywords.
        /// </summary>
        private XmlSchemaSequence generateSequenceForUpdate()
        {
            var rootElement = new XmlSchemaSequence();

            var documentDataElement = new XmlSchemaElement
            {
                Name = DocumentData
            };

            var complexType = new XmlSchemaComplexType();
            var sequence = new XmlSchemaSequence();

            var keywordsElement = new XmlSchemaElement { Name = Keywords };

            var keywordsComplexType = new XmlSchemaComplexType();
            var keywordSequence = new XmlSchemaSequence();

            addStandAlone(keywordSequence);
            keywordsComplexType.Particle = keywordSequence;
            keywordsElement.SchemaType = keywordsComplexType;


            // The handle is declared as a string. updateDocument parses it to long with TryParse
            // and rejects anything that comes out as 0.
            var docHandle = new XmlSchemaElement { Name = DocumentHandle, SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace) };


            // The handle comes before Keywords in the sequence, matching the order a caller must
            // send.
            sequence.Items.Add(docHandle);
            sequence.Items.Add(keywordsElement);
            complexType.Particle = sequence;
            documentDataElement.SchemaType = complexType;
            rootElement.Items.Add(documentDataElement);
            return rootElement;
        }
        /// <summary>
        /// Bytes requests hold the handle and two booleans. getDocumentBytes treats a missing or
        /// empty boolean element as false.
        /// </summary>
        private XmlSchemaSequence generateSequenceForBytes()
        {
            var rootElement = new XmlSchemaSequence();

            var documentDataElement = new XmlSchemaElement
                                        {
                                            Name = DocumentData
                                        };

            var complexType = new XmlSchemaComplexType();
            var sequence = new XmlSchemaSequence();

            var documentHandle = new XmlSchemaElement { Name = DocumentHandle, SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace) };
            var overlay = new XmlSchemaElement { Name = Overlay, SchemaTypeName = new XmlQualifiedName(BooleanType, XmlNamespace) };
            var includeAnnotations = new XmlSchemaElement { Name = IncludeAnnotations, SchemaTypeName = new XmlQualifiedName(BooleanType, XmlNamespace) };

            // The order is handle, overlay, includeAnnotations. getDocumentBytes selects each one
            // by path, so the order matters only for schema validation.
            sequence.Items.Add(documentHandle);
            sequence.Items.Add(overlay);
            sequence.Items.Add(includeAnnotations);
            complexType.Particle = sequence;
            documentDataElement.SchemaType = complexType;
            rootElement.Items.Add(documentDataElement);
            return rootElement;
        }
        /// <summary>
        /// Response holds a Result element with the base64 content and the file extension, in the
        /// order getDocumentBytes writes them.
        /// </summary>
        private XmlSchemaSequence generateResponseSequenceForBytes()
        {
            var responsesequence = new XmlSchemaSequence();

            var opResultElement = new XmlSchemaElement
            {
                Name = CurrentOperation.CanonicalName + "Result"
            };

            var complexType = new XmlSchemaComplexType();
            var sequence = new XmlSchemaSequence();

            // Typed as string. The content is produced in chunks by the Stream overload of
            // CreateXmlNode, so the response never holds one large byte array.
            var base64Element = new XmlSchemaElement { Name = Base64FileStream, SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace) };
            var extensionElement = new XmlSchemaElement { Name = Extension, SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace) };
            sequence.Items.Add(base64Element);
            sequence.Items.Add(extensionElement);

            complexType.Particle = sequence;
            opResultElement.SchemaType = complexType;
            responsesequence.Items.Add(opResultElement);

            return responsesequence;
        }
        /// <summary>
        /// Shared request shape for the URL and read actions. Both handlers read only
        /// DocumentData/documentHandle from it.
        /// </summary>
        private XmlSchemaSequence generateSequenceWithDocumentHandle()
        {
            var rootElement = new XmlSchemaSequence();

            var documentDataElement = new XmlSchemaElement
            {
                Name = DocumentData
            };

            var complexType = new XmlSchemaComplexType();
            var sequence = new XmlSchemaSequence();

            var docHandle = new XmlSchemaElement { Name = DocumentHandle, SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace) };

            sequence.Items.Add(docHandle);
            complexType.Particle = sequence;
            documentDataElement.SchemaType = complexType;
            rootElement.Items.Add(documentDataElement);

            return rootElement;
        }
        /// <summary>
        /// The URL action returns its Result as a single string element, with no nested structure.
        /// </summary>
        private XmlSchemaSequence generateResponseSequenceForDocUrl()
        {
            var responsesequence = new XmlSchemaSequence();

            var opResultElement = new XmlSchemaElement
            {
                Name = CurrentOperation.CanonicalName + "Result",
                SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace)
            };

            responsesequence.Items.Add(opResultElement);
            return responsesequence;
        }
        /// <summary>
        /// Read responses hold a Result with DocumentProperties and Keywords.
        /// createReadDocumentResponse and writeKeywords must write elements in exactly this order
        /// for the response to match.
        /// </summary>
        private XmlSchemaSequence generateResponseSequenceForRead()
        {
            var responsesequence = new XmlSchemaSequence();
            var opResultElement = new XmlSchemaElement { Name = CurrentOperation.CanonicalName + "Result" };

            var resultComplexType = new XmlSchemaComplexType();
            var resultSequence = new XmlSchemaSequence();

            var docPropertiesElement = new XmlSchemaElement { Name = DocumentProperties };
            var docPropsComplexType = new XmlSchemaComplexType();
            var docPropsSequence = new XmlSchemaSequence();

            // All seven properties are typed string, even the numeric and date ones, because
            // createReadDocumentResponse writes each value with ToString().
            docPropsSequence.Items.Add(new XmlSchemaElement { Name = DocumentHandle, SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace) });
            docPropsSequence.Items.Add(new XmlSchemaElement { Name = DocumentName, SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace) });
            docPropsSequence.Items.Add(new XmlSchemaElement { Name = DocTypeName, SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace) });
            docPropsSequence.Items.Add(new XmlSchemaElement { Name = DocTypeNumber, SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace) });
            docPropsSequence.Items.Add(new XmlSchemaElement { Name = DocumentDate, SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace) });
            docPropsSequence.Items.Add(new XmlSchemaElement { Name = DateStored, SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace) });
            docPropsSequence.Items.Add(new XmlSchemaElement { Name = DocumentStatus, SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace) });

            docPropsComplexType.Particle = docPropsSequence;
            docPropertiesElement.SchemaType = docPropsComplexType;

            var keywordsElement = new XmlSchemaElement { Name = Keywords };
            var keywordsComplexType = new XmlSchemaComplexType();
            var keywordSequence = new XmlSchemaSequence();
            // The three keyword sections are in the same order as in the archive request, so one
            // document's read output follows the same section layout as the archive keyword input.
            addMIKG(keywordSequence);
            addSIKG(keywordSequence);
            addStandAlone(keywordSequence);

            keywordsComplexType.Particle = keywordSequence;
            keywordsElement.SchemaType = keywordsComplexType;

            resultSequence.Items.Add(docPropertiesElement);
            resultSequence.Items.Add(keywordsElement);

            resultComplexType.Particle = resultSequence;
            opResultElement.SchemaType = resultComplexType;

            responsesequence.Items.Add(opResultElement);

            return responsesequence;
        }
        #endregion

        #region ExecuteOperation
        /// <summary>
        /// Dispatches on the same action types as the schema methods. A null CurrentOperation gives
        /// an empty response instead of an exception.
        /// </summary>
        public override string ExecuteOperation(string inputMessage)
        {
            // Stays empty only when CurrentOperation is null. Every supported branch replaces it
            // with the handler's XML.
            string responseMessage = string.Empty;
            if (CurrentOperation == null)
                return responseMessage;

            EISActionType actionType = CurrentOperation.ActionType;

            switch (actionType)
            {
                case EISActionType.ReadDocumentAction:
                    responseMessage = readDocumentData(inputMessage);
                    break;
                case EISActionType.UpdateKeywordsAction:
                    responseMessage = updateDocument(inputMessage);
                    break;
                case EISActionType.ArchiveDocumentAction:
                    responseMessage = archiveDocument(inputMessage);
                    break;
                case EISActionType.RequestDocumentBytesAction:
                    responseMessage = getDocumentBytes(inputMessage);
                    break;
                case EISActionType.RequestDocumentURLAction:
                    responseMessage = getDocumentUrl(inputMessage);
                    break;
                default:
                    // Unsupported action types throw here too, so the schema and execution sides
                    // reject the same set.
                    throw new Exception(string.Format("Operation {0} not supported in Document category.", actionType));
            }

            return responseMessage;
        }
        /// <summary>
        /// Get the URL for accessing this document.
        /// </summary>
        /// <param name="inputMessage">DocumentHandle</param>
        /// <returns></returns>
        private string getDocumentUrl(string inputMessage)
        {
            // 0 is the "no handle" value. TryParse leaves it at 0 on failure, so a missing node,
            // empty text, non-numeric text and a literal "0" all fail at the check below.
            long documentHandle = 0;
            var xmlDoc = new XmlDocument();
            // The input is parsed with SecureXmlDocument.SecureLoadXml. readDocumentData,
            // updateDocument and getDocumentBytes load their input the same way.
            SecureXmlDocument.SecureLoadXml(xmlDoc, inputMessage);

            var nameSpaceMgr = new XmlNamespaceManager(xmlDoc.NameTable);
            nameSpaceMgr.AddNamespace("ns0", ProjectNamespace);

            // The path requires DocumentData/documentHandle directly under the operation's root
            // element. A handle placed anywhere else is not found and the request fails as
            // missing.
            var docHandleNode = xmlDoc.SelectSingleNode("//ns0:" + CurrentOperation.CanonicalName + "/ns0:DocumentData/ns0:documentHandle", nameSpaceMgr);
            if (docHandleNode != null)
            {
                long.TryParse(docHandleNode.InnerText, out documentHandle);
            }

            // Example: a handle of "abc" parses to 0 and a handle of "42" parses to 42. Only the
            // second reaches ExtractDocumentURL.
            if (documentHandle == 0)
            {
                throw new MissingRequiredValueException("Invalid dochandle or dochandle not found.");
            }

            // The URL comes from ExtractDocumentURL with the session and the parsed handle. It is
            // written as the only content of the Result element.
            var documentUrl = ExtractDocumentURL(_session, documentHandle);

            var returnMessage = new StringBuilder();
            // With the XML declaration omitted, the StringBuilder receives a bare element
            // fragment.
            var writerSettings = new XmlWriterSettings { OmitXmlDeclaration = true };
            using (var msgWriter = XmlWriter.Create(returnMessage, writerSettings))
            {
                msgWriter.WriteStartElement(CurrentOperation.CanonicalName + "Response", ProjectNamespace);
                msgWriter.WriteStartElement(CurrentOperation.CanonicalName + "Result", ProjectNamespace);
                // WriteValue escapes any XML-special characters in the URL text.
                msgWriter.WriteValue(documentUrl);
                msgWriter.WriteEndElement();
                msgWriter.WriteEndElement();
            }
            return returnMessage.ToString();
        }
        /// <summary>
        /// Get some basic details about the specified document.
        /// </summary>
        /// <param name="inputMessage">documentHandle</param>
        /// <returns></returns>
        private string readDocumentData(string inputMessage)
        {
            // Parses and checks the handle the same way as getDocumentUrl, then loads the document
            // and requires its type to be the operation's document type before building the
            // response.
            long docHandle = 0;
            XmlDocument inputDoc = new XmlDocument();

            SecureXmlDocument.SecureLoadXml(inputDoc, inputMessage);
            XmlNamespaceManager mgr = new XmlNamespaceManager(inputDoc.NameTable);
            mgr.AddNamespace("ns0", ProjectNamespace);

            XmlNode docHandleNode = inputDoc.SelectSingleNode("//ns0:" + CurrentOperation.CanonicalName + "/ns0:DocumentData/ns0:documentHandle", mgr);

            if (docHandleNode != null)
            {
                long.TryParse(docHandleNode.InnerText, out docHandle);
            }

            if (docHandle == 0)
            {
                throw new MissingRequiredValueException("Invalid dochandle or dochandle not found.");
            }

            // Loads the document by handle through the session. The next call is made before any
            // member of doc is read.
            var doc = Meldanix.Core.Document.FromID(_session, docHandle);

            EISServiceUtil.VerifyArgumentNotNull(doc, Document, docHandle);

            // This binds an operation to one document type. For example, an operation with
            // ObjectID 12 given a handle whose document has DocumentTypeID 15 throws instead of
            // returning that document.
            if (CurrentOperation.ObjectID != doc.DocumentTypeID)
            {
                throw new Exception(string.Format("DocumentHandle {0} does not belong to DocumentTypeID {1}", docHandle, CurrentOperation.ObjectID));
            }

            return createReadDocumentResponse(doc);
        }
        /// <summary>
        /// Create the response from the read document action.
        /// </summary>
        /// <param name="doc">Document that has been read in.</param>
        /// <returns>The response XML.</returns>
        private string createReadDocumentResponse(Document doc)
        {
            // Writes Response > Result > DocumentProperties, followed by the Keywords section from
            // writeKeywords.
            var returnMessage = new StringBuilder();
            // The View privilege check runs before anything is written, so a failed check leaves
            // no partial response.
            CheckDocumentPrivilege(_session, doc, DocumentPrivilege.View);
            var writerSettings = new XmlWriterSettings
            {
                OmitXmlDeclaration = true
            };

            using (var msgWriter = XmlWriter.Create(returnMessage, writerSettings))
            {
                msgWriter.WriteStartElement(CurrentOperation.CanonicalName + "Response", ProjectNamespace);
                msgWriter.WriteStartElement(CurrentOperation.CanonicalName + "Result", ProjectNamespace);

                msgWriter.WriteStartElement(DocumentProperties, ProjectNamespace);

                // These calls go to the string-valued overload of CreateXmlNode, not the Stream
                // overload defined below. Their order must match docPropsSequence in
                // generateResponseSequenceForRead.
                CreateXmlNode(msgWriter, DocumentHandle, doc.ID.ToString(), ProjectNamespace);
                CreateXmlNode(msgWriter, DocumentName, doc.NameLocalized, ProjectNamespace);
                CreateXmlNode(msgWriter, DocTypeName, doc.DocumentType.NameLocalized, ProjectNamespace);
                CreateXmlNode(msgWriter, DocTypeNumber, doc.DocumentTypeID.ToString(), ProjectNamespace);
                // The DocumentDate element is filled from KeywordModifiedDate. Like DateStored, it
                // is written as the value's ToString() text.
                CreateXmlNode(msgWriter, DocumentDate, doc.KeywordModifiedDate.ToString(), ProjectNamespace);
                CreateXmlNode(msgWriter, DateStored, doc.DateStored.ToString(), ProjectNamespace);
                CreateXmlNode(msgWriter, DocumentStatus, doc.Status.ToString(), ProjectNamespace);

                // DocumentProperties must be closed before writeKeywords opens Keywords as its
                // sibling.
                msgWriter.WriteEndElement(); //End tag of Document Properties

                // writeKeywords writes the whole Keywords element, so this method only closes
                // Result and Response afterwards.
                writeKeywords(msgWriter, doc);

                msgWriter.WriteEndElement();
                msgWriter.WriteEndElement();
            }
            return returnMessage.ToString();
        }
        /// <summary>
        /// Write out the selected keywords for each keyword type (MIKG, SIKG, StandAlone) defined in the operation.
        /// </summary>
        /// <param name="msgWriter"></param>
        /// <param name="document"></param>
        private void writeKeywords(XmlWriter msgWriter, Document document)
        {
            // keywordList is the document-level keyword collection and records is the document's
            // keyword records. recordtypes comes from KeywordDisplayUtility.GetDisplayKeywords,
            // which decides which record types are walked.
            var keywordList = document.KeywordRecords.Keywords;
            var records = document.KeywordRecords;
            var recordtypes = KeywordDisplayUtility.GetDisplayKeywords(document.DocumentType);

            // The sections are written in the order Mikg, Sikg, StandAlone, matching the schema.
            // Each section element is written even when no group or keyword qualifies.
            msgWriter.WriteStartElement(Keywords, ProjectNamespace);
            msgWriter.WriteStartElement(Mikg, ProjectNamespace);

            // Only record types with MultiInstance storage are walked, and a record type is
            // written only if the operation has a MultiInstanceKeywordGroup op item with the same
            // ID.
            foreach (var recordType in recordtypes.FindAll(krt => krt.Type == KeywordStorageType.MultiInstance))
            {
                var mikgOpItem = (CurrentOperation.OpItems).Find(opItem => opItem.ObjectID == recordType.ID && opItem.ObjectType == EISFieldType.MultiInstanceKeywordGroup);

                if (mikgOpItem == null)
                    continue;

                // One collection element per group. For example, a group with two keyword records
                // produces this wrapper containing two inner elements named after the group.
                msgWriter.WriteStartElement(mikgOpItem.CanonicalName + Collection, ProjectNamespace);
                // Filters the document's records to this group's record type. Each matching record
                // becomes one repeated instance element.
                foreach (var record in records.FindAll(mkg => mkg.KeywordRecordTypeID == mikgOpItem.ObjectID))
                {
                    msgWriter.WriteStartElement(mikgOpItem.CanonicalName, ProjectNamespace);

                    foreach (KeywordType ktype in recordType.KeywordTypes)
                    {
                        // A keyword type is written only if a keyword op item has its ID, so
                        // keywords outside the operation are left out.
                        var keywordOpItem = (CurrentOperation.OpItems).Find(opItem => opItem.ObjectID == ktype.ID && opItem.ObjectType == EISFieldType.Keyword);
                        if (keywordOpItem == null)
                            continue;

                        // Values are taken from this record's own keywords, so each instance
                        // element shows only that instance's values, one element per value.
                        foreach (var keyword in record.Keywords.GetKeywordsOfType(ktype))
                        {
                            CreateXmlNode(msgWriter, keywordOpItem.CanonicalName, keyword.GetNormalizedString(), ProjectNamespace);
                        }
                    }
                    msgWriter.WriteEndElement();
                }

                msgWriter.WriteEndElement();
            }
            msgWriter.WriteEndElement();


            msgWriter.WriteStartElement(Sikg, ProjectNamespace);
            // Single-instance groups have no Collection wrapper. Each matching record is written
            // directly under the Sikg element, using the group's CanonicalName.
            foreach (var recordType in recordtypes.FindAll(krt => krt.Type == KeywordStorageType.SingleInstance))
            {
                var sikgOpItem = (CurrentOperation.OpItems).Find(opItem => opItem.ObjectID == recordType.ID && opItem.ObjectType == EISFieldType.SingleInstanceKeywordGroup);
                if (sikgOpItem == null)
                    continue;

                foreach (var record in records.FindAll(mkg => mkg.KeywordRecordTypeID == sikgOpItem.ObjectID))
                {
                    msgWriter.WriteStartElement(sikgOpItem.CanonicalName, ProjectNamespace);

                    foreach (KeywordType ktype in recordType.KeywordTypes)
                    {
                        // The same keyword filter as for multi-instance groups: only keyword types
                        // with a matching Keyword op item appear.
                        var keywordOpItem = (CurrentOperation.OpItems).Find(opItem => opItem.ObjectID == ktype.ID && opItem.ObjectType == EISFieldType.Keyword);
                        if (keywordOpItem == null)
                            continue;

                        foreach (var keyword in keywordList.GetKeywordsOfType(ktype))
                        {
                            CreateXmlNode(msgWriter, keywordOpItem.CanonicalName, keyword.GetNormalizedString(), ProjectNamespace);
                        }
                    }
                    msgWriter.WriteEndElement();
                }
            }
            msgWriter.WriteEndElement();


            msgWriter.WriteStartElement(StandAlone, ProjectNamespace);
            // Each standalone keyword type with a matching op item gets its own Collection
            // element. The children use the array-of-string form: StringType names in
            // ArraySerializationNamespace.
            foreach (var recordType in recordtypes.FindAll(krt => krt.Type == KeywordStorageType.StandAlone))
            {
                foreach (KeywordType ktype in recordType.KeywordTypes)
                {
                    var keywordOpItem = (CurrentOperation.OpItems).Find(opItem => opItem.ObjectID == ktype.ID && opItem.ObjectType == EISFieldType.Keyword);
                    if (keywordOpItem == null)
                        continue;
                    msgWriter.WriteStartElement(keywordOpItem.CanonicalName + Collection, ProjectNamespace);

                    // When a keyword has no values, one empty item is written instead, so the
                    // Collection element is never empty.
                    if (keywordList.GetKeywordsOfType(ktype).Count > 0)
                    {
                        foreach (var keyword in keywordList.GetKeywordsOfType(ktype))
                        {
                            // Each value becomes one array item, so a keyword with three values
                            // yields three item elements inside its Collection element.
                            CreateXmlNode(msgWriter, StringType, keyword.GetNormalizedString(), ArraySerializationNamespace);
                        }
                    }
                    else
                    {
                        CreateXmlNode(msgWriter, StringType, string.Empty, ArraySerializationNamespace);
                    }
                    msgWriter.WriteEndElement();
                }
            }
            // This closes StandAlone, and the next WriteEndElement closes Keywords. The writer is
            // left at the Result level for the caller.
            msgWriter.WriteEndElement();

            msgWriter.WriteEndElement();
        }
        /// <summary>
        /// Update the Document of a document type.
        /// Treat every keyword type as StandAlone, so that all keywords are in the same keyword record.
        /// </summary>
        /// <param name="inputXml">DocumentHandle and StandAlone keywords with values.</param>
        /// <returns>The result of the update keywords action.
        /// <see cref="WSPDocumentUtility.DocumentUpdateResultCode"/></returns>
        private string updateDocument(string inputXml)
        {
            // Reads the handle and the StandAlone keywords, builds one new standalone keyword
            // record, validates required items, and passes that record to
            // WSPDocumentUtility.UpdateKeywords. The response holds the numeric result code.
            long docHandle = 0;
            XmlDocument inputDoc = new XmlDocument();

            SecureXmlDocument.SecureLoadXml(inputDoc, inputXml);
            XmlNamespaceManager mgr = new XmlNamespaceManager(inputDoc.NameTable);
            mgr.AddNamespace("ns0", ProjectNamespace);

            XmlNode docHandleNode = inputDoc.SelectSingleNode("//ns0:" + CurrentOperation.CanonicalName + "/ns0:DocumentData/ns0:documentHandle", mgr);

            if (docHandleNode != null)
            {
                long.TryParse(docHandleNode.InnerText, out docHandle);
            }

            if (docHandle == 0)
            {
                throw new MissingRequiredValueException("Invalid dochandle or dochandle not found.");
            }

            var doc = Meldanix.Core.Document.FromID(_session, docHandle);

            EISServiceUtil.VerifyArgumentNotNull(doc, Document, docHandle);

            // Same type binding as readDocumentData: a handle for a document of another type
            // throws before any keyword is read.
            if (CurrentOperation.ObjectID != doc.DocumentTypeID)
            {
                throw new Exception(string.Format("DocumentHandle {0} does not belong to DocumentTypeID {1}", docHandle, CurrentOperation.ObjectID));
            }

            // Checks the View privilege on the loaded document before the standalone record is
            // built.
            CheckDocumentPrivilege(_session, doc, DocumentPrivilege.View);

            // The keyword types of the document type's standalone record type. Each op item's
            // ObjectID is looked up here to create its keyword.
            var keywordTypeList = doc.DocumentType.KeywordRecordTypes.Find(krt => krt.Type == KeywordStorageType.StandAlone).KeywordTypes;
            // A fresh, empty standalone record that receives every value from the request.
            // Keywords in group records are never part of an update.
            KeywordRecord standaloneKR = doc.DocumentType.KeywordRecordTypes.Find(krt => krt.Type == KeywordStorageType.StandAlone).CreateKeywordRecord(_session);

            // Only Keywords/StandAlone under DocumentData is read. Any Mikg or Sikg content in an
            // update request is ignored.
            XmlNode standAloneKeywordNodes = inputDoc.SelectSingleNode("//ns0:" + CurrentOperation.CanonicalName + "/ns0:DocumentData/ns0:Keywords/ns0:StandAlone", mgr);
            if (standAloneKeywordNodes != null)
            {
                XmlNodeList childNodes = standAloneKeywordNodes.ChildNodes;

                if (childNodes.Count > 0)
                {
                    foreach (XmlNode dataKeywordNode in childNodes)
                    {
                        // Each child of a Collection element is one value. Three children under
                        // the same keyword's element add three keywords of that type to the
                        // record.
                        foreach (XmlNode childKeywordNode in dataKeywordNode.ChildNodes)
                        {
                            // Remove the Collection postfix so we can pair with the op item.
                            string canonicalName = dataKeywordNode.LocalName.Substring(0, dataKeywordNode.LocalName.Length - Collection.Length);
                            // The op item is found by canonical name alone, with no ObjectType
                            // check, and the first match is used. A child element whose local name
                            // is shorter than Collection makes Substring throw.
                            EISGatewayOpItem opitem = CurrentOperation.OpItems.Find(it => it.CanonicalName == canonicalName);
                            // Empty values are skipped and do not mark the op item available. A
                            // required keyword sent only with empty values is therefore still
                            // reported by validateParameters.
                            if (opitem != null && !string.IsNullOrEmpty(childKeywordNode.InnerText))
                            {
                                // This mark is what validateParameters later reads through the
                                // required-item dictionary.
                                markOpItemAsAvailable(opitem.CanonicalName, EISFieldType.Keyword);
                                Keyword keywordField = keywordTypeList.Find(opitem.ObjectID).CreateKeyword(_session);
                                // The value is set from the request text through
                                // SetNormalizedString, which is the same form writeKeywords
                                // produces with GetNormalizedString.
                                keywordField.SetNormalizedString(childKeywordNode.InnerText);
                                standaloneKR.AddKeyword(keywordField);
                            }
                        }
                    }
                }
            }

            // UpdateKeywords takes a record list, so the single standalone record is wrapped in a
            // new list.
            KeywordRecordList newDocument = new KeywordRecordList();
            newDocument.Add(standaloneKR);

            // Check that required values are provided.
            validateParameters();

            DocumentUpdateResultCode status = DocumentUpdateResultCode.UPDATE_FAILED;

            // Runs only after validateParameters has returned, so required-item checks happen
            // before the document is changed.
            status = WSPDocumentUtility.UpdateKeywords(_session, doc, newDocument, 0);

            var returnMessage = new StringBuilder();
            var writerSettings = new XmlWriterSettings
            {
                OmitXmlDeclaration = true
            };

            using (var msgWriter = XmlWriter.Create(returnMessage, writerSettings))
            {
                msgWriter.WriteStartElement(CurrentOperation.CanonicalName + "Response", ProjectNamespace);
                msgWriter.WriteStartElement(CurrentOperation.CanonicalName + "Result", ProjectNamespace);
                // The enum is written as its integer value, which the response schema declares as
                // LongType.
                msgWriter.WriteValue((int)status);
                msgWriter.WriteEndElement();
                msgWriter.WriteEndElement();
            }
            return returnMessage.ToString();
        }
        /// <summary>
        /// Archive Document.
        /// </summary>
        /// <param name="inputMessage">DocumentData contains document mimetype, filestream, extension and keyword data.</param>
        /// <returns>The DocumentHandle of the document if successfully archived.</returns>
        private string archiveDocument(string inputMessage)
        {
            // Reads FileInfo and the three keyword sections, builds keyword records, validates
            // required items, then decodes the base64 content and archives it. The response holds
            // the new document's handle.
            string mimeType = string.Empty;
            string fileStream = string.Empty;
            string extension = string.Empty;

            // The document type comes from the operation's ObjectID. It provides the group record
            // types below and the fallback file type.
            DocumentType doctype = DocumentType.FromID(_session, CurrentOperation.ObjectID);
            FileType fileType = null;
            // Collects every keyword record to be stored with the new document: the optional
            // standalone record, then multi-instance instances, then single-instance groups.
            KeywordRecordList documentList = new KeywordRecordList();

            using (XmlReader reader = XmlReader.Create(new StringReader(inputMessage)))
            {
                XmlDocument archiveDoc = new XmlDocument();
                archiveDoc.Load(reader);

                XmlNamespaceManager mgr = new XmlNamespaceManager(archiveDoc.NameTable);
                mgr.AddNamespace("ns0", ProjectNamespace);

                // MIMEType is optional. Leaving it missing or empty keeps mimeType empty, which
                // makes getFileTypeFromMimeType use the document type's file type.
                XmlNode mimeTypeNode = archiveDoc.SelectSingleNode("//ns0:" + CurrentOperation.CanonicalName + "/ns0:DocumentArchiveData/ns0:FileInfo/ns0:MIMEType", mgr);
                if (mimeTypeNode != null && !string.IsNullOrEmpty(mimeTypeNode.InnerText))
                {
                    mimeType = mimeTypeNode.InnerText;
                }
                // The base64 content is the one required file field. If it is missing or empty,
                // the method throws before any keyword is read.
                XmlNode base64Node = archiveDoc.SelectSingleNode("//ns0:" + CurrentOperation.CanonicalName + "/ns0:DocumentArchiveData/ns0:FileInfo/ns0:Base64FileStream", mgr);
                if (base64Node != null && !string.IsNullOrEmpty(base64Node.InnerText))
                {
                    fileStream = base64Node.InnerText;
                }
                else
                {
                    throw new Exception("File Stream not provided");
                }

                //Override extension with user provided extension
                //If determine extension from MIME type or document type, is wrong
                string extensionVal = string.Empty;
                // FileExtension is optional and, when present, takes precedence over the file
                // type's extension.
                XmlNode extensionNode = archiveDoc.SelectSingleNode("//ns0:" + CurrentOperation.CanonicalName + "/ns0:DocumentArchiveData/ns0:FileInfo/ns0:FileExtension", mgr);
                if (extensionNode != null && !string.IsNullOrEmpty(extensionNode.InnerText))
                {
                    extensionVal = extensionNode.InnerText;
                }

                // The file type is resolved in every case, because it supplies the default
                // extension and is also passed to ArchiveDocument.
                fileType = getFileTypeFromMimeType(_session, mimeType, doctype);

                // Example: MIMEType matching an import file type and no FileExtension gives that
                // file type's Extension. If FileExtension is "tif", "tif" is used whatever the
                // matched file type is.
                if (string.IsNullOrEmpty(extensionVal))
                {
                    extension = fileType.Extension;
                }
                else
                {
                    extension = extensionVal;
                }


                // Standalone values collect in a flat list. A standalone record is added below
                // only if at least one non-empty value was found.
                KeywordList standaloneKeywordList = new KeywordList();
                XmlNode standAloneNodes = archiveDoc.SelectSingleNode("//ns0:" + CurrentOperation.CanonicalName + "/ns0:DocumentArchiveData/ns0:Keywords/ns0:StandAlone", mgr);
                if (standAloneNodes != null)
                {
                    var childNodes = standAloneNodes.ChildNodes;

                    if (childNodes.Count > 0)
                    {
                        foreach (XmlNode childNode in childNodes)
                        {
                            foreach (XmlNode keywordNode in childNode.ChildNodes)
                            {
                                // Remove the Collection postfix so we can pair with the op item.
                                string canonicalName = childNode.LocalName.Substring(0, childNode.LocalName.Length - Collection.Length);
                                // The op item is found by canonical name alone, as in
                                // updateDocument. Element names that match no op item are skipped.
                                EISGatewayOpItem opitem = CurrentOperation.OpItems.Find(it => it.CanonicalName == canonicalName);
                                // Empty values are skipped and leave the op item unmarked, so
                                // validateParameters can still report it as missing.
                                if (opitem != null && !string.IsNullOrEmpty(keywordNode.InnerText))
                                {
                                    markOpItemAsAvailable(canonicalName, EISFieldType.Keyword);
                                    // Here the keyword type is loaded by ID through
                                    // KeywordType.FromID with the session's data source name.
                                    // updateDocument instead looks it up in the document type's
                                    // standalone record type.
                                    Keyword keywordField = KeywordType.FromID(_session.DataSourceName, opitem.ObjectID).CreateKeyword(_session);
                                    keywordField.SetNormalizedString(keywordNode.InnerText);
                                    standaloneKeywordList.Add(keywordField);
                                }
                            }
                        }
                    }
                }

                // With no standalone values, no standalone record is added at all, rather than an
                // empty one.
                if (standaloneKeywordList.Count > 0)
                {
                    KeywordRecord standaloneKR = KeywordRecordType.StandaloneKeywordRecordType.CreateKeywordRecord(_session, standaloneKeywordList);
                    documentList.Add(standaloneKR);
                }

                // The structure is a group section, then one child per collection, then instance
                // elements. The collection level's name is not checked; only the instance elements
                // are matched to op items.
                XmlNode mikgNode = archiveDoc.SelectSingleNode("//ns0:" + CurrentOperation.CanonicalName + "/ns0:DocumentArchiveData/ns0:Keywords/ns0:Multi_Instance_Keyword_Group", mgr);
                if (mikgNode != null)
                {
                    foreach (XmlNode mikgKeywordNode in mikgNode.ChildNodes)
                    {
                        foreach (XmlNode mikgOpitemNode in mikgKeywordNode.ChildNodes)
                        {
                            // Each instance element is matched by LocalName to a
                            // MultiInstanceKeywordGroup op item. Every matching instance gets its
                            // own keyword record, so two instances of one group add two records.
                            EISGatewayOpItem opitem = CurrentOperation.OpItems.Find(it => it.CanonicalName == mikgOpitemNode.LocalName && it.ObjectType == EISFieldType.MultiInstanceKeywordGroup);
                            if (opitem != null)
                            {
                                // The record type comes from the document type by the group's
                                // ObjectID, and a new empty record is created for this instance.
                                KeywordRecord mikgKR = doctype.KeywordRecordTypes.Find(opitem.ObjectID).CreateKeywordRecord(_session);
                                // An instance element with no children adds no record to
                                // documentList, but the group is still marked available at the end
                                // of the loop.
                                if (mikgOpitemNode.ChildNodes.Count > 0)
                                {
                                    foreach (XmlNode childKeywordNode in mikgOpitemNode.ChildNodes)
                                    {
                                        string canonicalName = childKeywordNode.LocalName;
                                        // Exclude the keyword values if the user selected any trimmed date format.
                                        if (!string.IsNullOrEmpty(childKeywordNode.InnerText.Trim()) && childKeywordNode.InnerText != BlankDateFormat)
                                        {
                                            // The keyword op item is found by canonical name with
                                            // no ObjectType check. A child whose name matches no
                                            // op item is dropped without being marked.
                                            EISGatewayOpItem opitemKeyword = CurrentOperation.OpItems.Find(it => it.CanonicalName == canonicalName);
                                            if (opitemKeyword != null)
                                            {
                                                Keyword mikgKeyword = KeywordType.FromID(_session.DataSourceName, opitemKeyword.ObjectID).CreateKeyword(_session);
                                                mikgKeyword.SetNormalizedString(childKeywordNode.InnerText);
                                                // SetKeyword is used here, while the standalone path
                                                // uses AddKeyword. A record is built from at most
                                                // the values given in this one instance element.
                                                mikgKR.SetKeyword(mikgKeyword);
                                                markOpItemAsAvailable(canonicalName, EISFieldType.Keyword);
                                            }
                                        }
                                        else
                                        {
                                            // Blank text or text equal to BlankDateFormat is
                                            // passed to markRepeaterItemAsMissing instead of being
                                            // marked available.
                                            markRepeaterItemAsMissing(canonicalName, EISFieldType.Keyword);
                                        }
                                    }
                                    documentList.Add(mikgKR);
                                }
                                // Runs for every matched instance element, whether or not it had
                                // children, so the group counts as present once any instance
                                // element names it.
                                markOpItemAsAvailable(opitem.CanonicalName, EISFieldType.MultiInstanceKeywordGroup);
                            }
                        }
                    }
                }


                // Single-instance groups sit directly under the section element, with no
                // Collection level. Each child is matched by LocalName to a
                // SingleInstanceKeywordGroup op item.
                XmlNode sikgNode = archiveDoc.SelectSingleNode("//ns0:" + CurrentOperation.CanonicalName + "/ns0:DocumentArchiveData/ns0:Keywords/ns0:Single_Instance_Keyword_Group", mgr);
                if (sikgNode != null)
                {
                    foreach (XmlNode sikgNodeKeyword in sikgNode.ChildNodes)
                    {
                        EISGatewayOpItem opitem = CurrentOperation.OpItems.Find(it => it.CanonicalName == sikgNodeKeyword.LocalName && it.ObjectType == EISFieldType.SingleInstanceKeywordGroup);
                        if (opitem != null)
                        {
                            // The group is marked available as soon as it is matched, before its
                            // values are checked, so an empty group element still satisfies the
                            // group-level requirement.
                            markOpItemAsAvailable(sikgNodeKeyword.LocalName, EISFieldType.SingleInstanceKeywordGroup);
                            KeywordRecord sikgKR = doctype.KeywordRecordTypes.Find(opitem.ObjectID).CreateKeywordRecord(_session);
                            // A group element with no children creates no record in documentList.
                            if (sikgNodeKeyword.ChildNodes.Count > 0)
                            {
                                foreach (XmlNode childKeywordNode in sikgNodeKeyword.ChildNodes)
                                {
                                    //Exclude the keyword values if the user selected any trimmed date format.
                                    if (!string.IsNullOrEmpty(childKeywordNode.InnerText.Trim()) && childKeywordNode.InnerText != BlankDateFormat)
                                    {
                                        string canonicalName = childKeywordNode.LocalName;
                                        // Name-only lookup again, without an ObjectType check.
                                        // Blank and BlankDateFormat values are skipped here
                                        // without being marked, unlike the multi-instance path.
                                        EISGatewayOpItem keywordOpitem = CurrentOperation.OpItems.Find(it => it.CanonicalName == canonicalName);
                                        if (keywordOpitem != null)
                                        {
                                            Keyword sikgKeyword = KeywordType.FromID(_session.DataSourceName, keywordOpitem.ObjectID).CreateKeyword(_session);
                                            sikgKeyword.SetNormalizedString(childKeywordNode.InnerText);
                                            sikgKR.SetKeyword(sikgKeyword);
                                            markOpItemAsAvailable(canonicalName, EISFieldType.Keyword);
                                        }
                                    }
                                }
                                documentList.Add(sikgKR);
                            }

                        }

                    }
                }
            }

            // Check that required values are provided.
            validateParameters();

            // Stays 0 only if ArchiveDocument returns 0. All input errors above throw before this
            // point.
            long docHandle = 0;

            // Convert.FromBase64String throws FormatException on text that is not valid base64.
            // This happens after validation but before anything is archived.
            using (var stream = new MemoryStream(Convert.FromBase64String(fileStream)))
            {
                // PageData wraps the decoded bytes with the chosen extension and is disposed as
                // soon as ArchiveDocument returns, so the archive must finish reading the stream
                // within that call.
                using (PageData pd = new PageData(stream, extension))
                {
                    // ArchiveDocument receives the page data, the document type, every keyword
                    // record collected above and the resolved file type, and returns the new
                    // document's handle.
                    docHandle = ArchiveDocument(_session, pd, doctype, documentList, fileType);
                }
            }

            var returnMessage = new StringBuilder();
            var writerSettings = new XmlWriterSettings
            {
                OmitXmlDeclaration = true
            };

            using (var msgWriter = XmlWriter.Create(returnMessage, writerSettings))
            {
                msgWriter.WriteStartElement(CurrentOperation.CanonicalName + "Response", ProjectNamespace);
                msgWriter.WriteStartElement(CurrentOperation.CanonicalName + "Result", ProjectNamespace);
                // The handle is written as a long, matching the LongType declared for the archive
                // response.
                msgWriter.WriteValue(docHandle);
                msgWriter.WriteEndElement();
                msgWriter.WriteEndElement();
            }
            return returnMessage.ToString();
        }
        /// <summary>
        /// Determine the file type using the mime type specified by the SOAP request.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="mimetype"></param>
        /// <param name="doctype"></param>
        /// <returns></returns>
        private FileType getFileTypeFromMimeType(Session session, string mimetype, DocumentType doctype)
        {
            // Returns the first import file type whose MIMEType equals the given one, compared
            // with invariant culture and ignoring case, so "IMAGE/TIFF" matches "image/tiff".
            // Otherwise it returns the document type's file type.
            FileType fileType = null;
            // An empty or null MIME type skips the lookup and goes straight to the document type's
            // file type.
            if (!string.IsNullOrEmpty(mimetype))
            {
                fileType = FileType.GetFileTypesForImport(session.DataSourceName).Find(ft => string.Equals(ft.MIMEType, mimetype, StringComparison.InvariantCultureIgnoreCase));
            }
            if (fileType == null)
            {
                fileType = doctype.FileType;
            }
            return fileType;
        }
        /// <summary>
        /// Retrieve the document data.
        /// </summary>
        /// <param name="inputXml">DocumentHandle, document version, annotations and overlays.</param>
        /// <returns>The base64 string of the bytes and filetype.</returns>
        private string getDocumentBytes(string inputXml)
        {

            // Reads the handle and two optional flags, loads the document, checks View privilege,
            // and streams its page data as base64 together with its extension.
            XmlDocument inputDoc = new XmlDocument();
            SecureXmlDocument.SecureLoadXml(inputDoc, inputXml);
            XmlNamespaceManager mgr = new XmlNamespaceManager(inputDoc.NameTable);
            mgr.AddNamespace("ns0", ProjectNamespace);

            XmlNode handleNode = inputDoc.SelectSingleNode("//ns0:" + CurrentOperation.CanonicalName + "/ns0:DocumentData/ns0:documentHandle", mgr);
            XmlNode overlayNode = inputDoc.SelectSingleNode("//ns0:" + CurrentOperation.CanonicalName + "/ns0:DocumentData/ns0:overlay", mgr);
            XmlNode includeAnnotationsNode = inputDoc.SelectSingleNode("//ns0:" + CurrentOperation.CanonicalName + "/ns0:DocumentData/ns0:includeAnnotations", mgr);
            // Unlike the other handlers, the handle is read with Convert.ToInt64, which throws
            // FormatException on non-numeric text instead of falling back to 0.
            long documentHandle = 0;
            bool overlay = false;
            bool includeAnnotations = false;

            // The flags are read only when the handle node exists. A missing handle throws
            // MissingRequiredValueException before either flag is examined.
            if (handleNode != null)
            {
                if (overlayNode != null && overlayNode.InnerText != "")
                {
                    // Convert.ToBoolean accepts only "true" or "false" in any letter case, with
                    // surrounding whitespace. Other text, including "1", throws FormatException.
                    overlay = Convert.ToBoolean(overlayNode.InnerText);
                }
                if (includeAnnotationsNode != null && includeAnnotationsNode.InnerText != "")
                {
                    includeAnnotations = Convert.ToBoolean(includeAnnotationsNode.InnerText);
                }
                documentHandle = Convert.ToInt64(handleNode.InnerText);
            }
            else
            {
                throw new MissingRequiredValueException("Invalid dochandle or dochandle not found.");
            }

            // The document is loaded by handle. There is no check here that its type matches the
            // operation's ObjectID.
            Document doc = Meldanix.Core.Document.FromID(_session, documentHandle);

            EISServiceUtil.VerifyArgumentNotNull(doc, Document, documentHandle);

            // The View privilege is checked before any page data is requested.
            CheckDocumentPrivilege(_session, doc, DocumentPrivilege.View);

            //Get the document with parameters
            using PageData pageData = WSPDocumentUtility.GetDocumentPageData(_session, overlay, doc, includeAnnotations);
            // pageData is declared with a using declaration, so it stays open until the method
            // returns. The stream is still readable when CreateXmlNode copies it below.
            string filetype = pageData.GeneralProperties.Extension;

            var returnMessage = new StringBuilder();
            var writerSettings = new XmlWriterSettings
            {
                OmitXmlDeclaration = true
            };

            using (var msgWriter = XmlWriter.Create(returnMessage, writerSettings))
            {
                msgWriter.WriteStartElement(CurrentOperation.CanonicalName + "Response", ProjectNamespace);
                msgWriter.WriteStartElement(CurrentOperation.CanonicalName + "Result", ProjectNamespace);

                // This is the Stream overload defined below, which copies the page stream into the
                // response as base64 in 1 MB chunks.
                CreateXmlNode(msgWriter, Base64FileStream, pageData.Stream, ProjectNamespace);
                // The extension comes from the page data's general properties, not from the
                // document type.
                CreateXmlNode(msgWriter, Extension, filetype, ProjectNamespace);

                msgWriter.WriteEndElement();
                msgWriter.WriteEndElement();
            }
            return returnMessage.ToString();
        }

        /// <summary>
        /// Create an xml node without splitting up the data.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="elementName"></param>
        /// <param name="serviceStream"></param>
        /// <param name="nameSpace">The node namespace.</param>
        /// <returns></returns>
        internal static long CreateXmlNode(XmlWriter writer, string elementName, Stream serviceStream, string nameSpace)
        {
            // Copies the whole stream, from its current position, into one element as base64 text
            // and returns the number of bytes copied. Consecutive WriteBase64 calls build one
            // continuous base64 value.
            writer.WriteStartElement(Base64FileStream, nameSpace);
            long sizeCopied = 0;
            // 1048576 bytes is 1024 × 1024, so at most one megabyte is held in the buffer at a
            // time.
            int bufferSize = 1048576; //1 MB
            int read = 0;
            byte[] outPut = new byte[bufferSize];
            // The loop ends when Read returns 0. For example, a 2.5 MB stream is read as 1 MB, 1
            // MB and 0.5 MB, and 2621440 is returned.
            while ((read = serviceStream.Read(outPut, 0, outPut.Length)) > 0)
            {
                writer.WriteBase64(outPut, 0, read);
                // sizeCopied is a long, so the count does not overflow for streams larger than
                // int.MaxValue bytes.
                sizeCopied += read;
            }
            writer.WriteEndElement();
            return sizeCopied;
        }

        /// <summary>
        /// Refreshes the required-item dictionary from the availability marks set while parsing,
        /// collects one message per missing keyword, single-instance group and multi-instance
        /// group, and hands them to CheckForErrors.
        /// </summary>
        private void validateParameters()
        {
            // Must run first, so the dictionary reflects the markOpItemAsAvailable calls made
            // while the input was read.
            updateRequiredItemDictionary();
            List<string> validationErrors = new List<string>();

            // Keywords are taken straight from _requiredItemsDictionary: entries of type Keyword
            // whose value is false are the ones never marked available.
            AppendValidationErrorMessages((from kvp in _requiredItemsDictionary
                                           where
                                           kvp.Key.ObjectType == EISFieldType.Keyword
                                           && (kvp.Value == false)
                                           select kvp.Key), Keyword, validationErrors);

            // Messages are appended in the order keywords, then Sikg, then Mikg, which fixes their
            // order in the final error list.
            AppendValidationErrorMessages(GetMissingItems(EISFieldType.SingleInstanceKeywordGroup), Sikg, validationErrors);
            AppendValidationErrorMessages(GetMissingItems(EISFieldType.MultiInstanceKeywordGroup), Mikg, validationErrors);
            CheckForErrors(validationErrors);
        }

        /// <summary>
        /// Append a list of Validation error strings.
        /// </summary>
        /// <param name="missingOpItems">Collection of EISGatewayOpItem instances to process.</param>
        /// <param name="missingType">A string specifying what type of item is missing</param>
        /// <param name="validationErrors">List of error strings to use/append to.</param>
        public static void AppendValidationErrorMessages(IEnumerable<EISGatewayOpItem> missingOpItems, string missingType, List<string> validationErrors)
        {
            // A null item collection adds nothing. Otherwise one message is added per op item; for
            // example, missingType "Field" with CanonicalName "PolicyNo" gives "Field 'PolicyNo'
            // is required."
            if (missingOpItems != null)
            {
                validationErrors.AddRange(from opitem in missingOpItems
                                          select string.Format("{0} '{1}' is required.", missingType, opitem.CanonicalName));
            }
        }
        #endregion
    }
}
