/*
 * Batches queued full-text items per catalog and writes them into dtSearch indexes, holding a file
 * lock on each catalog while the handler is open. Prepare creates the per-catalog maps. Process
 * adds each item to its catalog's DTDataSource, taking the lock and creating the directory on
 * first use, and flushes the batch through addItemsToCatalog when it reaches _maxBatchSize. Close
 * flushes what is left and then releases the locks, so Prepare must run before Process and Close
 * must follow the last Process. Compress works apart from the batches and compresses one catalog's
 * index in place.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using Meldanix.Common;
using Meldanix.Common.Core.FullText;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Types;
using dtSearch.Engine;

namespace Meldanix.Core.FullText
{
	internal class DTSearchHandler : FullTextHandler
	{
		/// <summary>
		/// Items per catalog, additions and deletions together, that trigger an immediate flush;
		/// with 200, the 200th item for a catalog runs the index job and the next item starts a
		/// fresh batch.
		/// </summary>
		public long _maxBatchSize = 200;

		/// <summary>
		/// Open batch per catalog; an entry is removed after a size-triggered flush and recreated
		/// by the next item for that catalog.
		/// </summary>
		private Dictionary<FtCatalog, DTDataSource> _itemsToIndex;
		/// <summary>
		/// Locks held per catalog until Close; unlike the batch, a lock is taken once and reused
		/// across batches.
		/// </summary>
		private Dictionary<FtCatalog, IndexLockManager> _lockManagerMap;

		private FileStream _readStream;

        /// <summary>
        /// Function for getting ready to process items
        /// </summary>
		public override void Prepare()
		{
			_itemsToIndex = new Dictionary<FtCatalog, DTDataSource>();
			_lockManagerMap = new Dictionary<FtCatalog, IndexLockManager>();

            Utility.SetupEnginePath();
		}

        /// <summary>
        /// Function for compressing the index of a catalog
        /// </summary>
        /// <param name="catalog"></param>
		public override void Compress(FtCatalog catalog)
		{
			if ( catalog == null )
			{
				return;
			}

            Utility.SetupEnginePath();

			var start = DateTime.Now;

			Engine.Log("Executing index compression...");
			using (var options = new Options())
			{
				// The engine home folder and noise-word file come from the application base
				// directory, and Options.Save is called before the job is built so it runs with
				// them.
				var baseDir = string.Format("{0}", AppDomain.CurrentDomain.BaseDirectory);
				options.HomeDir = baseDir;
				options.NoiseWordFile = baseDir + "noise.dat";
				options.FieldFlags = FieldFlags.dtsoFfSkipFilenameField;
				options.Save();

				//execute job
				using (var searchJob = new IndexJob())
				{
					// Compression only; no data source is attached, so no documents are added.
					searchJob.ActionCompress = true;
					searchJob.IndexPath = catalog.CatalogPath;
					searchJob.IndexingFlags = IndexingFlags.dtsAlwaysAdd;
					searchJob.StoredFields = new StringCollection();
					searchJob.StoredFields.Add("*");
					// Execute returns true on success, so the branch below runs when the job
					// failed, whatever the variable name suggests.
					var errors = searchJob.Execute();

					if ( !errors )
					{
						// Gathers every engine error message between dashed lines into one log
						// entry and returns without logging the elapsed time.
						var errMesg = "----\n";
						var errorInfo = searchJob.Errors;
						for ( int i = 0; i < errorInfo.Count; ++i )
						{
							errMesg = errMesg + errorInfo.Message(i) + "\n";
						}
						errMesg += "----\n";

						Engine.Log(errMesg);

						return;
					}

					var spanTime = DateTime.Now - start;

					Engine.Log("Index compression succeeded - no errors.  ET (minutes): " + spanTime.TotalMinutes.ToString());
				}
			}
		}

        /// <summary>
        /// Function for processing a single item in the queue table
        /// </summary>
        /// <param name="catalog"></param>
        /// <param name="data"></param>
        public override void Process(FtCatalog catalog, FullTextData data)
        {
            Utility.SetupEnginePath();

            DTDataSource dataSource = null;

            //group up by catalog, so we can process multiple items at a time
            if (!_itemsToIndex.TryGetValue(catalog, out dataSource))
            {
                // The directory must exist before the lock manager is created, because its lock
                // file lives inside the catalog folder.
                if (!Directory.Exists(catalog.CatalogPath))
                {
                    Directory.CreateDirectory(catalog.CatalogPath);
                    Engine.Log($"Creating directory for catalog [{catalog.Name}]");
                }

                IndexLockManager lockManager = null;
                if ( !_lockManagerMap.TryGetValue(catalog, out lockManager) )
                {
                    lockManager = new IndexLockManager(catalog.CatalogPath);
                    // First try does not wait; if the lock is held elsewhere, only an unexpected
                    // error aborts, otherwise it logs and waits.
                    if (lockManager.Lock(0) == false)
                    {
                        //if we had an unexpected error, then abort
                        if (lockManager.UnexpectedError)
                        {
                            var errmsg = string.Format("Error accessing Full Text Index for \"{0}\": {1}", catalog.Name, lockManager.ErrorMessage);
                            Engine.Log(errmsg);
                            lockManager.Dispose();
                            throw new Exception(errmsg);
                        }

                        Engine.Log($"Full Text Index for \"{catalog.Name}\" is locked - waiting for it to become available");

                        // -1 waits until the lock is free; false here means the wait ended without
                        // the lock, so the catalog cannot be written.
                        if (lockManager.Lock(-1) == false)
                        {
                            var errmsg = string.Format("Error accessing Full Text Index for \"{0}\": {1}", catalog.Name, lockManager.ErrorMessage);
                            Engine.Log(errmsg);
                            lockManager.Dispose();
                            throw new Exception(errmsg);
                        }

                        Engine.Log("Full Text Index has been acquired and locked.");
                    }

                    // A lock is stored only once acquired; on failure the manager is disposed and
                    // nothing is kept.
                    _lockManagerMap.Add(catalog, lockManager);
                }

                dataSource = new DTDataSource();
                _itemsToIndex.Add(catalog, dataSource);
            }

            dataSource.Add(data);

            // Count includes queued deletions, so 150 additions plus 50 deletions also reach a
            // limit of 200.
            if (dataSource.Count >= _maxBatchSize)
            {
                // Console output traces progress: a dot per queued item and a line break before
                // each flush.
                Console.WriteLine();
                addItemsToCatalog(catalog, dataSource);

                // Removing the entry makes the next item for this catalog start a new
                // DTDataSource, while its lock stays in _lockManagerMap.
                dataSource.Clear();
                _itemsToIndex.Remove(catalog);
            }
            else
            {
                Console.Write('.');
            }
        }

        /// <summary>
        /// After all itesm have been processed we execute the indexjob.  The commit must 
        /// happen after all broswing has stopeed
        /// </summary>
        public override void Close()
        {
            Console.WriteLine();
            foreach (var key in _itemsToIndex.Keys)
            {
                var dataSource = _itemsToIndex[key];
                // Flushes each remaining partial batch; batches already flushed by Process were
                // removed from the map and do not run again.
                addItemsToCatalog(key, dataSource);
                dataSource.Clear();
            }

            // Locks are released only after all flushes, so no catalog is written without holding
            // its lock.
            foreach ( var key in _lockManagerMap.Keys)
            {
                _lockManagerMap[key].Dispose();
            }
            _lockManagerMap.Clear();
        }

        /// <summary>
        /// Runs one dtSearch index job for a catalog: it creates the index when its files are
        /// absent, adds the queued documents from the data source, and removes queued deletions
        /// through a temporary list file.
        /// </summary>
        public void addItemsToCatalog(FtCatalog catalog, DTDataSource dataSource)
        {
            try
            {
            	var listFilename = "";
                var createCatalog = false;

                var baseDir = string.Format("{0}", AppDomain.CurrentDomain.BaseDirectory);
                var path = catalog.CatalogPath;

                // The presence of index_a.ix in the catalog folder decides whether the job creates
                // a new index or adds to the existing one.
                if (!File.Exists(path + "\\" + "index_a.ix"))
                {
                    Engine.Log($"Creating index for catalog [{catalog.Name}]");
                    createCatalog = true;
                }
                else
                {
                    Engine.Log($"Adding to catalog [{catalog.Name}]");
                }

                using (var options = new Options())
                {
                    options.NoiseWordFile = baseDir + "noise.dat";
                    options.FieldFlags = FieldFlags.dtsoFfSkipFilenameField;
                    options.Save();

                    using (var indexJob = new IndexJob())
                    {
                        //job control
                        indexJob.ActionCreate = createCatalog;
                        indexJob.ActionAdd = true;

                        indexJob.IndexPath = path;
                        indexJob.IndexingFlags = IndexingFlags.dtsAlwaysAdd;
                        indexJob.StoredFields = new StringCollection();
                        indexJob.StoredFields.Add("*");

                        // must indicate a list or datasource, or the add job will not work
                        indexJob.DataSourceToIndex = dataSource;

                        //HW914508 - Index job causes IIS Admin issue
						indexJob.TempFileDir = Path.GetTempPath();
						Meldanix.Logging.ErrorViewerWriter.WriteMessage("Using temporary FT Index path: " + indexJob.TempFileDir);

                        var deleteItemsCount = 0;

						// Deletions are drained into a temporary file, one source name per line,
						// which the job reads as its remove list; the data source's delete queue
						// is empty afterwards.
						if (dataSource.DeleteCount > 0)
                        {
                            listFilename = Path.GetTempFileName();

                            using (var sw = new StreamWriter(listFilename))
                            {
                                string line;
                                while ((line = dataSource.GetNextDocToDelete()) != null)
                                {
                                    Engine.Log(String.Format("Removing item: {0}.", line));
                                    sw.WriteLine(line);
                                    ++deleteItemsCount;
                                }
                            }

                            indexJob.ActionRemoveListed = true;
                            indexJob.ToRemoveListName = listFilename;
                        }

						// Read after the delete queue was drained, so this is the number of
						// documents to index, and the log adds deleteItemsCount back; 30 additions
						// and 5 deletions log 35.
						var count = dataSource.Count;

						// execute the index job
						var actionExecuted = indexJob.Execute();
			            // On failure each engine error is logged and the method returns normally;
			            // callers still clear the batch afterwards.
			            if (actionExecuted != true)
			            {
							Engine.Log("----");
							var errorObj = indexJob.Errors;
				            for (var i = 0; i < errorObj.Count; ++i)
				            {
								Engine.Log(errorObj.Message(i));
				        	}
							Engine.Log("----");
						}
						else
						{
							Engine.Log($"Batch update complete. {count + deleteItemsCount} items added/updated/deleted.");
						}


                    }
                }

				// The temporary remove list exists only when deletions were queued.
				if ( StringUtils.IsNotNullOrEmpty(listFilename) )
				{
					File.Delete(listFilename);
				}
            }
            finally
            {
                if ( _readStream != null )
                {
                    _readStream.Close();
                }
            }
            


        }

    }
}
