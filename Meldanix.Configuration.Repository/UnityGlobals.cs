/*
 * Answers whether the current repository user holds the unity admin or unity developer privilege,
 * asking the repository each time a property is read, with no caching here.
 */
using Meldanix.Types;

namespace Meldanix.Configuration.Repository
{
    public class UnityGlobals
    {
        private readonly Repository _repository;

        public UnityGlobals(Repository repository)
        {
            _repository = repository;
        }

        public bool IsUnityAdmin
        {
            get
            {
                return _repository.HasPermission(ClientPrivilege.UnityAdmin);
            }
        }

        public bool IsUnityDeveloper
        {
            get
            {
                return _repository.HasPermission(ClientPrivilege.UnityDeveloper) ;
            }
        }
    }
}
