using System;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.WorkView.Data;

namespace Meldanix.WorkView.Core.Services
{
    /// <summary>
    /// Provides functionality that acts against Applications
    /// </summary>
    internal class ApplicationService : IApplicationServicePrivate
    {
        private readonly IDBCommandDataAccess _dbCommandDataAccess;
        /// <summary>
        /// Initializes a new instance of the ApplicationService class.
        /// </summary>
        /// <param name="dbCommandDataAccess">Database Command Data Access instance</param>
        public ApplicationService(IDBCommandDataAccess dbCommandDataAccess)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(dbCommandDataAccess, nameof(dbCommandDataAccess), null, Array.Empty<object>());
            _dbCommandDataAccess = dbCommandDataAccess;
        }

        /// <summary>
        /// The container is checked for null here, then passed straight to the data access layer to
        /// be saved.
        /// </summary>
        public void Update(IDataObjectContainer<rmapplication> dataObjectContainer)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(dataObjectContainer, nameof(dataObjectContainer), null, Array.Empty<object>());
            _dbCommandDataAccess.Update(dataObjectContainer);
        }
    }
}
