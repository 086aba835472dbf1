/*
 * Serves document templates through a service endpoint: it lists all templates, fetches one by id,
 * and supplies the choices needed to upload a file against a template. DocumentTemplateToModel
 * turns each template into a DocumentTemplateModel and adds the icon and group name of the
 * template's default document type. The upload endpoint first reads the file type of the template
 * document's latest revision. It then gathers the allowed document type groups, document types and
 * file types through GetInfoForUpload and writes them to the response with the three static
 * serializers at the end of the class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Model.Template;
using Meldanix.Core;
using Meldanix.Core.Canvas;
using Meldanix.Core.MedicalRecords;
using Meldanix.Public;
using Meldanix.Services;
using Meldanix.Types.Serialization;
using FileType = Meldanix.Core.FileType;

namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// The attribute registers this class with CanvasProvider under the given path, and each method
    /// marked ServiceMethod is a callable operation that reads request values with
    /// GetRequestProperty and writes results to SoaResponse.
    /// </summary>
    [ServiceClass( typeof(CanvasProvider), "Core\\DocumentTemplate" )]
    public class DocumentTemplates : ServiceClassBase
    {
        #region Private Methods
        /// <summary>
        /// Copies the template's id, localized name, template document id, default document type id
        /// and only-default flag, then loads the default document type from the session's data
        /// source to take its icon.
        /// </summary>
        private DocumentTemplateModel DocumentTemplateToModel( DocumentTemplate template )
        {
            var modelTemplate = new DocumentTemplateModel
            {
                Id = template.ID, 
                Name = template.NameLocalized, 
                TemplateDocumentId = template.TemplateDocumentId, 
                DefaultDocumentTypeId = template.DefaultDocumentTypeId, 
                IsOnlyDefaultDocType = template.OnlyDefaultDocType
            };
            var documentType = DocumentType.FromID( Session.DataSourceName, template.DefaultDocumentTypeId );
            modelTemplate.IconId = documentType.IconID;
            var typeGroup = documentType.GetDocumentTypeGroup( Session.DataSourceName );
            // The group name is filled only when the document type belongs to a group; otherwise
            // that property stays unset.
            if( typeGroup != null )
            {
                modelTemplate.DocumentTypeGroupName = typeGroup.NameLocalized;
            }
            return modelTemplate;
        }
        #endregion

        #region Service Methods
        [ServiceMethod( "GetTemplates" )]
        [ServiceParameter( "templates", true, ServiceParameterDirection.Response )]
        private void GetTemplates()
        {
            var templates = DocumentTemplate.GetDocumentTemplates( Session );
            var templateList = new List<DocumentTemplateModel>( templates.Count );
            foreach( DocumentTemplate template in templates )
            {
                // For each template, the key returned by overriding read-privilege checks on its
                // template document is added to the session's security map list before the
                // template is modeled.
                var key = Session.Security.OverrideDocumentPrivilegeChecks( template.TemplateDocumentId, DocumentPrivilege.Read );
                Session.Security.AddKeyToSecurityMapList( key );
                templateList.Add( DocumentTemplateToModel( template ) );
            }

            // Sorted by localized name, then wrapped so the list is written as elements named
            // items under the templates parameter.
            var modelList = new ModelListBase<DocumentTemplateModel>( templateList.OrderBy( t => t.Name ) );
            SoaResponse.AddParameter( "templates", modelList.GetBackingElementList( "items" ) );
        }

        [ServiceMethod( "GetTemplate" )]
        [ServiceParameter( "templateid", true, ServiceParameterDirection.Request )]
        [ServiceParameter( "template", true, ServiceParameterDirection.Response )]
        private void GetTemplate()
        {
            // The id falls back to 0 when the request carries no templateid, and GetTemplate then
            // searches the full template list for it.
            long templateId = GetRequestProperty( "templateid", 0L );
            var template = GetTemplate( Session, templateId );
            var modelTemplate = DocumentTemplateToModel( template );
            SoaResponse.AddParameter( "template", modelTemplate.BackingElement );
        }

        [ServiceMethod( "GetInfoForTemplateUpload" )]
        [ServiceParameter( "templateid", true, ServiceParameterDirection.Request )]
        [ServiceParameter( "doctypegroups", true, ServiceParameterDirection.Response )]
        [ServiceParameter( "doctypes", true, ServiceParameterDirection.Response )]
        [ServiceParameter( "filetypes", true, ServiceParameterDirection.Response )]
        [ServiceParameter( "filetypeid", true, ServiceParameterDirection.Response )]
        private void GetInfoForTemplateUpload()
        {
            var templateId = GetRequestProperty( "templateid", 0L );
            var template = GetTemplate( Session, templateId );
            var document = DocumentHelper.GetDocument( Session, template.TemplateDocumentId, true, false );
            long fileTypeId;
            // Import and export file privilege checks on document types are overridden only inside
            // this using block, which covers just the read of the file type of the default
            // rendition of the latest revision.
            using( Session.Security.OverrideDocumentTypePrivilegeChecks( new List<DocumentPrivilege>
            {
                DocumentPrivilege.ImportFile,
                DocumentPrivilege.ExportFile
            } ) )
            {
                fileTypeId = document.DefaultRenditionOfLatestRevision.FileType.ID;
            }

            SoaResponse.AddParameter( "filetypeid", fileTypeId );
            DocumentTypeGroupList dtgs;
            DocumentTypeList dts;
            FileTypeList fts;
            GetInfoForUpload( Session, template, out dtgs, out dts, out fts );
            // If the template's own file type is not among the allowed file types, it is appended,
            // so a template stored as one file type whose default document type allows another
            // sends both file types to the client.
            if( fts.Find( fileTypeId ) == null )
            {
                fts.Add( FileType.FromID( Session.DataSourceName, fileTypeId ) );
            }

            SoaResponse.AddParameter( "doctypegroups", _docTypeGroupsSerializer.CreateElementList( dtgs ) );
            SoaResponse.AddParameter( "doctypes", _docTypeSerializer.CreateElementList( dts ) );
            SoaResponse.AddParameter( "filetypes", _fileTypeSerializer.CreateElementList( fts ) );
        }

        /// <summary>
        /// Decides what an upload may target: when the template is limited to its default document
        /// type, each list holds at most one entry taken from that type; otherwise the lists hold
        /// every group and type returned for the session and the file types for the system.
        /// </summary>
        private static void GetInfoForUpload( Session session, DocumentTemplate template, out DocumentTypeGroupList dtgs, out DocumentTypeList dts, out FileTypeList fts )
        {
            if( template.OnlyDefaultDocType )
            {
                var docType = DocumentType.FromID( session.DataSourceName, template.DefaultDocumentTypeId );
                var dtgList = new DocumentTypeGroupList();
                // Only the group of the default document type is returned, looked up in the full
                // group list. If that group is not found, the group list is left empty.
                var docTypeGroup = DocumentTypeGroup.GetDocumentTypeGroups( session.DataSourceName ).Find( docType.DocumentTypeGroupID );
                if( docTypeGroup != null )
                {
                    dtgList.Add( docTypeGroup );
                }
                dtgs = dtgList;
                var dtList = new DocumentTypeList();
                dtList.Add( docType );
                dts = dtList;
                var ftList = new FileTypeList();
                ftList.Add( docType.FileType );
                fts = ftList;
            }
            else
            {
                // Unlike the branch above, these lookups take the whole session rather than only
                // its data source name.
                dtgs = DocumentTypeGroup.GetDocumentTypeGroups( session );
                dts = DocumentType.GetDocumentTypes( session );
                fts = FileType.GetFileTypesForSystem( session );
            }
        }

        /// <summary>
        /// Loads every template returned for the session and finds the one with the given id.
        /// </summary>
        private static DocumentTemplate GetTemplate( Session session, long id )
        {
            return DocumentTemplate.GetDocumentTemplates( session ).Find( id );
        }
        #endregion

        /// <summary>
        /// Each serializer writes only an id and a localized name per item, and its attribute ties
        /// it to one response parameter of GetInfoForTemplateUpload.
        /// </summary>
        [ServiceParameterSerializer( "GetInfoForTemplateUpload", "doctypegroups" )]
        private static readonly ElementSerializer<DocumentTypeGroup> _docTypeGroupsSerializer =
            ElementSerializerFactory.BuildSerializer<DocumentTypeGroup>()
                                    .AddValue( "id", dtg => dtg.ID )
                                    .AddValue( "name", dtg => dtg.NameLocalized )
                                    .CreateSerializer();

        [ServiceParameterSerializer( "GetInfoForTemplateUpload", "doctypes" )]
        private static readonly ElementSerializer<DocumentType> _docTypeSerializer =
            ElementSerializerFactory.BuildSerializer<DocumentType>()
                                    .AddValue( "id", dt => dt.ID )
                                    .AddValue( "name", dt => dt.NameLocalized )
                                    .CreateSerializer();

        /// <summary>
        /// The file type list may include the extra type appended in GetInfoForTemplateUpload, and
        /// that type is written in the same id and name shape.
        /// </summary>
        [ServiceParameterSerializer( "GetInfoForTemplateUpload", "filetypes" )]
        private static readonly ElementSerializer<FileType> _fileTypeSerializer =
            ElementSerializerFactory.BuildSerializer<FileType>()
                                    .AddValue( "id", ft => ft.ID )
                                    .AddValue( "name", ft => ft.NameLocalized )
                                    .CreateSerializer();
    }
}
