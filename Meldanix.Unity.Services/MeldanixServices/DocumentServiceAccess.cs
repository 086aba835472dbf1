/*
 * Turns document operations into named "Document\\..." requests on the shared service client: each
 * method fills a request with IDs and flags, executes it and reads the reply's parameters back
 * into client types. Page-based calls take one-based page numbers from callers and send zero-based
 * indices, flattening page lists and rotations into '|' separated strings through private helpers.
 * Query calls serialize a DocumentQuery and pass the result elements to deserializers built on the
 * same Application. EForm field reads and writes share a serialization version: under Version2,
 * writes prefix each key with an underscore and reads strip the first character of each key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Types;
using Meldanix.Workflow.Shared;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers;

namespace Meldanix.Unity.Services.MeldanixServices
{
    /// <summary>
    /// This is the class that interfaces with the Document service.
    /// </summary>
    internal class DocumentServiceAccess : ServiceAccessBase, IDocumentServiceAccess
    {
        /// <summary>
        /// Created lazily by the paging property below on first use and then reused for the life of
        /// this instance.
        /// </summary>
        private IDocumentPagingServiceAccess _pagingServiceAccess;

        /// <summary>
        /// Builds the paging accessor from this instance's Application and ServiceClient only when
        /// first requested; later reads return the same object.
        /// </summary>
        IDocumentPagingServiceAccess IDocumentServiceAccess.DocumentPagingServiceAccess { get { return _pagingServiceAccess ?? (_pagingServiceAccess = new DocumentPagingServiceAccess(Application, ServiceClient)); } }

        /// <summary>
        /// Constructor.
        /// </summary>
        public DocumentServiceAccess(Application application, UnityServiceClient serviceClient) :
            base(application, serviceClient)
        {
        }

        /// <summary>
        /// Uploads new page content, inserts it into one rendition and returns the page count the
        /// server reports afterwards; insertBeforePage is one-based.
        /// </summary>
        long IDocumentServiceAccess.AddPages(Rendition rendition, long insertBeforePage, PageDataList pageDataList)
        {
            // An empty list skips both the upload and the request and reports the rendition's
            // current page count unchanged.
            if (pageDataList.Count == 0) { return rendition.NumberOfPages; }

            // Computed from the same page list that is uploaded next; the result is sent as the
            // Extensions parameter.
            var imageExtensions = Utility.CheckFileExtensionsAndFlatten(pageDataList);

            var streamedFileList = Utility.PrepareAndUploadStream(Application, pageDataList);

            // The server identifies the rendition by its document, revision and file type, so all
            // three IDs are taken from the rendition and sent.
            Revision revision = rendition.Revision;
            Document document = revision.Document;

            Request request = ServiceClient.CreateRequest("Document\\AddPages");
            request.AddParameter("StreamedFileList", streamedFileList);
            request.AddParameter("DocumentID", document.ID);
            request.AddParameter("RevisionID", revision.ID);
            request.AddParameter("FileTypeID", rendition.FileType.ID);
            request.AddParameter("Extensions", imageExtensions);
            // Clamps to at least page 1 and converts to a zero-based index: 0 and 1 both become 0,
            // and page 5 becomes 4.
            request.AddParameter("InsertBeforePageIndex", (insertBeforePage > 1 ? insertBeforePage : 1) - 1);

            // NewPageCount is the only value used from the reply.
            return Convert.ToInt64(ServiceClient.Execute(request)["NewPageCount"]);
        }

        /// <summary>
        /// Sends the serialized keyword package for one document and returns only the Name of the
        /// document the server sends back.
        /// </summary>
        string IDocumentServiceAccess.ApplyKeywordChanges(Document document, KeywordModificationPackage package)
        {
            var request = ServiceClient.CreateRequest("Document\\ApplyKeywordChanges");
            request.AddParameter("DocumentID", document.ID);
            request.AddParameter("ModPackage", new KeywordModificationPackageSerializer().Serialize(package));

            // The reply is expected to carry a Document element; it is fully deserialized even
            // though only its Name is used.
            var documentElement = (Element)((ParameterizedObject)ServiceClient.Execute(request)).Parameters.AccessElement("Document");

            return new DocumentDeserializer(Application).Deserialize(documentElement).Name;
        }

        /// <summary>
        /// Sends the modifier's document date and then writes the server's returned date onto
        /// modifier.Document.
        /// </summary>
        void IDocumentServiceAccess.ApplyPropertyChanges(DocumentPropertiesModifier modifier)
        {
            var request = ServiceClient.CreateRequest("Document\\ApplyPropertyChanges");
            request.AddParameter("docID", modifier.Document.ID);
            // A missing date is sent as epoch value 0 rather than left out of the request.
            request.AddParameter("DocumentDate", modifier.DocumentDate.HasValue ? Meldanix.Public.Utility.DateTimeToEpoch(modifier.DocumentDate.Value) : 0L);

            var response = ServiceClient.Execute(request);

            // The returned date is applied in both cases, including when 0 was sent, so the
            // document date always follows the server's reply.
            modifier.Document.DocumentDate = Meldanix.Public.Utility.EpochToDateTime(Convert.ToInt64(response["DocumentDate"]));
        }

        /// <summary>
        /// Removes the given one-based pages from one rendition and returns the page count
        /// afterwards; an empty collection returns the current count and sends no request.
        /// </summary>
        long IDocumentServiceAccess.DeletePages(Rendition rendition, ICollection<long> pageNumbers)
        {
            if (pageNumbers.Count == 0) { return rendition.NumberOfPages; }

            // Pages {1, 3, 4} become the string "0|2|3"; order and duplicates are passed on as
            // given.
            var pageIndices = FlattenPageNumbersToPageIndices(pageNumbers);

            Revision revision = rendition.Revision;
            Document document = revision.Document;

            Request request = ServiceClient.CreateRequest("Document\\DeletePages");
            request.AddParameter("DocumentID", document.ID);
            request.AddParameter("RevisionID", revision.ID);
            request.AddParameter("FileTypeID", rendition.FileType.ID);
            request.AddParameter("PagesToDelete", pageIndices);

            return Convert.ToInt64(ServiceClient.Execute(request)["NewPageCount"]);
        }

        /// <summary>
        /// Runs the serialized query on the server for a count only, read from the reply's count
        /// value; no documents are deserialized.
        /// </summary>
        long IDocumentServiceAccess.ExecuteCountDocumentQuery(DocumentQuery documentQuery)
        {
            var request = ServiceClient.CreateRequest("Document\\ExecuteCountDocumentQuery");

            var serializer = new DocumentQuerySerializer();

            Element documentQueryElement = serializer.Serialize(documentQuery);

            request.AddParameter("query", documentQueryElement);

            var responseElement = ((ParameterizedObject)ServiceClient.Execute(request)).Parameters;

            return Convert.ToInt64(responseElement.Values["count"]);
        }

        /// <summary>
        /// Returns matching documents from a single call, up to maxDocuments. Keywords, revisions
        /// and versions, and notes are each loaded only when their flag is set in retrievalOptions.
        /// </summary>
        DocumentList IDocumentServiceAccess.ExecuteDocumentQuery(DocumentQuery documentQuery, long maxDocuments, DocumentRetrievalOptions retrievalOptions)
        {
            var request = ServiceClient.CreateRequest("Document\\ExecuteDocumentQuery");

            DocumentQuerySerializer serializer = new DocumentQuerySerializer();

            var query = serializer.Serialize(documentQuery);

            request.AddParameter("query", query);
            request.AddParameter("maxDocs", maxDocuments);
            request.AddParameter("retrieveKeywords", retrievalOptions.IsFlagSet(DocumentRetrievalOptions.LoadKeywords));
            request.AddParameter("retrieveRevisions", retrievalOptions.IsFlagSet(DocumentRetrievalOptions.LoadRevisionsAndVersions));
            request.AddParameter("retrieveNotes", retrievalOptions.IsFlagSet(DocumentRetrievalOptions.LoadNotes));

            // The results list is read with an as cast, so a reply without an ElementList under
            // results reaches the deserializer as null.
            var resultsElements = ((ParameterizedObject)ServiceClient.Execute(request)).Parameters.AccessList("results") as ElementList;

            var deserializer = new DocumentDeserializer(Application);

            return deserializer.DeserializeList(resultsElements);
        }

        /// <summary>
        /// Starts a paged query and wraps the first reply in a QueryResult, which receives the
        /// paging GUID, page size, maxDocuments, retrieval options and the caching flag.
        /// </summary>
        QueryResult IDocumentServiceAccess.ExecutePagedDocumentQuery(DocumentQuery documentQuery, long pageSize, long maxDocuments, DocumentRetrievalOptions retrievalOptions, bool cacheResults)
        {
            var request = ServiceClient.CreateRequest("Document\\ExecutePagedDocumentQuery");

            DocumentQuerySerializer serializer = new DocumentQuerySerializer();

            var query = serializer.Serialize(documentQuery);

            request.AddParameter("query", query);
            // maxDocuments is not sent with this request; it only reaches the QueryResult built
            // below.
            request.AddParameter("pagesize", pageSize);
            request.AddParameter("retrieveKeywords", retrievalOptions.IsFlagSet(DocumentRetrievalOptions.LoadKeywords));
            request.AddParameter("retrieveRevisions", retrievalOptions.IsFlagSet(DocumentRetrievalOptions.LoadRevisionsAndVersions));
            request.AddParameter("retrieveNotes", retrievalOptions.IsFlagSet(DocumentRetrievalOptions.LoadNotes));
            // Column info is always requested because the result items are deserialized against
            // it.
            request.AddParameter("retrieveColumns", true);

            var response = ServiceClient.Execute(request);

            var resultsElements = ((ParameterizedObject)response).Parameters.AccessList("results") as ElementList;
            var columnInfoElements = ((ParameterizedObject)response).Parameters.AccessList("columnInfo") as ElementList;
            var pagingGuid = ((ParameterizedObject)response).Parameters.Values["PagingGUID"].ToString();

            // Column configurations are built before the items so the item deserializer can be
            // given them; the same list is also stored in the QueryResult.
            var columnConfigs = new DisplayColumnConfigurationDeserializer(Application).DeserializeList(columnInfoElements);

            var deserializer = new QueryResultItemDeserializer(Application) { ColumnConfigurations = columnConfigs };

            var resultItems = deserializer.DeserializeList(resultsElements);

            return new QueryResult(Application, retrievalOptions, pagingGuid, maxDocuments, resultItems, pageSize, columnConfigs, cacheResults);
        }

        /// <summary>
        /// Loads one document by ID with the parts chosen in options, or returns null when the
        /// reply has no documentInfo value.
        /// </summary>
        Document IDocumentServiceAccess.GetDocumentByID(long id, DocumentRetrievalOptions options)
        {
            var request = ServiceClient.CreateRequest("Document\\GetDocumentInfo");
            request.AddParameter("docID", id);
            // The keyword flag is sent as includeKeywords here, while the query calls name it
            // retrieveKeywords.
            request.AddParameter("includeKeywords", options.IsFlagSet(DocumentRetrievalOptions.LoadKeywords));
            request.AddParameter("retrieveRevisions", options.IsFlagSet(DocumentRetrievalOptions.LoadRevisionsAndVersions));
            request.AddParameter("retrieveNotes", options.IsFlagSet(DocumentRetrievalOptions.LoadNotes));

            var response = ServiceClient.Execute(request);

            if(((ParameterizedObject)response).Parameters.Values.ContainsKey("documentInfo"))
            {
                var documentInfoElement = ((ParameterizedObject)response).Parameters.AccessElement("documentInfo") as Element;

                var deserializer = new DocumentDeserializer(Application);
                return deserializer.Deserialize(documentInfoElement);
            }
            else
            {
                return null;
            }
            
        }

        /// <summary>
        /// Get the document metadata for a document by DocumentID.
        /// </summary>
        /// <param name="id">The document's DocumentID.</param>
        /// <returns>
        /// DocumentMetaData
        /// </returns>
        DocumentMetaData IDocumentServiceAccess.GetDocumentMetaData(long id)
        {
            var request = ServiceClient.CreateRequest("Document\\GetDocumentMetaData");
            request.AddParameter("DocumentID", id);

            Element metaDataElement = (Element)((ParameterizedObject)ServiceClient.Execute(request)).Parameters.AccessElement("MetaData");

            var deserializer = new DocumentMetaDataDeserializer();

            return deserializer.Deserialize(metaDataElement);
        }

        /// <summary>
        /// Loads properties for one document, revision and file type, returning null when the reply
        /// has no DocumentProperties value.
        /// </summary>
        DocumentProperties IDocumentServiceAccess.GetDocumentProperties(long id, long revisionId, long fileTypeId)
        {
            var request = ServiceClient.CreateRequest("Document\\GetDocumentProperties");
            request.AddParameter("DocumentID", id);
            request.AddParameter("RevisionID", revisionId);
            request.AddParameter("FileTypeID", fileTypeId);

            var response = ServiceClient.Execute(request);
            if(((ParameterizedObject)response).Parameters.Values.ContainsKey("DocumentProperties"))
            {
                var documentPropsElement = ((ParameterizedObject)response).Parameters.AccessElement("DocumentProperties") as Element;
                
                var deserializer = new DocumentPropertiesDeserializer(Application);

                return deserializer.Deserialize(documentPropsElement);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gets EForm fields from a given rendition
        /// </summary>
        /// <param name="rendition">Rendition to retrieve fields for</param>
        /// <returns>FieldList</returns>
        FieldList IDocumentServiceAccess.GetEFormFields(Rendition rendition)
        {
            // Only the document and revision IDs are sent; the rendition's file type is not part
            // of this request.
            Revision revision = rendition.Revision;
            Document document = revision.Document;

            var request = ServiceClient.CreateRequest("Document\\GetEFormFields");
            request.AddParameter("DocumentID", document.ID);
            request.AddParameter("RevisionID", revision.ID);

            // For now, we want the version 2 serialization since the serialization
            // fixes a few bugs.  Once we come up with a better client API method
            // for getting EForm fields this could be wrapped.

            request.AddParameter("FieldSerializationVersion", FieldSerializationVersion.Version2);

            var response = ServiceClient.Execute(request);

            // Fields is read with an as cast, so a missing or non-Element value leads to the empty
            // list returned at the end.
            var fields = response.Parameters.AccessElement("Fields") as Element;

            // The version the server reports, not the one requested above, decides how keys are
            // read; a reply without it is treated as Version1.
            long? rawFieldSerializationVersion = null;
            if(response.Parameters.Values.ContainsKey("FieldSerializationVersion"))
            {
                rawFieldSerializationVersion = Convert.ToInt64(response["FieldSerializationVersion"]);
            }

            if (fields != null)
            {
                return ElementToFieldList(fields, GetFieldSerializationVersion(rawFieldSerializationVersion));
            }

            return new FieldList();
        }

        /// <summary>
        /// Loads all revisions for the document and, when the reply includes them, its versions;
        /// both are returned through the out parameters.
        /// </summary>
        void IDocumentServiceAccess.GetRevisionsAndVersions(Document document, bool allowVersions, out RevisionList revisions, out VersionList versions)
        {
            var request = ServiceClient.CreateRequest("Document\\GetRevisionsAndVersions");
            request.AddParameter("docID", document.ID);

            var response = ServiceClient.Execute(request);
            var revisionsElementList = ((ParameterizedObject)response).Parameters.AccessList("revisions") as ElementList;
            var versionsElementList = ((ParameterizedObject)response).Parameters.AccessList("versions") as ElementList;

            var revisionDeserializer = new RevisionDeserializer(Application);
            // Ties each revision deserialized below to this document.
            revisionDeserializer.Document = document;

            revisions = revisionDeserializer.DeserializeList(revisionsElementList);

            if (versionsElementList != null)
            {
                // Versions are deserialized after revisions because the version deserializer is
                // given the revision list.
                var versionDeserializer = new VersionDeserializer(Application) { RevisionList = revisions };
                versions = versionDeserializer.DeserializeList(versionsElementList);
            }
            else
            {
                // When the reply has no versions, a caller that allows versions gets an
                // InvalidOperationException, and a caller that does not gets null.
                if (allowVersions)
                    throw new System.InvalidOperationException("Unity service did not return a version collection.");
                else
                    versions = null;
            }
        }

        /// <summary>
        /// Moves one page within a rendition. Both arguments are one-based and are converted
        /// without clamping, so targetPage 3 with newIndex 1 sends PageIndex 2 and
        /// InsertBeforePageIndex 0.
        /// </summary>
        void IDocumentServiceAccess.MovePage(Rendition rendition, long targetPage, long newIndex)
        {
            Revision revision = rendition.Revision;
            Document document = revision.Document;

            var request = ServiceClient.CreateRequest("Document\\MovePage");
            request.AddParameter("DocumentID", document.ID);
            request.AddParameter("RevisionID", revision.ID);
            request.AddParameter("FileTypeID", rendition.FileType.ID);
            request.AddParameter("PageIndex", targetPage - 1);
            request.AddParameter("InsertBeforePageIndex", newIndex - 1);
            ServiceClient.Execute(request);
        }

        /// <summary>
        /// Sets page rotations for one rendition; an empty pageNumbers collection returns at once
        /// and sends nothing.
        /// </summary>
        void IDocumentServiceAccess.SetRotations(Rendition rendition, ICollection<long> pageNumbers, ICollection<PageRotation> rotations)
        {
            if (pageNumbers.Count == 0) { return; }

            var pageIndices = FlattenPageNumbersToPageIndices(pageNumbers);

            // Both strings keep the enumeration order of their collections, so each rotation is
            // sent at the same position as its page index.
            var rotationString = FlattenRotationToString(rotations);

            Revision revision = rendition.Revision;
            Document document = revision.Document;

            var request = ServiceClient.CreateRequest("Document\\SetRotations");
            request.AddParameter("DocumentID", document.ID);
            request.AddParameter("RevisionID", revision.ID);
            request.AddParameter("FileTypeID", rendition.FileType.ID);
            request.AddParameter("PageIndices", pageIndices);
            request.AddParameter("Rotations", rotationString);
            ServiceClient.Execute(request);
        }

        /// <summary>
        /// Stores modifications to EForm fields
        /// </summary>
        /// <param name="eform">EForm the modifications apply to.</param>
        /// <param name="modifications">Modifications to the EForm's field values</param>
        void IDocumentServiceAccess.StoreEFormFields(EForm eform, FieldModificationPackage modifications)
        {
            var request = ServiceClient.CreateRequest("Document\\StoreEFormFields");
            // The IDs are reached through the EForm's rendition and revision.
            request.AddParameter("DocumentID", eform.Rendition.Revision.Document.ID);
            request.AddParameter("RevisionID", eform.Rendition.Revision.ID);

            var element = new Element("Field");

            foreach (var changed in modifications.Changed)
            {
                // Each changed field name gets a leading underscore, the Version2 key layout that
                // ElementToFieldList removes when reading; a field Total is sent as _Total.
                element.Properties.Add("_" + changed.Key, changed.Value);
            }

            // The request's client version is set to Version2, if it is not already, before the
            // Fields element is added.
            if(!request.SerializationContext.IsClientVersion2)
                request.SerializationContext.SetClientVersion(ClientVersion.Version2);

            request.AddParameter("Fields", element);

            request.AddParameter("FieldSerializationVersion", FieldSerializationVersion.Version2);

            ServiceClient.Execute(request);
        }

        /// <summary>
        /// Copies each property of the Fields element into a Field, using the key as the name and
        /// the value as the field value.
        /// </summary>
        private static FieldList ElementToFieldList(Element fields, FieldSerializationVersion fieldSerializationVersion)
        {
            FieldList newFieldList = new FieldList();

            foreach(var key in fields.Properties)
            {
                string keyName;
                if (fieldSerializationVersion == FieldSerializationVersion.Version2)
                {
                    keyName = ((System.Collections.DictionaryEntry)key).Key as string;
                    // Version2 keys carry one leading character that is dropped, so _Total becomes
                    // Total; a null key stays null through the ?. operator.
                    keyName = keyName?.Substring(1);
                }
                else
                {
                    keyName = ((System.Collections.DictionaryEntry)key).Key as string;
                }
                // Values that are not strings become null through the as cast.
                newFieldList.Add(new Field(keyName, ((System.Collections.DictionaryEntry)key).Value as string));
            }

            return newFieldList;
        }

        /// <summary>
        /// Turns one-based page numbers into a '|' separated list of zero-based indices.
        /// </summary>
        private static string FlattenPageNumbersToPageIndices(IEnumerable<long> pageNumbers)
        {
            // prepare a string of indices
            StringBuilder indexString = new StringBuilder(32);

            foreach (long pageNumber in pageNumbers)
            {
                indexString.Append(pageNumber - 1).Append('|');
            }

            // remove the trailing separator, if necessary
            if (indexString.Length > 0)
            {
                // Drops the final '|', so {2, 5} yields "1|4"; an empty input stays an empty
                // string.
                indexString.Length -= 1;
            }

            return indexString.ToString();
        }

        /// <summary>
        /// Writes the underlying integer value of each rotation in enumeration order, separated by
        /// '|'.
        /// </summary>
        private static string FlattenRotationToString(IEnumerable<PageRotation> rotations)
        {
            // prepare a string of rotations
            StringBuilder rotationString = new StringBuilder(32);

            foreach (var rotation in rotations)
            {
                rotationString.Append((int)rotation).Append('|');
            }

            // remove the trailing separator, if necessary
            if (rotationString.Length > 0)
            {
                // Removes the final separator; an empty input gives an empty string.
                rotationString.Length -= 1;
            }

            return rotationString.ToString();
        }

        /// <summary>
        /// Maps the raw version from a reply to the enum, defaulting to Version1 when the reply has
        /// none.
        /// </summary>
        private static FieldSerializationVersion GetFieldSerializationVersion(long? rawValue)
        {
            // Defaults to Version1 if nothing is specified

            if(!rawValue.HasValue)
                return FieldSerializationVersion.Version1;

            // The value is cast through int before the enum cast; any result not defined in
            // FieldSerializationVersion throws InvalidOperationException instead of being used.
            var value = (FieldSerializationVersion)(int)rawValue.Value;
            
            // Make sure it's a valid version, even if we wouldn't support it (i.e. new enterprise version) 
            if(!Enum.IsDefined(typeof(FieldSerializationVersion), value))
            {
                throw new InvalidOperationException(String.Format("Cannot complete the operation. An unknown FieldSerializationVersion was recieved from the server: {0}", rawValue));
            }

            return value;
        }
    }
}
