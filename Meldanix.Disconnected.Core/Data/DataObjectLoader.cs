/*
 * Exposes a fixed list of IDataObject items as a forward-only loader. Read moves a cursor through
 * the list and remembers the current item. Load copies that item into a Meldanix.Data.DataObject
 * target. For any other target, Load sets the legacy data source name and hands this loader to the
 * target's IDataLoadable.Load, which can then call Read and Load itself. Every column-level reader
 * member throws NotSupportedException, so only this list-driven flow works.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Disconnected.Core.Data
{
    public sealed class DataObjectLoader : IDataObjectLoader
    {
        /// <summary>
        /// Holds a copy of the sequence given to the constructor, so later changes to that sequence
        /// don't reach the loader.
        /// </summary>
        private List<IDataObject> _tableCollection;
        /// <summary>
        /// This is the item most recently returned by Read, and it stays null until the first
        /// successful Read.
        /// </summary>
        private IDataObject _currentDataObject;
        /// <summary>
        /// This is the index of the next item Read will return. It starts at 0 and only ever
        /// increases.
        /// </summary>
        private int _index;

        internal DataObjectLoader( IEnumerable<IDataObject> objects )
        {
            _tableCollection = new List<IDataObject>( objects );
        }

        public void Load<T>( T dataObject ) where T : class
        {
            var dataObj = dataObject as Meldanix.Data.DataObject;
            if ( dataObj != null )
            {
                // Load reads the first item by itself when none has been read yet. After that it
                // never advances, so the caller must call Read to move on. With an empty list Read
                // fails and Load throws.
                if ( _currentDataObject == null && !Read() )
                {
                    throw new Exception();
                }

                // The current item fills the target, and the cursor stays on the same item.
                _currentDataObject.LoadDataObject( dataObj );
            }
            else
            {
                var legacySourceState = dataObject as IDatasourceState;
                if ( legacySourceState != null )
                {
                    // Legacy targets get the current disconnected session's data source name
                    // before they load.
                    legacySourceState.DataSourceName = DisconnectedSession.Current.DataSourceName;
                }
                var dataLoadable = dataObject as IDataLoadable;
                if ( dataLoadable != null )
                {
                    // Passes this loader on so the target can drive Read and Load itself.
                    dataLoadable.Load( this );
                }
                else
                {
                    // A target that is neither a DataObject nor IDataLoadable is rejected.
                    throw new Exception();
                }
            }
        }

        public DataObjectLoaderType LoaderType
        {
            get { return DataObjectLoaderType.PreFollowedByValidated; }
        }

        public object GetValue( DatabaseColumn columnName )
        {
            throw new NotSupportedException();
        }

        public object GetValue( int ordinal )
        {
            throw new NotSupportedException();
        }

        public string GetName( int ordinal )
        {
            throw new NotSupportedException();
        }

        public int FieldCount
        {
            get { throw new NotSupportedException(); }
        }

        public IEnumerable<DatabaseColumn> Fields
        {
            get { throw new NotSupportedException(); }
        }

        public bool Read()
        {
            if ( _tableCollection == null )
            {
                return false;
            }

            // With three items, the first three calls return true for indexes 0, 1 and 2. The
            // fourth call returns false and leaves the last item as current.
            if ( _index < _tableCollection.Count() )
            {
                _currentDataObject = _tableCollection[_index++];
                return true;
            }

            return false;
        }

        public void Dispose()
        { }

        public long GetInt64( int ordinal )
        {
            throw new NotSupportedException();
        }

        public string GetString( int ordinal )
        {
            throw new NotSupportedException();
        }

        public double GetDouble( int ordinal )
        {
            throw new NotSupportedException();
        }

        public decimal GetDecimal( int ordinal )
        {
            throw new NotSupportedException();
        }

        public DateTime GetDateTime( int ordinal )
        {
            throw new NotSupportedException();
        }

        public int GetOrdinal( string columnName )
        {
            throw new NotSupportedException();
        }

        public DateTimeOffset GetDateTimeOffset( int ordinal )
        {
            throw new NotSupportedException();
        }

        public IDataReader DataReader => throw new NotSupportedException();

        public string Prefix { set => throw new NotSupportedException(); }

        /// <summary>
        /// These two members return null instead of throwing like the other reader members.
        /// </summary>
        public object Tag => null;

        public IEnumerable<Tuple<DatabaseColumn, int>> SpecifiedColumns => null;
    }
}
