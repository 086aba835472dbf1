/*
 * Chooses and builds the SAP service implementation for a destination: RFC application-server and
 * message-server types get the Data classes, while XI and, in every method except
 * NewInvoiceDocumentService, any other type get the WebData classes. A static constructor changes
 * process-wide ServicePointManager settings once, before the first factory call. Each factory
 * method builds into a local, moves it to the return variable, then clears the local so the
 * finally block can only dispose an object that was never handed back. The caller owns the
 * returned service and disposes it.
 */
using Meldanix.Logging;
using Meldanix.SAPIntegration.Common.Data;
using Microsoft.Extensions.Logging;
using System;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace Meldanix.SAPIntegration
{
    public class DataServiceFactory
    {
        #region Constructor
        /// <summary>
        /// Runs once, before the first use of the class; the settings apply to every request the
        /// process makes through ServicePointManager, not only the SAP calls made here.
        /// </summary>
        static DataServiceFactory()
        {
            // Request bodies are sent at once instead of first waiting for a 100-Continue reply
            // from the server.
            ServicePointManager.Expect100Continue = false;
            // Installs the callback below for every TLS connection in the process.
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(AllowAllCertificatesCallback);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Accepts a server certificate only when sslPolicyErrors is None; a name mismatch, a chain
        /// error or an unavailable certificate makes it return false, and the connection then
        /// fails.
        /// </summary>
        public static bool AllowAllCertificatesCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }
        #region NewInvoiceService
        /// <summary>
        /// Returns null when the type is neither an RFC type nor XI, whereas the other factories
        /// send every non-RFC type to the web implementation.
        /// </summary>
        public static IInvoiceDocumentService NewInvoiceDocumentService( SAPDestination destination)
        {
            IInvoiceDocumentService invService = null;
            IInvoiceDocumentService returnObj = null;

            try
            {
                // Both RFC server types share one Data implementation; only XI is matched
                // explicitly for the web branch here.
                if (destination.Type == SAPDestination.DestinationType.RFCApplication_Server ||
                    destination.Type == SAPDestination.DestinationType.RFCMessage_Server)
                {
                    invService = new Data.InvoiceDocumentServices(destination);
                }
                else if (destination.Type == SAPDestination.DestinationType.XI)
                {
                    invService = new WebData.InvoiceDocumentServices(destination);
                }

                // Moving the object to returnObj and clearing the local marks success; if a
                // constructor throws, the local is still null, so the finally block has nothing to
                // dispose and the exception reaches the caller.
                returnObj = invService;
                invService = null;
            }
            finally
            {
                if (invService != null)
                {
                    invService.Dispose();
                }
            }

            return returnObj;
        }
        #endregion
        #region NewVendorService
        /// <summary>
        /// Every type that is not an RFC server type, XI or otherwise, gets the web implementation.
        /// </summary>
        public static IVendorInvoiceService NewVendorInvoiceService(SAPDestination destination)
        {
            IVendorInvoiceService invService = null;
            IVendorInvoiceService returnObj = null;

            try
            {
                if (destination.Type == SAPDestination.DestinationType.RFCApplication_Server ||
                    destination.Type == SAPDestination.DestinationType.RFCMessage_Server )
                {
                    invService = new Data.VendorInvoiceService(destination);
                }
                else
                {
                    invService = new WebData.VendorInvoiceService(destination);
                }

                returnObj = invService;
                invService = null;
            }
            finally
            {
                if (invService != null)
                {
                    invService.Dispose();
                }
            }

            return returnObj;
        }
        #endregion
        #region NewWorkflowWriter
        /// <summary>
        /// Same selection as the vendor factory: the RFC server types get the Data writer and every
        /// other type gets the WebData writer.
        /// </summary>
        public static IWorkItemWriter NewWorkflowWriter(SAPDestination destination)
        {
            IWorkItemWriter invService = null;
            IWorkItemWriter returnObj = null;

            try
            {
                if (destination.Type == SAPDestination.DestinationType.RFCApplication_Server ||
                    destination.Type == SAPDestination.DestinationType.RFCMessage_Server)
                {
                    invService = new Data.SAPWorkFlowWriter(destination);
                }
                else 
                {
                    invService = new WebData.SAPWorkFlowWriter(destination);
                }

                returnObj = invService;
                invService = null;
            }
            finally
            {
                if (invService != null)
                {
                    invService.Dispose();
                }
            }

            return returnObj;
        }
        #endregion

        #region NewLinkWriter
        /// <summary>
        /// The RFC branch builds SAPLinkWriter and every other type gets LinkWriter, so the two
        /// implementations differ in class name as well as namespace.
        /// </summary>
        public static ILinkWriter NewLinkWriter(SAPDestination destination)
        {
            ILinkWriter writer = null;
            ILinkWriter returnObj = null;

            try
            {
                if (destination.Type == SAPDestination.DestinationType.RFCApplication_Server ||
                    destination.Type == SAPDestination.DestinationType.RFCMessage_Server)
                {
                    writer = new Data.SAPLinkWriter(destination);
                }
                else
                {
                    writer = new WebData.LinkWriter(destination);
                }

                returnObj = writer;
                writer = null;
            }
            finally
            {
                if (writer != null)
                {
                    writer.Dispose();
                }
            }

            return returnObj;
        }
        #endregion

        #region NewPOService
        public static IPurchaseOrderService NewPOService(SAPDestination destination)
        {
            IPurchaseOrderService invService = null;
            IPurchaseOrderService returnObj = null;

            try
            {
                if (destination.Type == SAPDestination.DestinationType.RFCApplication_Server ||
                    destination.Type == SAPDestination.DestinationType.RFCMessage_Server)
                {
                    invService = new Data.PurchaseOrderService(destination);
                }
                else
                {
                    invService = new WebData.PurchaseOrderServices(destination);
                }

                returnObj = invService;
                invService = null;
            }
            finally
            {
                if (invService != null)
                {
                    invService.Dispose();
                }
            }

            return returnObj;
        }
        #endregion

        #region NewInternalOrderService
        public static IInternalOrderServices NewInternalOrderService(SAPDestination destination)
        {
            IInternalOrderServices intService = null;
            IInternalOrderServices returnObj = null;

            try
            {
                if (destination.Type == SAPDestination.DestinationType.RFCApplication_Server ||
                    destination.Type == SAPDestination.DestinationType.RFCMessage_Server)
                {
                    intService = new Data.InternalOrderService(destination);
                }
                else
                {
                    intService = new WebData.InternalOrderServices(destination);
                }

                returnObj = intService;
                intService = null;
            }
            finally
            {
                if (intService != null)
                {
                    intService.Dispose();
                }
            }

            return returnObj;
        }
        #endregion

        #region NewTableReaderService
        /// <summary>
        /// Delegates the choice of reader to InitializeTableReadService and adds only the ownership
        /// hand-off around it.
        /// </summary>
        public static SAPTableReader NewTableReaderService(SAPDestination destination)
        {
            SAPTableReader tblReader = null;
            SAPTableReader returnObj = null;

            try
            {
                tblReader = InitializeTableReadService(destination);
                returnObj = tblReader;
                tblReader = null;
            }
            finally
            {
                if (tblReader != null)
                {
                    tblReader.Dispose();
                }
            }
            return returnObj;
        }

        /// <summary>
        /// Picks one of four readers: the BBP or the standard RFC reader for RFC types, the BSP
        /// reader for XI with gateway host BSP, and the web reader for everything else, including
        /// XI with any other gateway host.
        /// </summary>
        private static SAPTableReader InitializeTableReadService(SAPDestination destination)
        {
            if ( destination.Type == SAPDestination.DestinationType.RFCApplication_Server ||
                destination.Type == SAPDestination.DestinationType.RFCMessage_Server)
            {
                // When the destination reports the BBP function, the BBP reader is chosen ahead of
                // the standard TableReader.
                if (Data.BBPRfcReadTableCheck.HasBBPBapi(destination))
                {
                    Logging.Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Selected connection type is RFC but RFC_READ_TABLE was not found, switching to BBP_RFC_READ_TABLE");
                    return new Data.BBPTableReader(destination);
                }
                else
                {
                    Logging.Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Selected connection type is RFC using RFC_READ_TABLE");
                    return new Data.TableReader(destination);
                }
            }
            else if (destination.Type == SAPDestination.DestinationType.XI)
            {
                // The gateway host is null-coalesced, trimmed and upper-cased before the
                // comparison, so " bsp " matches while a null host does not.
                if ("BSP" == (destination.GatewayHost ?? "").Trim().ToUpper())
                {
                    Logging.Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Selected connection type is BSP, switching to BSP HTTP connection");
                    return new Data.BSP_BBPTableRead(destination);
                }
            }

            // Reached by XI destinations whose gateway host is not BSP and by any type that
            // neither branch above handles.
            return new WebData.WebTableReader(destination);
        }
        #endregion

        #region NewBarcodeWriter
        /// <summary>
        /// barcodeSize is passed only to the web writer; the RFC writer is built without it.
        /// </summary>
        public static IBarcodeWriter NewBarcodeWriter(SAPDestination destination, int barcodeSize)
        {
            IBarcodeWriter invService = null;
            IBarcodeWriter returnObj = null;

            try
            {
                if (destination.Type == SAPDestination.DestinationType.RFCApplication_Server ||
                    destination.Type == SAPDestination.DestinationType.RFCMessage_Server)
                {
                    invService = new Data.BarcodeWriter(destination);
                }
                else
                {
                    invService = new WebData.BarCodeWriter(destination, barcodeSize);
                }

                returnObj = invService;
                invService = null;
            }
            finally
            {
                if (invService != null)
                {
                    invService.Dispose();
                }
            }

            return returnObj;
        }
        #endregion
        #endregion
    }
}
