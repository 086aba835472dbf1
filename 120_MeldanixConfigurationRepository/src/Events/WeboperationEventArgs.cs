using System;

namespace Meldanix.Configuration.Repository.Events
{
    using Meldanix.Configuration.Repository.Items;

    /// <summary>
    /// Carries a web service and one of its operations.
    /// </summary>
    public class WeboperationEventArgs : EventArgs
    {
        #region Instance Fields

        private EISGWWebService _webService;
        private EISGWOperation _webOperation;

        #endregion

        public WeboperationEventArgs(EISGWWebService webService, EISGWOperation webOperation)
        {
            _webService = webService;
            _webOperation = webOperation;
        }

        public EISGWOperation EISGWOperation
        {
            get
            {
                return _webOperation;
            }
        }

        public EISGWWebService EISGWWebService
        {
            get
            {
                return _webService;
            }
        }
    }
}
