using SAP.Middleware.Connector;
using System;
using Meldanix.Logging;
using Meldanix.SAPIntegration.Common.Data;
using Meldanix.SAPIntegration.Common;

namespace Meldanix.SAPIntegration
{
    /// <summary>
    /// Helper class for Rfc Destination
    /// </summary>
    public static class RfcDestinationHelper
    {
        /// <summary>
        /// Ping SAP system over sapDestination passed as parameter
        /// </summary>
        /// <param name="destination">SAPDestination Object</param>
        /// <param name="message">Error message returned by Rfc Destination</param>
        /// <returns>True if pinged successfully else false</returns>
        public static bool Ping(SAPDestination destination, out string message)
        {
            bool isConnected = false;
            message = null;
            try
            {
                RfcDestination rfcDestination = RfcDestinationFactory.CreateNewRfcDesintation(destination);

                if (rfcDestination != null)
                {
                    rfcDestination.Ping();
                    isConnected = true;
                }
                else
                {
                    isConnected = false;
                    ErrorViewerWriter.WriteMessage("Unable to create rfc destination object.");
                }

            }
            catch (Exception ex)
            {
                isConnected = false;
                message = ex.Message;
                ErrorViewerWriter.WriteMessage("Ping failed for destination. Exception: {0}", ex.ToString());
            }

            return isConnected;
        }
    }
}
