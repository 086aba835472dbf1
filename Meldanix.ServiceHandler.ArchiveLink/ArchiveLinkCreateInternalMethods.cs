using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Core;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.SAPIntegration.Common.Data;
using Meldanix.Common.Core.Keywords;
using System.Globalization;


namespace Meldanix.ServiceHandler.ArchiveLink
{
  //AJ This class contains the methods used by the create methods of ArchiveLink
    public class ArchiveLinkCreateInternalMethods
  {
        public ArchiveLinkCreateInternalMethods()
    {
      //AJ Blank constructor to suppress compiler generation
    }

    #region IS: 08.04.05 - Added static method ->  'static internal long InternalCreate(Session session, byte[] PageBytes, string contRep, string ContentType)'

    /// <summary>
    /// called when a document is archived using a byte stream
    /// </summary>
    static internal long InternalCreate(byte[] PageBytes, string contRep, string ContentType)
    {
      //AJ This method has four purposes:
      // - It validates/vreates the pool for the Alagent web service
      long iID = 0;
      Session session = null;
      // The pool is fetched before the try, so a failure here leaves nothing to release; only a
      // session actually acquired is handed back in the finally block.
      Pool<Session> pool = ALServiceAgent.GetPool(DataAccess.ConfigInfo);

      try
      {
        // - uses the session from the pool to create and archive the document
        session = pool.Acquire();

        // - Start Section - Get document type & file type from content server

        // - Retrieve the document type and file type
        long docTypeId = -1;
        long fileTypeId= -1;
        // Resolves both ids from the repository configuration; throws if contRep is unknown, and
        // falls back to the configured defaultFileType when no MIME match is found.
        GetArchiveInfo(contRep, ContentType, session, ref docTypeId, ref fileTypeId);

        // - Locate the document type with the passed id
        Meldanix.Core.DocumentType docTypeToUse = Meldanix.Core.DocumentType.GetDocumentTypes(session).Find(docTypeId);
        // - Locate the file type with the specified file MIME type
        FileType fileTypeToUse = FileType.GetFileTypesForSystem(session).Find(fileTypeId);
        
        // - End Section - Get document type & file type from content server

        // - Section - Storing file to filesystem

        // - Create a new memory stream from the raw document bytes
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream(PageBytes))
        {

          // The page extension comes from the resolved file type, not from the caller, because raw
          // bytes carry no file name.
          using (PageData pd = new PageData(ms, fileTypeToUse.Extension))
          {

            // - Store the document on the enterprise server
            iID = ArchiveDocument(pd, session, docTypeToUse, fileTypeToUse);
          } // end using pd
        } // end using ms
      }//AJ End of Try
      finally
      {
        //AJ Release the session object back into the pool for use later
        if (session != null)
        {
          pool.Release(session);
        }
      }//AJ End of Finally                                
      // - Return the id of the stored document
      return iID;
    }

    #endregion
        
    #region IS: 08.04.05 - Modified static method ->  'static internal long InternalCreate(Session session, string filePath, string contRep, string ContentType)'

        /// <summary>
        /// called when a document is archived using a file
        /// </summary>
        static internal long InternalCreate(string filePath, string contRep, string ContentType)
        {
            //AJ This method has four purposes:
            // - It validates/vreates the pool for the Alagent web service
            long iID = 0;
            Session session = null;
            // Same pool pattern as the byte overload: release happens in finally even when storing
            // throws.
            Pool<Session> pool = ALServiceAgent.GetPool(DataAccess.ConfigInfo);

            try
            {
                // - uses the session from the pool to create and archive the document
                session = pool.Acquire();

                // - Start Section - Get document type & file type from content server

                // - Retrieve the document type and file type
                long docTypeId = -1;
                // -1 is the "not resolved" marker that GetArchiveInfo tests before applying the
                // default file type.
                long fileTypeId = -1;
                GetArchiveInfo(contRep, ContentType, session, ref docTypeId, ref fileTypeId);

                // - Locate the document type with the passed id
                DocumentType docTypeToUse = DocumentType.GetDocumentTypes(session).Find(docTypeId);
                // - Locate the file type with the specified file MIME type
                FileType fileTypeToUse = FileType.GetFileTypesForSystem(session).Find(fileTypeId);

                // - End Section - Get document type & file type from content server

                // - Section - Storing file to filesystem
                FileInfo fileInfo = new FileInfo(filePath);

                // - Create a new file stream from the raw document bytes
                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, (int)fileInfo.Length, FileOptions.DeleteOnClose))
                {

                    // Unlike the byte overload, the extension here is taken from the file name,
                    // while the stored file type still comes from the repository or MIME lookup.
                    using (PageData pd = new PageData(fs, fileInfo.Extension))
                    {
                        // The stream is opened with DeleteOnClose, so the file at filePath is
                        // removed when fs is disposed, whether or not the store succeeded.
                        pd.GeneralProperties.BackingFile = filePath;
                        // - Store the document on the enterprise server
                        iID = ArchiveDocument(pd, session, docTypeToUse, fileTypeToUse);
                    } // end using pd
                } // end using fs
            }//AJ End of Try
            finally
            {
                //AJ Release the session object back into the pool for use later
                if (session != null)
                {
                    pool.Release(session);
                }
            }//AJ End of Finally                                
            // - Return the id of the stored document
            return iID;
        }

    #endregion

        #region IS: 11.04.05 - Private method ->  'private static long ArchiveDocument(Session session, PageData pd)'

        /// <summary>
        /// Archives a document to the OnBase Enterprise Server
        /// </summary>
        private static long ArchiveDocument(PageData pd, Session session, 
          DocumentType docType, FileType fileType )
        {
            long iID;
            StorageProvider provider = new StorageProvider(session);
            DocumentStorageProperties properties = new DocumentStorageProperties();


            // Document type and file type must both be set before StoreNewDocument; a Find that
            // returned null is passed through unchanged here.
            properties.DocumentProperties.DocumentType = docType;
            properties.SystemProperties.FileType = fileType;


            //AJ New Empty KeywordRecord so that store operation will work
            properties.KeywordProperties.KeywordRecords = new KeywordRecordList();


            // The AddToWorkflow option is set only when UsesWorkFlow returns true; otherwise
            // StorageOptions is left at its default.
            if(UsesWorkFlow())
                properties.StorageOptions = Meldanix.Core.StorageOptions.AddToWorkflow;
            
            iID = provider.StoreNewDocument(pd, properties).ID;
            return iID;
        }

        #endregion

        #region IS: 18.04.05 - Private Method -> 'private static bool UsesWorkFlow() 'calls web.config on content server to see if app uses workflow'
        private static bool UsesWorkFlow()
        {

            bool blnUseWorkFlow = false;

            // A missing AddToWorkflow setting counts as false; a present value that is not "true"
            // or "false" makes Convert.ToBoolean throw FormatException.
            if(System.Configuration.ConfigurationManager.AppSettings["AddToWorkflow"] != null)
                blnUseWorkFlow = Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings["AddToWorkflow"]);


            return blnUseWorkFlow;
        }
        #endregion

        #region IS: 11.04.05 - Private Method -> 'private static void GetArchiveInfo(string contRep, Session session, ref long docTypeID, ref long fileTypeId) '

        /// <summary>
        /// for given contRep the docTypeID and fileTypeId are resolved.
        /// </summary>
        /// <param name="contRep">The repository of OnBase</param>
        /// <param name="session">a ServiceAPI session to OnBase</param>
        /// <param name="docTypeId">the resolved id of the doctype that belongs to the contRep</param>
        /// <param name="fileTypeId">the resolved id of the filetype that belongs to the contRep</param>
        /// <remarks>
        /// If no contRep value was passed or its value is not known to the server
        /// the content server uses the default values found in the web.config
        /// </remarks>
        private static void GetArchiveInfo(string contRep, string ContentType, Session session, ref long docTypeId, ref long fileTypeId)
        { 
  
            // Repository lookups use the dmsDataSource connection, not the pooled session.
            DataAccess dataAccess = new DataAccess(System.Configuration.ConfigurationManager.AppSettings["dmsDataSource"]);

            RepositoryInfo repInfo = dataAccess.GetRepositories().Find(contRep);

            //AJ Throw exception repository is not configured in OnBase
            if(repInfo == null)
            {
                throw new Exception("Repository name not found. Please configure the repository on the content server before using it.");
            }

            //AJ Obtain the document type of the repository that was passed 
            docTypeId = repInfo.DocumentTypeId;
      
            //AJ Obtain the file type of the repository that was passed 
            //   the passed ContentType will be preferred over the config
            //   info on the content server.
            if (ContentType == "")
            {
                ContentType = repInfo.DocumentClass;
            }
      
            if (ContentType != "")
            {
                fileTypeId = GetFileIdFromMimeType(session, ContentType);
            }
      
            // - If we still don't have a valid FileTypeId, use the default FileTypeId.
            if (fileTypeId == -1)
        {
        // Int64.Parse throws if defaultFileType is missing or not numeric, so the configuration
        // must hold a valid id.
        fileTypeId = Int64.Parse(DataAccess.ConfigInfo["defaultFileType"]);
        }        
    }

    #endregion

    #region SE: 05.06.2006 - Added static method ->  'static internal string CreateLinkOnBaseToSAP(long iID, string RepID)' - lifted from DocumentServices.cs IS 07.07.2005

    /// <summary>  
    /// This method creates a link in the FSS_DOCLINKS table on
    /// OnBase which a reference to the SAP ArcLink document
    /// created for this OnBase document.
    /// </summary>
    /// <param name="iID">long - The OnBase ID of the document</param>
    /// <param name="RepID">String - The name of the repository in which this o
    /// document should be stored</param>
    internal static string CreateLinkOnBaseToSAP(long iID, string RepID)
    {
        //IS: Added variables for the create call...we don't need it here yet.
        DateTime StoreDate = DateTime.MinValue;
        RepositoryInfo Rep = new RepositoryInfo();
        string contenttype = "";
        // StoreDate starts at MinValue so GetOnBaseInfoWDescr replaces it with the document date;
        // Rep and contenttype are overwritten by that lookup.
        return CreateLinkOnBaseToSAP(iID, RepID, ref StoreDate, ref Rep, ref contenttype);
    }
    #endregion

    #region AJ: 04.07.2005 - Added static method ->  'static internal string CreateLinkOnBaseToSAP(long iID, string RepID)'

    /// <summary>  
    /// This method creates a link in the FSS_DOCLINKS table on
    /// OnBase which a reference to the SAP ArcLink document
    /// created for this OnBase document.
    /// </summary>
    /// <param name="iID">long - The OnBase ID of the document</param>
    internal static string CreateLinkOnBaseToSAP(long iID)
    {
      //IS: Added variables for the create call...we don't need it here yet.
      DateTime StoreDate = DateTime.MinValue;
      RepositoryInfo Rep = new RepositoryInfo();
      string contenttype = "";
      // An empty RepID makes the repository be resolved from the document's type instead of by
      // name.
      return CreateLinkOnBaseToSAP(iID, "", ref StoreDate, ref Rep, ref contenttype);
    }
    #endregion

    #region IS: 07.07.2005 - Added static method -> 'static internal string CreateLinkOnBaseToSAP(long iID, string RepID, ref DateTime StoreDate, ref RepositoryInfo Rep, ref string contenttype)

    /// <summary>  
    /// This method creates a link in the FSS_DOCLINKS table on
    /// OnBase which a reference to the SAP ArcLink document
    /// created for this OnBase document.
    /// </summary>
    /// <param name="iID">long - The OnBase ID of the document</param>
    /// <param name="RepID">String - The name of the repository in which this o
    /// document should be stored</param>
    internal static string CreateLinkOnBaseToSAP(long iID, string RepID, ref DateTime StoreDate, ref RepositoryInfo Rep, ref string con)
    {
        // - Create 32 character alphanumeric unique identifier to be used
        // - as a SAP document ID.

        Guid guid = Guid.NewGuid();
        // Format "N" gives 32 hex digits with no hyphens, upper-cased, e.g.
        // "3F2504E04F8911D39A0C0305E82C3301".
        string SAPDocId=guid.ToString("N").ToUpper();

        //IS: Retrieve Store Date and Repository from OnBase
        GetOnBaseInfo(iID, RepID, ref StoreDate, ref Rep, ref con);

        StoreDoc(iID, StoreDate, Rep, SAPDocId, con);

        return SAPDocId;
    }
    #endregion

    #region AB: 11.12.2015 - Added static method ->  'static internal string CreateLinkOnBaseToSAP(long iID, string RepID, ref DateTime StoreDate, ref RepositoryInfo Rep, ref string contenttype)

    /// <summary>  
    /// This method creates a link in the FSS_DOCLINKS table on
    /// OnBase which a reference to the SAP ArcLink document
    /// created for this OnBase document.
    /// </summary>
    /// <param name="iID">long - The OnBase ID of the document</param>
    internal static string CreateLinkOnBaseToSAP(long iID, ref DateTime StoreDate, ref RepositoryInfo Rep, ref string con)
    {
      // - Create 32 character alphanumeric unique identifier to be used
      // - as a SAP document ID.

      Guid guid = Guid.NewGuid();
      string SAPDocId = guid.ToString("N").ToUpper();
      // The generated id is returned even though the inner overload also returns it, so both
      // overloads hand back the same value.
      CreateLinkOnBaseToSAP(SAPDocId, iID, ref StoreDate, ref Rep, ref con);

      return SAPDocId;
    }

    /// <summary>
    /// Takes a caller-supplied SAPDocId so an existing ERP document id can be linked instead of a
    /// new one.
    /// </summary>
    internal static string CreateLinkOnBaseToSAP(string SAPDocId, long iID, ref DateTime StoreDate, ref RepositoryInfo Rep, ref string con)
    {
      //IS: Added variables for the create call...we don't need it here yet.
      string RepID = "";

      //IS: Retrieve Store Date and Repository from OnBase
      GetOnBaseInfo(iID, RepID, ref StoreDate, ref Rep, ref con);

      StoreDoc(iID, StoreDate, Rep, SAPDocId, con);

      return SAPDocId;
    }
    #endregion 

    #region AB: 14.05.2018 - Added static method ->  'static internal string CreateLinkOnBaseToSAPWDescr(string SAPDocId, long iID, ref DateTime StoreDate, ref RepositoryInfo Rep, ref string contenttype, ref string Descr)'

    /// <summary>  
    /// This method creates a link in the FSS_DOCLINKS table on
    /// OnBase which a reference to the SAP ArcLink document
    /// created for this OnBase document.
    /// Will call all previously defined methods but only uses the last one. 
    /// (getting description from OnBase document is needed)
    /// This method is defined in a redundant way (like the other two types) to
    /// be able to use methods with same name with different number of parameters.
    /// </summary>
    /// <param name="iID">long - The OnBase ID of the document</param>
    /// <param name="Descr">String - The Description and Name of the object to insert will be returned</param>
    internal static string CreateLinkOnBaseToSAPWDescr(long iID, ref DateTime StoreDate, ref RepositoryInfo Rep, ref string con, ref string descr)
    {
      // - Create 32 character alphanumeric unique identifier to be used
      // - as a SAP document ID.

      Guid guid = Guid.NewGuid();
      string SAPDocId = guid.ToString("N").ToUpper();
      CreateLinkOnBaseToSAPWDescr(SAPDocId, iID, ref StoreDate, ref Rep, ref con, ref descr);

      return SAPDocId;
    }

    internal static string CreateLinkOnBaseToSAPWDescr(string SAPDocId, long iID, ref DateTime StoreDate, ref RepositoryInfo Rep, ref string con, ref string descr)
    {
      //IS: Added variables for the create call...we don't need it here yet. But Repository is needed
      string RepID = "";

      //IS: Retrieve Store Date and Repository from OnBase
      GetOnBaseInfoWDescr(iID, RepID, ref StoreDate, ref Rep, ref con, ref descr);

      StoreDoc(iID, StoreDate, Rep, SAPDocId, con);

      return SAPDocId;
    }
    #endregion 

    #region IS: 19.07.2005 - static method ->  'CreateLinkOnBaseToSAP(long iID, string RepID, ref DateTime StoreDate, ref RepositoryInfo Rep, ref string contenttype)
    /// <summary>
    /// Checks to see if the given OnBase doc ID has a link to a SAP Document
    /// </summary>
    /// <param name="OnBaseDocID">The OnBase Doc ID</param>
    /// <returns></returns>
    internal static bool CheckLinkExists(long OnBaseDocID)
    {
      bool blnRetVal = false;

      DataAccess objDA = new DataAccess(System.Configuration.ConfigurationManager.AppSettings["dmsDataSource"]);
      // A link counts as existing only if the component row and its parent SAP document row are
      // both found.
      DocumentComponentInfo doccomp = objDA.GetDocumentComponent(OnBaseDocID);

      if(doccomp != null)
      {
        if(objDA.GetDocument(doccomp.DocId) != null)
        {
          blnRetVal = true;
        }
      }

      return blnRetVal;
    }
    #endregion

    #region IS: 07.04.05 - Added static method ->  'internal static string[] GetLinks(long OnBaseDocID)'

    /// <summary>
    /// Retrieves the list of SAP Archivelink Document IDs
    /// for a given OnBase document
    /// </summary>
    /// <param name="OnBaseDocID">The OnBase Document ID</param>
    /// <returns></returns>
    internal static string[] GetLinks(long OnBaseDocID)
    {
      string[] SAPDocIDs = null;
      DataAccess objDA = new DataAccess(System.Configuration.ConfigurationManager.AppSettings["dmsDataSource"]);
      
      // Returns null, not an empty array, when the document has no links; callers must check for
      // null.
      DocumentComponentInfoList doccomps = objDA.GetDocComponentsForOnBaseId(OnBaseDocID);

      if (doccomps.Count > 0)
      {
          SAPDocIDs = new string[doccomps.Count];
          int i = 0;

          foreach(DocumentComponentInfo doccomp in doccomps.GetDocumentComponentInfoList())
          {
              SAPDocumentInfo sapdoc = doccomp.GetParentDocument();
              // One entry per component, so a document linked to the same SAP document through
              // several components yields duplicates.
              SAPDocIDs[i] = sapdoc.SAPDocID;
              i++;
          }
      }

      return SAPDocIDs;
    }
    #endregion

    #region IS: 14.05.2009 - Added Function -> 'static internal void AppendHeaderInformationToComponent(Hashtable ComponentHeaders, ref DocumentComponentInfo alComponent)'

    /// <summary>
    /// Takes a file type from a content repository header and converts it into the appropriate OnBase file type.  This
    /// is implemented to support shared content.  
    /// </summary>
    /// <param name="ComponentHeaders">The component Header info object.</param>
    /// <param name="alComponent">The DocumentComponentInfo object to append the information to</param>
    internal static void AppendHeaderInformationToComponent(Hashtable ComponentHeaders, ref DocumentComponentInfo alComponent)
    {
      // - This function is required to ensure that the backing file type of the document will
      // - be valid.  Note that if the folder that OnBase is creating a document in does not allow
      // - this MIME type, an error will be thrown.
      string attachedFileMIMEType = "";
      string charset = null;
      string version = null;
      // Without a CONTENT-TYPE header the component gets an empty MIME type and null charset and
      // version.
      if (ComponentHeaders.Contains("CONTENT-TYPE"))
      {
        FillContentInfo(ComponentHeaders, ref attachedFileMIMEType, ref charset, ref version);
      }

      string strComponentId = "";
      if(ComponentHeaders.Contains("X-compId"))
      {
        // Only the first value of the X-compId header is used; an absent header leaves the
        // component id empty.
        strComponentId = (ComponentHeaders["X-compId"] as HeaderItem).Values.Keys[0] as string;
      }

      alComponent.SAPCompId = strComponentId; 
      alComponent.ContentType = attachedFileMIMEType;
      alComponent.CharSet = charset;
      alComponent.Version = version;
    }

    #endregion

    #region IS: 15.05.2009 - Added Private Function -> 'HeaderItem FillContentInfo(Hashtable ComponentHeaders, ref string ContentType, ref string CharSet, ref string Version)'

    /// <summary>
    /// Retrieves the content info from the specified location
    /// </summary>
    /// <param name="ComponentHeaders">The component headers to extract the content information from</param>
    /// <param name="attachedFileMIMEType">The MIME type of the attachment (as passed)</param>
    /// <param name="charset">The flag indicating the character encoding for the content</param>
    /// <param name="version">ProtoType ARC*LINK: the content version</param>
    /// <returns></returns>
    private static HeaderItem FillContentInfo(Hashtable ComponentHeaders, ref string ContentType, ref string CharSet, ref string Version)
    {
      HeaderItem header = (ComponentHeaders["CONTENT-TYPE"] as HeaderItem);
      // The MIME type is the first key of the header values; CharSet and Version are optional
      // parameters normalised to "" below.
      ContentType = (string) header.Values.Keys[0];
      CharSet = (string) header.Values["CharSet"];
      Version = (string) header.Values["Version"];

      if(CharSet == null)
        CharSet = "";
      if(Version == null)
        Version = "";

      return header;
    }
    #endregion

    #region IS: 05.05.2009 - Modified Method ->  'BAPI0IDUR_CREATE_LINK method supports creating multiple links for single document ID

    //IS: Rippped out the OnBase DBLL calls and replaced with direct SQL to eliminate DBLL dependancy.
    //AJ: - Changed the order of the two inserts so that an error thrown by the second will rollback the first
    private static void StoreDoc(long iID, DateTime StoreDate, RepositoryInfo Repository, string SAPDocId, string contenttype)
    {
      SAPDocumentInfo doc = new SAPDocumentInfo();
      string strRepository = Repository.Name;
      DataAccess objDA = new DataAccess(System.Configuration.ConfigurationManager.AppSettings["dmsDataSource"]);


      // Both keys are generated before the single StoreSAPDocument call, so the component's DocId
      // points at the document key.
      long key = objDA.GenerateKey("docid");

      doc.DateCreated = StoreDate;
      doc.DateModified = StoreDate;
      doc.Repository = strRepository;
      doc.Status = SAPDocumentInfo.DocStatus.active;

      doc.SAPDocID = SAPDocId;
      doc.ID = key;

      doc.Access = ArchiveLinkMethodDefinition.AcquireAccessMode(DataAccess.ConfigInfo["DefaultProtection"]);

      DocumentComponentInfo component = new DocumentComponentInfo();
      component.OnBaseDocId = iID;
      component.DateCreated = StoreDate;
      component.DateModified = StoreDate;
      // Links created here always use the component id "data", whatever the source of the content.
      component.SAPCompId = "data";
      component.CompId = objDA.GenerateKey("compid");
      component.DocId = key;
      component.ContentType = contenttype;
      component.Status = DocumentComponentInfo.DocumentStatus.active;
      component.CharSet = "";
      component.Version = "";
      
      DocumentComponentInfoList DocComps = new DocumentComponentInfoList();
      DocComps.Add(component);
      doc.Components = DocComps;

      objDA.StoreSAPDocument(doc);
    }

    #endregion

    #region IS: 11.04.05 - Private Method -> 'private static long GetFileIdFromMimeType(Session session, string p_MimeType)'

    /// <summary>
    /// Given a MIME type returns the OnBase file type id.
    /// If no match is found, the default file type is returned.
    /// </summary>
    /// <param name="session">the Service API session to the server</param>
    /// <param name="mimeType">the mime-type of the incoming document</param>
    /// <returns>the OnBase ID for the file type of the file</returns>
    private static long GetFileIdFromMimeType(Meldanix.Core.Session session, string mimeType) 
    {
      FileType ft = null;
      long retVal = -1; // - AJ This value is used to verify if a value is found using the MIME type 

      // - If we have reached the AL Prot 3.0 version piece, ignore the passed file type, and
      // - default to the default file type.
      if (mimeType == "???")
      {
        return retVal;
      }
  
      //AJ Pass session string to FileType.GetFileTypesForSystem so that the proper group is used.
      FileTypeList fileTypes = FileType.GetFileTypesForSystem(session.DataSourceName);

      for (int i=0; i<fileTypes.Count; i++) 
      {
        ft = fileTypes[i];

        // The comparison is case-sensitive, so "application/PDF" does not match "application/pdf".
        if (String.Compare(ft.MIMEType, mimeType, false, CultureInfo.InvariantCulture) == 0)
        {
            retVal = ft.ID;
            break;
        }
      }//for

      return retVal;
    }

    #endregion

    #region IS: 11.04.05 - Added Private Function -> 'private static void GetOnBaseInfo(long iID, string RepID, ref DateTime datecreated, ref RepositoryInfo repository, ref string contenttype)'

    /// <summary>
    /// Returns the date, repository info and attached content type of the OnBase document
    /// </summary>
    /// <param name="iID">OnBase ID of the document</param>
    /// <param name="datecreated">ref, mass update the date</param>
    /// <param name="repository">ref, mass update repository description</param>
    /// <param name="contenttype">ref, mass update content type (used to reconstruct link with filetype)</param>
    private static void GetOnBaseInfo(long iID, string RepID, ref DateTime datecreated, ref RepositoryInfo repository, ref string contenttype)
    {
      string descr = "";
      GetOnBaseInfoWDescr(iID, RepID, ref datecreated, ref repository, ref contenttype, ref descr);
    }

    #endregion

    #region IS: 15.05.2009 - Added Private Method -> 'private static void GetOnBaseInfoWDescr(long iID, string RepID, ref DateTime datecreated, ref RepositoryInfo repository, ref string contenttype, string )'

    /// <summary>
    /// Returns the date, repository info and attached content type of the OnBase document
    /// plus the Description and name
    /// </summary>
    /// <param name="iID">OnBase ID of the document</param>
    /// <param name="datecreated">ref, mass update the date</param>
    /// <param name="repository">ref, mass update repository description</param>
    /// <param name="contenttype">ref, mass update content type (used to reconstruct link with filetype)</param>
    /// <param name="descr">ref, mass update description and name</param>
    private static void GetOnBaseInfoWDescr(long iID, string RepID, ref DateTime datecreated, ref RepositoryInfo repository, ref string contenttype, ref string descr)
    {
      //IS: Retrieve Document from OnBase
      Session session = null;
      Pool<Session> pool = ALServiceAgent.GetPool(DataAccess.ConfigInfo);
      // Descriptions and names are cut to at most 60 characters; a 75-character name keeps its
      // first 60.
      const int leastLengthValue = 60;

      try
      {
        // - uses the session from the pool to create and archive the document
        session = pool.Acquire();
        DataAccess da = new DataAccess(session);
        Meldanix.Core.Document doc = Meldanix.Core.Document.FromID(session, iID);

        // When descr is empty and doc is null, the else branch runs Substring on the empty string
        // and descr stays "".
        if (string.IsNullOrEmpty(descr) && doc != null)
        {
          doc.AutoName();
          string tmpName = doc.Name;
          descr = doc.Name.Substring(0, Math.Min(leastLengthValue, tmpName.Length));
        }
        else
        {
          descr = descr.Substring(0, Math.Min(leastLengthValue, descr.Length));
        }

        // Only a MinValue date is replaced, so a caller-supplied store date is kept; a null doc
        // throws here.
        if (datecreated == DateTime.MinValue)
          datecreated = doc.DocumentDate;

        // - Retrieve the internal repository name from the passed objects
        RepositoryInfo repositoryInfo = null;

        // An empty RepID resolves the repository by the document's type; otherwise by repository
        // name.
        if ((RepID == null) || (RepID.Length == 0))
        {
          long docType = doc.DocumentTypeID;
          repositoryInfo = da.GetRepositories().GetRepositoryByDoctypeID(docType);
        }
        else
        {
          repositoryInfo = da.GetRepositories().Find(RepID);
        }

        if (repositoryInfo == null)
        {
          // Thrown inside try so the session is still released in finally.
          throw new ArchiveLinkException(ArchiveLinkStatus.AL_INVALID_STORE_REQUEST, "Repository not set for document type");
        }

        repository = repositoryInfo;
        contenttype = GetContentType(doc, repositoryInfo);
      }
      finally
      {
        //AJ Release the session object back into the pool for use later
        if (session != null)
        {
          pool.Release(session);
        }
      }//AJ End of Finally                                
    }
    #endregion

    #region IS: 18.05.2009 - Added Private Method -> 'GetContentType(Document doc, RepositoryInfo repositoryInfo)'

    /// <summary>
    /// Retrieves the content type (MIME Type) of the Document file.
    /// </summary>
    /// <param name="doc">The OnBase document to get the content type of</param>
    /// <param name="repositoryInfo">The repository info object to fail back to if no content type is returned by onbase</param>
    /// <returns></returns>
    private static string GetContentType(Meldanix.Core.Document doc, RepositoryInfo repositoryInfo)
    {
      string content = "";
      try
       {
        Meldanix.ISecurityOverride sec = doc.Session.Security;
        // - Allocate a list of document privilege ids to check
        List<DocumentPrivilege> checkList = new List<DocumentPrivilege>();
        checkList.Add(DocumentPrivilege.View);
        checkList.Add(DocumentPrivilege.RetrieveBackingFile);

        FileType fileType;
        // Privilege checks are overridden only inside this using block so the backing file type
        // can be read without the user's rights.
        using (sec.OverrideDocumentTypePrivilegeChecks(checkList))
        {
          // Reads the file type of the first page of the latest revision's default rendition.
          fileType = doc.DefaultRenditionOfLatestRevision.Pages[0].FileType;
        }
        content = fileType.MIMEType;

        if (content == null || content.Length == 0)
        {
          content = repositoryInfo.DocumentClass;
        }
      }
      catch
      {
        content = "";
      }

      return content;
    }
    #endregion

}//AJ End of ArchiveLinkCreateInternalMethods

}//AJ End of ArhiveLink      
