using Meldanix.WorkView.Providers;
using Meldanix.WorkView.XmlDataMapping;
using Meldanix.WorkView.Services;
using Meldanix.Workflow.Providers;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Object that produces an xml data manager
    /// </summary>
    internal class WcfDataManagerFactory : IWcfDataManagerFactory
    {
        private readonly IWsdlInfoProvider _wsdlInfoProvider;
        private readonly IDataObjectHelper _dataObjectHelper;
        private readonly ICompositeKeyService _compositeKeyService;
        private readonly ILegacyWorkView _legacyWorkView;
        private readonly IWebServiceInfoProvider _webServiceInfoProvider;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="wsdlInfoProvider">Provider for the WSDL Info object</param>
        /// <param name="dataObjectHelper">Helper for dealing with data objects</param>
        /// <param name="compositeKeyService">Service for working with composite keys</param>
        /// <param name="legacyWorkView">Access to legacy WorkView</param>
        /// <param name="webServiceInfoProvider">Webservice info provider</param>
        public WcfDataManagerFactory(IWsdlInfoProvider wsdlInfoProvider, IDataObjectHelper dataObjectHelper, ICompositeKeyService compositeKeyService, ILegacyWorkView legacyWorkView, IWebServiceInfoProvider webServiceInfoProvider)
        {
            _wsdlInfoProvider = wsdlInfoProvider;
            _dataObjectHelper = dataObjectHelper;
            _compositeKeyService = compositeKeyService;
            _legacyWorkView = legacyWorkView;
            _webServiceInfoProvider = webServiceInfoProvider;
        }
        /// <summary>
        /// Gets the data manager
        /// </summary>
        /// <param name="session">the current session</param>
        /// <param name="wvClass">The class to retrieve objects for</param>
        /// <returns>The data manager object</returns>
        public IWcfDataManager GetWcfDataManager(ISession session, IClass wvClass)
        {
            // A new manager is created on every call, and each one has its own lock object.
            return new WcfDataManager(session, wvClass, _wsdlInfoProvider, _dataObjectHelper, _compositeKeyService, _legacyWorkView, _webServiceInfoProvider);
        }
    }
}
