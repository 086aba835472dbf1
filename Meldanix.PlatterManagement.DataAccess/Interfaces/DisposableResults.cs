using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.PlatterManagement.Dependencies;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.PlatterManagement.DataAccess.Interfaces
{
    /// <summary>
    /// Running counters for a job. KBytesDownloaded counts kilobytes, not bytes.
    /// </summary>
    public struct JobTotals
    {
        public long FilesProcessed { get; set; }
        public long BadFilesFound { get; set; }
        public long KBytesDownloaded { get; set; }
        public long MissingChecksums { get; set; }
    }

    /// <summary>
    /// Represents <see cref="T"/>, and provides implementations of 
    /// <see cref="IDisposableResults{T}"/> derived classes.
    /// </summary>
    internal class DisposableResults<T> : IDisposableResults<T>
        where T : DataObject
    {

        #region Properties
        /// <summary>
        /// Gets the first element returned in the query results.
        /// </summary>
        public T First
        {
            // This reads the row cached at construction, so calling it repeatedly never advances
            // the enumeration.
            get
            {
                AggregateDataObject obj = _results.First;
                return (!(obj is null)) ? obj.GetDataObject<T>() : default;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this query returned any results.
        /// </summary>
        public bool HasAnyResults { get { return !(First is null); } }

        /// <summary>
        /// Gets the list of items returned from the query 
        /// (Includes the first element reutered in the query details).
        /// </summary>
        public IEnumerable<T> Results { get { return _results.Select(ado => ado.GetDataObject<T>()); } }
        #endregion
        #region Fields
        EnumerableDisposableResults _results;
        #endregion
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="DisposableResults"/> class.
        /// </summary>
        /// <param name="results">The <see cref="IDisposableResults"/>.</param>
        internal DisposableResults(IDisposableResults results)
        {
            // Wrapping the results here runs the first MoveNext immediately, so the query starts
            // during construction.
            _results = new EnumerableDisposableResults(results);
        }
        #endregion
        #region IDisposable Support
        /// <summary>
        /// True if disposed.
        /// </summary>
        private bool disposedValue = false;

        /// <summary>
        /// Disposes of <see cref="_results"/>'s resources.
        /// </summary>
        /// <param name="disposing">True if disposing.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The guard makes Dispose idempotent; a second call does nothing.
            if (!disposedValue)
            {
                if (disposing)
                {
                    _results.Dispose();
                }
                disposedValue = true;
            }
        }

        /// <summary>
        /// Disposes of <see cref="_results"/>'s resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
