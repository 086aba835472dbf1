using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Meldanix.PlatterManagement.DataAccess.Interfaces
{
    /// <summary>
    /// Provides a property and functions for enumerating <see cref="IDisposableResults"/>
    /// </summary>
    internal class EnumerableDisposableResults : IEnumerable<AggregateDataObject>, IEnumerable, IDisposable
    {
        #region Properties
        /// <summary>
        /// Gets the first item in the <see cref="IDisposableResults"/>.
        /// </summary>
        public AggregateDataObject First { get; }
        #endregion
        #region Fields
        private IDisposableResults _results;
        private IEnumerator<AggregateDataObject> _enumerator;
        private bool _enumerated;
        #endregion
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="EnumerableDisposableResults"/> class.
        /// </summary>
        /// <param name="results">The <see cref="IDisposableResults"/>.</param>
        public EnumerableDisposableResults(IDisposableResults results)
        {
            // The constructor reads the first row straight away, so a query with no rows is
            // detected before any caller enumerates. The enumerator stays open for the rest of the
            // rows.
            _results = results;

            _enumerator = _results.GetEnumerator();
            if (_enumerator.MoveNext())
            {
                First = _enumerator.Current;
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Disposes the <see cref="IDisposableResults"/>.
        /// </summary>
        public void Dispose()
        {
            // Disposing ends the underlying results, so any enumeration still in progress must
            // finish before this call.
            _results.Dispose();
        }

        /// <summary>
        /// Enumerates the <see cref="IDisposableResults"/> and yields the return each <see cref="AggregateDataObject"/>.
        /// </summary>
        /// <returns>IEnumerable.</returns>
        public IEnumerator<AggregateDataObject> GetEnumerator()
        {
            // There is only one underlying enumerator and it cannot be reset, so a second pass
            // would silently miss rows. Throwing here stops that.
            if (_enumerated)
            {
                throw new System.InvalidOperationException("Attempted to enumerate EnumerableDisposableResults more than once.");
            }
            _enumerated = true;

            // A null First means MoveNext found no rows in the constructor, so there is nothing
            // more to read.
            if (First is null)
                yield break;
            // First has already been consumed from the enumerator, so it is yielded here before
            // the loop resumes on the second row.
            yield return First;


            while (_enumerator.MoveNext())
            {
                yield return _enumerator.Current;
            }
        }
        #endregion

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
