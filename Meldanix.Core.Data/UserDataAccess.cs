using System;
using Meldanix.Core.DataAccessAdapter;
using Meldanix.Core.Infrastructure;
using Meldanix.Data;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// The user data access that the core creates for itself: the queries of
    /// UserDataAccessAdapter over the data source's own context, wired the way
    /// UserDataAccessAdapterFactory wires them. Callers also save user rows and hold one
    /// connection across several calls, as with any legacy data access.
    /// </summary>
    public class UserDataAccess : UserDataAccessAdapter
    {
        private readonly RowAccess _rows;

        public UserDataAccess(string dataSourceName)
            : base(dataSourceName, UserDataAccessContext.Create(dataSourceName), new ProductInformationMapWrapper(),
                new DataSourceCollectionWrapper(), new LicenseSettingsWrapper(), new UserWrapper())
        {
            _rows = new RowAccess(dataSourceName);
        }

        public UserDataAccess(Session session)
            : base(session, UserDataAccessContext.Create(session.DataSourceName), new ProductInformationMapWrapper(),
                new DataSourceCollectionWrapper(), new LicenseSettingsWrapper(), new UserWrapper())
        {
            _rows = new RowAccess(session.DataSourceName);
        }

        /// <summary>
        /// Inserts a new row, or updates a changed one.
        /// </summary>
        public bool Save<T>(T dataObject)
            where T : class, IDataState, IDataLoadable, new()
        {
            return _rows.Save(dataObject);
        }

        public IDisposable ObtainSustainedConnection()
        {
            return _rows.Sustain();
        }

        private sealed class RowAccess : Meldanix.Data.Legacy.DataAccessBase
        {
            internal RowAccess(string dataSourceName)
                : base(dataSourceName)
            {
            }

            internal IDisposable Sustain()
            {
                return ObtainSustainedConnection();
            }
        }
    }
}
