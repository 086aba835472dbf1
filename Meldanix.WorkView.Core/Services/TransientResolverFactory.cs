/*
 * Creates transient resolvers for callers that have only a session and a class in hand. The five
 * shared collaborators are supplied once through the constructor and are checked for null there.
 * Each CreateTransientResolver call then combines them with the per-call session, class and
 * optional data object list. Nothing is cached, so every call returns a new resolver, and the
 * collaborators are shared by every resolver this factory creates.
 */
using Meldanix.Data.Legacy;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.Services
{
    internal class TransientResolverFactory : ITransientResolverFactory
    {
        private readonly IEquationProcessorFactory _equationProcessorFactory;
        private readonly IDottedAddressProvider _dottedAddressProvider;
        private readonly IObjectProvider _objectProvider;
        private readonly IHelperObjectFactory _helperObjectFactory;
        private readonly ILegacyWorkView _legacyWorkView;

        public TransientResolverFactory(IEquationProcessorFactory equationProcessorFactory,
                                        IDottedAddressProvider dottedAddressProvider,
                                        IObjectProvider objectProvider,
                                        IHelperObjectFactory helperObjectFactory,
                                        ILegacyWorkView legacyWorkView)
        {
            Guard.VerifyArgumentNotNull(equationProcessorFactory, nameof(equationProcessorFactory));
            Guard.VerifyArgumentNotNull(dottedAddressProvider, nameof(dottedAddressProvider));
            Guard.VerifyArgumentNotNull(objectProvider, nameof(objectProvider));
            Guard.VerifyArgumentNotNull(helperObjectFactory, nameof(helperObjectFactory));
            Guard.VerifyArgumentNotNull(legacyWorkView, nameof(legacyWorkView));

            _equationProcessorFactory = equationProcessorFactory;
            _dottedAddressProvider = dottedAddressProvider;
            _objectProvider = objectProvider;
            _helperObjectFactory = helperObjectFactory;
            _legacyWorkView = legacyWorkView;
        }

        /// <summary>
        /// The data object list defaults to null and is forwarded as is. Any null handling for it
        /// is left to the resolver.
        /// </summary>
        public ITransientResolver CreateTransientResolver(ISession session, IClass wvClass, GenericDataObjectList gdoList = null)
        {
            // The arguments follow the TransientResolver constructor's order, not this class's
            // field order: the object provider and helper factory come before the dotted address
            // provider, and the legacy view comes after the class. A change to that constructor
            // must be mirrored here.
            return new TransientResolver(_equationProcessorFactory, _objectProvider, _helperObjectFactory, _dottedAddressProvider, session, wvClass, _legacyWorkView, gdoList);
        }
    }
}
