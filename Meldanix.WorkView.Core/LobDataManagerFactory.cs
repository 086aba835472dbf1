/*
 * Holds the services a LobBrokerDataManager needs and builds a new manager on each
 * GetLobDataManager call, tied to the given session and WorkView class. The factory keeps no
 * per-session state. Caching of LOB execution settings happens in the server cache used by the
 * managers, not here.
 */
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Core
{
    // ReSharper disable once CheckNamespace - internal class
    internal class LobDataManagerFactory : Meldanix.WorkView.XmlDataMapping.ILobDataManagerFactory
    {
        private readonly Meldanix.WorkView.Providers.ILobInfoProvider _lobInfoProvider;
        private readonly IDataObjectHelper _dataObjectHelper;
        private readonly Meldanix.WorkView.Services.ICompositeKeyService _compositeKeyService;
        private readonly ILegacyWorkView _legacyWorkView;
        private readonly Meldanix.Workflow.Providers.IWebServiceInfoProvider _webServiceInfoProvider;

        public LobDataManagerFactory(Meldanix.WorkView.Providers.ILobInfoProvider lobInfoProvider, IDataObjectHelper dataObjectHelper, Meldanix.WorkView.Services.ICompositeKeyService compositeKeyService, ILegacyWorkView legacyWorkView, Meldanix.Workflow.Providers.IWebServiceInfoProvider webServiceInfoProvider)
        {
            _lobInfoProvider = lobInfoProvider;
            _dataObjectHelper = dataObjectHelper;
            _compositeKeyService = compositeKeyService;
            _legacyWorkView = legacyWorkView;
            _webServiceInfoProvider = webServiceInfoProvider;
        }

        public Meldanix.WorkView.XmlDataMapping.ILobDataManager GetLobDataManager(Meldanix.ISession session, Meldanix.WorkView.IClass wvClass)
        {
            // Each call returns a new manager that shares this factory's service instances.
            return new LobBrokerDataManager(session, wvClass, _lobInfoProvider, _dataObjectHelper, _compositeKeyService, _legacyWorkView, _webServiceInfoProvider);
        }
    }
}
