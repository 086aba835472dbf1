using System;
using System.Collections.Specialized;
using System.IO;
using System.Threading;
using Meldanix.Common;
using Meldanix.Core.FullText;
using dtSearch.Engine;
using Meldanix.Logging;
using Meldanix.WorkView.Core.FullText;
using Meldanix.WorkView.FullText;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Core.Services
{
	/// <summary>
	/// Service for creating dtSearch DataSources based on WorkView Classes.
	/// </summary>
	public class DTLoadClassDataSourceService : IDTLoadClassDataSourceService
	{
		#region Dependencies

		private readonly IDataObjectHelper _dataObjectHelper;
		private readonly IInstitutionService _instituionService;
		private readonly ILegacyWorkView _legacyWorkView;
		private readonly Meldanix.Providers.IDocumentProvider _documentProvider;
		private readonly IAttributeProvider _attributeProvider;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="DTLoadClassDataSourceService" /> class.
		/// </summary>
		/// <param name="dataObjectHelper">DataObject Helper.</param>
		/// <param name="instituionService">Institution service.</param>
		/// <param name="documentProvider">Document Provider.</param>
		/// <param name="attributeProvider">Attribute Provider.</param>
		/// <param name="legacyWorkView">Instance of the legacy WorkView class.</param>
		public DTLoadClassDataSourceService(
			IDataObjectHelper dataObjectHelper,
			IInstitutionService instituionService,
			Meldanix.Providers.IDocumentProvider documentProvider,
			IAttributeProvider attributeProvider,
			ILegacyWorkView legacyWorkView )
		{
			Guard.VerifyArgumentNotNull( dataObjectHelper, nameof( dataObjectHelper ) );
			Guard.VerifyArgumentNotNull( instituionService, nameof( instituionService ) );
			Guard.VerifyArgumentNotNull( legacyWorkView, nameof( legacyWorkView ) );
			Guard.VerifyArgumentNotNull( documentProvider, nameof( documentProvider ) );
			Guard.VerifyArgumentNotNull( attributeProvider, nameof( attributeProvider ) );

			_dataObjectHelper = dataObjectHelper;
			_instituionService = instituionService;
			_legacyWorkView = legacyWorkView;
			_documentProvider = documentProvider;
			_attributeProvider = attributeProvider;
		}

		/// <summary>
		/// Create an instance of <see cref="IDTLoadClassDataSource" />.
		/// </summary>
		/// <param name="session">The current WorkView session.</param>
		/// <param name="wvClass">Class to derive data source from.</param>
		/// <param name="catalog">The ft catalog.</param>
		/// <returns>
		/// Instance of <see cref="IDTLoadClassDataSource" />.
		/// </returns>
		public IDTLoadClassDataSource CreateDTLoadClassDataSource( ISession session, IClass wvClass, FtCatalog catalog )
		{
			return new DTLoadClassDataSource( _dataObjectHelper, _instituionService, _documentProvider, _attributeProvider, _legacyWorkView, session, wvClass, catalog );
		}

		/// <summary>
		/// Load a Class into a full-text catalog.
		/// </summary>
		/// <param name="session">The current WorkView session.</param>
		/// <param name="catalogID">ID of the full-text catalog.</param>
		/// <param name="wvClass">Class to load into the specified catalog.</param>
		/// <returns>
		/// Instance of <see cref="IDTLoadClassDataSource" />.
		/// </returns>
		public IDTLoadClassDataSource LoadClassIntoCatalog( ISession session, long catalogID, IClass wvClass )
		{
			// This runs before any dtSearch object is created, so the engine can be located.
			Utility.SetupEnginePath();

			// Instantiate current catalog
			FtCatalog catalog = FtCatalog.GetCatalogs( session.DataSourceName ).Find( catalogID );

			IDTLoadClassDataSource ds = CreateDTLoadClassDataSource( session, wvClass, catalog );

			var create = false;
			// No null check is made on the Find result, so an unknown catalog ID fails at this
			// point.
			var catalogPath = catalog.CatalogPath;

			// Index folder does not exist so create it
			if ( !Directory.Exists( catalogPath ) )
			{
				Directory.CreateDirectory( catalogPath );
				Engine.Log( $"Creating catalog [{catalog.Name}]" );
				create = true;
			}
			// Check if it exists/is a valid catalog
			else if ( !File.Exists( catalogPath + "\\index_a.ix" ) )
			{
				Engine.Log( $"Creating catalog [{catalog.Name}]" );
				create = true;
			}
			else
			{
				Engine.Log( $"Adding to catalog [{catalog.Name}]" );
			}

			using ( var options = new dtSearch.Engine.Options() )
			{
				string binPath = AppDomain.CurrentDomain.BaseDirectory + "bin";
				options.HomeDir = binPath;
				options.NoiseWordFile = binPath + "\\noise.dat";
				// The file name field is skipped because the documents come from the class data
				// source rather than from files.
				options.FieldFlags = FieldFlags.dtsoFfSkipFilenameField;
				options.Save();

				using ( IndexJob indexJob = new IndexJob() )
				{
					indexJob.ActionCreate = create;
					// Add is always set; together with ActionCreate on a new folder, the index is
					// first built and then filled in the same job.
					indexJob.ActionAdd = true;
					indexJob.IndexingFlags = IndexingFlags.dtsIndexCreateCaseSensitive;
					indexJob.IndexPath = catalogPath;

					indexJob.StoredFields = new StringCollection();
					// "*" stores every field in the index.
					indexJob.StoredFields.Add( "*" );

					// The "as" cast yields null for any other IDTLoadClassDataSource
					// implementation; the one returned by CreateDTLoadClassDataSource here is
					// always a DTLoadClassDataSource.
					indexJob.DataSourceToIndex = ds as DTLoadClassDataSource;

					string tempFileDir = Path.GetTempPath();
					indexJob.TempFileDir = tempFileDir;
					ErrorViewerWriter.WriteMessage( "Using temporary FT Index path: " + indexJob.TempFileDir );

					// A failed job is only logged; the data source is still returned, and callers
					// have no success flag.
					if ( !indexJob.Execute() )
					{
						Engine.Log( "----" );
						using ( JobErrorInfo indexJobErrors = indexJob.Errors )
						{
							for ( int x = 0; x < indexJobErrors.Count; x++ )
								Engine.Log( indexJobErrors.Message( x ) );
							Engine.Log( "----" );
						}
					}
					else
					{
						Engine.Log( $"Batch update complete. {ds.Total} items added/updated." );
					}
				}
			}

			return ds;
		}

		/// <summary>
		/// Delete the class data for the full-text catalog.
		/// </summary>
		/// <param name="session">The current WorkView session.</param>
		/// <param name="catalogID">ID of the full-text catalog.</param>
		/// <param name="classID">ID of the Class to remove from the specified catalog.</param>
		/// <returns>
		/// True if SUCCESS, false otherwise.
		/// </returns>
		public bool DeleteClassData( ISession session, long catalogID, long classID )
		{
			return DeleteClassData( session, catalogID, classID, CancellationToken.None );
		}

		/// <summary>
		/// Delete the class data for the full-text catalog.
		/// </summary>
		/// <param name="session">The current WorkView session.</param>
		/// <param name="catalogID">ID of the full-text catalog.</param>
		/// <param name="classID">ID of the Class to remove from the specified catalog.</param>
		/// <param name="cancellation">Cancellation signal.</param>
		/// <returns>
		/// True if SUCCESS, false otherwise.
		/// </returns>
		public bool DeleteClassData( ISession session, long catalogID, long classID, CancellationToken cancellation )
		{
			Utility.SetupEnginePath();

			// Instantiate current catalog
			FtCatalog catalog = FtCatalog.GetCatalogs( session.DataSourceName ).Find( catalogID );

			bool success = false;
			bool needRemoveIndex = true;
			using ( TempFileStorage tempStorage = new TempFileStorage() )
			{
				using ( TempFileStorage.TempFile tempFile = tempStorage.CreateNewTempFile() )
				{
					using ( SearchJob searchJob = new SearchJob() )
					{
						// This matches indexed names of the form "WV:<anything>.<classID>". For
						// class 42 the pattern is "WV:*.42".
						string query = $"xfilter(name \"WV:*.{classID}\")";
						searchJob.FileConditions = query;
						searchJob.IndexesToSearch.Add( catalog.CatalogPath );
						searchJob.SearchFlags |= (SearchFlags)0x1000;
						using ( dtSearch.Engine.Options options = new dtSearch.Engine.Options() )
						{
							// This path is built with an extra backslash, unlike
							// LoadClassIntoCatalog, where the bin path comes straight after
							// BaseDirectory.
							options.HomeDir = AppDomain.CurrentDomain.BaseDirectory + "\\bin";
							options.Save();
							if ( searchJob.Execute() )
							{
								success = true;
								using ( SearchResults results = searchJob.Results )
								{
									using ( StreamWriter sw = new StreamWriter( tempFile.GetStream() ) )
									{
										for ( int count = 0; count < results.Count; count++ )
										{
											if ( results.GetNthDoc( count ) )
											{
												// Each matching document is written as ">docId", one
												// per line; this list file is the input to the
												// removal job below.
												sw.WriteLine( ">{0}", results.CurrentItem.DocId );
											}
											else
												ErrorViewerWriter.Write( -1, $"Failed to get document {count}." );
										}

										// The list is flushed before the cancellation check, so
										// the temporary file is complete whenever removal goes
										// ahead.
										sw.Flush();

										// Check if cancellation was requested. This is the most efficient time to stop.
										cancellation.ThrowIfCancellationRequested();
									}
								}
							}
							else if ( searchJob.Errors.Count > 0 )
							{
								for ( int count = 0; count < searchJob.Errors.Count; count++ )
								{
									// Error 122 means no documents matched; the call counts as a
									// success, and there is nothing to remove.
									if ( searchJob.Errors.Code( count ) == 122 ) // No matching documents
									{
										success = true;
										needRemoveIndex = false;
									}
									else
									{
										var ex = searchJob.Errors.Message( count );
										ErrorViewerWriter.Write( -1, ex );
									}
								}
							}
							else
								ErrorViewerWriter.Write( -1, "An unspecified error occurred." );
						}
					}

					// Removal reads the list file after the search job has been disposed, but
					// while the temporary file still exists, because it is deleted when the using
					// blocks end.
					if ( success && needRemoveIndex )
					{
						using ( IndexJob indexJob = new IndexJob() )
						{
							indexJob.ActionRemoveListed = true;
							indexJob.IndexPath = catalog.CatalogPath;
							indexJob.ToRemoveListName = tempFile.FilePath;

							if ( !indexJob.Execute() )
							{
								success = false;
								if ( indexJob.Errors.Count > 0 )
								{
									for ( int count = 0; count < indexJob.Errors.Count; count++ )
									{
										var ex = indexJob.Errors.Message( count );
										ErrorViewerWriter.Write( -1, ex );
									}
								}
								else
									ErrorViewerWriter.Write( -1, "An unspecified error occurred." );
							}
						}
					}
				}
			}

			return success;
		}
	}
}
