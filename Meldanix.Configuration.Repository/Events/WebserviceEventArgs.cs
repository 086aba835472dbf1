/*
 * Event data pairing a gateway web project with a gateway web service. Both are stored at
 * construction and exposed read-only through properties named after their types.
 */
using System;

namespace Meldanix.Configuration.Repository.Events
{
    using Meldanix.Configuration.Repository.Items;

    public class WebserviceEventArgs : EventArgs
    {
        #region Instance Fields

        private EISGWWebProject _webProject;
        private EISGWWebService _webService;

        #endregion

        public WebserviceEventArgs(EISGWWebProject webProject, EISGWWebService webService)
        {
            _webProject = webProject;
            _webService = webService;
        }

        public EISGWWebProject EISGWWebProject
        {
            get
            {
                return _webProject;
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
