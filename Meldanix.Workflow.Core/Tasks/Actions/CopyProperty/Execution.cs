/*
 * Copies a value out of a work item's property bag to one of three destinations chosen by
 * configuration: another property in the same bag, a field of an e-form document, or the XML nodes
 * an XPath matches in the document's content. Execute fetches the bag, sets the status to Failed
 * up front and hands off to one handler. That handler sets Success only after it has written, and
 * for documents audited, the change. The two document handlers rebuild the page content and pass
 * it to SaveXmlDocument or SaveEformDocumentFromPostData. Those store a new revision when the
 * document type is revisable and overwrite the content otherwise.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

using Meldanix.Core;
using Meldanix.Core.Audit;
using Meldanix.Core.PlatterManagement;
using Meldanix.Logging;
using Meldanix.StateStore.Abstractions;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CopyProperty;

namespace Meldanix.Workflow.Core.Tasks.Actions.CopyProperty
{
	internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
	{
		#region Member Variables
		private readonly ITaskExecutionUtils _taskExecutionUtils;
		private readonly IPropertyBagService _propertyBagService;
		#endregion Member Variables

		#region Constructor
		public Execution( ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService )
		{
			Guard.VerifyArgumentNotNull( taskExecutionUtils, "taskExecutionUtils" );
			Guard.VerifyArgumentNotNull( propertyBagService, "propertyBagService" );
			_taskExecutionUtils = taskExecutionUtils;
			_propertyBagService = propertyBagService;
		}
		#endregion Constructor

		#region Public Methods
		public override ExecutionResult Execute( ISession sessionIn, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args )
		{
			Guard.VerifyArgumentNotNull( sessionIn, "sessionIn" );
			Guard.VerifyArgumentNotNull( item, "item" );
			Guard.DoNotVerify( queue );
			Guard.VerifyArgumentNotNull( configuration, "configuration" );
			Guard.VerifyArgumentNotNull( args, "args" );

			// The handlers and save helpers take the concrete Session, so any other ISession
			// implementation fails this cast with InvalidCastException.
			Session session = (Session)sessionIn;

			var result = ExecutionResult.None;
			// Failed is the default outcome: every early return in a handler leaves it in place,
			// and only a completed copy replaces it with Success.
			args.LastExecutionStatus = LastExecutionStatus.Failed;

			// The bag is fetched before the copy type is examined, so it is requested even for the
			// cases that throw.
			var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag( session, configuration.PropertyBagType, item, args );

			switch ( configuration.CopyPropertyType )
			{
				// Unknown and unconfigured copy types are configuration errors and throw instead
				// of reporting Failed.
				default:
					throw new TaskTypeConfigurationException( "Unknown copy property action type for Action [{0}] '{1}'", args.TaskID, args.TaskName );
				case CopyPropertyType.NotConfigured:
					throw new TaskTypeConfigurationException( "Copy property type was not configured for this action" );
				case CopyPropertyType.ToAnotherProperty:
					Execute_CopyPropertyToAnotherProperty( args, configuration, propertyBag );
					break;
				case CopyPropertyType.ToEFormField:
					Execute_CopyPropertyToEformField( args, configuration, session, item, propertyBag );
					break;
				case CopyPropertyType.ToXPath:
					Execute_CopyPropertyToXmlNode( args, configuration, session, item, propertyBag );
					break;
			}

			return result;
		}

		private void Execute_CopyPropertyToXmlNode( ITaskExecutionArgs args, TaskConfiguration configuration, Session session, IWorkItem item, IPropertyBag propertyBag )
		{
			Guard.VerifyArgumentNotNull( args, "args" );
			Guard.VerifyArgumentNotNull( configuration, "configuration" );
			Guard.VerifyArgumentNotNull( session, "session" );
			Guard.VerifyArgumentNotNull( item, "item" );
			Guard.VerifyArgumentNotNull( propertyBag, "propertyBag" );

			// Resolved as a Document because the XML is both loaded from it and stored back to it.
			var document = _taskExecutionUtils.WorkItems.GetWorkItemAs<Document>( item );

			// read only
			if ( _taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly( item, args ) )
			{
				return;
			}

			// check if has been configured
			{
				// These checks come after the read-only check, so a read-only item returns quietly
				// even when the property name or XPath is blank.
				if ( string.IsNullOrWhiteSpace( configuration.PropertyName ) )
					throw new TaskTypeConfigurationException( "Source property name was not configured" );

				if ( string.IsNullOrWhiteSpace( configuration.XPath ) )
					throw new TaskTypeConfigurationException( "Destination xml path was not configured" );
			}

			// Load the document into our XML parser
			if ( !WorkflowUtils.LoadDocumentIntoXmlParser(
					session, document,
					out XmlDocument xmlDoc, out XmlNamespaceManager xmlNamespaceManager,
					out FileType fileType, out long xmlFormatID
				) )
			{
				// Content that is not XML is traced rather than thrown, and the status stays
				// Failed.
				args.WorkflowTrace.Write( WorkflowTraceLevel.FileProcessorEvent, "Document contents is not XML" );
				return;
			}

			// Find all the nodes matching our XPath
			XmlNodeList xmlNodes = xmlDoc.SelectNodes( configuration.XPath, xmlNamespaceManager );
			// An XPath with no matches is traced and the document is left unchanged.
			if ( xmlNodes.Count == 0 )
			{
				args.WorkflowTrace.Write( WorkflowTraceLevel.FileProcessorEvent, "XPath '{0}' did not return any nodes", configuration.XPath );
				return;
			}
			args.WorkflowTrace.Write( WorkflowTraceLevel.FileProcessorEvent, "{0} XML node(s) matched the XPath '{1}'", xmlNodes.Count, configuration.XPath );

			// Update all the matching nodes with the source property
			bool anyNodeUpdated = false;
			// A missing property or an empty array updates no node, so nothing is saved and the
			// status stays Failed.
			if ( _propertyBagService.TryGetPropertyArray( propertyBag, args.WorkflowTrace, configuration.PropertyName, out string[] sourceValues ) )
			{
				// Nodes and values pair up by index and the shorter list sets the count: with 3
				// nodes and 2 values, nodes 0 and 1 take the values and node 2 keeps its text;
				// with 1 node and 4 values only the first value is used.
				int maxValuesToUpdate = Math.Min( xmlNodes.Count, sourceValues.Length );
				for ( int n = 0; n < maxValuesToUpdate; n++ )
				{
					string sourceValue = sourceValues[n];

					args.WorkflowTrace.Write( WorkflowTraceLevel.FileProcessorEvent, "Updating XML node value from '{0}' to '{1}'", xmlNodes[n].InnerText, sourceValue );

					xmlNodes[n].InnerText = sourceValue;
					anyNodeUpdated = true;
				}
			}

			// Save the updated XML document
			if ( anyNodeUpdated )
			{
				// The document is saved once after all node edits, then audited with the XPath
				// that drove the change.
				SaveXmlDocument( session, document, xmlDoc, fileType, xmlFormatID, args );

				// Audit
				LogTransactionItem.DocModFieldModified auditEntry = AuditEntry.NewEntry<LogTransactionItem.DocModFieldModified>( session );
				auditEntry.Document = document;
				auditEntry.XmlPath = configuration.XPath;
				auditEntry.Save();

				args.LastExecutionStatus = LastExecutionStatus.Success;
			}
		}

		private void Execute_CopyPropertyToEformField( ITaskExecutionArgs args, TaskConfiguration configuration, Session session, IWorkItem item, IPropertyBag propertyBag )
		{
			Guard.VerifyArgumentNotNull( args, "args" );
			Guard.VerifyArgumentNotNull( configuration, "configuration" );
			Guard.VerifyArgumentNotNull( session, "session" );
			Guard.VerifyArgumentNotNull( item, "item" );
			Guard.VerifyArgumentNotNull( propertyBag, "propertyBag" );

			var document = _taskExecutionUtils.WorkItems.GetWorkItemAs<Document>( item );

			// read only
			if ( _taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly( item, args )
				|| !_taskExecutionUtils.WorkItems.IsDocumentAnEform( session, document, args.WorkflowTrace ) )
			{
				// A read-only item or a document that is not an e-form ends the action without an
				// error.
				return;
			}

			// check if has been configured
			{
				if ( string.IsNullOrWhiteSpace( configuration.PropertyName ) )
					throw new TaskTypeConfigurationException( "Source property was not configured" );

				if ( string.IsNullOrWhiteSpace( configuration.EFormField ) )
					throw new TaskTypeConfigurationException( "Destination EForm field name was not configured" );
			}

			// A missing property leaves the e-form untouched and the status Failed.
			if ( !_propertyBagService.TryGetProperty( propertyBag, args.WorkflowTrace, configuration.PropertyName, out string sourceValue ) )
			{
				return;
			}

			PostData formData = null;
			// The page is decoded with the text encoding recorded on the default rendition of the
			// latest revision.
			Encoding encoding = document.DefaultRenditionOfLatestRevision.TextEncoding;
			IRetrieval retrieval = global::Meldanix.Core.PlatterManagement.Factory.GetRetrieval( session );
			// Retrieval runs inside a scope that overrides the retrieve-pages and checkout/checkin
			// document privilege checks; the scope closes before the form is edited.
			using ( session.Security.OverrideDocumentTypePrivilegeChecks( new List<DocumentPrivilege> {
				DocumentPrivilege.RETRIEVE_PAGES,
				DocumentPrivilege.PERFORM_CHECKOUT_CHECKIN
			} ) )
			{
				// Only the first page of that rendition is read into the form data.
				using ( Stream pageStream = retrieval.GetStream( document.DefaultRenditionOfLatestRevision.Pages[0] ) )
				using ( var streamReader = new StreamReader( pageStream ) )
				{
					formData = PostData.FromStreamWithEncoding( pageStream, encoding, false );
				}
			}

			// Any existing entry for the field is removed before the new value is added.
			formData.RemoveField( configuration.EFormField );
			formData.Add( configuration.EFormField, sourceValue );
			SaveEformDocumentFromPostData( session, document, formData, args );

			// Audit
			LogTransactionItem.DocModFieldModified auditEntry = AuditEntry.NewEntry<LogTransactionItem.DocModFieldModified>( session );
			auditEntry.Document = document;
			auditEntry.FieldName = configuration.EFormField;
			auditEntry.FieldValue = sourceValue;
			auditEntry.Save();

			args.LastExecutionStatus = LastExecutionStatus.Success;
		}

		private void Execute_CopyPropertyToAnotherProperty( ITaskExecutionArgs args, TaskConfiguration configuration, IPropertyBag propertyBag )
		{
			Guard.VerifyArgumentNotNull( args, "args" );
			Guard.VerifyArgumentNotNull( configuration, "configuration" );
			Guard.VerifyArgumentNotNull( propertyBag, "propertyBag" );

			if ( string.IsNullOrWhiteSpace( configuration.PropertyName ) )
				throw new TaskTypeConfigurationException( "Source property was not configured" );

			if ( string.IsNullOrWhiteSpace( configuration.DestProperty ) )
				throw new TaskTypeConfigurationException( "Destination property was not configured" );

			// The source is read straight from the bag and copied only when it exists and either
			// overwriting is allowed or the destination key is absent; with OverwriteIfExists
			// false and the destination already set, both stay as they are and the status stays
			// Failed.
			if ( propertyBag.TryGetValue( configuration.PropertyName, out object sourceValue )
				&& (configuration.OverwriteIfExists || !propertyBag.ContainsKey( configuration.DestProperty )) )
			{
				_propertyBagService.SetProperty( propertyBag, args.WorkflowTrace, configuration.DestProperty, sourceValue );

				args.LastExecutionStatus = LastExecutionStatus.Success;
			}
		}
		#endregion Public Methods

		#region Private Methods
		private void SaveXmlDocument( Session session, Document document, XmlDocument xmlDoc, FileType fileType, long xmlFormatID, ITaskExecutionArgs args )
		{
			Guard.VerifyArgumentNotNull( session, "session" );
			Guard.VerifyArgumentNotNull( document, "document" );
			Guard.VerifyArgumentNotNull( xmlDoc, "xmlDoc" );
			Guard.VerifyArgumentNotNull( fileType, "fileType" );
			Guard.DoNotVerify( xmlFormatID );
			Guard.VerifyArgumentNotNull( args, "args" );

			// It is simpler to convert the modified XML back into a stream using an XmlWriter
			using ( var memoryStream = new MemoryStream() )
			{
				// Configure the XML write settings to not mess with the original XML
				var xmlWriterSettings = new XmlWriterSettings() {
					NewLineHandling = NewLineHandling.None,
					OmitXmlDeclaration = (xmlDoc.FirstChild.NodeType != XmlNodeType.XmlDeclaration)
				};

				// Convert the modified XML document back into a stream
				using ( XmlWriter xmlWriter = XmlWriter.Create( memoryStream, xmlWriterSettings ) )
				{
					// NewLineHandling.None writes newlines in text as they are, and the
					// declaration is written only if the loaded document began with one. Disposing
					// the writer flushes it into the memory stream, which stays open because
					// CloseOutput defaults to false.
					xmlDoc.WriteTo( xmlWriter );
				}
				// Rewinds the stream so that PageData reads the XML from its start rather than
				// from where writing stopped.
				memoryStream.Seek( 0, SeekOrigin.Begin );

				// Create the page data using the XML memory stream
				using ( var pageData = new PageData( memoryStream, global::Meldanix.Common.Core.ExtensionString.xml ) )
				{
					// Prepare to store the modified XML as a new revision
					var storageProvider = new StorageProvider( session );
					// Revisable document types get a new revision carrying the XML format ID and a
					// fixed comment; other types have their content overwritten with keyword
					// processing turned off.
					DocumentStorageProperties options;

					// New Revision
					if ( document.DocumentType.Options.Revisable )
					{
						args.WorkflowTrace.Write( WorkflowTraceLevel.FileProcessorEvent, "Creating new document revision" );

						options = new DocumentStorageProperties();

						options.SystemProperties.XMLFormatID = xmlFormatID;
						options.DocumentProperties.Document = document;
						options.SystemProperties.FileType = fileType;
						options.DocumentProperties.Comment = "Revision from 'Prop - Copy Property to XML Node'";

						using ( var pageDataList = new PageDataList( pageData ) )
						using ( session.Security.OverrideDocumentTypePrivilegeChecks( DocumentPrivilege.CREATE_REVISION ) )
						{
							// Stored inside a scope that overrides the create-revision privilege
							// check.
							storageProvider.StoreRevision( pageDataList, options );
						}
					}

					// Update/Overwrite
					else
					{
						args.WorkflowTrace.Write( WorkflowTraceLevel.FileProcessorEvent, "Updating document XML" );

						options = new DocumentStorageProperties();

						options.DocumentProperties.Document = document;
						options.DocumentProperties.DocumentType = document.DocumentType;
						options.SystemProperties.FileType = fileType;
						options.KeywordProperties.ProcessKeywords = false;

						using ( var pageDataList = new PageDataList( pageData ) )
						using ( session.Security.OverrideDocumentTypePrivilegeChecks( (DocumentPrivilege)DocumentPrivilege.UPDATE ) )
						{
							// The overwrite runs inside a scope that overrides the update
							// privilege check.
							storageProvider.StoreDocumentOverwrite( pageDataList, options );
						}
					}
				}
			}
		}

		private void SaveEformDocumentFromPostData( Session session, Document document, PostData postData, ITaskExecutionArgs args )
		{
			Guard.VerifyArgumentNotNull( session, "session" );
			Guard.VerifyArgumentNotNull( document, "document" );
			Guard.VerifyArgumentNotNull( postData, "postData" );
			Guard.VerifyArgumentNotNull( args, "args" );
			// The page data built from the edited form is disposed once either store path returns.
			using ( PageData pageData = postData.CreatePageData( session.DataSourceName ) )
			{
				FileType fileType;
				using ( session.Security.OverrideClientPrivilegeChecks( new List<ClientPrivilege> {
					ClientPrivilege.PERFORM_CREATE_NEW_VERSION,
					ClientPrivilege.CREATE_EFORMS
				} ) )
				{
					// The file type is taken from the current first page, so the new content is
					// stored under the same type; the lookup runs with the create-new-version and
					// create-eform client privilege checks overridden.
					fileType =
						FileType.FromID( session.DataSourceName, document.DefaultRenditionOfLatestRevision.Pages[0].FileTypeID );
				}

				DocumentStorageProperties storageOptions = new DocumentStorageProperties();
				storageOptions.SystemProperties.FileType = fileType;
				storageOptions.DocumentProperties.DocumentType = document.DocumentType;

				if ( document.DocumentType.Options.Revisable )
				{
					args.WorkflowTrace.Write( WorkflowTraceLevel.FileProcessorEvent, "Creating new document revision" );

					var documentPages = new DocumentPageList();

					// The revisable path wraps the single created page in a list and passes it to
					// StorageHandler with a fixed revision comment, without setting the Document
					// on the storage options.
					documentPages.Add( new StorageProvider( session ).CreatePage( pageData, storageOptions ) );

					StorageHandler.StoreDocumentRevision( session, document, documentPages, null, "Revision from 'Prop - Copy Property to E-Form Field'" );
				}
				else
				{
					args.WorkflowTrace.Write( WorkflowTraceLevel.FileProcessorEvent, "Updating document HTML" );

					// Only the overwrite path names the target document on the options and turns
					// keyword processing off.
					storageOptions.DocumentProperties.Document = document;
					storageOptions.KeywordProperties.ProcessKeywords = false;

					var storageProvider = new StorageProvider( session );
					using ( var pageDataList = new PageDataList( pageData ) )
					using ( session.Security.OverrideDocumentTypePrivilegeChecks( (DocumentPrivilege)DocumentPrivilege.UPDATE ) )
					{
						storageProvider.StoreDocumentOverwrite( pageDataList, storageOptions );
					}
				}
			}
		}

		#endregion Private Methods
	}
}
