/*
 * Holds the outcome of a full-text search: either a dtSearch SearchResults object, whose count and
 * current document it exposes, or a comma-separated string of object ids that is split on demand.
 * Disposing releases the wrapped results when there are any.
 */
using System;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using dtSearch.Engine;

namespace Meldanix.Core.FullText
{
	/// <summary>
	/// This class is a simple wrapper around the DT Search library class SearchResults
	/// It adds IDispose to the class as well as some global variables that are used
	/// throughout the application
	/// </summary>
	public class FullTextResults : IDisposable 
	{
		private SearchResults _results;
		private string _commaSeperatedObjectIds;
        private bool _isDisposed = false;

		internal FullTextResults(string commaSeperatedObjectIds)
		{
			_commaSeperatedObjectIds = commaSeperatedObjectIds;
		}

        internal FullTextResults()
        {
            _commaSeperatedObjectIds = String.Empty;
        }

		internal FullTextResults( SearchResults results )
		{
			_results = results;
			// The count is copied once at construction; ResultCount can be set later without
			// touching the wrapped results.
			ResultCount = _results.Count;
            _commaSeperatedObjectIds = String.Empty;
		}

		public long ResultCount { get; set; }
		
		public SearchResults Results
		{
			get	{ return _results;	}
		}

		public bool GetNthDoc(int index)
		{
			// Moves the wrapped results to the document at index, after which DocName reports that
			// document.
			return _results.GetNthDoc(index);
		}

		public String DocName
		{
			get
			{
				return _results.DocName;
			}
		}

		public string CommaSeperatedObjetIds
		{
			get
			{
				return _commaSeperatedObjectIds;
			}
		}

		public string[] ObjectIds
		{
			get
			{
				// A null or empty id string yields an empty array; "12,7" yields two ids.
				if ( StringUtils.IsNotNullOrEmpty(_commaSeperatedObjectIds) )
				{
					return _commaSeperatedObjectIds.Split( ',');
				}
				else
				{
					return new string[0];
				}
			}
		}

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // Only a wrapped SearchResults is released; instances built from an id string
                    // hold nothing to release.
                    if(_results != null)
                    _results.Dispose();
                }
                _isDisposed = true;
            }
        }
	}
}
