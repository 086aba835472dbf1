/*
 * Feeds the WorkView objects of one class to the dtSearch indexer as a DataSource stream. The
 * constructor builds a view filter that lists the stock and full-text attribute columns, counts
 * the class's objects and opens a cursor over their IDs. The indexer then calls GetNextDoc again
 * and again. Each call pulls IDs from that cursor in groups of 100, loads their view data through
 * a query built from the stored filter, and hands out one object as the current document, with at
 * most one related document's bytes attached. Every object handed out is registered with the
 * catalog, and the elapsed time is recorded when the stream ends.
 */
using dtSearch.Engine;
using Meldanix.Common.Core.WorkView;
using Meldanix.Core.FullText;
using Meldanix.Logging;
using Meldanix.Types;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Core.FilterQuery;
using Meldanix.WorkView.Core.Services;
using Meldanix.WorkView.Providers;
using System;
using System.Windows.Forms;

namespace Meldanix.WorkView.Core.FullText
{
	/// <summary>
	/// Provide a dtSearch DataSource object that provides information from a
	/// WorkView class
	/// </summary>
	public class DTLoadClassDataSource : DataSource, Meldanix.WorkView.FullText.IDTLoadClassDataSource
	{
		/// <summary>
		/// Byte limit passed to GetDocumentContents when a related document's contents are fetched.
		/// </summary>
		private const long _maxDocSize = 10000000; //10 megabytes

		private IClass _sourceClass;
		private ICoreObjectList<IFullTextAttribute> _ftattrs;
		private IQueryResults _results;
		private IQueryResultsCursor _idResults;
		private long _catalogID = 0;
		private long _classID = 0;
		private long _total = 0;
		private long _count = 0;
		private Meldanix.Core.FullText.FtCatalog _catalog;
		private ISession _session;
		private string _formTitlePattern;
		private DateTime _start;
		private TimeSpan _elapsedTime;
		private string _defaultObjectName = "";
		private ICoreObjectList<IAttribute> _attributes;
		private byte[] _emptyBytes = new byte[0];
		private long _currentProgress = -1;
		private string _formTitleSuffix = "";
		/// <summary>
		/// MakeTextFromViewData fills this list with pairs of related object ID and object data ID.
		/// GetNextDoc uses only the first pair and then clears the list.
		/// </summary>
		private System.Collections.Generic.List<long[]> _relatedDocuments = new System.Collections.Generic.List<long[]>();
		private long _relatedToObjectID = 0;
		private IFilter _filter = null;

		private IDataObjectHelper _dataObjectHelper = null;
		private IInstitutionService _instituionService = null;
		private ILegacyWorkView _legacyWorkView = null;
		private Meldanix.Providers.IDocumentProvider _documentProvider = null;
		private IAttributeProvider _attributeProvider = null;

		internal DTLoadClassDataSource(IDataObjectHelper dataObjectHelper, IInstitutionService instituionService, Meldanix.Providers.IDocumentProvider documentProvider, IAttributeProvider attributeProvider, ILegacyWorkView legacyWorkView, ISession session, IClass wvClass, Meldanix.Core.FullText.FtCatalog catalog) : base()
		{
			_dataObjectHelper = dataObjectHelper;
			_instituionService = instituionService;
			_legacyWorkView = legacyWorkView;
			_documentProvider = documentProvider;
			_attributeProvider = attributeProvider;

			_session = session;
			_catalog = catalog;
			_catalogID = catalog.ID;
			_classID = wvClass.ID;
			_sourceClass = wvClass;

			// The title prefix names the class; when the count is known, _formTitleSuffix later
			// adds it, e.g. " of 250".
			_formTitlePattern = string.Format("Indexing {0}: completed ", _sourceClass.Name);

			// Get the Full Text Attributes for the class
			_ftattrs = _sourceClass.GetFullTextAttributes(catalog.ID);

			// Application, template, attribute-group and case-part classes get no stock columns,
			// so for them the filter holds only the full-text attributes.
			bool isAppOrPart = _sourceClass.IsAnyFlagSet(ClassFlags.Application | ClassFlags.ApplicationTemplate |
				ClassFlags.AttributeGroup | ClassFlags.CasePartsAttributeGroup | ClassFlags.CasePart);

			//// Generate a filter
			IFilter filter = dataObjectHelper.ProviderAccess.FilterProvider.GetClassFilter(session.DataSourceName, dataObjectHelper, wvClass.ID);

			// Add the stock attributes: ObjectID, Name, Create Date, Revision Date

			if (!isAppOrPart)
			{
				// The stock columns go in first so that every view row GetNextDoc reads has them;
				// the create and revision dates are read back there by stock attribute ID.
				filter.AddViewAttribute(Convert.ToString((long)StockAttributeID.ObjectID), "_objectID");
				filter.AddViewAttribute(Convert.ToString((long)StockAttributeID.CreateDate), "_createdDate");
				filter.AddViewAttribute(Convert.ToString((long)StockAttributeID.RevisionDate), "_revisionDate");

				// Institution?
				if (_instituionService.IsInstitutionalLevel3(session.DataSourceName, wvClass))
				{
					filter.AddViewAttribute(Convert.ToString((long)StockAttributeID.Institution), "_institution");
				}
			}

			//Add all full text attributes which are not a related attribute (0) and for the specified catalogID
			foreach (IFullTextAttribute attr in _ftattrs)
			{
				// Each full-text attribute of this catalog becomes a view column named by its
				// FieldName.
				filter.AddViewAttribute(attr.DataAddress, attr.FieldName);
			}

			if (!isAppOrPart)
			{
				// Add the description attribute
				filter.AddViewAttribute(Convert.ToString((long)StockAttributeID.Description), "_name");
			}

			// Kept so that GetNextDoc can build a query with these columns for each group of
			// object IDs.
			_filter = filter;

			var createQueryProperties = new CreateClassFilterQueryProps(session, _sourceClass, true);
			IFilterQuery filterQuery = dataObjectHelper.ServiceAccess.FilterQueryService.CreateFilterQuery(createQueryProperties);

			DateTime start = DateTime.Now;

			// The count serves only as the denominator of the progress percentage in GetNextDoc;
			// the IDs themselves come from the cursor opened below.
			_count = filterQuery.ExecuteForCount();

			// Zero may be returned if query is too expensive to execute. Use 1 to prevent a divide-by-zero exception below.
			if (_count == 0)
			{
				_count = 1;
			}
			else
			{
				// The suffix shows the count only when the query returned a real one.
				_formTitleSuffix = " of " + _count.ToString();
			}
			DateTime beforeCursor = DateTime.Now;
			TimeSpan countDuration = beforeCursor - start;
			start = beforeCursor;

			// The cursor yields raw rows of object IDs, which GetNextDoc drains 100 at a time; it
			// is set to null once a short group shows that it is exhausted.
			_idResults = filterQuery.ExecuteCursor();
			DateTime afterCursor = DateTime.Now;
			TimeSpan cursorDuration = afterCursor - start;
			start = afterCursor;

			// Create a dummy object to be reused
			DocName = "";
			// Placeholder values keep the DataSource properties defined until the first GetNextDoc
			// call overwrites them.
			DocDisplayName = "";
			DocModifiedDate = System.DateTime.Now;
			DocCreatedDate = System.DateTime.Now;
			DocText = "";
			DocFields = "";
			DocIsFile = false;

			// Processes pending Windows Forms messages after the count and cursor queries.
			System.Windows.Forms.Application.DoEvents();
			_start = System.DateTime.Now;
			_total = 0;
		}

		#region IDTLoadClassDataSource Members

		/// <summary>
		/// Records how long the document stream ran, measured from the end of construction;
		/// ElapsedTime returns this value.
		/// </summary>
		private void processingDone()
		{
			_elapsedTime = System.DateTime.Now - _start;
		}

		public void Complete()
		{
			System.Windows.Forms.Application.DoEvents();
		}

		private ICoreObjectList<IAttribute> Attributes
		{
			get
			{
				if (_attributes == null)
				{
					_attributes = _dataObjectHelper.ProviderAccess.AttributeProvider.GetAttributes(_session.DataSourceName);
				}
				return _attributes;
			}
		}

		/// <summary>
		/// Builds the class display name followed by its applications in parentheses, then caches
		/// it. A class "Invoice" in applications A and B gives "Invoice (A, B)", and with no
		/// applications just "Invoice". An empty result is rebuilt on each access.
		/// </summary>
		private string DefaultObjectName
		{
			get
			{
				if (_defaultObjectName.Length == 0)
				{
					_defaultObjectName = _sourceClass.DisplayNameLocalized;
					bool first = true;
					foreach (IApplication app in _sourceClass.Applications)
					{
						string sep = ", ";
						if (first)
						{
							sep = " (";
							first = false;
						}
						_defaultObjectName = string.Format("{0}{1}{2}",
							_defaultObjectName, sep, app.NameLocalized);
					}
					if (!first)
						_defaultObjectName += ")";
				}
				return _defaultObjectName;
			}
		}

		/// <summary>
		/// Returns true with the Doc* properties set for the next object, or false once both the
		/// current view results and the ID cursor are used up. When the current results run dry, it
		/// fetches the next group of up to 100 IDs, runs a new query restricted to them and calls
		/// itself again to read the first row.
		/// </summary>
		public override bool GetNextDoc()
		{
			IViewData viewData = null;
			try
			{
				if (_results != null)
					viewData = _results.GetNextViewData();
			}
			catch (Exception ex)
			{
				// A failed read is logged and treated as the end of the current results, so the
				// next ID group is fetched and the stream does not stop.
				ErrorViewerWriter.Write(ex);
				string formatString = "Error getting next document for full text index";
				ErrorViewerWriter.Write(0, formatString);
				viewData = null;
			}

			if (viewData == null)
			{
				if (_idResults == null)
				{
					//no more records
					processingDone();
					return false;
				}

				var nextObjectIds = new System.Collections.Generic.List<long>();
				long counter = 0;
				var row = new System.Collections.Generic.Dictionary<string, object>();
				// Reads at most 100 rows and takes the object ID from the "_1" entry of each raw
				// row.
				while ((row = (System.Collections.Generic.Dictionary<string, object>)_idResults.GetNextRawValue()) != null)
				{
					long t = System.Convert.ToInt64(row["_1"]);
					nextObjectIds.Add(t);
					counter++;
					if (counter == 100)
					{
						break;
					}
				}
				// No IDs remain in the cursor, so the stream ends.
				if (nextObjectIds.Count == 0)
				{
					processingDone();
					return false;
				}

				// A group of fewer than 100 means the cursor is exhausted, so it is dropped. If
				// the last group holds exactly 100, the next read returns no IDs and the check
				// above ends the stream.
				if (nextObjectIds.Count < 100)
				{
					_idResults = null;
				}
				//build a query
				var queryProps = new CreateFilterQueryProps(_session, _filter, true, false);
				IFilterQuery query = _dataObjectHelper.ServiceAccess.FilterQueryService.CreateFilterQuery(queryProps);
				// Restricts the stored filter to the collected IDs through an IN constraint whose
				// value is the IDs joined by commas inside parentheses.
				query.AddConstraint(new FilterQueryConstraintProps("1", wvOperator.IN, "(" + WorkViewUtility.ListToString(nextObjectIds, ',') + ")"));

				//create a new query and execute it to get the next 100
				_results = query.Execute();

				//try this once more
				return GetNextDoc();
			}

			_total++;

			// Report the progress
			long i = (_total * 100) / _count;
			// Progress is the whole-number percentage of objects handed out so far; 50 of 200
			// gives 25. _currentProgress only ever rises.
			if (i > _currentProgress) _currentProgress = i;
			long reportMessageProgress = _total % 100;

			// A class ID of zero means the class, and its full-text attributes for this catalog,
			// are taken from the first row read.
			if (_classID == 0)
			{
				//class id's not included - assume we will get class from view data
				IClass wvClassFromViewData = viewData.GetClass();
				_classID = wvClassFromViewData.ID;
				_ftattrs = wvClassFromViewData.GetFullTextAttributes(_catalogID);
			}

			// Document names take the form WV:objectID.classID, so object 42 of class 7 gives
			// "WV:42.7".
			string docName = string.Format("WV:{0}.{1}", viewData.ID, _classID);
			Meldanix.Core.FullText.Engine.Log("Indexing item: " + docName + ".");
			DocName = docName;
			// Text and bytes are reset on every call so that values from the previous document, or
			// from its related document, do not carry over.
			DocText = "";
			DocBytes = _emptyBytes;
			HaveDocBytes = false;
            DocFields = Meldanix.WorkView.Core.FullText.FullTextProvider.MakeTextFromViewData(viewData, _attributeProvider, _instituionService, _catalogID, true, _relatedDocuments);
            // Mark this document for related indexing?
            if (_relatedDocuments.Count > 0)
            {
                // Remembered so that the related document name below can refer to the owning
                // object.
                _relatedToObjectID = viewData.ID;
            }

            // Not relying on what comes into this method, but using the view data we have already retrieved.
            string createDate = "";
            string modDate = "";
            try
            {
                // Both dates are read from the row's stock columns. If a lookup throws, any date
                // not yet read stays empty.
                createDate = viewData.GetFieldValueBy(((long) StockAttributeID.CreateDate).ToString()).ToString().TrimEnd();
                modDate = viewData.GetFieldValueBy(((long) StockAttributeID.RevisionDate).ToString()).ToString().TrimEnd();
            }
            catch
            {
                WorkViewUtilities.IgnoreException();
            }
			DateTime lastIndexedOn = System.DateTime.Now;

			// An empty date becomes the default DateTime. Any other value is parsed with
			// Convert.ToDateTime under the current culture.
			if (createDate != null && createDate.Length > 0)
				DocCreatedDate = Convert.ToDateTime(createDate);
			else
				DocCreatedDate = new DateTime();

			if (modDate != null && modDate.Length > 0)
				DocModifiedDate = Convert.ToDateTime(modDate);
			else
				DocModifiedDate = new DateTime();

			// Add an additional document from a related document?
			if (_relatedDocuments.Count > 0)
			{
				// Only the first related pair is indexed with this object; the list is cleared so
				// that the next call starts empty.
				long[] relDoc = _relatedDocuments[0];
				_relatedDocuments.Clear();
				long relDocObjectId = relDoc[0];
				long relDocObjectDataId = relDoc[1];

				// Related names embed both IDs. Object 42 of class 7 with related object 9 and
				// data ID 15 gives "WV:42~9[15].7".
				string docName2 = string.Format("WV:{0}~{2}[{3}].{1}", _relatedToObjectID, _classID, relDocObjectId, relDocObjectDataId);
				Meldanix.Core.FullText.Engine.Log(string.Format("    Indexing related document: {0}.", docName2));
				byte[] content = FullTextProvider.GetDocumentContents(_session, _documentProvider, relDocObjectDataId, _maxDocSize, _dataObjectHelper.LegacyWorkView);
				// When contents come back, the bytes become this document's body and a
				// displayTitle field is appended to DocFields; otherwise the object is indexed
				// from its fields alone.
				if (content != null)
				{
					DocBytes = content;
					HaveDocBytes = true;
					DocFields += "*displayTitle\ttrue";
				}
			}
			// Each object handed to the indexer is registered in the catalog with the time of this
			// call.
			_catalog.RegisterItem(_session.DataSourceName, Meldanix.Common.Core.FullText.ProviderType.RecordManagement, viewData.ID, _catalogID, lastIndexedOn, false);
			return true;
		}

		/// <summary>
		/// Leaves the cursor state as it is and only reports success.
		/// </summary>
		public override bool Rewind()
		{
			return true;
		}

		/// <summary>
		/// Count of objects handed out so far. It is also the numerator of the progress percentage,
		/// so setting it shifts the reported progress.
		/// </summary>
		public long Total
		{
			get
			{
				return _total;
			}
			set
			{
				_total = value;
			}
		}

		public TimeSpan ElapsedTime
		{
			get
			{
				return _elapsedTime;
			}
		}

		#endregion IDTLoadClassDataSource Members
	}

}
