using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Core.Media.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{

    public class MediaPublishStateDataAccessAdapterFactory : IMediaPublishStateDataAccessFactory
    {
        /// <summary>
        /// Create a MediaPublishStateDataAccessAdapter using its constructor
        /// </summary>
        /// <param name="dataSourceName">The data source name to pass along in order to make a MediaPublishStateDataAccessAdapter</param>
        /// <returns>A MediaPublishStateDataAccessAdapter with given data source name</returns>
        public IMediaPublishStateDataAccess Create(string dataSourceName)
        {
            return Create(dataSourceName, MediaPublishStateContext.Create(dataSourceName));
        }

        /// <summary>
        /// Create a MediaPublishStateDataAccessAdapter using its constructor
        /// </summary>
        /// <param name="dataSourceName">The data source name to pass along in order to make a MediaPublishStateDataAccessAdapter</param>
        /// <returns>A MediaPublishStateDataAccessAdapter with given data source name</returns>
        public IMediaPublishStateDataAccess Create(string dataSourceName, IMediaPublishStateContext context)
        {
            return new MediaPublishStateDataAccessAdapter(dataSourceName, context);
        }

        /// <summary>
        /// Create a MediaPublishStateDataAccessAdapter using a given session to extract and pass it's data source name
        /// </summary>
        /// <param name="session">The session containing a data source name that will be passed to the MediaPublishStateDataAccessAdapter constructor</param>
        /// <returns>A MediaPublishStateDataAccessAdapter with datasource associated with the given session</returns>
        public IMediaPublishStateDataAccess Create(Session session)
        {
            return Create(session, MediaPublishStateContext.Create(session.DataSourceName));
        }

        /// <summary>
        /// Create a MediaPublishStateDataAccessAdapter using a given session to extract and pass it's data source name
        /// </summary>
        /// <param name="session">The session containing a data source name that will be passed to the MediaPublishStateDataAccessAdapter constructor</param>
        /// <returns>A MediaPublishStateDataAccessAdapter with datasource associated with the given session</returns>
        public IMediaPublishStateDataAccess Create(Session session, IMediaPublishStateContext context)
        {
            return new MediaPublishStateDataAccessAdapter(session, context);
        }
    }

    /// <summary>
    /// Built from either a Session or only a data source name; in the second case _session is null
    /// when rows are converted.
    /// </summary>
    internal class MediaPublishStateDataAccessAdapter : IMediaPublishStateDataAccess
    {
        private string _dataSourceName;
        private Session _session;
        private IMediaPublishStateContext _context;

        internal MediaPublishStateDataAccessAdapter(string dataSourceName, IMediaPublishStateContext context)
        {
            _dataSourceName = dataSourceName;
            _context = context;
        }

        internal MediaPublishStateDataAccessAdapter(Session session, IMediaPublishStateContext context)
        {
            _dataSourceName = session.DataSourceName;
            _session = session;
            _context = context;
        }

        #region IMediaPublishStateDataAccess Members

        /// <summary>
        /// Gets the publish state pertaining to the specified MediaIdentifier and StreamName
        /// </summary>
        /// <param name="mediaIdentifier">Media Identifier corresponding to the publish state</param>
        /// <param name="streamName">Stream name corresponding to the publish state</param>
        /// <returns>null if no publish state found otherwise a publish state wrapper</returns>
        public MediaPublishState GetPublishState(string mediaIdentifier, string streamName)
        {
            MediaPublishState result = null;
            // An empty or null stream name falls back to the lookup by media identifier alone.
            if (string.IsNullOrEmpty(streamName))
            {
                result = GetPublishState(mediaIdentifier);
            }
            else
            {
                mppublishstate row = _context.GetPublishState(mediaIdentifier, streamName);

                // No matching row returns null, not an empty state.
                if (row != null)
                {
                    result = row.ConvertTo<mppublishstate, MediaPublishState>(_dataSourceName, _session);
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the publish state pertaining to the specified MediaIdentifier
        /// </summary>
        /// <param name="mediaIdentifier">Media Identifier corresponding to the publish state</param>
        /// <returns>null if no publish state found otherwise a publish state wrapper</returns>
        public MediaPublishState GetPublishState(string mediaIdentifier)
        {
            MediaPublishState result = null;
            mppublishstate row = _context.GetPublishState(mediaIdentifier);

            if (row != null)
            {
                result = row.ConvertTo<mppublishstate, MediaPublishState>(_dataSourceName, _session);
            }

            return result;
        }

        /// <summary>
        /// Inserts a publish state into the database
        /// </summary>
        /// <param name="state">The publish state to insert into the database</param>
        public void InsertPublishState(MediaPublishState state)
        {
            // Converts to a row first, so every field of the state is written on insert.
            mppublishstate row = state.As<MediaPublishState, mppublishstate>();
            _context.InsertPublishState(row);
        }

        /// <summary>
        /// Updates all the fields in the database row with the field values from the
        /// given publish state object
        /// </summary>
        /// <param name="state">The publish state containing the values to write to the database</param>
        public void UpdatePublishState(MediaPublishState state)
        {
            // Every column is overwritten, so the passed state must be fully loaded, not partly
            // filled.
            mppublishstate row = state.As<MediaPublishState, mppublishstate>();
            _context.UpdatePublishState(row);
        }

        #endregion 
    }
}
