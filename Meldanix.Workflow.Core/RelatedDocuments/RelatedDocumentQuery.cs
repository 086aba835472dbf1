/*
 * Finds the documents related to a work item through a configured portfolio relation and returns
 * them wrapped in RelatedDocumentResults. The constructor builds one query template under a
 * security-check override. GetDocuments first checks that the item carries the required common
 * keywords, then dispatches on the relation type to a builder. Each builder clones the template,
 * adds criteria taken from the item, property bags, constants, folders or JSON paths, and runs the
 * result. Builders may also add queue or lifecycle filters, which can split the query into a
 * compound of several queries. Results built for background processing are then marked as not
 * secured.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Keywords.Exceptions;
using Meldanix.Common.Core.Repository;
using Meldanix.Core;
using Meldanix.Keywords;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Core.Portfolios;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Core.WorkItemMeta;
using Meldanix.Workflow.Core.WorkItemQuery.QueryElements;
using Meldanix.Workflow.Core.WorkItemQuery.QueryElements.WorkItemInWorkflow;
using Meldanix.Workflow.Portfolios;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;
using static Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.RelatedDocuments
{
	/// <summary>
	/// Constructs and executes an item query for a specified work item based
	/// on a set of portfolio mappings and options.
	/// </summary>
	public class RelatedDocumentQuery
	{
		/// <summary>
		/// Keyword type ID that marks the document handle keyword. Folder-type code checks it both
		/// in the folder type's keyword types and on the item's own keywords, and turns matching
		/// keywords into ID criteria instead of copying them as ordinary folder keywords.
		/// </summary>
		private const long DocumentHandleKeywordTypeID = 19L;
		/// <summary>
		/// Negative mapping IDs that are tested before an ID is treated as a keyword type ID.
		/// Because they are negative, ContinueRelatedDocumentQuery, which collects only source IDs
		/// above zero, leaves date and handle mappings out of the common keyword check.
		/// </summary>
		private const long DocumentDateMappingID = -6L;
		private const long StoredDateMappingID = -7L;
		private const long DocumentHandleMappingID = -26L;

		private readonly Session _session;
		private readonly IWorkflowTrace _trace;
		private readonly IPropertyBagProvider _bagProv;
		private readonly IPropertyBagService _propertyBagService;
		/// <summary>
		/// Fetched once with NoCaching and reused by every mapping whose source is a session
		/// property.
		/// </summary>
		private readonly IPropertyBag _sessionPropertyBag;

		private readonly ISupportRelatedDocumentQuery _supportRelatedDocumentQuery;
		/// <summary>
		/// Query template built in the constructor. Each query path clones it, or passes it to
		/// GetDocumentsByFolderTypeImpl to be cloned, before adding criteria, so criteria from one
		/// work item are not left in it for the next. Only the RelatedContentID setter adds to it
		/// after construction.
		/// </summary>
		private readonly DocumentQuery _originalDocumentQuery;
		/// <summary>
		/// Set only by the two-argument GetDocuments and passed on as-is to RelatedDocumentResults.
		/// The one-argument overload passes whatever the field holds, which is null until the
		/// two-argument overload has run.
		/// </summary>
		private IEnumerable<IWorkItem> _substituteDocumentList;
		/// <summary>
		/// Holds the concrete options cast from the constructor argument. Display, FilterType, the
		/// queue or lifecycle ID lists, ScopedPropertyBag and LifeCycleID are read from it on every
		/// query.
		/// </summary>
		private readonly RelatedItemQueryOptions _options;


		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="session"></param>
		/// <param name="supportRelatedDocumentQuery"></param>
		/// <param name="options"></param>
		public RelatedDocumentQuery(ISession session, ISupportRelatedDocumentQuery supportRelatedDocumentQuery, IRelatedItemQueryOptions options)
		{
			//Guards

			Guard.VerifyArgumentNotNull(session, "session");
			// The argument checks run before any cast or service lookup, so a null argument fails
			// here rather than as a cast or dereference error further down.
			Guard.VerifyArgumentNotNull(supportRelatedDocumentQuery, "supportRelatedDocumentQuery");
			Guard.VerifyArgumentNotNull(options, "options");

			// context
			_session = (Session) session;
			// The session and options were cast to Session and RelatedItemQueryOptions; other
			// implementations of ISession or IRelatedItemQueryOptions fail with
			// InvalidCastException at those casts.
			_trace = WorkflowTrace.GetWorkflowTrace(session);
			_bagProv = ServiceProvider.GetRequiredService<IPropertyBagProvider>();
			_propertyBagService = ServiceProvider.GetRequiredService<IPropertyBagService>();
			// The same bag instance serves all session-property mappings for the life of this
			// object, including date, handle and keyword mappings.
			_sessionPropertyBag = _bagProv.GetSessionPropertyBag(session, PropertyBagCachePolicy.NoCaching);

			// supports related document query
			_supportRelatedDocumentQuery = supportRelatedDocumentQuery;

			// options
			_options = (RelatedItemQueryOptions) options;
			// This writes to the caller's own options object, so the flag stays set on it after
			// this query object is gone.
			_options.UseIntegratedFilterQuery = true;

			// build immutable item query template

			using (_session.Security.OverrideDocumentQuerySecurityChecks())
			{
				// Display mode starts from the caller's filter query, when one is given.
				// Background mode always starts from a new, empty query with default sorting
				// turned off.
				if (_options.Display)	//normal when querying on-demand ("display" flag)
				{
					// Related Display

					// Begin with the supplied document query if any
					_originalDocumentQuery = _options.DocumentFilterQuery ?? new DocumentQuery(_session);

					// When Display is set, the supplied DocumentFilterQuery object itself becomes
					// the template, so these flag changes land on the caller's query object.
					_originalDocumentQuery.IgnoreSecurityKeywords = !_options.RespectSecurityKeywords;
					_originalDocumentQuery.ConsumeQuery = false;
					_originalDocumentQuery.Distinct = true;

					// ForceDistinctResults is set only when the helper returns false. That happens
					// when there is no supplied filter query, when it has no custom query or
					// display items, or when none of its display items is a keyword, category
					// title, composite title or source handle.
					if (!DisplayCoumnsAllowMultiples(_options.DocumentFilterQuery))
					{
						_originalDocumentQuery.ForceDistinctResults = true;
					}
				}
				else
				{
					// Background Processing
					DocumentQuery docQuery = new DocumentQuery(_session);
					// This template has no supplied filter query, so in background mode only the
					// builders' own criteria and the queue or lifecycle filters narrow the
					// results.
					docQuery.AllowDefaultSort = false;
					docQuery.ConsumeQuery = false;
					docQuery.IgnoreSecurityKeywords = !_options.RespectSecurityKeywords;
					_originalDocumentQuery = docQuery;
				}

			}
		}

		#region ID setters (for Related Content task)

		/// <summary>
		/// Adds the ID to the template itself, so every query cloned from it afterwards carries the
		/// ID. Setting it several times adds several IDs.
		/// </summary>
		public long RelatedContentID
		{
			set
			{
				if (_originalDocumentQuery != null)
				{
					_originalDocumentQuery.AddID(value);

				}
			}
		}

		#endregion

		#region Executor

		#region Production

		/// <summary>
		/// Stores the substitute list in _substituteDocumentList before delegating, so the list
		/// reaches RelatedDocumentResults. It also stays in the field for later one-argument calls.
		/// </summary>
		public IRelatedWorkItemResults GetDocuments(IWorkItem workItem, IEnumerable<IWorkItem> substituteDocumentList)
		{
			DoNotVerify(workItem);
			DoNotVerify(substituteDocumentList);
			_substituteDocumentList = substituteDocumentList;
			return GetDocuments(workItem);
		}

		/// <summary>
		/// When the common keyword precondition fails, documentResults stays null and
		/// RelatedDocumentResults is built with null results instead of running any query.
		/// </summary>
		public IRelatedWorkItemResults GetDocuments(IWorkItem workItem)
		{
			// *** Production ***
			DoNotVerify(workItem);

			DocumentResults documentResults = null;
			if (ContinueRelatedDocumentQuery(workItem))
			{
				// Each relation type maps to exactly one builder, except FolderType, which depends
				// on Display. An unlisted type throws before documentResults could be
				// dereferenced.
				switch (_supportRelatedDocumentQuery.RelationType)
				{
					case PortfolioRelationType.EntityIdentifierField:
						documentResults = GetDocumentByIDFromContentType(workItem);
						break;

					case PortfolioRelationType.DocumentHandleProperty:
						documentResults = GetDocumentsByDocumentHandle(workItem);
						break;

					case PortfolioRelationType.CommonMetadata:
						documentResults = GetDocumentsByCommonMetadata(workItem);
						break;

					case PortfolioRelationType.FolderType:
						// On-demand display uses the work folder builder, which handles custom
						// filters, sort order and display items. Background runs use the static
						// folder type builder with queue or lifecycle filters.
						documentResults = _options.Display ? GetDocumentsByWorkFolder(workItem) : GetDocumentsByFolderType(workItem);
						break;

					case PortfolioRelationType.AssociatedPrimaryDoc:
						documentResults = GetDocumentsByAssociatedPrimaryDoc();
						break;

					case PortfolioRelationType.WithinParentContainer:
						documentResults = GetChildWorkItems(workItem);
						break;
					case PortfolioRelationType.DocIDFromProperty:
						documentResults = GetDocumentByDocIDFromProperty(workItem);
						break;
					case PortfolioRelationType.SelectCommonMetadata:
						documentResults = GetDocumentsByCustomQuery(workItem);
						break;

					default:
						throw new InvalidOperationException($"Invalid portfolio Relation Type {_supportRelatedDocumentQuery.RelationType}");
				}

				// Results produced by any builder get the session attached here, including empty
				// results created without one.
				documentResults.Session = _session;
				// Background results are always unsecured and ignore security keywords, whatever
				// RespectSecurityKeywords says. That setting only affected the template query.
				if (!_options.Display)
				{
					// Set document results' to not secure as well as ignore
					// security keywords.

					documentResults.Secure = false;
					documentResults.IgnoreSecurityKeywords = true;
				}
			}
			return new RelatedDocumentResults(_session, workItem, documentResults, _options, _substituteDocumentList,
				_supportRelatedDocumentQuery);
		}

		// Entity Constant or Property - This method copies the metadata from the current entity/primary to a new
		// document query and returns the results.
		private DocumentResults GetDocumentByIDFromContentType(IWorkItem workItem)
		{
			DoNotVerify(workItem);

			// Only the first mapping is used. It must target DocumentConstant and name a source
			// field, or the task type counts as misconfigured.
			PortfolioMappingDetail mapping = _supportRelatedDocumentQuery.MetadataMappings?.FirstOrDefault();
			if (mapping == null || mapping.TargetMappingType != PortfolioRelationMappingType.DocumentConstant ||
				mapping.SourceMappingValue.IsNullOrEmpty())
			{
				throw new TaskTypeConfigurationException("Mapping to Document ID has not been configured");
			}

			// The field value goes through Convert.ToInt64, so a value of "123" or 123 becomes
			// handle 123. A non-numeric string throws FormatException instead of producing empty
			// results.
			object documentHandle = workItem[mapping.SourceMappingValue];
			if (documentHandle == null)
			{
				// A missing or null field is not an error. It yields empty results without running
				// a query.
				return DocumentResults.Empty(_session);
			}

			DocumentHandleQueryElement docHandleQueryElement =
				new DocumentHandleQueryElement(EnumerableUtils.AsEnumerable(Convert.ToInt64(documentHandle)));
			return GetDocumentsByDocumentHandle(docHandleQueryElement);
		}

		/// <summary>
		/// Reads an array of document handles from a session, scoped or persistent property bag
		/// named by the first mapping, then queries for those handles through the shared handle
		/// path, which also applies queue or lifecycle filters.
		/// </summary>
		private DocumentResults GetDocumentByDocIDFromProperty(IWorkItem content)
		{
			DoNotVerify(content);

			PortfolioMappingDetail mapping = _supportRelatedDocumentQuery.MetadataMappings?.FirstOrDefault();
			if (mapping == null || mapping.TargetMappingType != PortfolioRelationMappingType.Document ||
				mapping.SourceMappingValue.IsNullOrEmpty())
			{
				throw new TaskTypeConfigurationException("Mapping to Document ID has not been configured");
			}

			long[] documentHandleIds = null;

			// get mapping value (property bag)
			switch (mapping.SourceMappingType)
			{
				case PortfolioRelationMappingType.PropertyBagSessionProperty:
					IPropertyBag bag = _sessionPropertyBag;
					// With a session property, a missing or badly formatted value throws. This is
					// stricter than the keyword and date mappings, which only trace a warning.
					if (!_propertyBagService.TryGetPropertyArray(bag, _trace, mapping.SourceMappingValue, out documentHandleIds))
					{
						throw new TaskTypeConfigurationException($"Either Property '{mapping.SourceMappingValue}' " +
							$"was not set or the data format was invalid");
					}
					break;

				case PortfolioRelationMappingType.PropertyBagScopedProperty:
					// A missing scoped bag only warns. documentHandleIds stays null, so the method
					// returns empty results below.
					if (_options.ScopedPropertyBag == null)
					{
						_trace.Write(WorkflowTraceLevel.Warning, $"Scoped property bag is not available for " +
							$"property {mapping.SourceMappingValue}");
					}
					else if (!_propertyBagService.TryGetPropertyArray(_options.ScopedPropertyBag, _trace, mapping.SourceMappingValue, out documentHandleIds))
					{
						throw new TaskTypeConfigurationException($"Either Property '{mapping.SourceMappingValue}' " +
							$"was not set or the data format was invalid");
					}
					break;

				case PortfolioRelationMappingType.PropertyBagPersistentPropertyArray:
					// A life cycle ID of 0 means there is no persistent bag for the item, so this
					// mapping cannot be read. The bag is fetched per work item with instance
					// caching.
					if (_options.LifeCycleID == 0)
					{
						throw new TaskTypeConfigurationException($"Persistent property bag is not supported for this context for item {content.IdentificationStringShort} because there is no life cycle.");
					}
					IPropertyBagProvider bagProvider = ServiceProvider.GetRequiredService<IPropertyBagProvider>();
					IPropertyBag persistentPropertyBag = bagProvider.GetWorkItemPersistentPropertyBag(_session, _options.LifeCycleID, content, PropertyBagCachePolicy.CacheInstance);
					if (!_propertyBagService.TryGetPropertyArray(persistentPropertyBag, _trace, mapping.SourceMappingValue, out documentHandleIds))
					{
						throw new TaskTypeConfigurationException($"Either Property '{mapping.SourceMappingValue}' " +
							$"was not set or the data format was invalid");
					}
					break;
			}

			// property not set
			if (documentHandleIds == null)
			{
				// Reached when the scoped bag was absent, when the source mapping type matched
				// none of the cases, or when the lookup gave no array.
				return DocumentResults.Empty(_session);
			}

			DocumentHandleQueryElement docHandleQueryElement =
				new DocumentHandleQueryElement(documentHandleIds.AsEnumerable<long>());
			return GetDocumentsByDocumentHandle(docHandleQueryElement);
		}

		/// <summary>
		/// Returns the child work items of a document: the template clone gets a child-items
		/// element built from the parent. No queue or lifecycle filters are added on this path.
		/// </summary>
		private DocumentResults GetChildWorkItems(IWorkItem parentWorkItem)
		{
			Guard.VerifyArgumentNotNull(parentWorkItem, "parentWorkItem");

			if (parentWorkItem.WorkItemType != WorkItemType.Document)
			{
				// Non-document parents throw a plain Exception, not a configuration exception, so
				// callers catching only configuration errors will not catch it.
				throw new Exception(parentWorkItem.IdentificationStringShort + " was passed, but a document is required");
			}

			// we need a copy so as not to overwrite the current document query.
			DocumentQuery childDocumentQuery = (DocumentQuery)_originalDocumentQuery.Clone();

			//Add the Document Handle clause
			childDocumentQuery.AddQueryElement(new DocumentChildWorkItemsQueryElement(parentWorkItem));

			return childDocumentQuery.Execute();
		}

		/// <summary>
		/// Builds a handle query element from the work item. JSON items give the handles through a
		/// configured JSON path. Other items must carry a document handle keyword, and the element
		/// is then built from the item itself.
		/// </summary>
		private DocumentResults GetDocumentsByDocumentHandle(IWorkItem workItem)
		{
			DoNotVerify(workItem);

			DocumentHandleQueryElement docHandleQueryElement;
			if (workItem.WorkItemType == WorkItemType.JsonPath) // Json path method
			{
				// The cast relies on the JsonPath work item type always being a JsonWorkItem
				// instance.
				JsonWorkItem jsonItem = (JsonWorkItem)workItem;

				// Get Json path
				PortfolioMappingDetail relatedConfig =
					_supportRelatedDocumentQuery.MetadataMappings.FirstOrDefault(
						o => (o.SourceMappingType == PortfolioRelationMappingType.JsonItemFieldValue &&
							o.TargetMappingType == PortfolioRelationMappingType.DocumentHandle));

				// Only a mapping from a JSON field value to a document handle counts. Other
				// mappings in the list are ignored on this path.
				if (relatedConfig == null)
				{
					throw new TaskTypeConfigurationException($"JSON path was not configured");
				}

				// Document handles from JSON path
				long[] handles = jsonItem.ExecuteJsonPathAsInt64Array(relatedConfig.SourceMappingValue);
				// A path that matches nothing gives an empty array, so no query runs.
				if (handles.Length == 0)
				{
					return DocumentResults.Empty(_session);
				}
				docHandleQueryElement = new DocumentHandleQueryElement(handles);
			}
			else
			{
				// Items that carry no keywords at all cannot hold a handle, so they give empty
				// results instead of an exception.
				IWorkItemWithKeywords workItemAsIKeywordContrainer = workItem as IWorkItemWithKeywords;
				if (workItemAsIKeywordContrainer == null)
				{
					return DocumentResults.Empty(_session);
				}
				KeywordType documentHandleKeywordType = KeywordType.GetSystemKeywordType(_session.DataSourceName, SystemKeywordTypes.DocumentHandle);
				// Only the presence of a document handle keyword matters here, so the keyword
				// itself is discarded.
				if (!workItemAsIKeywordContrainer.TryGetFirstKeyword(documentHandleKeywordType, out _))
				{
					return DocumentResults.Empty(_session);
				}
				docHandleQueryElement = new DocumentHandleQueryElement(_session.DataSourceName, workItem);
			}


			return GetDocumentsByDocumentHandle(docHandleQueryElement);

		}

		/// <summary>
		/// Shared executor for handle-based lookups. It clones the template, adds the handle
		/// element, and then runs one query or a compound query, depending on the queue or
		/// lifecycle filter setup.
		/// </summary>
		private DocumentResults GetDocumentsByDocumentHandle(DocumentHandleQueryElement docHandleQueryElement)
		{
			DoNotVerify(docHandleQueryElement);
			// Copy the original query so as not to overwrite
			// the current document query.
			DocumentQuery docQuery = (DocumentQuery)_originalDocumentQuery.Clone();

			// Add the Document Handle clause
			docQuery.AddQueryElement(docHandleQueryElement);

			DocumentResults dr = null;
			// NoFilters skips the filter helper entirely, so the query carries only the template
			// criteria and the handles.
			if (_options.FilterType == RelatedFilterType.NoFilters)
			{
				// add NO queue/lifecycle filters OR additional query
				dr = docQuery.Execute();
			}
			else
			{
				// add queue/lifecycle filters
				DocumentQuery additionalQuery;
				// The helper may add a filter element to docQuery, and may also return a second
				// query holding the other workflow filter element.
				AddQueueOrLifecycleFilterQueryElements(docQuery, out additionalQuery);

				if (additionalQuery == null)
				{
					dr = docQuery.Execute();
				}
				else
				{
					// Both queries carry the same handle element and differ only in their workflow
					// filter element. The compound query combines the results of both.
					CompoundDocumentQuery compoundQuery = new CompoundDocumentQuery(_session);
					compoundQuery.AddQuery(docQuery);
					compoundQuery.AddQuery(additionalQuery);
					dr = compoundQuery.Execute();
				}
			}
			return dr;

		}

		/// <summary>
		/// Finds documents of the configured document type whose metadata matches the primary item,
		/// with one criterion per mapping and value. Each mapping's criteria are added to one query
		/// clone.
		/// </summary>
		private DocumentResults GetDocumentsByCommonMetadata(IWorkItem primary)
		{
			DoNotVerify(primary);

			// A missing document type or one with ID 0 is a configuration error, because the query
			// would otherwise have no type restriction.
			if (_supportRelatedDocumentQuery.DocumentType == null || _supportRelatedDocumentQuery.DocumentType.ID == 0L)
			{
				throw new TaskTypeConfigurationException($"Related document type has not been configured");
			}

			List<PortfolioMappingDetail> selectedMetadata = _supportRelatedDocumentQuery.MetadataMappings;
			// An empty mapping list throws here, whereas mappings that produce no criteria only
			// lead to empty results further down.
			if (selectedMetadata.Count == 0)
			{
				throw new TaskTypeConfigurationException($"No related common keyword types have been configured");
			}

			// We need a copy so as not to overwrite the current document query.
			DocumentQuery docQuery = (DocumentQuery)_originalDocumentQuery.Clone();
			// Distinct is set again on the clone because background templates never set it, and
			// several keyword criteria could otherwise repeat a document.
			docQuery.Distinct = true;

			//add on the document type
			docQuery.AddDocumentType(_supportRelatedDocumentQuery.DocumentType);

			// add
			long mappingsSucceeded = 0L;
			foreach (PortfolioMappingDetail mapping in selectedMetadata)
			{
				// Each mapping returns how many criteria it added. For example, two mappings
				// adding 1 and 0 criteria give a total of 1, which is enough for the query to run.
				mappingsSucceeded += PortfolioMappingHandler(docQuery, primary, mapping);
			}

			// Execute
			DocumentResults dr;
			// With no criteria from any mapping, an empty result set is returned instead of
			// running a query restricted only by the template and the document type.
			if (mappingsSucceeded == 0)
			{
				_trace.Write(WorkflowTraceLevel.Warning,
					$"No common keywords for document type {_supportRelatedDocumentQuery.DocumentType.ID} " +
					$"'{_supportRelatedDocumentQuery.DocumentType.Name}' on primary " +
					$"{primary.IdentificationStringLong}");
				dr = new DocumentResults(_session);
			}
			else if (_options.FilterType == RelatedFilterType.NoFilters)
			{
				// add NO queue/lifecycle filters or additional query
				dr = docQuery.Execute();
			}
			else
			{
				// add queue/lifecycle filters
				DocumentQuery additionalQuery;
				AddQueueOrLifecycleFilterQueryElements(docQuery, out additionalQuery);

				if (additionalQuery == null)
				{
					dr = docQuery.Execute();
				}
				else
				{
					CompoundDocumentQuery compoundQuery = new CompoundDocumentQuery(_session);
					compoundQuery.AddQuery(docQuery);
					compoundQuery.AddQuery(additionalQuery);
					dr = compoundQuery.Execute();
				}
			}
			return dr;
		}

		/// <summary>
		/// Like the common metadata path, but a configured custom query replaces the document type
		/// as the base restriction.
		/// </summary>
		private DocumentResults GetDocumentsByCustomQuery(IWorkItem primary)
		{
			DoNotVerify(primary);

			// A null custom query or one with ID 0 is rejected as a configuration error before any
			// mappings are read.
			if (_supportRelatedDocumentQuery.CustomQuery == null || _supportRelatedDocumentQuery.CustomQuery.ID == 0L)
			{
				throw new TaskTypeConfigurationException($"Related custom query has not been configured");
			}

			List<PortfolioMappingDetail> selectedMetadata = _supportRelatedDocumentQuery.MetadataMappings;
			if (selectedMetadata.Count == 0)
			{
				throw new TaskTypeConfigurationException($"No related keyword mappings have been configured");
			}

			// We need a copy so as not to overwrite the current document query.
			DocumentQuery docQuery = (DocumentQuery)_originalDocumentQuery.Clone();
			docQuery.Distinct = true;

			//add on the custom query (supports security overrides w/ workflow query)
			using (_session.Security.OverrideDocumentQuerySecurityChecks())
			{
				// The custom query is attached as a workflow filter under a security-check
				// override, matching the override used when the template was built.
				docQuery.AddWorkFlowFilter(_supportRelatedDocumentQuery.CustomQuery);
			}

			// add
			long mappingsSucceeded = 0L;
			foreach (PortfolioMappingDetail mapping in selectedMetadata)
			{
				mappingsSucceeded += PortfolioMappingHandler(docQuery, primary, mapping);
			}

			// Execute
			DocumentResults dr;
			// Zero criteria means an empty result set, as on the common metadata path.
			if (mappingsSucceeded == 0)
			{
				_trace.Write(WorkflowTraceLevel.Warning,
					$"No keyword mappings for custom query {_supportRelatedDocumentQuery.CustomQuery.ID} " +
					$"'{_supportRelatedDocumentQuery.CustomQuery.Name}' on primary " +
					$"{primary.IdentificationStringLong}");
				dr = new DocumentResults(_session);
			}
			else
			{
				//Don't add any queue/lifecycle filters and don't support additional queries as the user should've specified those in a select document query
				dr = docQuery.Execute();
			}
			return dr;
		}

		/// <summary>
		/// Routes one mapping by its target. TargetMappingID -6 or -7 adds a date criterion, -26
		/// adds handle criteria, and any other ID is taken as a target keyword type ID. It returns
		/// the number of criteria added.
		/// </summary>
		private long PortfolioMappingHandler(DocumentQuery documentQuery, IWorkItem source, PortfolioMappingDetail mapping)
		{
			DoNotVerify(documentQuery);
			DoNotVerify(source);
			DoNotVerify(mapping);

			long queryElementCount = 0L;

			// Every mapping on the metadata paths must target system document data. Any other
			// target type throws instead of being skipped.
			if (mapping.TargetMappingType != PortfolioRelationMappingType.SystemDocumentData)
			{
				throw new InvalidConfigurationException($"Mapping {mapping}: Invalid Target Mapping Type");
			}
			switch (mapping.TargetMappingID)
			{
				case StoredDateMappingID:
				case DocumentDateMappingID:
					queryElementCount = AddDatesToQuery(documentQuery, source, mapping);
					break;
				case DocumentHandleMappingID:

					queryElementCount = AddDocumentHandlesToQuery(documentQuery, source, mapping);
					break;

				default:

					queryElementCount = AddTargetKeywordsToQuery(documentQuery, source, mapping);
					break;
			}
			return queryElementCount;

		}

		// Adds date criteria to the query. "RevisionDate" is used to
		// query both DATE and STORED_DATE fields. DATE is used for Document.Date.
		// STORED_DATE is used for InitialDate (which cannot be changed).
		private long AddDatesToQuery(DocumentQuery documentQuery, IWorkItem source, PortfolioMappingDetail mapping)
		{
			DoNotVerify(documentQuery);
			DoNotVerify(source);
			DoNotVerify(mapping);

			long queryElementCount = 0L;
			// isDocDate is true for -6, which queries the document date, and false for -7, which
			// queries the stored date.
			bool isDocDate = mapping.TargetMappingID == DocumentDateMappingID;

			// Source types: SystemDocumentData reads dates from the source item, the two bag types
			// read date arrays, Constant parses one string, and DocumentAttribute reads an entity
			// attribute.
			switch (mapping.SourceMappingType)
			{
				case PortfolioRelationMappingType.SystemDocumentData:
					queryElementCount = AddDatesFromSourceKeyword(documentQuery, source, mapping.SourceMappingID, isDocDate);
					break;

				case PortfolioRelationMappingType.PropertyBagSessionProperty:
					queryElementCount = AddDatesFromProperty(documentQuery, _sessionPropertyBag, mapping.SourceMappingValue, isDocDate);
					break;

				case PortfolioRelationMappingType.PropertyBagScopedProperty:
					// A missing scoped bag leaves the count at 0, so this mapping adds no
					// criterion instead of failing.
					if (_options.ScopedPropertyBag == null)
					{
						_trace.Write(WorkflowTraceLevel.Warning, $"Scoped property bag is not available for " +
							$"date property {mapping.SourceMappingValue}");
					}
					else
					{
						queryElementCount = AddDatesFromProperty(documentQuery, _options.ScopedPropertyBag, mapping.SourceMappingValue, isDocDate);
					}
					break;

				case PortfolioRelationMappingType.Constant:
					// A constant must be a date string that parses under the current culture.
					// Otherwise nothing is added and the count stays 0.
					if (AddDate(documentQuery, mapping.SourceMappingValue, isDocDate))
					{
						queryElementCount++;
					}
					break;

				case PortfolioRelationMappingType.DocumentAttribute:
					if (AddDateFromSourceAttribute(documentQuery, source, mapping.SourceMappingValue, isDocDate))
					{
						queryElementCount++;
					}
					break;
				default:
					throw new InvalidConfigurationException($"Mapping {mapping}: invalid Source Mapping Type");
			}
			return queryElementCount;
		}

		/// <summary>
		/// Adds document handle criteria from a session or scoped bag, a constant or an entity
		/// attribute, and returns how many handles were added.
		/// </summary>
		private long AddDocumentHandlesToQuery(DocumentQuery documentQuery, IWorkItem source, PortfolioMappingDetail mapping)
		{
			DoNotVerify(documentQuery);
			DoNotVerify(source);
			DoNotVerify(mapping);

			long queryElementCount = 0L;

			switch (mapping.SourceMappingType)
			{
				case PortfolioRelationMappingType.PropertyBagSessionProperty:
					queryElementCount = AddDocumentHandlesFromProperty(documentQuery, _sessionPropertyBag, mapping.SourceMappingValue);
					break;

				case PortfolioRelationMappingType.PropertyBagScopedProperty:
					if (_options.ScopedPropertyBag == null)
					{
						_trace.Write(WorkflowTraceLevel.Warning, $"Scoped property bag is not available for " +
							$"document handle property {mapping.SourceMappingValue}");
					}
					else
					{
						queryElementCount = AddDocumentHandlesFromProperty(documentQuery, _options.ScopedPropertyBag, mapping.SourceMappingValue);
					}
					break;

				case PortfolioRelationMappingType.Constant:
					// Constant handles must parse as positive Int64 values. "42" adds handle 42,
					// while "0", "-5" and "abc" add nothing.
					if (AddDocumentHandle(documentQuery, mapping.SourceMappingValue))
					{
						queryElementCount++;
					}
					break;

				case PortfolioRelationMappingType.DocumentAttribute:
					if (AddDocumentHandleFromSourceAttribute(documentQuery, source, mapping.SourceMappingValue))
					{
						queryElementCount++;
					}
					break;

				default:
					throw new InvalidConfigurationException($"Mapping {mapping}: invalid Source Mapping Type");

			}
			return queryElementCount;
		}

		/// <summary>
		/// Adds keyword criteria for the target keyword type identified by the mapping's
		/// TargetMappingID. Values come from the source's keywords, JSON paths, property bags,
		/// constants, entity attributes or entity fields.
		/// </summary>
		private long AddTargetKeywordsToQuery(DocumentQuery documentQuery, IWorkItem source, PortfolioMappingDetail mapping)
		{
			DoNotVerify(documentQuery);
			DoNotVerify(source);
			DoNotVerify(mapping);

			long queryElementCount = 0L;

			// An unknown target keyword type ID throws, so one bad mapping stops the whole query
			// build.
			KeywordType targetKeywordType = KeywordType.FromID(_session.DataSourceName, mapping.TargetMappingID);
			if (targetKeywordType == null)
			{
				throw new InvalidConfigurationException($"Mapping {mapping}: Invalid Target Keyword Type");
			}
			switch (mapping.SourceMappingType)
			{
				case PortfolioRelationMappingType.SystemDocumentData:
					queryElementCount = AddTargetKeywordsFromSourceKeywords(documentQuery, targetKeywordType, source, mapping);
					break;

				case PortfolioRelationMappingType.JsonItemFieldValue:

					// The cast requires a JsonWorkItem source. Any other work item throws
					// InvalidCastException. Every keyword created from the path is offered to the
					// query, and only those accepted are counted.
					IEnumerable<Keyword> jsonKeywords =
						((JsonWorkItem) source).CreateKeywordsFromJsonPath(_session, mapping.SourceMappingValue, targetKeywordType, _trace);
					foreach (Keyword srcKeyword in jsonKeywords)
					{
						if (AddTargetKeywordFromSourceKeyword(documentQuery, targetKeywordType, srcKeyword, mapping.SearchMultipleValuesIndependently))
						{
							queryElementCount++;
						}
					}
					break;

				case PortfolioRelationMappingType.PropertyBagSessionProperty:
					queryElementCount = AddTargetKeywordsFromProperty(documentQuery, targetKeywordType, _sessionPropertyBag, mapping.SourceMappingValue, mapping.SearchMultipleValuesIndependently);
					break;

				case PortfolioRelationMappingType.PropertyBagScopedProperty:
					if (_options.ScopedPropertyBag == null)
					{
						_trace.Write(WorkflowTraceLevel.Warning, $"Scoped property bag is not available for " +
							$"keyword property {mapping.SourceMappingValue}");
					}
					else
					{
						queryElementCount = AddTargetKeywordsFromProperty(documentQuery, targetKeywordType, _options.ScopedPropertyBag, mapping.SourceMappingValue, mapping.SearchMultipleValuesIndependently);
					}
					break;

				case PortfolioRelationMappingType.PropertyBagPersistentPropertyArray:
					// As with the document ID property path, a missing life cycle makes the
					// persistent bag unreachable, so configuration is treated as invalid.
					if (_options.LifeCycleID == 0)
					{
						throw new InvalidConfigurationException($"Persistent property bag is not supported for this context for item {source.IdentificationStringShort} because there is no life cycle.");
					}
					IPropertyBagProvider bagProvider = ServiceProvider.GetRequiredService<IPropertyBagProvider>();
					IPropertyBag persistentPropertyBag = bagProvider.GetWorkItemPersistentPropertyBag(_session, _options.LifeCycleID, source, PropertyBagCachePolicy.CacheInstance);
					queryElementCount = AddTargetKeywordsFromProperty(documentQuery, targetKeywordType, persistentPropertyBag, mapping.SourceMappingValue, mapping.SearchMultipleValuesIndependently);
					break;

				case PortfolioRelationMappingType.Constant:
					// An empty constant throws here, while empty values from bags or attributes
					// only trace a warning.
					if (mapping.SourceMappingValue.IsNullOrEmpty())
					{
						throw new InvalidConfigurationException($"Null or Empty String Value for Target Keyword Type [{targetKeywordType.ID}] {targetKeywordType.Name}");
					}
					if (AddTargetKeywordFromString(documentQuery, targetKeywordType, mapping.SourceMappingValue, mapping.SearchMultipleValuesIndependently))
					{
						queryElementCount++;
					}
					break;

				case PortfolioRelationMappingType.DocumentAttribute:
					if (AddTargetKeywordFromSourceAttribute(documentQuery, targetKeywordType, source, mapping.SourceMappingValue, mapping.SearchMultipleValuesIndependently))
					{
						queryElementCount++;
					}
					break;

				case PortfolioRelationMappingType.EntityAttribute:
					// Entity fields are read through the item indexer, unlike DocumentAttribute,
					// which reads metadata and requires an Entity item.
					if (AddTargetKeywordFromEntityField(documentQuery, targetKeywordType, source, mapping))
					{
						queryElementCount++;
					}
					break;

				default:
					throw new InvalidConfigurationException($"Mapping {mapping}: Invalid Source Mapping Type");
			}

			return queryElementCount;
		}

		/// <summary>
		/// Copies values from the source item into target keyword criteria. IDs -7 and -6 use the
		/// source's initial date and date. Any other ID is read as a source keyword type whose
		/// keywords are copied one by one.
		/// </summary>
		private long AddTargetKeywordsFromSourceKeywords(DocumentQuery documentQuery, KeywordType targetKeywordType,
			IWorkItem source, PortfolioMappingDetail mapping)
		{
			DoNotVerify(documentQuery);
			DoNotVerify(targetKeywordType);
			DoNotVerify(source);
			DoNotVerify(mapping);

			long queryElementCount = 0L;
			// Items without keywords only trace a warning and add nothing. This holds even for the
			// date IDs, which read dates from the item rather than its keywords.
			if (!(source is IWorkItemWithKeywords documentWithKeywords))
			{
				_trace.Write(WorkflowTraceLevel.Warning, $"Source {source.IdentificationStringLong} does not support keywords");
			}
			else
			{
				switch (mapping.SourceMappingID)
				{
					case StoredDateMappingID:
						if (AddTargetKeywordFromDate(documentQuery, targetKeywordType,
							  source.InitialDate, mapping.SearchMultipleValuesIndependently))
						{
							queryElementCount++;
						}
						break;
					case DocumentDateMappingID:
						if (AddTargetKeywordFromDate(documentQuery, targetKeywordType,
							  source.Date, mapping.SearchMultipleValuesIndependently))
						{
							queryElementCount++;
						}
						break;
					default:
						// When source and target IDs match, the already resolved target type is
						// reused, which saves a lookup.
						KeywordType srcKeywordType = mapping.TargetMappingID == mapping.SourceMappingID
							? targetKeywordType
							: KeywordType.FromID(_session.DataSourceName, mapping.SourceMappingID);
						if (srcKeywordType == null)
						{
							throw new InvalidConfigurationException($"Mapping: {mapping} Invalid Source Keyword Type");
						}

						// Get keywords from document
						IEnumerable<Keyword> keywords = documentWithKeywords.GetKeywordsOfType(srcKeywordType).Cast<Keyword>();

						// Blank source keywords are skipped with a warning. Keywords that fail
						// conversion are traced by the helper and also not counted.
						foreach (Keyword srcKeyword in keywords)
						{
							if (srcKeyword.IsBlank)
							{
								_trace.Write(WorkflowTraceLevel.Warning,
									$"Source {source.IdentificationStringLong} keyword of type [{srcKeywordType.ID}] {srcKeywordType.Name} is blank");
							}
							else if (AddTargetKeywordFromSourceKeyword(documentQuery, targetKeywordType, srcKeyword, mapping.SearchMultipleValuesIndependently))
							{
								queryElementCount++;
							}
						}
						// This trace comes after the loop, so it fires whenever no keyword of the
						// source type produced a criterion, including when the source has none at
						// all.
						if (queryElementCount == 0)
						{
							_trace.Write(WorkflowTraceLevel.Debug,
								$"Source {source.IdentificationStringLong} has no keywords of type " +
								$"'{srcKeywordType}' " +
								$"valid as target keyword type '{targetKeywordType}'");
						}
						break;
				}
			}

			return queryElementCount;
		}

		/// <summary>
		/// Adds one equality keyword criterion. A keyword of the target type is added as-is. One of
		/// another type is first copied into the target type, and a copy that cannot be made adds
		/// nothing.
		/// </summary>
		private bool AddTargetKeywordFromSourceKeyword(DocumentQuery documentQuery, KeywordType targetKeywordType,
			Keyword sourceKeyword, bool searchIndependently)
		{
			DoNotVerify(documentQuery);
			DoNotVerify(targetKeywordType);
			DoNotVerify(sourceKeyword);

			bool queryElementAdded = false;
			if (targetKeywordType.ID == sourceKeyword.KeywordType.ID)
			{
				// SearchIndependently and SearchWithinType come from the mapping's
				// SearchMultipleValuesIndependently flag. They control how several values of one
				// keyword type combine in the query.
				queryElementAdded = documentQuery.AddKeyword(sourceKeyword, op: KeywordOperator.Equals, relation: searchIndependently ? KeywordRelation.SearchIndependently : KeywordRelation.SearchWithinType);
				if (!queryElementAdded)
				{
					_trace.Write(WorkflowTraceLevel.Error, $"Failed to add source keyword type [{sourceKeyword.KeywordType.ID}] {sourceKeyword.KeywordType.Name} to query");
				}

			}
			else
			{
				Keyword copiedKeyword = null;

				// Every exception from the copy is caught. InvalidKeywordValueException and
				// InvalidOperationException pass silently, other types are traced as errors, and
				// in all cases copiedKeyword stays null.
				try
				{
					// Try to copy the source keyword to the target keyword type
					copiedKeyword = (Keyword)WorkflowUtils.WorkflowCopyKeyword(_session, (IKeyword)sourceKeyword, (IKeywordType)targetKeywordType, false);
				}
				catch (Exception ex)
				{
					// Log and continue on trim or String > Number exceptions
					if (!(ex is InvalidKeywordValueException || ex is InvalidOperationException))
					{
						_trace.Write(WorkflowTraceLevel.Error, $"Exception type {ex.GetType()} '{ex.Message}' copying source keyword type " +
							$"[{sourceKeyword.KeywordType.ID}] {sourceKeyword.KeywordType.Name} value " +
							$"'{sourceKeyword.Value}' to target keyword type [{targetKeywordType.ID}] {targetKeywordType.Name}");
					}
				}

				// A failed copy, whether by exception or by a null return, leads to the warning
				// with both data types, and the method returns false.
				if (copiedKeyword == null)
				{
					_trace.Write(WorkflowTraceLevel.Warning, $"Source keyword type [{sourceKeyword.KeywordType.ID}] {sourceKeyword.KeywordType.Name}, " +
						$"data type '{sourceKeyword.DataType}', value '{sourceKeyword.Value}' incompatible with " +
						$"target keyword type [{targetKeywordType.ID}] {targetKeywordType.Name}, data type '{targetKeywordType.DataType}'");
				}
				else
				{
					queryElementAdded = documentQuery.AddKeyword(copiedKeyword, op: KeywordOperator.Equals, relation: searchIndependently ? KeywordRelation.SearchIndependently : KeywordRelation.SearchWithinType);

					if (!queryElementAdded)
					{
						_trace.Write(WorkflowTraceLevel.Error, $"Failed to add source keyword type [{sourceKeyword.KeywordType.ID}] {sourceKeyword.KeywordType.Name} " +
							$"as target keyword type [{targetKeywordType.ID}] {targetKeywordType.Name} to query");
					}
				}
			}
			return queryElementAdded;
		}

		/// <summary>
		/// Adds one keyword criterion per element of a property array. For example, values 7 and 8
		/// become the strings "7" and "8", and the count is 2 if both are accepted by the target
		/// type.
		/// </summary>
		private long AddTargetKeywordsFromProperty(DocumentQuery documentQuery, KeywordType targetKeywordType, IPropertyBag propertyBag, string propertyName, bool searchIndependently)
		{
			DoNotVerify(documentQuery);
			DoNotVerify(targetKeywordType);
			DoNotVerify(propertyBag);
			DoNotVerify(propertyName);

			long queryElementCount = 0L;
			// The property name must be set. A missing property is only a warning, but an empty
			// name is a configuration error.
			if (propertyName.IsNullOrEmpty())
			{
				throw new InvalidConfigurationException($"Null or empty source property name for target keyword type [{targetKeywordType.ID}] {targetKeywordType.Name}");
			}
			// This overload returns an untyped Array, so element types vary and each element is
			// turned into a string before conversion.
			if (!_propertyBagService.TryGetPropertyArray(propertyBag, propertyName, out Array propertyValues))
			{
				_trace.Write(WorkflowTraceLevel.Warning, $"No source property name '{propertyName}'");
			}
			else
			{
				// Foreach value in array enter
				foreach (object value in propertyValues)
				{
					if (!AddTargetKeywordFromString(documentQuery, targetKeywordType, value.ToString(), searchIndependently))
					{
						_trace.Write(WorkflowTraceLevel.Warning, $"Cannot use source property '{propertyName}' " +
							$"'{value}' as target keyword type [{targetKeywordType.ID}] {targetKeywordType.Name} value");
					}
					else
					{
						queryElementCount++;
					}
				}
			}
			return queryElementCount;
		}

		/// <summary>
		/// Builds a keyword of the target type from a string. Empty strings and values the type
		/// rejects give false with a warning, not an exception.
		/// </summary>
		private bool AddTargetKeywordFromString(DocumentQuery documentQuery, KeywordType targetKeywordType, string value, bool searchIndependently)
		{
			DoNotVerify(documentQuery);
			DoNotVerify(targetKeywordType);
			DoNotVerify(value);

			bool queryElementAdded = false;
			if (value.IsNullOrEmpty())
			{
				_trace.Write(WorkflowTraceLevel.Warning, $"Null or empty string value for target keyword type [{targetKeywordType.ID}] {targetKeywordType.Name}");
			}
			else
			{
				Keyword keyword = KeywordType.CreateKeyword(_session, (IKeywordType)targetKeywordType);

				// The string is parsed by the keyword type's localized rules, so number and date
				// formats follow the session's culture.
				if (!keyword.TrySetLocalizedString(value))
				{
					_trace.Write(WorkflowTraceLevel.Warning, $"Cannot use string value '{value}' as target keyword type [{targetKeywordType.ID}] {targetKeywordType.Name} value");
				}
				else
				{
					queryElementAdded = documentQuery.AddKeyword(keyword, op: KeywordOperator.Equals, relation: searchIndependently ? KeywordRelation.SearchIndependently : KeywordRelation.SearchWithinType);
					if (!queryElementAdded)
					{
						_trace.Write(WorkflowTraceLevel.Error, $"Failed to add target keyword type [{targetKeywordType.ID}] {targetKeywordType.Name} value '{value}' (from String) to query");
					}
				}
			}

			return queryElementAdded;
		}

		/// <summary>
		/// Adds a keyword criterion from an entity attribute value, converted to a string. A
		/// missing attribute gives false without a second warning.
		/// </summary>
		private bool AddTargetKeywordFromSourceAttribute(DocumentQuery documentQuery, KeywordType targetKeywordType,
			IWorkItem source, string attribName, bool searchIndependently)
		{
			DoNotVerify(documentQuery);
			DoNotVerify(targetKeywordType);
			DoNotVerify(source);
			DoNotVerify(attribName);

			bool queryElementAdded = false;
			if (TryGetSourceAttributeValue(source, attribName, out string strValue))
			{
				if (!AddTargetKeywordFromString(documentQuery, targetKeywordType, strValue, searchIndependently))
				{
					_trace.Write(WorkflowTraceLevel.Warning, $"Cannot use source attribute {attribName} '{strValue}' as target keyword type [{targetKeywordType.ID}] {targetKeywordType.Name} value");
				}
				else
				{
					queryElementAdded = true;
				}
			}
			return queryElementAdded;
		}

		/// <summary>
		/// Reads an entity attribute as a date string and adds a date criterion. A null attribute
		/// or an unparsable value adds nothing.
		/// </summary>
		private bool AddDateFromSourceAttribute(DocumentQuery documentQuery, IWorkItem source, string attribName, bool isDocDate)
		{
			DoNotVerify(documentQuery);
			DoNotVerify(source);
			DoNotVerify(attribName);

			bool queryElementAdded = false;
			if (TryGetSourceAttributeValue(source, attribName, out string strValue))
			{
				queryElementAdded = AddDate(documentQuery, strValue, isDocDate);
			}
			return queryElementAdded;
		}

		/// <summary>
		/// Reads an entity attribute as a handle string. Only positive Int64 values add a handle
		/// criterion.
		/// </summary>
		private bool AddDocumentHandleFromSourceAttribute(DocumentQuery documentQuery, IWorkItem source, string attribName)
		{
			DoNotVerify(documentQuery);
			DoNotVerify(source);
			DoNotVerify(attribName);

			bool queryElementAdded = false;
			if (TryGetSourceAttributeValue(source, attribName, out string strValue))
			{
				queryElementAdded = AddDocumentHandle(documentQuery, strValue);
			}
			return queryElementAdded;
		}

		/// <summary>
		/// Returns true with the attribute's string form only for Entity items whose attribute is
		/// not null. attribValue is empty whenever the result is false.
		/// </summary>
		private bool TryGetSourceAttributeValue(IWorkItem source, string attribName, out string attribValue)
		{
			DoNotVerify(source);
			DoNotVerify(attribName);

			bool sourceAttribValueFound = false;
			// An empty attribute name throws before the item type is checked, so it fails even for
			// non-entity sources.
			if (attribName.IsNullOrEmpty())
			{
				throw new InvalidConfigurationException($"Null or Empty Source Attribute Name for source {source.IdentificationStringLong}");
			}
			attribValue = string.Empty;    // Make compiler happy
			// Documents, JSON items and other non-entity types never supply attributes. They trace
			// a warning and return false.
			if (source.WorkItemType != WorkItemType.Entity)
			{
				_trace.Write(WorkflowTraceLevel.Warning, $"No attribute name {attribName}: source {source.IdentificationStringLong} does not support attributes");
			}
			else
			{
				// Get the attribute value
				object value = source.GetMetadataValue(attribName);

				if (value == null)
				{
					_trace.Write(WorkflowTraceLevel.Warning, $"Attribute name {attribName} value IS NULL for source {source.IdentificationStringLong}");
					sourceAttribValueFound = false;
				}
				else
				{
					// Convert to string
					attribValue = value.ToString();
					sourceAttribValueFound = true;
				}

			}
			return sourceAttribValueFound;
		}

		// Copy the value of the source entity field to
		// the target keyword
		private bool AddTargetKeywordFromEntityField(DocumentQuery documentQuery, KeywordType targetKeywordType,
			IWorkItem source, PortfolioMappingDetail mapping)
		{
			DoNotVerify(documentQuery);
			DoNotVerify(targetKeywordType);
			DoNotVerify(source);
			DoNotVerify(mapping);

			bool queryElementAdded = false;
			// A null field becomes an empty string. Whether that yields a criterion depends on the
			// keyword's TrySetLocalizedString.
			string strValue = (source[mapping.SourceMappingValue] ?? string.Empty).ToString();

			Keyword keyword = KeywordType.CreateKeyword(_session, (IKeywordType)targetKeywordType);
			if (!keyword.TrySetLocalizedString(strValue))
			{
				_trace.Write(WorkflowTraceLevel.Warning, $"Cannot use source field {mapping.SourceMappingValue} '{strValue}' as target keyword type [{targetKeywordType.ID}] {targetKeywordType.Name} value");
			}
			else
			{
				// Unlike the other keyword helpers, this one reads the relation flag straight from
				// the mapping.
				queryElementAdded = documentQuery.AddKeyword(keyword, op: KeywordOperator.Equals, relation: mapping.SearchMultipleValuesIndependently ? KeywordRelation.SearchIndependently : KeywordRelation.SearchWithinType);

				if (!queryElementAdded)
				{
					_trace.Write(WorkflowTraceLevel.Error, $"Failed to add target keyword type [{targetKeywordType.ID}] {targetKeywordType.Name} value '{strValue}' (from Entity Field) to query");
				}
			}

			return queryElementAdded;
		}

		// Copy the value of the source date to
		// the target keyword
		private bool AddTargetKeywordFromDate(DocumentQuery documentQuery, KeywordType targetKeywordType, DateTime sourceDate, bool searchIndependently)
		{
			DoNotVerify(documentQuery);
			DoNotVerify(targetKeywordType);

			bool queryElementAdded = false;
			// Only date-kind target keyword types can take a date. Others trace a warning and add
			// nothing.
			if (!targetKeywordType.IsDateKind())
			{

				_trace.Write(WorkflowTraceLevel.Warning,
					$"Cannot use source date {sourceDate} as target {targetKeywordType.DataType} " +
					$"keyword type [{targetKeywordType.ID}] {targetKeywordType.Name} value");
			}
			else
			{
				Keyword keyword = KeywordType.CreateKeyword(_session, (IKeywordType)targetKeywordType);
				// Only the date part is kept, so a source time of 14:30 becomes midnight of the
				// same day and the criterion matches by day.
				keyword.SetValue(sourceDate.Date);
				queryElementAdded = documentQuery.AddKeyword(keyword, op: KeywordOperator.Equals, relation: searchIndependently ? KeywordRelation.SearchIndependently : KeywordRelation.SearchWithinType);

				if (!queryElementAdded)
				{
					_trace.Write(WorkflowTraceLevel.Error, $"Failed to add target keyword type [{targetKeywordType.ID}] {targetKeywordType.Name} value '{sourceDate.Date}' (from Date) to query");
				}
			}
			return queryElementAdded;
		}

		// Copy property bag date(s) to portfolio query date element
		private long AddDatesFromProperty(DocumentQuery documentQuery, IPropertyBag propertyBag, string propertyName, bool isDocDate)
		{
			DoNotVerify(documentQuery);
			DoNotVerify(propertyBag);
			DoNotVerify(propertyName);

			long queryElementCount = 0L;

			// The typed overload gives DateTime values directly, so no string parsing takes place.
			// A missing property adds no criterion.
			if (!_propertyBagService.TryGetPropertyArray(propertyBag, _trace, propertyName, out DateTime[] dateValues))
			{
				_trace.Write(WorkflowTraceLevel.Warning, $"No source property '{propertyName}'");
			}
			else
			{
				foreach (DateTime value in dateValues)
				{
					if (!AddDate(documentQuery, value, isDocDate))
					{
						_trace.Write(WorkflowTraceLevel.Warning, $"Failed to copy source property '{propertyName}' ({value}) -> target date {value.Date} ({isDocDate})");
					}
					else
					{
						queryElementCount++;
					}
				}
			}
			return queryElementCount;
		}

		/// <summary>
		/// Parses a date string under the current culture, then adds the date criterion. Empty or
		/// unparsable strings trace a warning and return false.
		/// </summary>
		private bool AddDate(DocumentQuery documentQuery, string value, bool isDocDate)
		{
			DoNotVerify(documentQuery);
			DoNotVerify(value);

			bool queryElementAdded = false;
			if (value.IsNullOrEmpty())
			{
				_trace.Write(WorkflowTraceLevel.Warning, "addDate: Source string is null or empty");
			}
			else
			{
				if (!DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime sourceDateTime))
				{
					_trace.Write(WorkflowTraceLevel.Warning, $"addDate: Source string '{value}' is not a valid date");
				}
				else
				{
					queryElementAdded = AddDate(documentQuery, sourceDateTime, isDocDate);
				}
			}
			return queryElementAdded;
		}

		/// <summary>
		/// Picks the element by isDocDate, either document date or stored date, and drops the time
		/// of day. It returns true after every call, so callers count each date passed in.
		/// </summary>
		private bool AddDate(DocumentQuery documentQuery, DateTime value, bool isDocDate)
		{
			DoNotVerify(documentQuery);

			if (isDocDate)
			{
				documentQuery.AddQueryElement(new DocumentDateQueryElement(_session.DataSourceName, value.Date));
			}
			else
			{
				documentQuery.AddQueryElement(new StoredDateQueryElement(_session.DataSourceName, value.Date));
			}
			return true;
		}

		// Copy source keyword date(s) to portfolio query date element
		private long AddDatesFromSourceKeyword(DocumentQuery documentQuery, IWorkItem source, long keywordId, bool isDocDate)
		{
			DoNotVerify(documentQuery);
			DoNotVerify(source);
			DoNotVerify(keywordId);

			long queryElementCount = 0L;

			// -7 and -6 read the item's own initial date and date. Any other ID names a keyword
			// type whose date values are each added.
			switch (keywordId)
			{
				case StoredDateMappingID:
					if (!AddDate(documentQuery, source.InitialDate, isDocDate))
					{
						_trace.Write(WorkflowTraceLevel.Warning, $"Failed to copy source document date {source.InitialDate} -> target date ({isDocDate})");
					}
					else
					{
						queryElementCount++;
					}
					break;
				case DocumentDateMappingID:
					if (!AddDate(documentQuery, source.Date, isDocDate))
					{
						_trace.Write(WorkflowTraceLevel.Warning, $"Failed to copy source document date {source.Date} -> target date ({isDocDate})");
					}
					else
					{
						queryElementCount++;
					}
					break;
				default:
					// The default case casts the source to IWorkItemWithKeywords without checking
					// it. Each keyword of a date-kind type adds its own date criterion.
					KeywordType sourceDateType = KeywordType.FromID(_session.DataSourceName, keywordId);
					if (!sourceDateType.IsDateKind())
					{
						_trace.Write(WorkflowTraceLevel.Warning,
							$"Cannot use source {sourceDateType.DataType} keyword type '{sourceDateType}' as date");

					}
					else
					{
						foreach (Keyword sourceKeyword in ((IWorkItemWithKeywords)source).GetKeywordsOfType(sourceDateType))
						{
							// add query element
							DateTime value = sourceKeyword.GetValue<DateTime>();
							if (!AddDate(documentQuery, value, isDocDate))
							{
								_trace.Write(WorkflowTraceLevel.Warning, $"Failed to copy source keyword '{sourceKeyword}' -> target date {value.Date} ({isDocDate})");
							}
							else
							{
								queryElementCount++;
							}
						}
					}
					break;
			}

			return queryElementCount;
		}

		// Copy property bag document handle(s) to portfolio query doc handle element
		private long AddDocumentHandlesFromProperty(DocumentQuery documentQuery, IPropertyBag propertyBag, string propertyName)
		{
			DoNotVerify(documentQuery);
			DoNotVerify(propertyBag);
			DoNotVerify(propertyName);

			long queryElementCount = 0L;

			if (!_propertyBagService.TryGetPropertyArray(propertyBag, _trace, propertyName, out long[] documentHandles))
			{
				_trace.Write(WorkflowTraceLevel.Warning, $"No source property '{propertyName}'");
			}
			else
			{
				// filter -1, 0, and duplicates
				System.Collections.Generic.HashSet<long> discreteNonnullDocHandles = new System.Collections.Generic.HashSet<long>();
				// For example, handles 5, 0, -1, 5 and 9 leave the set {5, 9}, and the count is 2.
				foreach (long handle in documentHandles)
				{
					if (handle > 0L)
					{
						discreteNonnullDocHandles.Add(handle);
					};
				}
				// The element is added even when the set is empty. The count is then 0, so an
				// all-invalid array counts as a mapping that produced nothing.
				documentQuery.AddQueryElement(new DocumentHandleQueryElement(discreteNonnullDocHandles));
				queryElementCount = discreteNonnullDocHandles.Count;
			}

			return queryElementCount;
		}

		/// <summary>
		/// Parses one handle string and adds a single-handle element only for values above 0.
		/// Returns whether it was added.
		/// </summary>
		private bool AddDocumentHandle(DocumentQuery documentQuery, string value)
		{
			DoNotVerify(documentQuery);
			DoNotVerify(value);

			bool isDocumentHandle = false;
			if (Int64.TryParse(value, out long handle) && (handle > 0))
			{
				documentQuery.AddQueryElement(new DocumentHandleQueryElement(EnumerableUtils.AsEnumerable(handle)));
				isDocumentHandle = true;
			}
			return isDocumentHandle;
		}

		/// <summary>
		/// Passes the instance's folder type, template and filter settings to the static builder,
		/// which other code can also call directly.
		/// </summary>
		private DocumentResults GetDocumentsByFolderType(IWorkItem document)
		{
			DoNotVerify(document);

			FolderType folderType = _supportRelatedDocumentQuery.FolderType;
			return GetDocumentsByFolderTypeImpl(_session, folderType, document, _originalDocumentQuery, this._options.FilterType, _options.LegacyQueueOrLifecycleIDs, _options.GenericQueueOrLifecycleIDs);
		}

		/// <summary>
		/// Builds a folder from the item's keywords and queries for documents in it. Handles found
		/// on the item also become separate ID queries. Up to four queries may be combined: the
		/// folder query, its other workflow filter variant, and a handle query for each.
		/// </summary>
		public static DocumentResults GetDocumentsByFolderTypeImpl(Session session, FolderType folderType, IWorkItem document, DocumentQuery docQueryTempl,
		RelatedFilterType filterType, List<long> legacyQorLCIDs, List<long> genericQorLCIDs)
		{
			DoNotVerify(session);
			DoNotVerify(folderType);
			DoNotVerify(document);
			DoNotVerify(docQueryTempl);
			DoNotVerify(legacyQorLCIDs);
			DoNotVerify(genericQorLCIDs);

			// initialize
			if (folderType == null)
			{
				throw new TaskTypeConfigurationException("Invalid related folder type configured");
			}

			// Handle keywords are collected only when the folder type itself includes the handle
			// keyword type. Otherwise they are ignored, neither copied nor collected.
			bool docHandlePresent = (folderType.KeywordTypes.Find(DocumentHandleKeywordTypeID) != null);
			Folder folder = folderType.CreateFolder(session);
			// The document must carry keywords. Other work items throw InvalidCastException at
			// this cast.
			ICoreObjectList<IKeyword> workItemKeywords = ((IWorkItemWithKeywords)document).Keywords;

			List<long> documentHandles = new List<long>();
			int foldersCopied = 0;
			foreach (Keyword keyword in workItemKeywords)
			{
				if (keyword.KeywordType.ID == DocumentHandleKeywordTypeID)
				{
					if (docHandlePresent)
					{
						long documentHandle = 0L;
						// Handle values are parsed from their localized strings. "1234" adds 1234
						// once, and unparsable or repeated values are dropped.
						if (Int64.TryParse(keyword.GetLocalizedString(), out documentHandle))
						{
							if (!documentHandles.Contains(documentHandle))
							{
								documentHandles.Add(documentHandle);
							}
						}
					}
				}
				else
				{
					// copy keyword to folder
					if (folder.TryAddKeyword(keyword, KeywordCopyOptions.None, FailureOptions.None))
					{
						// Only keywords the folder accepts are counted. That count decides whether
						// any common keyword was found.
						foldersCopied++;
					}
				}
			}

			DocumentResults dr = null;

			// With no copied keywords and no handle keyword type in the folder, there is nothing
			// to match on, so empty results are returned with a warning.
			if ((foldersCopied == 0) && (!docHandlePresent))
			{
				Workflow.Core.Trace.WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Warning, 1, $"No common keywords for folder type [{folderType.ID}] {folderType.Name} on Item {document.IdentificationStringLong}");
				dr = new DocumentResults(session);
			}
			else
			{
				// We need a copy so as not to overwrite the current document query.
				DocumentQuery docQuery = (DocumentQuery)docQueryTempl.Clone();
				docQuery.Distinct = true;

				DocumentQuery additionalQuery = null;
				
				// Filters are added before the handle queries are cloned, so those clones inherit
				// the same workflow filter elements.
				if (filterType != RelatedFilterType.NoFilters)
				{
					AddQueueOrLifecycleFilterQueryElementsImpl(session, docQuery, filterType, legacyQorLCIDs, genericQorLCIDs, out additionalQuery);
				}


				// The folder gets the current document's own ID as its handle keyword value.
				if (docHandlePresent)
				{
					KeywordType documentHandleKeywordType = KeywordType.GetSystemKeywordType(session.DataSourceName, SystemKeywordTypes.DocumentHandle);
					Keyword docHandleKeyword = KeywordType.CreateKeyword(session, (IKeywordType)documentHandleKeywordType);
					docHandleKeyword.SetLocalizedString(document.ID.ToString());

					if (folder.TryAddKeyword(docHandleKeyword, KeywordCopyOptions.None, FailureOptions.None))
					{
						foldersCopied++;
					}
				}

				DocumentQuery docHandleQueryLegacy = null, docHandleQueryGeneric = null;
				// The handle queries are cloned before the folder is added to docQuery. They match
				// by ID list and queue or lifecycle filters only, not by folder keywords.
				if (documentHandles.Count > 0)
				{
					docHandleQueryLegacy = (DocumentQuery)docQuery.Clone();

					if (additionalQuery != null)
					{
						docHandleQueryGeneric = (DocumentQuery)additionalQuery.Clone();
					}

					docHandleQueryLegacy.AddIDList(documentHandles);
					if (docHandleQueryGeneric != null)
					{
						docHandleQueryGeneric.AddIDList(documentHandles);
					}
				}

				// The folder criteria go only into the main query and its other workflow filter
				// variant.
				docQuery.AddFolder(folder);

				if (additionalQuery != null)
				{
					additionalQuery.AddFolder(folder);
				}

				// compound query
				if ((additionalQuery == null) &&
						  (docHandleQueryLegacy == null))
				{
					dr = docQuery.Execute();
				}
				else
				{
					// Queries are added in a fixed order: folder query, its filter variant, then
					// the handle queries. The generic handle query is added only together with the
					// legacy one.
					CompoundDocumentQuery compoundQuery = new CompoundDocumentQuery(session);

					compoundQuery.AddQuery(docQuery);
					if (additionalQuery != null)
						compoundQuery.AddQuery(additionalQuery);
					if (docHandleQueryLegacy != null)
					{
						compoundQuery.AddQuery(docHandleQueryLegacy);
						if (docHandleQueryGeneric != null)
							compoundQuery.AddQuery(docHandleQueryGeneric);
					}
					dr = compoundQuery.Execute();
				}
			}
			return dr;
		}

		/// <summary>
		/// Display-mode folder query. It builds a folder from the item's keywords and adds the
		/// item's own handle as a separate ID query. It honours the folder sort order and any
		/// custom filter or template from the supplied filter query.
		/// </summary>
		private DocumentResults GetDocumentsByWorkFolder(IWorkItem document)
		{
			DoNotVerify(document);

			FolderType folderType = _supportRelatedDocumentQuery.FolderType;

			if (folderType == null)
			{
				_trace.Write(WorkflowTraceLevel.Warning, "The specified folder not found. Either it is invalid or the user does not have rights to it.");
				// A missing folder type returns results without a session. GetDocuments attaches
				// the session afterwards.
				return new DocumentResults();
			}

			Folder folder = folderType.CreateFolder(_session);
			// Handle keywords are excluded here, and the folder type's handle keyword is set from
			// document.ID below if the folder type has one.
			foreach (Keyword itemKeyword in ((IWorkItemWithKeywords)document).Keywords)
			{
				if (itemKeyword.KeywordType.ID != DocumentHandleKeywordTypeID)
				{
					folder.TryAddKeyword(itemKeyword);
				}
			}

			// We need a copy so as not to overwrite the current document query.
			// The originalQuery was created by the constructor and contains
			// the selected query, if there is one.
			CompoundDocumentQuery compoundQuery = new CompoundDocumentQuery(_session);
			// Both clones are made before any folder criteria are added, so the handle query stays
			// a pure ID lookup on top of the template.
			DocumentQuery docQuery = (DocumentQuery)_originalDocumentQuery.Clone();
			DocumentQuery docHandleQuery = (DocumentQuery)_originalDocumentQuery.Clone();
			bool usingDocHandleQuery = false;

			// Check folder type for document handle - if the folder type doesn't
			// have a document handle (!!), we don't want to query for it either.
			// (It's possible under some circumstances to have a doc handle on the current
			// document when the folder type doesn't include it.)
			bool docHandlePresent = false;
			// Scans the folder type's keyword types for the handle type. Its presence controls
			// both the folder's own handle value and the separate handle query.
			foreach (KeywordType folderKeywordType in folder.FolderType.KeywordTypes)
			{
				if (folderKeywordType.ID == DocumentHandleKeywordTypeID)
				{
					docHandlePresent = true;
					break;
				}
			}

			if (docHandlePresent)
			{
				KeywordType documentHandleKeywordType = KeywordType.GetSystemKeywordType(_session.DataSourceName, SystemKeywordTypes.DocumentHandle);
				Keyword docHandleKeyword = KeywordType.CreateKeyword(_session, (IKeywordType)documentHandleKeywordType);
				docHandleKeyword.SetLocalizedString(document.ID.ToString());

				folder.TryAddKeyword(docHandleKeyword, KeywordCopyOptions.None, FailureOptions.None);

				// Pull the doc handle off of the current document
				// and add it to the doc handle query.
				foreach (Keyword itemKeyword in ((IWorkItemWithKeywords)document).Keywords)
				{
					if (itemKeyword.KeywordType.ID == DocumentHandleKeywordTypeID)
					{
						long itemKwVal = 0L;
						if (Int64.TryParse(itemKeyword.GetLocalizedString(), out itemKwVal))
						{
							// A range from one value to the same value matches a single document.
							// Handle 55 becomes the range 55 to 55.
							docHandleQuery.AddIDRange(itemKwVal, itemKwVal);
							usingDocHandleQuery = true;
						}
					}
				}
			}

			// With a handle-sorted folder type, the main query sorts by handle, newest first. The
			// handle query gets no sort.
			if (docHandlePresent && (folder.FolderType.FolderSortOrder == FolderType.SortOrder.DocumentHandle))
			{
				// maintain only sort attribute
				docQuery.AddSortAttribute(DisplayItemAttribute.DocumentHandle, DisplayItemOrder.Descending);
			}

			// Whether the folder is combined with an existing custom filter follows
			// docQuery.HasCustomFilter, which comes from the supplied filter query.
			docQuery.AddFolder(folder, false, docQuery.HasCustomFilter);

			// The status option is set only when the data source's system property is off, and
			// only on the main query.
			if (!SystemProperties.GetSystemProperties(_session.DataSourceName).AddPlusZeroToWFStatusQueries)
			{
				docQuery.DoNotAddPlusZeroToStatusInWF = true;
			}

			compoundQuery.AddQuery(docQuery);
			if (usingDocHandleQuery)
			{
				compoundQuery.AddQuery(docHandleQuery);
			}

			DocumentResults dr = null;

			// A folder template without a custom filter runs as plain document results. Otherwise
			// the main query's display items are copied to the compound query and run as work
			// folder results.
			if (!docQuery.HasCustomFilter && (_supportRelatedDocumentQuery.FolderTemplate != null))
			{
				dr = compoundQuery.Execute();
			}
			else
			{
				List<QueryDisplayItem> displayItemList = docQuery.DisplayItems;
				compoundQuery.DisplayItems.AddRange(displayItemList);
				dr = compoundQuery.Execute<WorkFolderDocumentResults>();
			}

			// Security keyword handling on the results follows the main query, which inherited it
			// from the template.
			if (dr != null)
			{
				// set query flags
				dr.IgnoreSecurityKeywords = docQuery.IgnoreSecurityKeywords;
			}
			else
			{
				dr = new DocumentResults();
			}

			return dr;
		}

		/// <summary>
		/// Queries the single document identified by AssociatedPrimaryDocumentID, with the same
		/// filter handling as the handle path.
		/// </summary>
		private DocumentResults GetDocumentsByAssociatedPrimaryDoc()
		{
			// An ID of 0 means no associated primary document was supplied, so empty results are
			// returned with a warning.
			if (_supportRelatedDocumentQuery.AssociatedPrimaryDocumentID == 0L)
			{
				_trace.Write(WorkflowTraceLevel.Warning, "Relationship type is only valid for tasks executed via drag and drop from the work folder");
				return new DocumentResults(_session);
			}

			// Clone the document query to avoid stepping on the original.
			DocumentHandleQueryElement docHandleQueryElement =
				new DocumentHandleQueryElement(new List<long> { _supportRelatedDocumentQuery.AssociatedPrimaryDocumentID });

			// The cloned template gets a one-item handle element, so only that document can match
			// before filters apply.
			DocumentQuery docQuery = (DocumentQuery)_originalDocumentQuery.Clone();
			docQuery.AddQueryElement(docHandleQueryElement);

			DocumentResults dr = null;
			if (_options.FilterType == RelatedFilterType.NoFilters)
			{
				// add NO queue/lifecycle filters or additional query
				dr = docQuery.Execute();
			}
			else
			{
				// gather queue/lifecycle filters
				DocumentQuery additionalQuery;
				AddQueueOrLifecycleFilterQueryElements(docQuery, out additionalQuery);

				if (additionalQuery == null)
				{
					dr = docQuery.Execute();
				}
				else
				{
					CompoundDocumentQuery compoundQuery = new CompoundDocumentQuery(_session);
					compoundQuery.AddQuery(docQuery);
					compoundQuery.AddQuery(additionalQuery);
					dr = compoundQuery.Execute();
				}
			}
			return dr;
		}

		// This method adds queue/lifecycle filter query elements to a document
		// query.  If two elements are required, we force an unity enhancement
		// preventing the additional query from returning duplicate results.
		private void AddQueueOrLifecycleFilterQueryElements(DocumentQuery initialQuery, out DocumentQuery additionalQuery)
		{
			DoNotVerify(initialQuery);

			// Passes the instance's filter type and ID lists to the static helper that the folder
			// type path also uses.
			AddQueueOrLifecycleFilterQueryElementsImpl(_session, initialQuery, _options.FilterType, _options.LegacyQueueOrLifecycleIDs, _options.GenericQueueOrLifecycleIDs, out additionalQuery);
		}

		/// <summary>
		/// Builds legacy and generic workflow filter elements. When both exist, the legacy one goes
		/// into initialQuery and the generic one into a clone returned as additionalquery. When
		/// only one exists, it goes into initialQuery and additionalquery is null.
		/// </summary>
		static private void AddQueueOrLifecycleFilterQueryElementsImpl(Session session, DocumentQuery initialQuery, RelatedFilterType filterType, List<long> legacyQorLCIDs, List<long> genericQorLCIDs, out DocumentQuery additionalquery)
		{
			DoNotVerify(session);
			Guard.VerifyArgumentNotNull(initialQuery, "initialQuery");
			DoNotVerify(legacyQorLCIDs);
			DoNotVerify(genericQorLCIDs);
			DoNotVerify(genericQorLCIDs);
			LegacyWorkItemInWorkflowQueryElement legacyQueryElement = null;
			UnityWorkItemInWorkflowQueryElement queryElement = null;
			switch (filterType)
			{
				case RelatedFilterType.NoFilters:
					break;

				// AllQueues builds both elements with no ID list, so it always leads to a second
				// query.
				case RelatedFilterType.AllQueues:
					legacyQueryElement = new LegacyWorkItemInWorkflowQueryElement(session, WorkItemType.Document, 0L);
					queryElement = new UnityWorkItemInWorkflowQueryElement(session, WorkItemType.Document, 0L);
					break;

				case RelatedFilterType.SelectedQueue:
				case RelatedFilterType.SelectedLifecycle:

					// SelectedQueue filters by queue IDs and SelectedLifecycle by lifecycle IDs.
					// An empty or missing list skips that kind of element.
					bool isSelectedQueue = ((filterType == RelatedFilterType.SelectedQueue) ? true : false);
					if (legacyQorLCIDs.HasItems())
					{
						legacyQueryElement = new LegacyWorkItemInWorkflowQueryElement(session, WorkItemType.Document, 0L, legacyQorLCIDs, filterbyqueues: isSelectedQueue);
					}
					if (genericQorLCIDs.HasItems<long>())
					{
						queryElement = new UnityWorkItemInWorkflowQueryElement(session, WorkItemType.Document, 0L, genericQorLCIDs, filterbyqueues: isSelectedQueue);
					}
					break;

				default:
					break;
			}
			// add QueueOrLifecycleFilters to the supplied query, potentially
			// creating 2 queries, and as little busy-work for combining those
			// queries back in the calling method(s)
			additionalquery = null;
			// The clone is made before the legacy element is added, so additionalquery holds only
			// the generic element. For example, legacy IDs {3} and generic IDs {4} give two
			// queries, while legacy {3} alone gives one.
			if (legacyQueryElement != null)
			{
				if (queryElement != null)
				{
					// prepare queryElement for a compound query
					additionalquery = (DocumentQuery)initialQuery.Clone();
					additionalquery.AddQueryElement(queryElement);

					// prevent duplicate results from compound query
					additionalquery.ForceDistinctResults = true;
				}

				initialQuery.AddQueryElement(legacyQueryElement);
			} else if (queryElement != null)
			{
				// With only a generic element, it goes straight into initialQuery and no second
				// query is made.
				initialQuery.AddQueryElement(queryElement);
			}

		}

		/// <summary>
		/// This will verify that the current item meets the preconditions to execute the related document query
		/// </summary>
		/// <param name="workItem"></param>
		/// <returns></returns>
		private bool ContinueRelatedDocumentQuery(IWorkItem workItem)
		{
			// Returns true unless RequireCommonKeyPresent is set and a check fails. Relation types
			// other than the two metadata types and FolderType collect no IDs, so the check passes
			// for them.
			DoNotVerify(workItem);

			// if true, allow Related Documents query to run
			bool commonKeywordPresenceCheck = true;

			// Entity and Json
			List<long> mappedKeywordIDs = new List<long>();

			// if false, do NOT run the Related Documents query
			if (_supportRelatedDocumentQuery.RequireCommonKeyPresent)
			{
				// Metadata relations collect source keyword type IDs from their mappings.
				// FolderType collects the keyword type IDs of all document types related to the
				// folder type.
				switch (_supportRelatedDocumentQuery.RelationType)
				{
					case PortfolioRelationType.CommonMetadata:
					case PortfolioRelationType.SelectCommonMetadata:
					{
						foreach (PortfolioMappingDetail mapping in _supportRelatedDocumentQuery.MetadataMappings)
						{
							if (mapping.TargetMappingType != PortfolioRelationMappingType.SystemDocumentData)
							{
								_trace.Write(WorkflowTraceLevel.Warning, $"Invalid mapping type {mapping.TargetMappingType}");
							}
							else
							{
								// first optional part of conjunction below
								if (mapping.SourceMappingType == PortfolioRelationMappingType.JsonItemFieldValue)
								{
									// A JSON field mapping on a non-JSON item is skipped entirely,
									// and its source ID is not collected.
									if (!(workItem is JsonWorkItem jsonItem))
									{
										continue;
									}

									commonKeywordPresenceCheck = JsonItemHasFieldValue(jsonItem, mapping.SourceMappingValue);
									if (!commonKeywordPresenceCheck)
									{
										// The break leaves only the mapping loop. The abort still
										// happens because commonKeywordPresenceCheck stays false;
										// the keyword check below is then skipped.
										break;
									}
								}

								// second optional part of conjunction above
								if (mapping.SourceMappingType == PortfolioRelationMappingType.JsonItemFieldValue ||
								    mapping.SourceMappingType == PortfolioRelationMappingType.SystemDocumentData)
								{	

									// Only positive source IDs are collected, without repeats.
									// Mappings with source IDs 101, 101 and -6 give the list
									// {101}.
									if (mapping.SourceMappingID > 0
									    && !mappedKeywordIDs.Contains(mapping.SourceMappingID))
									{
										mappedKeywordIDs.Add(mapping.SourceMappingID);
									}
								}
							}
						}
							
						break;
					}

					case PortfolioRelationType.FolderType:
					{
						// A null folder type collects nothing, so the check passes.
						if (_supportRelatedDocumentQuery.FolderType is FolderType folderType)
						{
							foreach (DocumentTypeRelationship docsWeCanSee in folderType.DocumentTypeRelationships)
							{
								if (docsWeCanSee?.KeywordTypes != null)
								{
									foreach (KeywordType keywordType in docsWeCanSee.KeywordTypes)
									{
										if (keywordType?.ID > 0
										    && !mappedKeywordIDs.Contains(keywordType.ID))
										{
											mappedKeywordIDs.Add(keywordType.ID);
										}
									}
								}
							}
						}
						break;
					}
				}

				// The keyword check runs only when no JSON field came up empty and at least one ID
				// was collected.
				if (commonKeywordPresenceCheck && mappedKeywordIDs.Count > 0)
				{
					commonKeywordPresenceCheck = WorkflowUtils.AreAllCommonKeywordsPresent(workItem, mappedKeywordIDs);
				}

				if (!commonKeywordPresenceCheck)
				{
					_trace.Write(WorkflowTraceLevel.Warning, "Related document query aborted: primary document does NOT have all common keywords present");
				}
			}

			// When the check fails, GetDocuments runs no query and passes null results on.
			return commonKeywordPresenceCheck;
		}


		/// <summary>
		/// Evaluate whether a specified field name on a current JSON work item reports
		/// a non-empty value as an indication that the Related Documents query should proceed.
		/// </summary>
		/// <param name="jsonItem">JSON portfolio-aware work item</param>
		/// <param name="fieldName">name of the field</param>
		/// <returns>true if the json item has one or more non-null/non-empty string values or false
		/// otherwise</returns>
		private bool JsonItemHasFieldValue(JsonWorkItem jsonItem, string fieldName)
		{
			// A null item counts as having no data.
			if (jsonItem == null)
			{
				return false;
			}
			bool hasMeaningfulData = true;
			System.TypeCode dataTypes;
			// Runs the path and reports whether any matched value is non-empty as a string. An
			// empty match list gives false, and values "" and "x" give true.
			IEnumerable<object> values = jsonItem.ExecuteJsonPath(fieldName, out dataTypes);
			if (!values.HasItems())
			{
				hasMeaningfulData = false;
			}
			else
			{
				bool foundOneVal = false;
				foreach (var val in values)
				{
					if (val.ToString().IsNotNullOrEmpty())
					{
						foundOneVal = true;
						break;
					}
				}

				hasMeaningfulData = foundOneVal;
			}

			return hasMeaningfulData;
		}


		/// <summary>
		/// If any of the columns require multiple values, the document query will
		/// return duplicates, so we need to flag it to be limited to distinct results
		/// </summary>
		/// <param name="filterQuery">the real query that includes display items</param>
		/// <returns></returns>
		private bool DisplayCoumnsAllowMultiples(DocumentQuery filterQuery)
		{
			// A null filter query returns false, as in background mode.
			DoNotVerify(filterQuery);

			bool result = false;
			if (filterQuery == null)
			{
				return false;
			}
			// Display items are inspected only when the filter query also has a custom query.
			if (filterQuery.CustomQuery != null && filterQuery.DisplayItems != null)
			{
				foreach (QueryDisplayItem displayItem in filterQuery.DisplayItems)
				{
					// metadata keyword values
					if (displayItem.Type == DisplayItemTokenType.Keyword)
					{
						// The first keyword display item decides the result, so later items are
						// not examined.
						return true;
					}
					// document title, category title, source document handle
					if (displayItem.TokenValue == DisplayItemAttribute.CategoryTitle ||
						  displayItem.TokenValue == DisplayItemAttribute.CompositeTitle ||
					  	displayItem.TokenValue == DisplayItemAttribute.SourceHandle)
					{
						return true;
					}
				}
			}
			return result;
		}
		#endregion
	}
}
#endregion
