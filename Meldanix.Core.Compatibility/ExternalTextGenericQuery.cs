/*
 * Runs a full-text search over documents. Categories and keywords go into an inner DocumentQuery,
 * and constraints go into TextSearchProperties. Execute runs the document query, wraps its results
 * in ExternalTextQueryResults, stores the total hit count, and returns ExternalTextGenericResults
 * whose CreateElement event this class handles to build each element. ExecuteCount works by
 * running Execute in full. Keyword records and sort items are not supported.
 */
using System;


using Meldanix.Core.Text;

namespace Meldanix.Core.Compatibility
{
	internal class ExternalTextGenericQuery<Telement, TelementList> : GenericQuery<Telement, TelementList>, IDisposable
		where Telement : class, ICompatibleElement, new()
		where TelementList : class, ICompatibleElementList, new()
	{
		private Session _session = null;
		private DocumentQuery _docQuery = null;
		private Meldanix.Core.Text.ExternalTextQueryResults _results = null;
		private long _lTotalHits = 0;

		private bool _isDisposed;
		private TextSearchProperties _xTextProps;

		public ExternalTextGenericQuery(Session session)
			: base(session)
		{
			_session = session;
			_docQuery = new DocumentQuery(session);
			_xTextProps = new TextSearchProperties();
		}

		public override IGenericResults<Telement, TelementList> Execute()
		{
			// The search is not recorded in query history.
			_docQuery.AddToHistory = false;

			DocumentResults docResults = _docQuery.Execute();
			
			_results = new Meldanix.Core.Text.ExternalTextQueryResults(_session, docResults, _xTextProps);
			
			long l1 = 0;
			long l2 = 0;
			long l3 = 0;
			// Only the third out value is kept; it is the total that ExecuteCount returns.
			_results.GetAllHits(out l1, out l2, out l3);
			_lTotalHits = l3;

			ExternalTextGenericResults<Telement, TelementList> results =
				new ExternalTextGenericResults<Telement, TelementList>(base.Session, _results);
			// ExternalTextGenericResults.MoveNext invokes this event for every hit, so it must be
			// subscribed before the results are read.
			results.CreateElement += new CreateElementEvent<ITextSearchItem,Telement>(results_CreateElement);
			return results;
		}

		private Telement results_CreateElement(Session session, ITextSearchItem xTextItem)
		{
			return
                ElementProviderUtility<Telement, TelementList>.CreateElementForResults(session, xTextItem as ExternalTextQueryItem);
		}

		public override long ExecuteCount()
		{
			// Reruns the whole query on each call and replaces _results.
			Execute();
			return _lTotalHits;
		}

		#region Load Constraints/Categories/Keyword

		public override void LoadConstraint(string name, string value)
		{
			// Constraint names are matched case-insensitively, and unknown names are ignored.
			// Flags are parsed with Convert.ToBoolean, which accepts "true" or "false" in any case
			// and throws FormatException otherwise; searchtype is parsed with Enum.Parse ignoring
			// case. For example, NAME="CaseSensitive" with value "True" turns case sensitivity on.
			switch (name.ToLowerInvariant())
			{
				case "wholewordmatch":
					_xTextProps.WholeWordMatch = Convert.ToBoolean(value);
					break;
				case "usewildcards":
					_xTextProps.WildcardSearch = Convert.ToBoolean(value);
					break;
				case "casesensitive":
					_xTextProps.CaseSensitive = Convert.ToBoolean(value);
					break;
				case "findfirst":
					_xTextProps.FindFirst = Convert.ToBoolean(value);
					break;
				case "searchtype":
				_xTextProps.SearchType = (SearchType)Enum.Parse(typeof(SearchType), value, true);
					break;
				case "searchstring":
					_xTextProps.SearchString = value;
					break;
				default:
					break;
			}
		}

		public override void AddCategoryItem(string category, long? id, string name)
		{
			// A non-null id wins over the name. Category names other than the three below throw.
			switch (category.ToLower())
			{
				case "documenttype":
					if ( id == null )
						_docQuery.AddDocumentType(name);
					else
						_docQuery.AddDocumentType(id.Value);
					break;
				case "customquery":
					if ( id == null )
						_docQuery.AddCustomQuery(name);
					else
						_docQuery.AddCustomQuery(id.Value);
					break;
				case "documenttypegroup":
					if ( id == null )
						_docQuery.AddDocumentTypeGroup(name);
					else
						_docQuery.AddDocumentTypeGroup(id.Value);
					break;
				default:
					throw new InvalidOperationException("Invalid External Text Query Category " + category);
			}
		}

		public override void AddKeyword(QueryKeyword keyword)
		{
			_docQuery.AddKeyword(keyword);
		}
		
		#endregion
		
		#region IDisposable Pattern

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool isDisposing)
		{
			if ( !_isDisposed )
			{
				// _results exists only after Execute has run, so disposing before that releases
				// nothing.
				if ( isDisposing && _results != null )
				{
					_results.Dispose();
				}
				_isDisposed = true;
			}
		}

		#endregion

		public override void AddKeywordRecord(QueryRecord record)
		{
			throw new NotImplementedException();
		}

		public override void LoadSortItemFromXML(System.Xml.XmlReader reader)
		{
			throw new NotImplementedException();
		}

	}
}
