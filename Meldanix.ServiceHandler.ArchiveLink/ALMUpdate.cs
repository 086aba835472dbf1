/*
 * Replaces the content of an existing archived document, either all of its components from a
 * multipart request or the single component named by compId. The document's modified date is saved
 * first. Without compId, each non-empty part is first stored as a new backing document.
 * DestroyPreviousComponents then deletes the backing document of every existing component and
 * removes the rows of components missing from the request. Finally each part's component row is
 * created or updated to point at its new document. With compId, one body is stored and that one
 * row is created or updated. The response carries an OK status.
 */
namespace Meldanix.ServiceHandler.ArchiveLink
{
   using System;
   using System.Text;

   using Meldanix.Core;
   using Meldanix.Logging;
   using Meldanix.Services;
   using Meldanix.SAPIntegration.Common;
   using Meldanix.SAPIntegration.Common.Data;
   using Meldanix.Types;

   public class ALMUpdate
   {
      public static void Execute(Request request, Response response)
      {
         // Get all the required request parameters
         System.Collections.Hashtable parameters = request.Parameters.Values;
         string repository = (string)parameters["contRep"];
         string docId = (string)parameters["docId"];
         string componentId = (string)parameters["compId"];
         string pVersion = (string)parameters["pVersion"];
         string contentLength = (string)parameters["Content-Length"];

         // Optional Parameters
         if ( parameters.Contains("scanPerformed") )
         {
            string scanPerformed = (string)parameters["scanPerformed"];
         }
         if ( parameters.Contains("Content-Type") )
         {
            string type = (string)parameters["Content-Type"];
         }
         if ( parameters.Contains("charset") )
         {
            string charset = (string)parameters["charset"];
         }
         if ( parameters.Contains("version") )
         {
            string version = (string)parameters["version"];
         }

         // Check the docId and get the SAPDocumentInfo
         DataAccess da = new DataAccess(System.Configuration.ConfigurationManager.AppSettings["dmsDataSource"]);
         SAPDocumentInfo alDocument = da.GetDocument(docId);

         // An unknown docId raises DocumentNotFound before anything is written.
         if ( alDocument == null )
         {
            throw new ArchiveLinkException(ArchiveLinkStatus.DocumentNotFound, "Document not found.");
         }

         DateTime dtNow = System.DateTime.UtcNow;

         // Update the modified date, just in case the update fails later
         alDocument.DateModified = dtNow;
         // This save is separate from the component saves below, so the new modified date stays
         // even if a later step throws.
         da.Update(alDocument.DataObject);

         // A request without compId is treated as a whole-document update.
         if ( componentId == null )
         {
            // this is a main document, so process all sub-components
            MultipartForm mpForm = (MultipartForm)parameters["form"];
            MultipartFormPartList formParts = mpForm.Parts;

            string total = formParts.Count.ToString();

            // Store every new part first, so previous content is only
            // removed once all of the new content has been stored.
            System.Collections.Generic.List<long> newOnBaseDocIds = new System.Collections.Generic.List<long>();
            // One id is added per part, in part order, with 0 for an empty part, so the list index
            // matches the part index used in the second loop.
            foreach ( MultipartFormPart formPart in formParts )
            {
               long newOnBaseDocId = 0;
               if ( formPart.Body.Length != 0 )
               {
                  string partContentType = "";
                  if ( formPart.Headers.Contains("CONTENT-TYPE") )
                  {
                     // Keys[0] of the Content-Type header values is taken as the media type; a
                     // part without that header is stored with an empty type.
                     partContentType = ((HeaderItem)formPart.Headers["CONTENT-TYPE"]).Values.Keys[0];
                  }
                  newOnBaseDocId = ArchiveLinkCreateInternalMethods.InternalCreate(formPart.Body, repository, partContentType);
               }
               newOnBaseDocIds.Add(newOnBaseDocId);
            }
            // Every existing component loses its backing document here, including components that
            // reappear in the request; the loop below points those rows at the new documents.
            DestroyPreviousComponents(alDocument, formParts);
            int partIndex = 0;

            // loop through all the parts inside request and
            // add each component to the document
            // according to the corresponding data.
            foreach ( MultipartFormPart formPart in formParts )
            {
               ASCIIEncoding encoding = new ASCIIEncoding();
               // partIndex advances before the empty-body check, so skipped parts still use up
               // their slot. For example, parts [empty, B] give ids [0, idB], and B reads slot 1.
               int currentPart = partIndex++;
               byte[] inBody = formPart.Body;
               if ( inBody.Length == 0 )
               {
                  // Parts without a body are skipped.
                  continue;
               }

               System.Collections.Hashtable innerHeaders = formPart.Headers;
               string CONTENT_TYPE = "";
               string charset = "";
               string version = "";

               if ( innerHeaders.Contains("CONTENT-TYPE") )
               {
                  HeaderItem contentTypeHeader = (HeaderItem)innerHeaders["CONTENT-TYPE"];
                  CONTENT_TYPE = contentTypeHeader.Values.Keys[0];
                  // charset and version are parameters of the Content-Type header; missing ones
                  // become empty strings.
                  charset = contentTypeHeader.Values["charset"];
                  if ( charset == null ) { charset = ""; }
                  version = contentTypeHeader.Values["version"];
                  if ( version == null ) { version = ""; }
               }

               long OnBaseDocId = newOnBaseDocIds[currentPart];

               String sapCompId = "";
               // A part without an X-compId header uses the empty string as its SAP component id.
               if ( innerHeaders.Contains("X-compId") )
               {
                  sapCompId = ((HeaderItem)innerHeaders["X-compId"]).Values.Keys[0];
               }
               DocumentComponentInfo component = alDocument.Components[sapCompId];

               // When no component has this SAP id, a new row is created with a generated compid
               // key and the request time as both the creation and the modified date.
               if ( component == null )
               {
                  DocumentComponentInfo newComponent = new DocumentComponentInfo();
                  newComponent.DateCreated = dtNow;
                  newComponent.CompId = da.GenerateKey("compid");
                  newComponent.SAPCompId = sapCompId;
                  newComponent.OnBaseDocId = OnBaseDocId;
                  newComponent.DateModified = dtNow;
                  newComponent.ContentType = CONTENT_TYPE;
                  newComponent.DocId = alDocument.ID;
                  newComponent.Status = DocumentComponentInfo.DocumentStatus.Active;
                  newComponent.CharSet = charset;
                  newComponent.Version = version;

                  da.StoreComponent(newComponent);
               }
               else
               {
                  // For an existing row the creation date and ids are kept; the backing document
                  // id, type, charset and version are replaced, and the row is saved with Update.
                  component.DateCreated = component.DateCreated;
                  component.CompId = component.CompId;
                  component.SAPCompId = component.SAPCompId;
                  component.OnBaseDocId = OnBaseDocId;
                  component.DateModified = dtNow;
                  component.ContentType = CONTENT_TYPE;
                  component.DocId = alDocument.ID;
                  component.Status = DocumentComponentInfo.DocumentStatus.Active;
                  component.CharSet = charset;
                  component.Version = version;
                  da.Update(component.DataObject);
               }
            }
         }
         else
         {
            // just one component
            MultipartForm mpForm = (MultipartForm)parameters["form"];

            // In this branch the whole form body is the content of one component.
            byte[] body = mpForm.Body;
            System.Collections.Hashtable innerHeaders = mpForm.Headers;
            string CONTENT_TYPE = "";
            string charset = "";
            string version = "";
            if ( innerHeaders.Contains("CONTENT-TYPE") )
            {
               HeaderItem contentTypeHeader = (HeaderItem)innerHeaders["CONTENT-TYPE"];
               CONTENT_TYPE = contentTypeHeader.Values.Keys[0];
               charset = contentTypeHeader.Values["charset"];
               if ( charset == null ) { charset = ""; }
               version = contentTypeHeader.Values["version"];
               if ( version == null ) { version = ""; }
            }

            long OnBaseDocId = ArchiveLinkCreateInternalMethods.InternalCreate(body, repository, CONTENT_TYPE);
            // The component is looked up by the SAP component id from the request; a missing one
            // is created as in the multipart branch.
            DocumentComponentInfo component = alDocument.Components[componentId];

            if ( component == null )
            {
               DocumentComponentInfo newComponent = new DocumentComponentInfo();
               newComponent.DateCreated = dtNow;
               newComponent.CompId = da.GenerateKey("compid");
               newComponent.SAPCompId = componentId;
               newComponent.OnBaseDocId = OnBaseDocId;
               newComponent.DateModified = dtNow;
               newComponent.ContentType = CONTENT_TYPE;
               newComponent.DocId = alDocument.ID;
               newComponent.Status = DocumentComponentInfo.DocumentStatus.Active;
               newComponent.CharSet = charset;
               newComponent.Version = version;

               da.StoreComponent(newComponent);
            }
            else
            {
               component.DateCreated = component.DateCreated;
               component.CompId = component.CompId;
               component.SAPCompId = component.SAPCompId;
               component.OnBaseDocId = OnBaseDocId;
               component.DateModified = dtNow;
               component.ContentType = CONTENT_TYPE;
               component.DocId = alDocument.ID;
               component.Status = DocumentComponentInfo.DocumentStatus.Active;
               component.CharSet = charset;
               component.Version = version;
               da.Update(component.DataObject);
            }
         }

         response.Parameters.Add(new Parameter("status", ArchiveLinkStatus.OK));
      }

      /// <summary>
      /// Works with its own pooled session, released in finally, and builds a DataAccess on that
      /// session instead of on the configured data source.
      /// </summary>
      private static void DestroyPreviousComponents( SAPDocumentInfo alDocument,
         MultipartFormPartList PartList )
      {
         Session session = null;

         Pool<Session> pool = ALServiceAgent.GetPool( DataAccess.ConfigInfo );

         // Get a session from the pool
         try
         {
            session = pool.Acquire();

            DataAccess da = new DataAccess( session );

            var Comps = alDocument.Components.GetDocumentComponentInfoList();
            // Components are handled one by one; an exception in one stops the rest, but the
            // session is still released.
            foreach ( DocumentComponentInfo Comp in Comps )
            {
               RemoveComp( session, PartList, Comp, da );
            }
         }
         finally
         {
            if ( session != null )
            {
               pool.Release( session );
            }
         }
      }

      /// <summary>
      /// Always deletes the component's backing document, then drops its database row only when the
      /// request has no part for its SAP component id.
      /// </summary>
      private static void RemoveComp( Session session,
      MultipartFormPartList PartList,
      DocumentComponentInfo Comp,
      DataAccess da )
      {
         Document doc;
         doc = Document.FromID( session, Comp.OnBaseDocId ); // Get rid of previous OnBase Document
         Meldanix.Logging.Logger.ILogger.LogTraceProfile( Microsoft.Extensions.Logging.LogLevel.Trace, "Deleting OnBase Document: " + doc.ToString() );
         doc.Delete();

         // If this Component doesn't exist in the list, remove from database

         if ( PartList[Comp.SAPCompId] == null )
         {
            da.DeleteComponent( Comp );
         }
      }
   }
}
