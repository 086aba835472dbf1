/*
 * Creates a user security repository for a given data source name, passing along the data object
 * helper and user object data access it was built with.
 */
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core
{
    class UserSecurityRepositoryFactory : IUserSecurityRepositoryFactory
    {
        private readonly IDataObjectHelper _dataObjectHelper;
        private readonly IUserObjectDataAccess _userObjectDataAccess;

        public UserSecurityRepositoryFactory(IDataObjectHelper dataObjectHelper, IUserObjectDataAccess userObjectDataAccess)
        {
            _dataObjectHelper = dataObjectHelper;
            _userObjectDataAccess = userObjectDataAccess;
        }

        /// <summary>
        /// Returns a new repository on every call, and nothing is cached per data source.
        /// </summary>
        public IUserSecurityRepository CreateUserSecurityRepository(string dataSourceName)
        {
            return new UserSecurityRepository(_dataObjectHelper, _userObjectDataAccess, dataSourceName);
        }
    }
}
