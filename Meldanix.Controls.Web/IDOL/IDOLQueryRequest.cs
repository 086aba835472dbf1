/*
 * Runs a search in two service round trips: the constraints go to a preparation endpoint that
 * returns a query token, and that token goes to an execution endpoint whose returned parameters
 * are wrapped in an IDOLQueryResponse. Both requests are created through
 * MeldanixWebUtility.SoaAccessor.Instance with the same session ID. The class holds a reference to
 * the constraints object, so changes made to it before Execute runs are sent. A blank search
 * string or a blank token stops the sequence with an InvalidOperationException before the next
 * request is built.
 */
using System;
using System.Linq;
using Meldanix.Applications.Web;
using Meldanix.Types; using Meldanix.Public;

namespace Meldanix.Controls.Web.IDOL
{
    public class IDOLQueryRequest
    {
        private QueryConstraints _searchConstraints;
        private string _sessionID;

        /// <summary>
        /// No argument is checked here; a null searchConstraints only fails once Execute reads its
        /// search string.
        /// </summary>
        public IDOLQueryRequest(QueryConstraints searchConstraints, string sessionId)
        {
            _searchConstraints = searchConstraints;
            _sessionID = sessionId;
        }

        /// <summary>
        /// Nothing is cached between calls, so each call repeats both round trips and sends two
        /// requests.
        /// </summary>
        public IDOLQueryResponse Execute()
        {
            IDOLQueryResponse response = null;
            string queryToken = PrepareIDOLQuery();
            response = ExecuteIDOLQuery(queryToken);
            return response;
        }

        private string PrepareIDOLQuery()
        {
            // This check runs before any request is built, so a blank search string never reaches
            // the service, even when other constraints such as dates or keywords are set.
            if (string.IsNullOrEmpty(_searchConstraints.FullTextSearchString))
            {
                throw new System.InvalidOperationException("Invalid FullTextSearchString. FullTextSearchString cannot be blank.");
            }

            var request = MeldanixWebUtility.SoaAccessor.Instance.CreateRequest("CANVAS",
                "Core\\DocumentQuery\\PrepareIDOLQuery",
                _sessionID);

            AddParametersTo(request);

            var response =
                MeldanixWebUtility.SoaAccessor.Instance.ExecuteRequest(request);

            // The "as" cast turns a non-string value into null, which ExecuteIDOLQuery then
            // rejects as a blank token.
            return response.Parameters.Values["querytoken"] as string;
        }

        /// <summary>
        /// The search string is always sent; every other constraint is added only when set (lists
        /// when non-null and non-empty, nullable values when HasValue, strings when not null or
        /// empty), so unset constraints are left out rather than sent as empty values.
        /// </summary>
        private void AddParametersTo(IRequest request)
        {

            request.AddParameter("searchstring", _searchConstraints.FullTextSearchString);

            // QueryConstraints creates its lists empty, so constraints that were never filled add
            // no list parameters here.
            if (_searchConstraints.DocumentTypes != null && _searchConstraints.DocumentTypes.Count() > 0)
            {
                request.AddParameter("docTypeIdList", _searchConstraints.DocumentTypes);
            }

            if (_searchConstraints.DocumentTypeGroups != null && _searchConstraints.DocumentTypeGroups.Count() > 0)
            {
                request.AddParameter("docTypeGroupIdList", _searchConstraints.DocumentTypeGroups);
            }
            
			if (_searchConstraints.FromDate.HasValue)
			{
				request.AddParameter("fromdate", _searchConstraints.FromDate.Value);
			}
			if (_searchConstraints.ToDate.HasValue)
			{
				request.AddParameter("todate", _searchConstraints.ToDate.Value);
			}

			if (_searchConstraints.Keywords != null && _searchConstraints.Keywords.Count() > 0)
			{
				request.AddParameter("keywordlist", _searchConstraints.Keywords);
			}

            if(StringUtils.IsNotNullOrEmpty(_searchConstraints.NoteText))
            {
                request.AddParameter("noteText", _searchConstraints.NoteText);
            }

            if(_searchConstraints.NoteTypeID.HasValue)
            {
                request.AddParameter("noteTypeID", _searchConstraints.NoteTypeID.Value);
            }

            if(_searchConstraints.NoteOwnerID.HasValue)
            {
                request.AddParameter("noteOwnerID", _searchConstraints.NoteOwnerID.Value);
            }

            if(_searchConstraints.NoteCreationBeginDate.HasValue)
            {
                request.AddParameter("noteCreationBeginDate", _searchConstraints.NoteCreationBeginDate.Value);
            }

            if(_searchConstraints.NoteCreationEndDate.HasValue)
            {
                request.AddParameter("noteCreationEndDate", _searchConstraints.NoteCreationEndDate.Value);
            }

            if (StringUtils.IsNotNullOrEmpty(_searchConstraints.SortField))
            {
                request.AddParameter("sortField", _searchConstraints.SortField);
                // sortAscending travels only with sortField, so setting SortAscending without a
                // SortField has no effect.
                request.AddParameter("sortAscending", _searchConstraints.SortAscending);

            }

            if (_searchConstraints.CustomQueryID.HasValue)
            {
                request.AddParameter("customQueryId", _searchConstraints.CustomQueryID.Value);
            }
        }

        private IDOLQueryResponse ExecuteIDOLQuery(string queryToken)
        {
            if(string.IsNullOrEmpty(queryToken))
            {
                throw new System.InvalidOperationException("Invalid QueryToken. QueryToken cannot be blank.");
            }

            var request = MeldanixWebUtility.SoaAccessor.Instance.CreateRequest("CANVAS",
                "Core\\DocumentQuery\\ExecuteIDOLQuerySearch",
                _sessionID);

            request.AddParameter("querytoken", queryToken);
            // Every execution request names the same fixed client value.
            request.AddParameter("client", "webClient");

            var response =
            MeldanixWebUtility.SoaAccessor.Instance.ExecuteRequest(request);

            // The whole returned parameter list is passed on; the response object decides what to
            // read from it.
            return new IDOLQueryResponse(response.Parameters);
        }
    }
}
