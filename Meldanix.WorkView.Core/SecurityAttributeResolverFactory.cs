/*
 * Takes three collaborators, checked for null when it is built, and passes them, together with a
 * session and either a class or a filter, to each new resolver. Every create call checks its own
 * arguments and returns a new resolver, and nothing is cached between calls.
 */
using Meldanix.Common;

namespace Meldanix.WorkView.Core
{
    class SecurityAttributeResolverFactory : Meldanix.WorkView.Internal.ISecurityAttributeResolverFactory
    {
        private readonly IDataObjectHelper _dataObjectHelper;
        private readonly ISecurityResolverFactory _securityResolverFactory;
        private readonly WorkView.Data.IObjectDataAccess _objectDataAccess;

        public SecurityAttributeResolverFactory(IDataObjectHelper dataObjectHelper, ISecurityResolverFactory securityResolverFactory, WorkView.Data.IObjectDataAccess objectDataAccess)
        {
            // A null dependency fails here when the factory is built, rather than later inside a
            // resolver.
            Guard.VerifyArgumentNotNull(dataObjectHelper, "dataObjectHelper");
            Guard.VerifyArgumentNotNull(securityResolverFactory, "securityResolverFactory");
            Guard.VerifyArgumentNotNull(objectDataAccess, "objectDataAccess");

            _dataObjectHelper = dataObjectHelper;
            _securityResolverFactory = securityResolverFactory;
            _objectDataAccess = objectDataAccess;
        }
        /// <summary>
        /// Exposes the same helper instance that is passed to every resolver this factory creates.
        /// </summary>
        internal IDataObjectHelper DataObjectHelper
        {
            get
            {
                return _dataObjectHelper;
            }
        }

        public ISecurityAttributeResolver CreateSecurityAttributeResolver(Meldanix.ISession session, IClass wvClass)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(wvClass, "wvClass");

            // Returns a new class-scoped resolver on each call that shares the factory's
            // collaborators.
            return new SecurityAttributeResolver(DataObjectHelper, session, wvClass, _securityResolverFactory, _objectDataAccess);
        }

        public IFilterQuerySecurityAttributeResolver CreateFilterQuerySecurityAttributeResolver(Meldanix.ISession session, IFilter filter)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(filter, "filter");

            // Same as above, but scoped to a filter instead of a class.
            return new FilterQuerySecurityAttributeResolver(DataObjectHelper, session, filter, _securityResolverFactory, _objectDataAccess);
        }
    }
}
