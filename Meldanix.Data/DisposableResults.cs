/*
 * Exposes the rows of a DataObjectLoader as a single-pass sequence of AggregateDataObject values,
 * in the manner of an enumerator. MoveNext advances the loader and disposes it once no row
 * remains. Current loads the current row into the seed object and returns a copy.
 */
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Data
{
    public sealed class DisposableResults : IDisposableResults
    {
        private AggregateDataObject _prototype;
        private DataObjectLoader _loader;
        private bool _hasRecords;
        private bool _isDisposed;

        internal DisposableResults(DataObjectLoader loader, AggregateDataObject seed)
        {
            Guard.VerifyArgumentNotNull(loader, nameof(loader));
            Guard.VerifyArgumentNotNull(seed, nameof(seed));
            _loader = loader;
            _prototype = seed;
        }
        public AggregateDataObject Current
        {
            get
            {
                // Before a successful MoveNext, or after the rows end, this returns null. Each
                // access loads and copies again, so repeated reads of Current give separate
                // objects.
                if (_hasRecords)
                {
                    _loader.Load(_prototype);
                    return _prototype.CopyAfterLoading();
                }
                return null;
            }
        }
        object IEnumerator.Current
        {
            get { return this.Current; }
        }
        public bool IsClosed { get { return _isDisposed; } }
        public void Dispose()
        {
            if (!_isDisposed)
            {
                _loader.Dispose();
                _loader = null;
                _isDisposed = true;
            }
        }

        /// <summary>
        /// Both enumerators start from the current position and call MoveNext themselves, so the
        /// results can be walked only once.
        /// </summary>
        public IEnumerator<AggregateDataObject> GetEnumerator()
        {
            while (this.MoveNext())
            {
                yield return this.Current;
            }
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            while (this.MoveNext())
            {
                yield return this.Current;
            }
        }

        public IDataResult DataRecord { get { return _loader; } }
        public int FieldCount { get { return _loader.FieldCount; } }
        /// <summary>
        /// After the last row the loader is disposed, and any later call returns false without
        /// touching it.
        /// </summary>
        public bool MoveNext()
        {
            if (this.IsClosed) { return false; }
            _hasRecords = _loader.Read();
            if (!_hasRecords)
            {
                this.Dispose();
            }
            return _hasRecords;
        }
        public void Reset()
        {
            throw new System.InvalidOperationException("IDataReader objects cannot be reset unless the query is executed again");
        }
        public string GetName(int ordinal)
        {
            return _loader.GetName(ordinal);
        }
    }
}
