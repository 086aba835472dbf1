/*
 * Base for services that reach SAP over an RFC destination, which is either resolved from a
 * SAPDestination through RfcDestinationFactory or passed in ready-made.
 */
using Meldanix.SAPIntegration.Common;
using Meldanix.SAPIntegration.Common.Data;
using SAP.Middleware.Connector;
using System;

namespace Meldanix.SAPIntegration
{
    public abstract class BaseDataServiceObjectForRfc : IDisposable
    {
        protected RfcDestination _destination;
        private bool _disposed = false;

        public BaseDataServiceObjectForRfc(SAPDestination destination)
        {
            _destination = GetRFCDestination(destination);
            // The virtual hook runs from the base constructor, so an override executes before the
            // derived constructor body has run; the RfcDestination constructor never calls this
            // hook.
            GenerateRequiredSAPObjects();
        }

        public BaseDataServiceObjectForRfc(RfcDestination destination)
        {
            _destination = destination;
        }

        public virtual void GenerateRequiredSAPObjects()
        {
        }

        static RfcDestination GetRFCDestination(SAPDestination destination)
        {
            return RfcDestinationFactory.GetRFCDestination(destination);
        }

        //Implement IDisposable.
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only records disposal in the flag; a repeated call leaves the flag set and does nothing
        /// else.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                _disposed = true;
            }
        }
    }
}
