/*
 * Event data for an operation in one of two forms, chosen by the constructor used: a gateway web
 * service with its operation, or a messaging operation on its own.
 */
using System;

namespace Meldanix.Configuration.Repository.Events
{
    using Meldanix.Configuration.Repository.Items;

    public class WeboperationEventArgs : EventArgs
    {
        #region Instance Fields

        private EISGWWebService _webService;
        private EISGWOperation _webOperation;
        private EISMessagingOperation _messagingOperation;

        #endregion

        /// <summary>
        /// Carries an operation of a messaging type, which belongs to no web service.
        /// </summary>
        public WeboperationEventArgs(EISMessagingOperation messagingOperation)
        {
            // The web service and the gateway operation stay null in this form.
            _messagingOperation = messagingOperation;
        }

        /// <summary>
        /// Leaves EISMessagingOperation null, so handlers check which property is set to know which
        /// form they received.
        /// </summary>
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

        public EISMessagingOperation EISMessagingOperation
        {
            get
            {
                return _messagingOperation;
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
