/*
 * Exports a work item's document, or each document related to it, into a directory taken from
 * configuration or from a property bag value. The export can go inside a zip package, and the code
 * can also write one delimited index line per document. Execute checks the configuration and
 * resolves the directory, the index file name and the document base name. For each document it
 * then calls CreateFileName (which uses GetFileExtension), BuildCSVString (which uses
 * GetFieldDelimiter and GetSeparator) and CopyDocumentToDirectory (which uses WriteBytesToStream).
 * Index lines collect in one StringBuilder and are written once at the end, so any early return
 * skips the index write. Configuration errors throw, while I/O failures are logged and mapped to
 * an ExecutionResult according to BreakProcessingOnFailure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Text;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;

using Meldanix.Core;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.Workflow.CLI.Services;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.ExportToNetworkLocation;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.Core.Tasks.Actions.ExportToNetworkLocation
{
	using Tasks = Meldanix.Workflow.Tasks;
	using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

	/// <summary>
	/// Holds no per-run state: every field is readonly and set only in the constructor, and each
	/// value derived during Execute lives in locals passed down to the private helpers.
	/// </summary>
	internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
	{
		private readonly ITaskExecutionUtils _taskExecutionUtils;
		private readonly IPropertyBagService _propertyBagService;
		/// <summary>
		/// Read only in WriteBytesToStream, which copies its CompressionQuality into the document
		/// retrieval arguments.
		/// </summary>
		private readonly Microsoft.Extensions.Options.IOptions<Options.WorkflowOptions> _workflowOptions;
		private readonly IStreamService _streamService;
		private readonly IStreamWriterService _streamWriterService;
		/// <summary>
		/// Both CopyDocumentToDirectory and the index write open the package at outputDirectory
		/// plus DefaultCompressedFileName with OpenOrCreate, so all document parts and the index
		/// part land in the same package file.
		/// </summary>
		private readonly IZipPackageService _zipPackageService;
		private readonly IFileService _fileService;
		private readonly IDirectoryInfoService _directoryInfoService;

		/// <summary>
		/// Each dependency is checked for null before it is stored, so a missing dependency fails
		/// here rather than partway through an export.
		/// </summary>
		public Execution( ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService, Microsoft.Extensions.Options.IOptions<Options.WorkflowOptions> workflowOptions, IStreamService streamService, IStreamWriterService streamWriterService, IZipPackageService zipPackageService, IFileService fileService, IDirectoryInfoService directoryInfoService )
		{
			Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
			Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));
			Guard.VerifyArgumentNotNull(workflowOptions, nameof(workflowOptions));
			Guard.VerifyArgumentNotNull(streamService, nameof(streamService));
			Guard.VerifyArgumentNotNull(streamWriterService, nameof(streamWriterService));
			Guard.VerifyArgumentNotNull(zipPackageService, nameof(zipPackageService));
			Guard.VerifyArgumentNotNull(fileService, nameof(fileService));
			Guard.VerifyArgumentNotNull(directoryInfoService, nameof(directoryInfoService));

			_taskExecutionUtils = taskExecutionUtils;
			_propertyBagService = propertyBagService;
			_workflowOptions = workflowOptions;
			_streamService = streamService;
			_streamWriterService = streamWriterService;
			_zipPackageService = zipPackageService;
			_fileService = fileService;
			_directoryInfoService = directoryInfoService;
		}

		/// <summary>
		/// Returns True when it reaches the end, BreakAll or False on logged I/O failures, and
		/// throws TaskTypeConfigurationException for missing or blank settings;
		/// args.LastExecutionStatus is set separately and can be Failure even when True is
		/// returned.
		/// </summary>
		public override ExecutionResult Execute( Meldanix.ISession sessionIn, IWorkItem item, IQueue queue, TaskConfiguration configuration, Tasks.ITaskExecutionArgs args )
		{
			Guard.VerifyArgumentNotNull( sessionIn, nameof( sessionIn ) );
			Guard.VerifyArgumentNotNull( item, nameof( item ) );
			Guard.DoNotVerify( queue );
			Guard.VerifyArgumentNotNull( configuration, nameof( configuration ) );
			Guard.VerifyArgumentNotNull( args, nameof( args ) );

			var session = (Session)sessionIn;
			// Status starts as Success and each failure path lowers it; a single-document copy
			// failure without BreakProcessingOnFailure sets Failure but still continues to the
			// index write.
			args.LastExecutionStatus = Tasks.LastExecutionStatus.Success;

			// At least one output is required: the document itself, an index line, or both.
			if( !configuration.IncludeDocument && !configuration.UseIndexFile )
				throw new Tasks.TaskTypeConfigurationException( "Neither Document nor Index File configured" );

			PageRangeSet pageRangeSet = null;
			if( configuration.SpecifyPageRange )
			{
				if( string.IsNullOrWhiteSpace( configuration.PageRange ) )
					throw new Tasks.TaskTypeConfigurationException( "Page range of document is not configured" );

				// The configured string is parsed as one-based pages; a range that parses to an
				// empty page list is rejected the same way as a blank one.
				pageRangeSet = PageRangeSet.FromOneBasedString( configuration.PageRange );

				if( pageRangeSet.ToPageList().Count == 0 )
					throw new Tasks.TaskTypeConfigurationException( "Page range of document is not configured correctly" );
			}

			// This bag is fetched once and reused for the directory, index file name, document
			// name and file extension lookups; BuildCSVString fetches its own bag for property
			// fields.
			IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag( session, configuration.PropertyBagType, item, args );

			string outputDirectory;
			// Either a fixed directory or the name of a property holding it; in both cases a blank
			// result is a configuration error that marks the status Failure before throwing.
			if( configuration.SpecifyNetworkLocation )
			{
				outputDirectory = configuration.DefaultDirectory;
				if( string.IsNullOrWhiteSpace( outputDirectory ) )
				{
					args.LastExecutionStatus = Tasks.LastExecutionStatus.Failure;
					throw new Tasks.TaskTypeConfigurationException( "No network location was specified.", System.Array.Empty<object>() );
				}
			}
			else
			{
				var networkLocationPropName = configuration.DirectoryPropertyName;
				if( string.IsNullOrWhiteSpace( networkLocationPropName ) )
				{
					args.LastExecutionStatus = Tasks.LastExecutionStatus.Failure;
					throw new Tasks.TaskTypeConfigurationException( "Network Location property name was not specified." );
				}

				if( !_propertyBagService.TryGetProperty( propertyBag, args.WorkflowTrace, networkLocationPropName, out outputDirectory ) || string.IsNullOrWhiteSpace( outputDirectory ) )
				{
					args.LastExecutionStatus = Tasks.LastExecutionStatus.Failure;
					throw new Tasks.TaskTypeConfigurationException( "No network location contained in property." );
				}
			}

			try
			{
				// The directory is created when missing; any exception here is caught, written to
				// the workflow trace and the error viewer, and turned into BreakAll or False
				// instead of being rethrown.
				var dirInfo = _directoryInfoService.NewDirectoryInfo( outputDirectory );
				if( !_directoryInfoService.Exists( dirInfo ) )
					_directoryInfoService.Create( dirInfo );
			}
			catch( Exception ex )
			{
				var sb = new StringBuilder();
				sb.AppendLine( "Checking network location's existence and creating directory if not:" );
				sb.AppendLine( ex.Message );

				if( ex.InnerException != null )
				{
					sb.AppendLine( ex.InnerException.Message );
				}

				var errorMessage = sb.ToString();
				args.WorkflowTrace.Write( WorkflowTraceLevel.Error, errorMessage );
				ErrorViewerWriter.Write( ErrorViewerWriter.WfSystemProcessSource, errorMessage );
				args.LastExecutionStatus = Tasks.LastExecutionStatus.Failure;
				if( configuration.BreakProcessingOnFailure )
					return ExecutionResult.BreakAll;

				return ExecutionResult.False;
			}

			// These stay empty when no index file is used; later code reads them only under
			// UseIndexFile.
			var indexFileName = string.Empty;
			var indexFilePath = string.Empty;
			bool isIndexFileAppendMode = false;
			if( configuration.UseIndexFile )
			{
				// isIndexFileAppendMode is true only in CreateOrAppend mode with
				// IndexFileCreateOrAppend set; in every other mode it stays false, which later
				// decides whether a missing index file is an error and how a package part stream
				// is opened.
				if( configuration.IndexFileMode == TaskConfiguration.IndexFileModes.CreateOrAppend )
					isIndexFileAppendMode = configuration.IndexFileCreateOrAppend;

				if( configuration.SpecifyIndexFileName )
				{
					indexFileName = configuration.DefaultFileName;
					if( string.IsNullOrWhiteSpace( indexFileName ) )
					{
						args.LastExecutionStatus = Tasks.LastExecutionStatus.Failure;
						throw new Tasks.TaskTypeConfigurationException( "Index File Name was not set." );
					}
				}
				else
				{
					var indexFileProperty = configuration.IndexFileNameProperty;
					if( string.IsNullOrWhiteSpace( indexFileProperty ) )
					{
						args.LastExecutionStatus = Tasks.LastExecutionStatus.Failure;
						throw new Tasks.TaskTypeConfigurationException( "Index File property name was not specified." );
					}
					if( !_propertyBagService.TryGetProperty( propertyBag, args.WorkflowTrace, indexFileProperty, out indexFileName ) || string.IsNullOrWhiteSpace( indexFileName ) )
					{
						args.LastExecutionStatus = Tasks.LastExecutionStatus.Failure;
						throw new Tasks.TaskTypeConfigurationException( "No index file name contained in property." );
					}
				}

				// indexFilePath is used only for the uncompressed write; in compressed mode the
				// bare indexFileName becomes the package part name.
				indexFilePath = Path.Combine( outputDirectory, indexFileName );
			}

			// Compression needs a package name because every document and the index are written
			// into outputDirectory plus DefaultCompressedFileName.
			if( configuration.CompressContents && string.IsNullOrWhiteSpace( configuration.DefaultCompressedFileName ) )
			{
				args.LastExecutionStatus = Tasks.LastExecutionStatus.Failure;
				throw new Tasks.TaskTypeConfigurationException( "Default Compressed File Name was not set even though compress contents is selected." );
			}

			// The base name from a property is needed only when the document is exported and its
			// ID is not used as the name.
			string filenameFromProperty = string.Empty;
			if( configuration.IncludeDocument && !configuration.UseDocHandle )
			{
				if( configuration.DocNameProperty.IsNullOrEmpty() )
				{
					args.LastExecutionStatus = Tasks.LastExecutionStatus.Failure;
					throw new Tasks.TaskTypeConfigurationException( "Document Name property was not set." );
				}

				if( !_propertyBagService.TryGetProperty( propertyBag, args.WorkflowTrace, configuration.DocNameProperty, out filenameFromProperty ) || string.IsNullOrWhiteSpace( filenameFromProperty ) )
				{
					args.LastExecutionStatus = Tasks.LastExecutionStatus.Failure;
					throw new Tasks.TaskTypeConfigurationException( "Document Name property has no value." );
				}
			}

			// Shared by all documents of this run; BuildCSVString returns one newline-terminated
			// line per document, appended in processing order.
			var stringBuilder = new StringBuilder();

			// Without a related-items configuration the work item itself is exported and must be a
			// Document.
			if( configuration.RelatedConfiguration == null )
			{
				Document document = _taskExecutionUtils.WorkItems.GetWorkItemAs<Document>( item );
				if( document == null )
					throw new InvalidOperationException( "Work Item " + item.IdentificationStringShort + " is not a document" );

				// The name is base plus "." plus extension; with UseDocHandle and PDF format a
				// document with ID 1234 becomes "1234.pdf".
				string docFileName = CreateFileName( session, document, configuration.UseDocHandle ? document.ID.ToString() : filenameFromProperty, configuration, propertyBag, args.WorkflowTrace );

				// The path column receives outputDirectory only when not compressing; with an
				// empty path Path.Combine yields just the file name, which matches the part name
				// inside the package.
				if( configuration.UseIndexFile )
					stringBuilder.Append( BuildCSVString( configuration, args, session, item, document, configuration.CompressContents ? string.Empty : outputDirectory, configuration.IncludeDocument, docFileName ) );

				// A failed copy has already been logged by CopyDocumentToDirectory; here it only
				// changes the status and, if configured, stops all processing.
				if( configuration.IncludeDocument && !CopyDocumentToDirectory( session, document, configuration.CompressContents, outputDirectory, configuration.DefaultCompressedFileName, docFileName, pageRangeSet, configuration, args.WorkflowTrace ) )
				{
					args.LastExecutionStatus = Tasks.LastExecutionStatus.Failure;
					if( configuration.BreakProcessingOnFailure )
						return ExecutionResult.BreakAll;
				}
			}
			else
			{
				try
				{
					var processed = false;
					long docCount = 0;
					// The results enumerator is disposed by the using block, including on the
					// early BreakAll return from inside the loop.
					using( IRelatedWorkItemResults results = _taskExecutionUtils.WorkItems.GetRelatedItems( session, item, true, args, configuration.RelatedConfiguration ) )
					{
						while( results.MoveNext() )
						{
							// Set for every related item, documents or not, so a run whose related
							// items are all non-documents still ends with Success.
							processed = true;

							Document relatedDoc = _taskExecutionUtils.WorkItems.GetWorkItemAs<Document>( results.Current );
							if( relatedDoc == null )
							{
								args.WorkflowTrace.Write( WorkflowTraceLevel.Info, string.Format( "Work Item {0} is not a document", results.Current ) );
								continue;
							}

							// With UseDocHandle each document is named by its ID; otherwise the
							// first gets the property value and later ones get a numeric suffix,
							// e.g. property "Invoice" and three documents give Invoice.pdf,
							// Invoice_1.pdf, Invoice_2.pdf.
							var docFileName = string.Empty;
							if( configuration.UseDocHandle )
								docFileName = CreateFileName( session, relatedDoc, relatedDoc.ID.ToString(), configuration, propertyBag, args.WorkflowTrace );
							else if( docCount == 0 )
								docFileName = CreateFileName( session, relatedDoc, filenameFromProperty, configuration, propertyBag, args.WorkflowTrace );
							else
								docFileName = CreateFileName( session, relatedDoc, string.Format( "{0}_{1}", filenameFromProperty, docCount ), configuration, propertyBag, args.WorkflowTrace );

							if( configuration.UseIndexFile )
								stringBuilder.Append( BuildCSVString( configuration, args, session, item, relatedDoc, configuration.CompressContents ? string.Empty : outputDirectory, configuration.IncludeDocument, docFileName ) );

							// The index line for this document is appended before the copy, so it
							// remains in the builder even when the copy fails.
							if( configuration.IncludeDocument && !CopyDocumentToDirectory( session, relatedDoc, configuration.CompressContents, outputDirectory, configuration.DefaultCompressedFileName, docFileName, pageRangeSet, configuration, args.WorkflowTrace ) )
							{
								// Clearing processed makes the final status Failure; without
								// BreakProcessingOnFailure the loop stops but the index lines
								// gathered so far are still written.
								processed = false;
								if( configuration.BreakProcessingOnFailure )
									return ExecutionResult.BreakAll;
								else
									break;
							}

							// docCount advances only for documents that reached this point, so
							// non-document items skipped above do not consume a suffix number.
							docCount++;
						}

					}

					// Failure results when there were no related items at all or when the loop
					// stopped on a failed copy.
					args.LastExecutionStatus = ( processed ) ? Tasks.LastExecutionStatus.Success : Tasks.LastExecutionStatus.Failure;
				}
				catch( Exception ex )
				{
					// Configuration exceptions raised by CreateFileName or BuildCSVString inside
					// the loop are caught here and turned into a return value, whereas in the
					// single-document path they propagate to the caller.
					var sb = new StringBuilder();
					sb.AppendLine( "Processing on the related documents threw an exception:" );
					sb.AppendLine( ex.Message );

					if( ex.InnerException != null )
					{
						sb.AppendLine( ex.InnerException.Message );
					}

					var errorMessage = sb.ToString();
					args.WorkflowTrace.Write( WorkflowTraceLevel.Error, errorMessage );
					ErrorViewerWriter.Write( ErrorViewerWriter.WfSystemProcessSource, errorMessage );
					args.LastExecutionStatus = Tasks.LastExecutionStatus.Failure;
					if( configuration.BreakProcessingOnFailure )
						return ExecutionResult.BreakAll;
					else
						return ExecutionResult.False;
				}
			}

			// The index is written once for the whole run; an empty builder, as when the field
			// arrays have mismatched lengths and no document column is added, skips the write
			// entirely.
			if( configuration.UseIndexFile && stringBuilder.Length > 0 )
			{
				try
				{
					if( configuration.CompressContents )
					{
						// The same package that holds the exported documents is reopened here, so
						// the index ends up beside them.
						using( Package zip = _zipPackageService.Open( Path.Combine( outputDirectory, configuration.DefaultCompressedFileName ), FileMode.OpenOrCreate ) )
						{
							PackagePart packagePart = null;
							// Part names are relative URIs rooted at "/", matching how document
							// parts are named in CopyDocumentToDirectory.
							Uri partUriIndexFile = new Uri( "/" + indexFileName, UriKind.Relative );
							// In Overwrite mode an existing index part is deleted and recreated as
							// text/csv; in any other mode the existing part is reused and new
							// lines are added after its content.
							if( zip.PartExists( partUriIndexFile ) )
							{
								// Dev:: Overwrite the existing file
								if( configuration.IndexFileMode == TaskConfiguration.IndexFileModes.Overwrite )
								{
									zip.DeletePart( partUriIndexFile );
									packagePart = zip.CreatePart( partUriIndexFile, "text/csv", CompressionOption.Normal );
								}
								else
								{
									packagePart = zip.GetPart( partUriIndexFile );
								}
							}
							else
							{
								// In CreateOrAppend mode without the create-or-append flag, the
								// index part must already exist; the exception is caught below and
								// logged as an index write failure.
								if( configuration.IndexFileMode == TaskConfiguration.IndexFileModes.CreateOrAppend && !isIndexFileAppendMode )
									throw new Exception( string.Format( "Index file URI '{0}' does not exist and this action requires it.", partUriIndexFile ) );

								packagePart = zip.CreatePart( partUriIndexFile, "text/csv", CompressionOption.Normal );
							}

							if( packagePart != null )
							{
								// The stream is opened with OpenOrCreate in append mode and Open
								// otherwise; in both cases the position is moved to the end before
								// writing, and a freshly created part has length 0.
								using( Stream packageStream = packagePart.GetStream( isIndexFileAppendMode ? FileMode.OpenOrCreate : FileMode.Open ) )
								{
									// Encoding.UTF8.GetBytes produces no byte order mark, so
									// appended text does not insert one in the middle of the part.
									var bytesToWrite = System.Text.Encoding.UTF8.GetBytes( stringBuilder.ToString() );
									packageStream.Position = packageStream.Length;
									_streamService.Write( packageStream, bytesToWrite, 0, bytesToWrite.Length );
								}
							}

							// Flushing and closing here commit the package before the using block
							// disposes it.
							zip.Flush();
							zip.Close();
						}
					}
					else
					{
						// Mirrors the package rule: in CreateOrAppend mode without the flag, a
						// missing index file is an error rather than something to create.
						if( configuration.IndexFileMode == TaskConfiguration.IndexFileModes.CreateOrAppend && !isIndexFileAppendMode )
						{
							if( !_fileService.Exists( indexFilePath ) )
								throw new Exception( "Index file '" + indexFilePath + "' does not exist and this action requires it." );
						}
						// The second argument is true only in CreateOrAppend mode, independent of
						// the IndexFileCreateOrAppend flag.
						using( StreamWriter textWriter = _streamWriterService.CreateStreamWriter( indexFilePath, configuration.IndexFileMode == TaskConfiguration.IndexFileModes.CreateOrAppend ) )
						{
							_streamWriterService.Write( textWriter, stringBuilder );
						}
					}
				}
				catch( Exception ex )
				{
					// Any failure while opening or writing the index, including the required-file
					// checks above, is logged to the trace and error viewer and mapped to BreakAll
					// or False.
					var sb = new StringBuilder();
					sb.AppendLine( "Writing to index file threw an exception:" );
					sb.AppendLine( ex.Message );

					if( ex.InnerException != null )
					{
						sb.AppendLine( ex.InnerException.Message );
					}

					var errorMessage = sb.ToString();
					args.WorkflowTrace.Write( WorkflowTraceLevel.Error, errorMessage );
					ErrorViewerWriter.Write( ErrorViewerWriter.WfSystemProcessSource, errorMessage );
					args.LastExecutionStatus = Tasks.LastExecutionStatus.Failure;
					if( configuration.BreakProcessingOnFailure )
						return ExecutionResult.BreakAll;
					return ExecutionResult.False;
				}
			}

			return ExecutionResult.True;
		}

		/// <summary>
		/// Builds basename plus "." plus the resolved extension; a null or empty basename gives
		/// just ".ext", since the StringBuilder starts empty.
		/// </summary>
		private string CreateFileName( Session session, Document document, string basename, TaskConfiguration config, IPropertyBag propertybag, IWorkflowTrace trace )
		{
			Guard.VerifyArgumentNotNull( session, nameof( session ) );
			Guard.VerifyArgumentNotNull( document, nameof( document ) );
			Guard.DoNotVerify( basename ); // strings may not be null or empty depending on configuration.
			Guard.VerifyArgumentNotNull( config, nameof( config ) );
			Guard.VerifyArgumentNotNull( propertybag, nameof( propertybag ) );

			var sb = new StringBuilder( basename );

			sb.Append( '.' );
			sb.Append( GetFileExtension( session, document, config, propertybag, trace ) );

			return sb.ToString();
		}

		private string GetFileExtension( Session session, Document document, TaskConfiguration config, IPropertyBag propertybag, IWorkflowTrace trace )
		{
			Guard.VerifyArgumentNotNull( session, nameof( session ) );
			Guard.VerifyArgumentNotNull( document, nameof( document ) );
			Guard.VerifyArgumentNotNull( config, nameof( config ) );
			Guard.VerifyArgumentNotNull( propertybag, nameof( propertybag ) );

			// The document's default file type extension is the fallback, kept when the first-page
			// lookup below finds no pages or a Sound page.
			string fileExtension = document.DefaultFileType.Extension;

			// TIFF and PDF map to fixed extensions, Property reads a constant or a property value,
			// and every other format, Native included, is resolved from the first page of the
			// latest revision.
			switch( config.FileFormat )
			{
				case TaskConfiguration.ExportedFileFormat.TIFF:
					fileExtension = "tif";
					break;
				case TaskConfiguration.ExportedFileFormat.PDF:
					fileExtension = "pdf";
					break;
				case TaskConfiguration.ExportedFileFormat.Property:
					{
						if( !config.ExtensionUseConstantValue )
						{
							if( config.ExtensionPropertyName.IsNullOrEmpty() )
								throw new Tasks.TaskTypeConfigurationException( "File extension property name was not specified" );

							// The extension is taken from the property bag; if the lookup fails, a
							// configuration exception is thrown instead of falling back to the
							// default.
							if( _propertyBagService.TryGetProperty( propertybag, trace, config.ExtensionPropertyName, out string extFromProperty ) && !string.IsNullOrWhiteSpace( config.ExtensionPropertyName ) )
								fileExtension = extFromProperty;
							else
								throw new Tasks.TaskTypeConfigurationException( "No file extension contained in property" );
						}
						else
						{
							fileExtension = config.ExtensionConstantValue;
						}
						break;
					}
				default:
					{
						// View privilege checks are overridden only while the pages are read;
						// disposing the override at the end of the using block restores them.
						var privList = new List<DocumentPrivilege>();
						privList.Add( DocumentPrivilege.ViewPdf );
						privList.Add( DocumentPrivilege.ViewNative );
						var over = session.Security.OverrideDocumentTypePrivilegeChecks( privList );
						using( over )
						{
							// A rendition with no pages keeps the default file type extension.
							if( document.DefaultRenditionOfLatestRevision.Pages.Count > 0 )
							{
								DocumentPage page = document.DefaultRenditionOfLatestRevision.Pages[0];
								// Only the first page decides the extension: Sound keeps the
								// default, Html becomes "html", and anything else asks the
								// retrieval layer to resolve the page URL and takes its extension.
								switch( page.DisplayTypeID )
								{
									case DisplayType.Sound:
										break;
									case DisplayType.Html:
										fileExtension = "html";
										break;
									default:
										fileExtension = Meldanix.Core.PlatterManagement.Factory.GetRetrieval( session ).ResolveUrl( page ).GetFileExtension();
										break;
								}
							}
						}
					}
					break;
			}

			return fileExtension;
		}

		/// <summary>
		/// Produces one index line: configured fields in order, each value wrapped in the field
		/// delimiter and sanitized, fields joined by the primary separator, multiple values joined
		/// by the secondary one, then an optional document path column and a newline. With quote
		/// delimiter, comma primary and ";" secondary, text "A" and a keyword with values x and y
		/// give "A","x";"y" followed by the path column.
		/// </summary>
		private string BuildCSVString( TaskConfiguration config, Tasks.ITaskExecutionArgs args, Meldanix.ISession session, IWorkItem primaryItem, Meldanix.IDocument document, string filePath, bool includeDocument, string documentFileName )
		{
			Guard.VerifyArgumentNotNull( config, nameof( config ) );
			Guard.VerifyArgumentNotNull( args, nameof( args ) );
			Guard.VerifyArgumentNotNull( session, nameof( session ) );
			Guard.VerifyArgumentNotNull( primaryItem, nameof( primaryItem ) );
			Guard.VerifyArgumentNotNull( document, nameof( document ) );
			Guard.VerifyArgumentNotNull( filePath, nameof( filePath ) );
			Guard.VerifyArgumentNotNull( documentFileName, nameof( documentFileName ) );

			var stringBuilder = new StringBuilder();
			// Delimiter and separators depend only on the configuration, so they are resolved once
			// per line.
			string fieldDelimiter = GetFieldDelimiter( config );
			string primarySeparator = GetSeparator( config );
			string secondarySeparator = GetSeparator( config, SeparatorType.Secondary );

			// ****
			// In case something has gone wrong with the property xml the conditional expression below will catch these scenarios.
			// ****
			if( config.FieldOrderTypes.Length != config.FieldOrderValues.Length || config.FieldOrderValues.Length != config.FieldOrder.Length )
				return stringBuilder.ToString();

			// The three arrays are parallel and indexed by i: type, value and FieldOrder, the last
			// of which is read here only for the length check above.
			for( long i = 0; i < config.FieldOrderTypes.Length; i++ )
			{
				var currentConfigItem = (FieldType)config.FieldOrderTypes[i];
				switch( currentConfigItem )
				{
					case FieldType.Keyword:
						{
							long currentKeywordID;
							// For Keyword fields the value must parse as a keyword type ID;
							// negative IDs are routed to GetSystemKeywordValue instead of the
							// document's keyword list.
							if( !long.TryParse( config.FieldOrderValues[i], out currentKeywordID ) )
								throw new Tasks.TaskTypeConfigurationException( "{0} is not a valid Keyword ID", config.FieldOrderValues[i] );

							if( currentKeywordID < 0 )
							{
								// Convert.ToString turns a null system value into an empty string,
								// so the field is written as an empty delimited value.
								object systemValue = _taskExecutionUtils.WorkItems.GetSystemKeywordValue( session, (IWorkItem)document, currentKeywordID, true, args.LifeCycleID );
								stringBuilder.Append( fieldDelimiter );
								stringBuilder.Append( Convert.ToString( systemValue ).SanitizeCsvString() );
								stringBuilder.Append( fieldDelimiter );
							}
							else
							{
								// Encrypted keyword types are never read; they fall through to the
								// empty-field output below.
								var currentKeywordType = KeywordType.FromID( session.DataSourceName, currentKeywordID );
								var foundKeyword = false;

								if( !currentKeywordType.IsEncrypted )
								{
									var listOfKeywords = new List<Meldanix.Keywords.IKeyword>( document.GetKeywordsOfType( currentKeywordType ) );

									// ***
									// Keywords of the same type can be added to an index multiple times an index (multivalue) each on a separate keyword record
									// The separator between keywords of the same type is the secondary separator
									// ***
									if( listOfKeywords != null && listOfKeywords.Count > 0 )
									{
										foundKeyword = true;
										for( int j = 0; j < listOfKeywords.Count; j++ )
										{
											// Values are taken with ForceSecurityMask.Value, while
											// keyword group fields below use DisplayedValue.
											Keyword currentKeyword = (Keyword)listOfKeywords[j];
											string currentKeywordValue = currentKeyword.GetLocalizedString( Meldanix.Keywords.ForceSecurityMask.Value );
											stringBuilder.Append( fieldDelimiter );
											stringBuilder.Append( currentKeywordValue.SanitizeCsvString() );
											stringBuilder.Append( fieldDelimiter );
											// The secondary separator goes between values only,
											// never after the last one.
											if( j < listOfKeywords.Count - 1 )
												stringBuilder.Append( secondarySeparator );
										}
									}
								}

								if( !foundKeyword )
								{
									// Document may not have the keyword or the keyword name may not be specified (or valid)
									// Append empty field placeholder with field delimiters
									stringBuilder.Append( fieldDelimiter );
									// An empty field is just two delimiters: "" with the quote
									// delimiter, or nothing at all when the delimiter is empty.
									stringBuilder.Append( fieldDelimiter );
								}
							}
							break;
						}
					case FieldType.Keywords:
						{
							// ***
							// If CurrentDocument does not have keyword or the keyword name not specified, then entire segment for that expression is blank.
							// If the document has the keyword, but the value of the keyword is blank, then the field delimited must surround the empty space.
							// For Example: DocID,Keyword1,,KeywordValue3,,
							// ***

							long currentKeywordRecordID;
							if( !long.TryParse( config.FieldOrderValues[i], out currentKeywordRecordID ) )
								throw new Tasks.TaskTypeConfigurationException( "{0} is not a valid Keyword group ID", config.FieldOrderValues[i] );

							// The group ID must exist in the data source, otherwise a
							// configuration exception is thrown; a group that exists but is not on
							// the document type only writes a trace line and adds no field text,
							// though the primary separator still follows.
							Meldanix.Common.Core.Keywords.KeywordRecordType rt = Meldanix.Common.Core.Keywords.KeywordRecordType.GetKeywordRecordTypes( session.DataSourceName ).Find( currentKeywordRecordID );
							if( rt == null )
								throw new Tasks.TaskTypeConfigurationException( "{0} is not a valid Keyword group ID", config.FieldOrderValues[i] );

							IKeywordRecordType keyRecordType = document.DocumentType.KeywordRecordTypes.Find( currentKeywordRecordID );
							if( keyRecordType == null )
							{
								args.WorkflowTrace.Write( string.Format( "Keyword group #{0} is not assigned to document type '{1}'(#{2})", rt.ID, document.DocumentType.NameLocalized, document.DocumentType.ID ) );
								break;
							}

							var keyTypes = keyRecordType.KeywordTypes;

							// Each matching record emits one value per keyword type of the group,
							// in group order, joined by the secondary separator, and records are
							// joined by the primary separator; two records of a two-type group
							// give "a1";"b1","a2";"b2".
							var keyRecs = document.KeywordRecords.Where( kr => kr.KeywordRecordType.ID == keyRecordType.ID );
							if( keyRecs != null && keyRecs.Count() > 0 )
							{
								var numKeyRecs = keyRecs.Count();

								for( int j = 0; j < numKeyRecs; j++ )
								{
									IKeywordRecord curKeyRec = keyRecs.ElementAt( j );

									for( int k = 0; k < keyTypes.Count; k++ )
									{
										IKeywordType curKeyType = keyTypes[k];
										// Encrypted types still emit an empty field, so the value
										// positions within a record stay aligned with the group's
										// keyword types.
										if( curKeyType.IsEncrypted )
										{
											stringBuilder.Append( fieldDelimiter );
											stringBuilder.Append( fieldDelimiter );
										}
										else
										{
											// Only the first keyword of each type in the record is
											// written; further values of the same type are
											// ignored.
											var curValue = curKeyRec.Keywords
												.GetKeywordsOfType( curKeyType.ID )
												.FirstOrDefault()
												;

											if( curValue == null )
											{
												stringBuilder.Append( fieldDelimiter );
												stringBuilder.Append( fieldDelimiter );
											}
											else
											{
												var resolvedText = curValue.GetLocalizedString( Meldanix.Keywords.ForceSecurityMask.DisplayedValue );
												stringBuilder.Append( fieldDelimiter );
												stringBuilder.Append( resolvedText.SanitizeCsvString() );
												stringBuilder.Append( fieldDelimiter );
											}
										}

										if( k < keyTypes.Count - 1 ) // ADD A LIST ITEM SEPARATOR IF THERE ARE MORE KEYWORDS IN THIS KEYWORD RECORD
											stringBuilder.Append( secondarySeparator );
									} // ALL KEYWORDS FOR THIS RECORD

									if( j < numKeyRecs - 1 ) // ADD A VALUE SEPARATOR IF THERE ARE MORE KEYWORD RECORDS IN WHICH TO ITERATE (i.e. MULTIVALUE)
										stringBuilder.Append( primarySeparator );
								} //FOR EACH KEYWORD RECORD

							}
							else // THE DOCUMENT DOES NOT HAVE A KEYWORD RECORD THAT MATCHES THE EXPRESSION
							{
								// With no matching record, one empty field per keyword type is
								// written, joined by the secondary separator, giving the same
								// shape as a single record.
								for( int j = 0; j < keyTypes.Count; j++ )
								{
									stringBuilder.Append( fieldDelimiter );
									stringBuilder.Append( fieldDelimiter );

									if( j < keyTypes.Count - 1 )
										stringBuilder.Append( secondarySeparator );
								}
							}
							break;
						}
					case FieldType.Property:
						{
							var propname = string.Empty;
							// The bag is fetched from the primary item, not from the document, so
							// in related mode every line carries the primary item's property
							// values.
							var propertyBagType = (PropertyBagType)config.PropertyBagType;
							var pbag = _taskExecutionUtils.PropertyBags.GetPropertyBag( session, propertyBagType, primaryItem, args );
							// Each array element is written as its own delimited value with the
							// secondary separator between them.
							if( _propertyBagService.TryGetPropertyArray( pbag, config.FieldOrderValues[i], out Array values ) )
							{
								for( int j = 0; j < values.Length; j++ )
								{
									stringBuilder.Append( fieldDelimiter );
									propname = Convert.ToString( values.GetValue( j ) );
									stringBuilder.Append( propname.SanitizeCsvString() );
									stringBuilder.Append( fieldDelimiter );
									if( j < values.Length - 1 )
										stringBuilder.Append( secondarySeparator );
								}
							}

							// A failed lookup or an empty array gives a single empty field, so the
							// column is not dropped.
							if( values == null || values.Length < 1 )
							{
								// Document may not have the property.
								// Keep the column empty but respect the DelimiterValue (if any) by outputting "enclosed" space.
								stringBuilder.Append( fieldDelimiter );
								stringBuilder.Append( fieldDelimiter );
							}
							break;
						}
					case FieldType.FieldText:
						{
							stringBuilder.Append( fieldDelimiter );
							// FieldText writes the configured literal itself as the field value.
							stringBuilder.Append( config.FieldOrderValues[i].SanitizeCsvString() );
							stringBuilder.Append( fieldDelimiter );
							break;
						}
				}

				// Fields are joined with the primary separator and none is added after the last
				// one.
				if( i < config.FieldOrderTypes.Length - 1 )
					stringBuilder.Append( primarySeparator );
			}

			// In compressed mode filePath is empty, so the column holds only the file name; the
			// path is written between delimiters but is not passed through SanitizeCsvString.
			if( includeDocument )
			{
				stringBuilder.Append( primarySeparator );
				stringBuilder.Append( fieldDelimiter );
				stringBuilder.Append( Path.Combine( filePath, documentFileName ) );
				stringBuilder.Append( fieldDelimiter );
			}

			// Every non-empty line ends with Environment.NewLine, so appended lines from separate
			// documents and runs stay on separate lines.
			stringBuilder.Append( Environment.NewLine );

			return stringBuilder.ToString();
		}

		/// <summary>
		/// Maps the configured delimiter type to the string wrapped around every value; any type
		/// other than the two listed returns empty, so values are written unwrapped.
		/// </summary>
		private string GetFieldDelimiter( TaskConfiguration config )
		{
			Guard.VerifyArgumentNotNull( config, nameof( config ) );

			switch( config.Delimiter )
			{
				case TaskConfiguration.FieldDelimiterTypes.Tilde:
					return "'";
				case TaskConfiguration.FieldDelimiterTypes.Quote:
					return "\"";
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Selects which separator setting pair GetSeparator reads.
		/// </summary>
		private enum SeparatorType
		{
			Primary,
			Secondary
		}

		/// <summary>
		/// Maps a separator type to its text; custom separators expand the two-character escapes \n
		/// and \t, so a custom value of \t| becomes a tab followed by "|", and any unlisted
		/// separator type falls back to a newline.
		/// </summary>
		private string GetSeparator( TaskConfiguration config, SeparatorType level = SeparatorType.Primary )
		{
			Guard.VerifyArgumentNotNull( config, nameof( config ) );

			TaskConfiguration.SeparatorTypes selectedSeparator;
			string customSeparator;

			if( level == SeparatorType.Secondary )
			{
				selectedSeparator = config.SecondarySeparator;
				customSeparator = config.CustomSecondarySeparator;
			}
			else
			{
				selectedSeparator = config.Separator;
				customSeparator = config.CustomSeparator;
			}

			switch( selectedSeparator )
			{
				case TaskConfiguration.SeparatorTypes.Comma:
					return ",";
				case TaskConfiguration.SeparatorTypes.Tab:
					return "\t";
				case TaskConfiguration.SeparatorTypes.Custom:
					{
						// "\\n" is expanded before "\\t", and only these two escapes are
						// recognized.
						customSeparator = customSeparator.Replace( "\\n", Environment.NewLine );
						customSeparator = customSeparator.Replace( "\\t", "\t" );
						return customSeparator;
					}
				case TaskConfiguration.SeparatorTypes.None:
					return string.Empty;
				default:
					return Environment.NewLine;
			}
		}

		// we are ok catching general exceptions here
		private bool CopyDocumentToDirectory( Session session, Document document, bool compressContents, string defaultDirectory, string defaultCompressedFileName, string docFileName,
			PageRangeSet pageRangeSet, TaskConfiguration config, IWorkflowTrace trace )
		{
			Guard.VerifyArgumentNotNull( session, nameof( session ) );
			Guard.VerifyArgumentNotNull( document, nameof( document ) );
			Guard.VerifyArgumentNotNull( defaultDirectory, nameof( defaultDirectory ) );
			Guard.DoNotVerify( defaultCompressedFileName ); // default value is not required for all configurations of this method.
			Guard.StringIsNotNullOrWhitespace( docFileName, nameof( docFileName ) );
			Guard.DoNotVerify( pageRangeSet ); // pageRangeSet is nullable.
			Guard.VerifyArgumentNotNull( config, nameof( config ) );
			Guard.VerifyArgumentNotNull( trace, nameof( trace ) );

			// Any exception during export is caught and logged to the trace only, not the error
			// viewer, and reported as false; the caller decides whether to break or continue.
			bool success = false;
			try
			{
				if( compressContents )
				{
					// The package is opened for each document; an existing part with the same name
					// is deleted first, so exporting the same name again replaces the earlier
					// content.
					using( Package zip = _zipPackageService.Open( Path.Combine( defaultDirectory, defaultCompressedFileName ), FileMode.OpenOrCreate ) )
					{
						Uri partUriDoc = new Uri( "/" + docFileName, UriKind.Relative );
						if( zip.PartExists( partUriDoc ) )
						{
							zip.DeletePart( partUriDoc );
						}
						// The part's MIME type comes from the document type's file type, not from
						// the chosen export format.
						FileType fileType = FileType.FromID( session.DataSourceName, document.DocumentType.FileTypeID );
						PackagePart packagePart = zip.CreatePart( partUriDoc, fileType.MIMEType, CompressionOption.Normal );
						// The stream provider defers opening the part stream until
						// WriteBytesToStream has non-empty data to copy.
						WriteBytesToStream( session, document, pageRangeSet, config, () => { return packagePart.GetStream(); }, trace );

						zip.Flush();
						zip.Close();
					}
				}
				else
				{
					// FileMode.Create replaces an existing file of the same name; the file is
					// opened only when retrieved data is non-empty.
					WriteBytesToStream( session, document, pageRangeSet, config, () => { return _streamService.CreateFileStream( Path.Combine( defaultDirectory, docFileName ), FileMode.Create ); }, trace );
				}

				success = true;
			}
			catch( Exception ex )
			{
				System.Text.StringBuilder exceptionText = new System.Text.StringBuilder();
				exceptionText.AppendFormat( "'Export to Network Location' Doc {0}: Exception Type '{1}' Message '{2}'", document.ID, ex.GetType(), ex.Message );
				if( ex.InnerException is object )
				{
					exceptionText.AppendLine();
					exceptionText.AppendFormat( "InnerException: Type '{0}' Message '{1}'", ex.InnerException.GetType(), ex.InnerException.Message );
				}
				trace.Write( WorkflowTraceLevel.Error, exceptionText.ToString() );
			}

			return success;
		}

		/// <summary>
		/// Chooses the content type to retrieve from FileFormat, fills retrieval arguments for
		/// overlays, page ranges, note rendering and compression quality, retrieves the rendition
		/// under a temporary privilege override, and copies the result to the stream from
		/// streamProvider.
		/// </summary>
		private void WriteBytesToStream( Session session, Document document, PageRangeSet pageRangeSet, TaskConfiguration config, Func<Stream> streamProvider, IWorkflowTrace trace )
		{
			Guard.VerifyArgumentNotNull( session, nameof( session ) );
			Guard.VerifyArgumentNotNull( document, nameof( document ) );
			Guard.DoNotVerify( pageRangeSet );
			Guard.VerifyArgumentNotNull( config, nameof( config ) );
			Guard.VerifyArgumentNotNull( streamProvider, nameof( streamProvider ) );
			Guard.VerifyArgumentNotNull( trace, nameof( trace ) );

			var getDocPropertiesArgs = new Meldanix.Core.GetDocumentProperties();
			var exportedFileFormat = (TaskConfiguration.ExportedFileFormat)config.FileFormat;
			ContentType contentTypeToGet;
			bool isConvertedFileFormat = false;
			// Native asks for native content unless image masks apply, in which case it switches
			// to Png; TIFF asks for Png and PDF for GeneratedPdf, both flagged as converted;
			// Property asks for native content; any other value asks for Png.
			switch( exportedFileFormat )
			{
				case TaskConfiguration.ExportedFileFormat.Native:
					{
						contentTypeToGet = ContentType.Native;
						if( document.DocumentType.DoIApplyImageMasks( session ) && document.DocumentType.ImageMasks.Count() > 0 )
						{
							contentTypeToGet = ContentType.Png;
						}
					}
					break;
				case TaskConfiguration.ExportedFileFormat.TIFF:
					{
						contentTypeToGet = ContentType.Png;
						isConvertedFileFormat = true;
					}
					break;
				case TaskConfiguration.ExportedFileFormat.PDF:
					{
						contentTypeToGet = ContentType.GeneratedPdf;
						isConvertedFileFormat = true;
					}
					break;
				case TaskConfiguration.ExportedFileFormat.Property:
					{
						contentTypeToGet = ContentType.Native;
					}
					break;
				default:
					{
						contentTypeToGet = ContentType.Png;
					}
					break;
			}

			// Note export options take effect only for the converted TIFF and PDF formats; for the
			// others they are forced to false.
			var exportNoteIcon = (isConvertedFileFormat) ? config.ExportNoteIcon : false;
			var exportNoteText = (isConvertedFileFormat) ? config.ExportNoteText : false;
			var exportNoteToPdf = (isConvertedFileFormat) ? config.ExportNoteToPDF : false;
			var rendition = document.DefaultRenditionOfLatestRevision;
			// Display info and note text are queried up front; the Overlay flag decides whether
			// redactions and notes are overlaid on rendered output.
			var displayInfo = DocumentProperties.GetDocumentProperties( session, document.DefaultRenditionOfLatestRevision,
														   DocumentProperties.QueryFlags.DisplayInfo |
														   DocumentProperties.QueryFlags.NoteText );

			// For rendered Png and generated PDF content, a page range is applied whenever one was
			// configured.
			if( contentTypeToGet == ContentType.Png )
			{
				if( displayInfo.DisplayInfo.Overlay )
				{
					getDocPropertiesArgs.OverlaySettings = OverlaySetting.RedactsAndNotes;
				}
				if( pageRangeSet is object )
				{
					getDocPropertiesArgs.PageRanges = pageRangeSet;
				}
				getDocPropertiesArgs.RenderNoteAnnotations = exportNoteIcon;
				getDocPropertiesArgs.RenderNoteText = exportNoteText;
			}
			else if( contentTypeToGet == ContentType.GeneratedPdf )
			{
				if( displayInfo.DisplayInfo.Overlay )
				{
					getDocPropertiesArgs.OverlaySettings = OverlaySetting.RedactsAndNotes;
				}
				if( pageRangeSet is object )
				{
					getDocPropertiesArgs.PageRanges = pageRangeSet;
				}
				// For PDF a single setting, ExportNoteToPDF, controls both note annotations and
				// note text.
				getDocPropertiesArgs.RenderNoteAnnotations = exportNoteToPdf;
				getDocPropertiesArgs.RenderNoteText = exportNoteToPdf;
			}
			else if( contentTypeToGet == ContentType.Native )
			{
				// Native requests are refined by the rendition's display type: audio and video use
				// NativeViewable, the listed image-like types are rendered as PNG, native-format
				// types stay Native, and everything else takes the cast value below together with
				// any page range.
				if( rendition.FileType.DisplayType == DisplayType.Audio || rendition.FileType.DisplayType == DisplayType.AudioEx || rendition.FileType.DisplayType == DisplayType.Video )
				{
					contentTypeToGet = ContentType.NativeViewable;
				}
				else
				{
					if( rendition.FileType.DisplayType == DisplayType.Image || rendition.FileType.DisplayType == DisplayType.JPEG || rendition.FileType.DisplayType == DisplayType.MARKUP
						|| rendition.FileType.DisplayType == DisplayType.Sound || rendition.FileType.DisplayType == DisplayType.Word || rendition.FileType.DisplayType == DisplayType.Html )
					{
						contentTypeToGet = ContentType.PNG;
					}
					else
					{
						if( !IsNativeFormatDocument( rendition.FileType.DisplayType ) )
						{
							// Maybe it's a PDF or something else?
							contentTypeToGet = (ContentType)( -1 );
							if( pageRangeSet is object )
							{
								getDocPropertiesArgs.PageRanges = pageRangeSet;
							}
						}
					}
				}
			}

			// Compression quality from the workflow options is applied for every content type.
			getDocPropertiesArgs.CompressionQuality = _workflowOptions.Value.CompressionQuality;

			var documentPrivileges = new List<DocumentPrivilege>
			{
				DocumentPrivilege.ViewPdf,
				DocumentPrivilege.ViewNative
			};
			// The privilege override covers both retrieval and copying, and is disposed
			// afterwards.
			using( session.Security.OverrideDocumentTypePrivilegeChecks( documentPrivileges ) )
			{
				using( PageData pageData = new DocumentDataProvider( session ).GetDocument( rendition, contentTypeToGet, getDocPropertiesArgs ) )
				{
					// check for zero length stream e.g. CopyFile requires the stream length to be greater than zero
					if( pageData != null && ( pageData.Stream.CanSeek == false || pageData.Stream.Length > 0 ) )
					{
						// Seekable streams are copied only when non-empty; non-seekable streams
						// are copied without the length check.
						using( Stream s = streamProvider() )
						{
							_streamService.CopyStreamToStream( pageData.Stream, s );
						}
					}
					else
					{
						// An empty result only logs a warning and does not throw, so
						// CopyDocumentToDirectory still reports success and no file or part stream
						// is opened.
						trace.Write( WorkflowTraceLevel.Warning, "No document page written to file: zero length page data found based on action's configuration." );
					}
				}
			}
		}

		/// <summary>
		/// Lists the display types whose native requests stay ContentType.Native in
		/// WriteBytesToStream instead of being converted or rendered.
		/// </summary>
		private bool IsNativeFormatDocument( DisplayType displayType )
		{
			return ( displayType == DisplayType.Container
				|| displayType == DisplayType.Drawing
				|| displayType == DisplayType.GIS
				|| displayType == DisplayType.Email
				|| displayType == DisplayType.Excel
				|| displayType == DisplayType.ImageEmail
				|| displayType == DisplayType.Presentation
				|| displayType == DisplayType.Web
				|| displayType == DisplayType.XML );
		}
	}
}
