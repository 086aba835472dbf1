/*
 * Reads and writes the classifier's stored data: document type lookups, classification equations,
 * tools and their links to classification systems, document type change records, batches, crawler
 * queue entries, per-system limit counts and the item numbers of stored documents. Each database
 * call gets its own operation object from NewDataOperation, so a method that makes several calls
 * does not bundle them into one operation object. Most lookups throw ArgumentOutOfRangeException
 * or DataLayerException when nothing matches, but GetInternalDocTypeId returns -1,
 * GetOnBaseDocType can return null and the limit getters return a zero count instead.
 * UpdateDocTypeChange and UpdateLimitCount insert a new row when their update changes none. The
 * only state kept between calls is the cached OnBase document type list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Meldanix.Authentication.Contracts;
using Meldanix.Common.DataCapture.Classification;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Data
{
    public partial class ClassifierDataAccess : DataAccessBase
    {
        #region Classifier Movement

        /// <summary>
        /// Scans the doc types of the given system for the first one whose OnBase doc type ID
        /// matches, and returns -1 when none does, so callers must check for that value rather than
        /// catch an exception.
        /// </summary>
        public long GetInternalDocTypeId(long onbaseID, long systemId)
        {
            ClassifyDocType classifierDocType = GetDoctypesFromClassificationSystem(systemId)
                .FirstOrDefault(p => p.OnBaseDocTypeID.Equals(onbaseID));

            return classifierDocType == null ? -1 : classifierDocType.ID;
        }

        public string GetInternalDocTypeNameFromGuid(string guid)
        {
            // A GUID with no match throws ArgumentException, while most ID lookups in this class
            // throw ArgumentOutOfRangeException.
            ClassifyDocType odt = _getDocTypeByGUID.ExecuteAs<ClassifyDocType>(this.NewDataOperation(), guid);
            if (odt == null)
            {
                throw new ArgumentException("The document type guid " + guid + " was not found.");
            }

            return odt.Name;
        }

        /// <summary>
        /// Returns null when no OnBase document type has this ID.
        /// </summary>
        public DocumentType GetOnBaseDocType(long docTypeId)
        {
            // get OnBase document type by ID.
            if (_onBaseDocTypeList == null)
            {
                // The full list is loaded from the session on first use and kept for the life of
                // this instance, so types added later are not found until a new instance is made.
                _onBaseDocTypeList = DocumentType.GetDocumentTypes(_session);
            }

            return _onBaseDocTypeList.FirstOrDefault(p => p.ID == docTypeId);
        }        

        #endregion

        #region Equation Movement

        /// <summary>
        /// Inserts with no validation of its own; AddEquation does the checks first. The insert is
        /// expected to fill in newEQ.ID, which AddEquation returns.
        /// </summary>
        private ClassifyEquation InnerAddEquation(string equation, long clSystemNum, long clsDocTypeNum)
        {
            ClassifyEquation newEQ = new ClassifyEquation();
            newEQ.Equation = equation;
            newEQ.SystemID = clSystemNum;
            newEQ.ClassifyDocTypeID = clsDocTypeNum;
            if (!this.NewDataOperation().Insert<ClassifyEquation>(newEQ))
            {
                throw new DataLayerException("AddEquation failed for system ID " + clSystemNum + " and document type " + clsDocTypeNum);
            }

            return newEQ;
        }

        public long AddEquation(string equation, long clSystemNum, long clsDocTypeNum)
        {
            // Checks run in order: blank text, then doc type, then system. The first failure
            // decides which exception the caller sees, and nothing is written until all three
            // pass.
            if (String.IsNullOrWhiteSpace(equation))
                throw new ArgumentException("The equation cannot be blank.");

            if (GetDocType(clsDocTypeNum) == null)
                throw new ArgumentOutOfRangeException("The document type id " + clsDocTypeNum + " was not found.");

            if (GetSystem(clSystemNum) == null)
                throw new ArgumentOutOfRangeException("System ID " + clSystemNum + " not found in classifysystems.");

            return InnerAddEquation(equation, clSystemNum, clsDocTypeNum).ID;
        }

        /// <summary>
        /// Overwrites all four fields of the equation row keyed by clEqNum. Unlike AddEquation, it
        /// does not check for blank text or for an existing system or doc type, and it returns the
        /// result of Update unchanged.
        /// </summary>
        public long UpdateEquation(long clSystemNum, long clEqNum, long clDocType, String equation)
        {
            ClassifyEquation eq = new ClassifyEquation();
            eq.ID = clEqNum;
            eq.SystemID = clSystemNum;
            eq.ClassifyDocTypeID = clDocType;
            eq.Equation = equation;
            return this.NewDataOperation().Update(eq);
        }

        public string GetEquation(long id)
        {
            ClassifyEquation eq = InnerGetEquation(id);

            // Whitespace stored around the equation is trimmed before the text is returned.
            return eq.Equation.Trim();
        }

        /// <summary>
        /// Returns the whole row, not just the text, and throws when the ID is missing, so callers
        /// never receive null.
        /// </summary>
        public ClassifyEquation InnerGetEquation(long id)
        {
            ClassifyEquation cleq = _getEquationByID.ExecuteAs<ClassifyEquation>(this.NewDataOperation(), id);

            if (cleq == null)
            {
                throw new ArgumentOutOfRangeException("Equation ID " + id + " not found in classifyequations.");
            }

            return cleq;
        }

        public string GetEquationForSystemAndDocType(long clSystemNum, long clsDocTypeNum)
        {
            // The query parameters are the system ID and then the doc type ID. A missing pair
            // throws instead of returning an empty string.
            ClassifyEquation eq = _getEquationBySystemAndDocType.ExecuteAs<ClassifyEquation>(this.NewDataOperation(), clSystemNum, clsDocTypeNum);

            if (eq == null)
            {
                throw new ArgumentOutOfRangeException("Equation not found for system ID " + clSystemNum + " and document type ID " + clsDocTypeNum);
            }

            return eq.Equation.Trim();
        }

        #endregion

        #region Tool Movement

        /// <summary>
        /// Creates the tool row only; it is linked to no system. AddNewToolToSystem does both
        /// steps.
        /// </summary>
        public long AddTool(String name, long type, bool isHint, String settings)
        {
            ClassifyTool newTool = new ClassifyTool(name, type, isHint, settings);
            if (!this.NewDataOperation().Insert<ClassifyTool>(newTool))
            {
                throw new DataLayerException("AddTool(" + name + ") failed!");
            }

            return newTool.ID;
        }

        public void UpdateTool(long id, String name, long type, String settings)
        {
            // The values are passed as name, type, settings and then the ID last. isHint is not
            // among them, so this method cannot change a tool's hint flag. An update that affects
            // no rows is reported as a missing tool.
            if (_updateToolByID.Execute(this.NewDataOperation(), name, type, settings, id) < 1)
            {
                throw new DataLayerException("tool id " + id + " does not exist");
            }
        }

        public String GetToolName(long id)
        {
            ClassifyTool tool = GetTool(id);

            if (tool == null)
            {
                throw new ArgumentOutOfRangeException("There is no tool with the ID " + id);
            }

            return tool.Name;
        }

        /// <summary>
        /// Trainer settings are loaded only for hint tools. For other tools TrainerSettings keeps
        /// whatever the query returned.
        /// </summary>
        public ClassifyTool GetTool(long id)
        {
            ClassifyTool tool = _getToolByID.ExecuteAs<ClassifyTool>(this.NewDataOperation(), id);

            if (tool == null)
            {
                throw new ArgumentOutOfRangeException("There is no tool with the ID " + id);
            }

            if (tool.IsHint)
            {
                tool.TrainerSettings = GetTrainingSettingsForTool(id);
            }
            return tool;
        }

        /// <summary>
        /// Tools are fetched one at a time through GetTool, so the result follows the order of ids
        /// and repeats duplicates. The first missing ID throws, and the partial list is discarded.
        /// </summary>
        public ClassifytoolsList GetTools(IEnumerable<long> ids)
        {
            ClassifytoolsList toolsList = new ClassifytoolsList();
            foreach (var toolId in ids)
            {
                ClassifyTool tool = GetTool(toolId);
                toolsList.Add(tool);
            }
            return toolsList;
        }

        public IEnumerable<long> GetToolIdsForSystem(long classificationSystem)
        {
            // The query returns system-tool link rows, which are projected to their tool IDs. The
            // projection is deferred LINQ and runs when the caller enumerates it.
            var idList = _getToolIDsBySystem.ExecuteListAs<ClassifySystemToolsList>(this.NewDataOperation(), classificationSystem);
            return idList.Select(t => t.ToolID);
        }

        public IEnumerable<long> GetAllToolIds()
        {
            var idList = _getAllToolIDs.ExecuteListAs<ClassifytoolsList>(this.NewDataOperation());
            return idList.Select(t => t.ID);
        }

        /// <summary>
        /// Repeat calls are harmless. If the tool is already linked to the system, the existing
        /// link's ID is returned and nothing is inserted. For example, calling twice with tool 7
        /// and system 3 inserts once, and the second call returns the first link's ID.
        /// </summary>
        public long AddToolToSystem(long toolId, long systemId)
        {
            // The link object is built before the checks but is inserted only when both checks
            // pass and no link exists.
            var systemTool = new ClassifySystemTool(systemId, toolId);

            if (GetSystem(systemId) == null)
            {
                throw new ArgumentOutOfRangeException("There is no classification system with ID " + systemId);
            }

            if (GetTool(toolId) == null)
            {
                throw new ArgumentOutOfRangeException("There is no tool with ID " + toolId);
            }

            var systemToolsIds = _getToolIDsBySystem.ExecuteListAs<ClassifySystemToolsList>(this.NewDataOperation(), systemId);
            var existingLink = systemToolsIds.FirstOrDefault(p => p.ToolID.Equals(toolId));
            if (existingLink != null)
            {
                return existingLink.ID;
            }

            if (!this.NewDataOperation().Insert<ClassifySystemTool>(systemTool))
            {
                throw new DataLayerException($"AddToolToSystem({toolId},{systemId}) failed!");
            }

            return systemTool.ID;
        }

        public void RemoveToolFromSystem(long toolId, long systemId)
        {
            // Deletes by the tool and system pair. Zero rows affected means no link existed and
            // throws; more than one row affected is accepted.
            long rows = _deleteSystemToolByToolAndSystem.Execute(this.NewDataOperation(), toolId, systemId);
            if (rows < 1)
            {
                throw new ArgumentOutOfRangeException(
                    $"There is no Tool ID {toolId} related to System ID {systemId}");
            }
        }

        /// <summary>
        /// The system is checked before the tool is created, so a missing system does not leave
        /// behind a tool that belongs to no system. If the link insert later fails, the tool row
        /// that was already written remains.
        /// </summary>
        public long AddNewToolToSystem(string name, long type, bool isHint, string settings, long systemId)
        {
            // verify that the classification system exists
            if (GetSystem(systemId) == null)
            {
                throw new ArgumentOutOfRangeException("There is no classification system with ID " + systemId);
            }

            long newToolId = AddTool(name, type, isHint, settings);

            AddToolToSystem(newToolId, systemId);

            return newToolId;
        }
        #endregion

        #region DocType Change Calls

        /// <summary>
        /// The query parameters are system then document, the reverse of this method's parameter
        /// order. The method returns the new doc type ID recorded for that pair.
        /// </summary>
        public long GetDocTypeChangeID(long documentId, long system)
        {
            var doctypeChanges = _getDocTypeChangesByID.ExecuteAs<ClassifyDocTypeChange>(this.NewDataOperation(), system, documentId);

            // if there was no item in ClassifyDocTypeChange with the  system, doc pair
            // then throw an exception.
            if (doctypeChanges == null)
            {
                throw new DataLayerException("System ID: " + system.ToString(CultureInfo.InvariantCulture) + " Document ID: " + documentId.ToString(CultureInfo.InvariantCulture) + " is not in the classifydoctypechange table");
            }

            return doctypeChanges.NewDocTypeID;
        }

        /// <summary>
        /// Inserts without looking for an existing row for the same system and document. It returns
        /// the ItemID that the insert fills in.
        /// </summary>
        public long AddDocTypeChange(long documentId, long system, long originalDocType, long newDocType, long batchNum, long userNum)
        {
            var doctypeChanges = new ClassifyDocTypeChange(originalDocType, newDocType, system, documentId, batchNum, userNum);
            if (!this.NewDataOperation().Insert(doctypeChanges))
            {
                throw new DataLayerException("AddDocTypeChange failed!");
            }

            return doctypeChanges.ItemID;
        }

        /// <summary>
        /// Exactly one matching row is required; both zero rows and several rows throw.
        /// </summary>
        public void DeleteDocTypeChange(long system, long documentId)
        {
            long rows = _deleteDocTypeChangesByID.Execute(this.NewDataOperation(), system, documentId);
            // check and make  sure that the right number of rows was deleted.
            if (rows != 1)
            {
                throw new DataLayerException("Expected to delete 1 row but actually deleted " + rows.ToString(CultureInfo.InvariantCulture));
            }
        }

        public void UpdateDocTypeChange(long documentId, long system, long originalDocType, long newDocType,
            long batchNum, long userNum)
        {
            // Only the original and new doc types are updated for the system and document pair.
            // The batch and user values are used only when no row existed and the insert path
            // runs.
            long rows = _updateDocTypeChangesByID.Execute(this.NewDataOperation(), originalDocType, newDocType, system, documentId);
            if (rows <= 0)
            {
                AddDocTypeChange(documentId, system, originalDocType, newDocType, batchNum, userNum);
            }

            // When no row was updated, the insert path above is taken and no exception follows. A
            // count above one throws after the update has run.
            if (rows > 1)
            {
                throw new DataLayerException(string.Format("Expected to update 1 row but actually updated {0}", rows.ToString(CultureInfo.InvariantCulture)));
            }

           
        }
        #endregion

        #region ClassifierBatch Functions

        public ClassifyBatch GetClassifyBatch(long batchId)
        {
            // There is no not-found check here, unlike most getters in this class, so a missing
            // batch returns whatever the query returns for no match.
            return _getClassifyBatchByBatchID.ExecuteAs<ClassifyBatch>(this.NewDataOperation(), batchId);
        }

        #endregion

        #region Classifier Crawler Doc Functions

        /// <summary>
        /// Document-based entry: a negative docId is rejected but zero is accepted. The file name
        /// is stored as an empty string.
        /// </summary>
        public long AddCrawlerDoc(long priority, long docTypeId, long systemId, long docId, long pageNumber, long trainingSetId)
        {
            if(docId < 0)
            {
                throw new ArgumentOutOfRangeException("A crawler document must have a valid document ID");
            }

            var crawlerDoc = new ClassifyCrawler(docId, priority, docTypeId, systemId, string.Empty, pageNumber, trainingSetId);
            if (!this.NewDataOperation().Insert<ClassifyCrawler>(crawlerDoc))
            {
                throw new DataLayerException(string.Format("AddCrawlerDoc for Document ID <{0}> failed!", 
                    docId.ToString(CultureInfo.InvariantCulture)));
            }
            return crawlerDoc.ID;
        }

        public long AddCrawlerDoc(long priority, long docTypeId, long systemId, string fileName, long pageNumber, long trainingSetId)
        {
            if(string.IsNullOrWhiteSpace(fileName))
            {
                throw new ArgumentOutOfRangeException("A crawler document must have a valid file name");
            }

            // File-based entry: the document ID is stored as -1, a value the document overload
            // refuses as input, which keeps the two kinds of entry apart. Names made only of
            // whitespace are rejected.
            var crawlerDoc = new ClassifyCrawler(-1, priority, docTypeId, systemId, fileName, pageNumber, trainingSetId);
            if (!this.NewDataOperation().Insert<ClassifyCrawler>(crawlerDoc))
            {
                throw new DataLayerException(string.Format("AddCrawlerDoc for File Name <{0}> failed!", fileName));
            }
            return crawlerDoc.ID;
        }

        /// <summary>
        /// This crawlerDoc does not have a setter for the docID. You must add a new crawlerDoc if you want to change the ID.
        /// </summary>
        public void UpdateCrawlerDoc(long crawlerDocId, long priority, long docTypeId, long systemId,
            String fileName, long pageNumber, long trainingSetId)
        {
            // The crawler doc ID sits between fileName and pageNumber in the argument list; this
            // order must stay in step with the prepared update. The document ID cannot be changed
            // here.
            if (_updateCrawlerDocByID.Execute(this.NewDataOperation(), priority, docTypeId, systemId, fileName, crawlerDocId, pageNumber, trainingSetId) < 1)
            {
                throw new ArgumentOutOfRangeException("UpdateCrawlerDoc for ID " + crawlerDocId.ToString(CultureInfo.InvariantCulture) + " did not update any rows");
            }
        }

        /// <summary>
        /// Gets a document based on CrawlerDocID not the Meldanix Docuements.odDocID
        /// </summary>
        public ClassifyCrawler GetCrawlerDoc(long crawlerDocId)
        {
            ClassifyCrawler crawlerDoc = _getCrawlerDocByID.ExecuteAs<ClassifyCrawler>(this.NewDataOperation(), crawlerDocId);
            if (crawlerDoc == null)
            {
                throw new ArgumentOutOfRangeException("GetCrawlerDoc: no document with ID " +crawlerDocId.ToString(CultureInfo.InvariantCulture) + " was found!");
            }
            return crawlerDoc;
        }

        public void DeleteCrawlerDoc(long crawlerDocId)
        {
            // Zero rows deleted throws, so deleting an entry twice fails on the second call.
            if (_deleteCrawlerDocbyID.Execute(this.NewDataOperation(), crawlerDocId) < 1)
            {
                throw new ArgumentOutOfRangeException("DeleteCrawlerDoc ID " + crawlerDocId.ToString(CultureInfo.InvariantCulture) + " failed!");
            }
        }

        /// <summary>
        /// Deletes crawler docs that live in the input list of crawler doc ids
        /// </summary>
        public void DeleteCrawlerDocs(IEnumerable<long> crawlerDocIds)
        {
            // All IDs are deleted through one IN-clause list. The row count is not checked, so IDs
            // with no matching row raise no error here.
            _deleteCrawlerDocbyIDs.Execute(this.NewDataOperation(), new InClauseList(crawlerDocIds));
        }

        /// <summary>
        /// Deletes crawler docs by groups and document types 
        /// </summary>
        public void DeleteCrawlerDocByDocTypeAndGroup(long classifyDocType, long classifyGroup)
        {
            // As with the list delete, no row count is checked, so a combination with no entries
            // is not an error.
            _deleteCrawlerDocbyDocTypeAndGroup.Execute(this.NewDataOperation(), classifyDocType, classifyGroup);
        }

        /// <summary>
        /// Gets classifier crawler groups by priority.
        /// </summary>
        public Dictionary<long, ClassifyCrawlerList> GetCrawlerDocumentsByPriority(long priority)
        {
            ClassifyCrawlerList cclist = null;
            // A priority of 0 selects entries of every priority through the unfiltered query; any
            // other value filters to that priority.
            if (priority == 0)
            {
                cclist = _getCrawlerDocTypesToFilenames.ExecuteListAs<ClassifyCrawlerList>(this.NewDataOperation());
            }
            else
            {
                cclist = _getCrawlerDocTypesToFilenamesByPriority.ExecuteListAs<ClassifyCrawlerList>(this.NewDataOperation(), priority);
            }

            Dictionary<long, ClassifyCrawlerList> classifyList = new Dictionary<long, ClassifyCrawlerList>();
            // Entries are grouped by internal DocTypeID, and the whole list is rescanned for each
            // distinct ID. For example, entries a, b and c with doc types 5, 5 and 9 form the
            // groups [a, b] and [c]. A null or empty query result gives an empty dictionary.
            if (cclist != null && !cclist.IsEmpty)
            {
                // First get a list of all the DocTypeIDs.
                foreach (long docTypeId in cclist.Select(d => d.DocTypeID).Distinct().ToList())
                {
                    ClassifyCrawlerList individualClassifyCrawlerList = new ClassifyCrawlerList();

                    // Then grab all the deets with that matching ID and save them in a ClassifyCrawler object.
                    foreach (ClassifyCrawler classifyCrawlerDoc in cclist)
                    {
                        if (classifyCrawlerDoc.DocTypeID == docTypeId)
                        {
                            individualClassifyCrawlerList.Add(classifyCrawlerDoc);
                        }
                    }
                    // get the OnBase doc type ID.
                    classifyList.Add(GetOnbaseDocTypeId(docTypeId), individualClassifyCrawlerList);
                }
            }
            return classifyList;
        }

        /// <summary>
        /// This gets crawler groups by doc type and file name into a dictionary based on system id.
        /// </summary>
        public Dictionary<String, ClassifyCrawlerList> GetCrawlerDocumentsBySystem(long system)
        {
            ClassifyCrawlerList cclist = null;
            cclist = _getCrawlerDocTypesToFilenamesBySystem.ExecuteListAs<ClassifyCrawlerList>(this.NewDataOperation(), system);

            Dictionary<string, ClassifyCrawlerList> classifyList = new Dictionary<string, ClassifyCrawlerList>();
            if (cclist != null && !cclist.IsEmpty)
            {
                // First get a list of all the DocTypeIDs.
                foreach (long docTypeId in cclist.Select(d => d.DocTypeID).Distinct().ToList())
                {
                    ClassifyCrawlerList individualClassifyCrawlerList = new ClassifyCrawlerList();

                    // Then grab all the deets with that matching ID and save them in a ClassifyCrawler object.
                    foreach (ClassifyCrawler classifyCrawlerDoc in cclist)
                    {
                        if (classifyCrawlerDoc.DocTypeID == docTypeId)
                        {
                            individualClassifyCrawlerList.Add(classifyCrawlerDoc);
                        }
                    }
					// Groups here are keyed by doc type GUID rather than by ID. As above, a
					// repeated key makes Add throw.
					String docTypeGuid = GetDocTypeGuid(docTypeId);
                    classifyList.Add(docTypeGuid, individualClassifyCrawlerList);
                }
            }
            return classifyList;
        }

        /// <summary>
        /// Gets all the doctypes and filenames matching the system id where the FileName is not empty.
        /// </summary>
        public ClassifyCrawlerList GetClassifyCrawlerDocPathsBySystem(long systemId)
        {
            // Uses the same query as GetCrawlerDocumentsBySystem but keeps only entries with a
            // non-blank file name, which drops document-based entries because they are stored with
            // an empty name.
            ClassifyCrawlerList cclist = _getCrawlerDocTypesToFilenamesBySystem.ExecuteListAs<ClassifyCrawlerList>(this.NewDataOperation(), systemId);
            ClassifyCrawlerList returnList = new ClassifyCrawlerList();
            if (cclist != null && !cclist.IsEmpty)
            {
                foreach (ClassifyCrawler classifyCrawlerDoc in cclist)
                {
                    if (!string.IsNullOrWhiteSpace(classifyCrawlerDoc.FileName))
                    {
                        returnList.Add(classifyCrawlerDoc);
                    }
                }
            }
            return returnList;
        }

        /// <summary>
        /// Clears the crawler doc table based upon a system id and a list of crawler docs
        /// </summary>
        public void SetClassifyCrawler(long systemId, ClassifyCrawlerList crawlerDocs)
        {
            // A null list leaves the table untouched. An empty list still runs the delete and adds
            // nothing.
            if (crawlerDocs != null)
            {
                // clear out all the docs tied to the system and with a status of 'Ready'
                // this will retain errored docs
               _deleteCrawlerDocbySystemIDandStatus.Execute(this.NewDataOperation(), systemId, 4);
                
                // Then walk over the list and add the new docs to be crawled.
                foreach (ClassifyCrawler crawlerDoc in crawlerDocs)
                {
                    // Each entry is re-added through the file-name overload and gets a new crawler
                    // ID. Its own SystemID is used, not the systemId argument. An entry with a
                    // blank file name throws partway through the loop, after the delete and any
                    // earlier inserts have run.
                    AddCrawlerDoc(
                        crawlerDoc.Priority,
                        crawlerDoc.DocTypeID,
                        crawlerDoc.SystemID,
                        crawlerDoc.FileName,
                        crawlerDoc.PageNumber,
                        crawlerDoc.TrainingSetId);
                }
            }
        }
        #endregion

        #region Limit Count Calls
        /// <summary>
        /// This method will only add a limit count and will not check to see
        /// if there is an entry in the ClassifyLimit table already. 
        /// </summary>
        public void AddLimitCount(long systemId, long docTypeId, long count)
        {
            ClassifyLimit classifyLimit = new ClassifyLimit(systemId, docTypeId, count);

            if (!this.NewDataOperation().Insert(classifyLimit))
            {
                throw new DataLayerException(string.Format("AddLimitCount for system ID {0} and doc type ID {1}",
                    systemId.ToString(CultureInfo.InvariantCulture),
                    docTypeId.ToString(CultureInfo.InvariantCulture)));
            }
        }

        public void UpdateLimitCount(long systemId, long docTypeId, long count)
        {
            // Updates the count for the system and doc type pair, and inserts a new row when
            // nothing was updated. For example, a first call with count 50 inserts a row, and a
            // later call with 80 changes it to 80.
            long rows = _updateLimitCountBySystemAndDocType.Execute(this.NewDataOperation(), count, systemId, docTypeId);

            if (rows < 1)
            {
                AddLimitCount(systemId, docTypeId, count);
            }
        }

        public void DeleteLimitCount(long systemId, long docTypeId)
        {
            // Zero rows deleted throws, so a pair with no limit cannot be deleted silently.
            long rows = _deleteLimitCountBySystemAndDocType.Execute(this.NewDataOperation(), systemId, docTypeId);
            if (rows < 1)
            {
                throw new ArgumentOutOfRangeException(string.Format("DeleteLimitCount for system ID {0} and doc type ID {1} did not delete any rows",
                    systemId.ToString(CultureInfo.InvariantCulture),
                    docTypeId.ToString(CultureInfo.InvariantCulture)));
            }
        }

        /// <summary>
        /// Never returns null. A missing row yields a ClassifyLimit with count 0 that is not saved,
        /// so callers cannot tell "no row" from a stored 0.
        /// </summary>
        public ClassifyLimit InnerGetLimitCount(long systemId, long docTypeId)
        {
            ClassifyLimit classifyLimit = _getLimitBySystemAndDocType.ExecuteAs<ClassifyLimit>(this.NewDataOperation(), systemId, docTypeId);
            if (classifyLimit == null)
            {
                classifyLimit = new ClassifyLimit(systemId, docTypeId, 0);
            }
            return classifyLimit;
        }

        /// <summary>
        /// Returns 0 when no limit is stored for the pair.
        /// </summary>
        public long GetLimitCount(long systemId, long docTypeId)
        {
            var limit = InnerGetLimitCount(systemId, docTypeId);

            return limit.Count;
        }
        #endregion
        
        #region Documents Functions
        public List<long> GetDocsForDocType(long docTypeID)
        {
            // Each returned row is read as itemdata and its itemnum collected, in whatever order
            // the query returns them.
            var docs = _getDocsByDocTypeID.ExecuteList(this.NewDataOperation(), docTypeID);

            var result = new List<long>();
            foreach (var doc in docs)
            {
                result.Add(doc.GetDataObject<itemdata>().itemnum);
            }

            return result;	
        }
        public List<long> GetRecentDocsForDocType(long docTypeID, long count)
        {
            // Selects at most count rows of itemdata whose item type equals docTypeID, which is
            // bound to the Value placeholder at execution, with the newest DATESTORED first. count
            // is narrowed to int for the row limit.
            var docs = Select.From<itemdata>()
                .Where.MAXROWCOUNT((int)count)
                .And.Column( itemdata.Columns.ITEMTYPENUM)
                .Equals.Value
                .OrderDescendingBy.Column(itemdata.Columns.DATESTORED)
                .EndQuery
                .ExecuteList(this.NewDataOperation(), docTypeID);

            // The item numbers keep the query's newest-first order.
            var result = docs.Select(d => d.GetDataObject<itemdata>().itemnum).ToList();

            return result;
        }
        #endregion
    }
}
