/*
 * Event data wrapping one WebServiceInfo item, stored in the constructor and exposed through a
 * property of the same name and type.
 */
using Meldanix.Configuration.Repository.Items;
using System;

namespace Meldanix.Configuration.Repository.Events
{
    public class WebServiceInfoEventArgs : EventArgs
    {
        #region Instance Fields

        private WebServiceInfo _webServiceInfo;

        #endregion

        public WebServiceInfoEventArgs(WebServiceInfo webServiceInfo)
        {
            _webServiceInfo = webServiceInfo;
        }

        public WebServiceInfo WebServiceInfo
        {
            get
            {
                return _webServiceInfo;
            }
        }
    }
}
