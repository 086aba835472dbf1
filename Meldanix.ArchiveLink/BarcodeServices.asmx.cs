using System.ComponentModel;
using System.Web;
using System.Web.Services;
using Meldanix.ServiceHandler.ArchiveLink;

namespace Meldanix.ArchiveLink
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    public class BarcodeServices : System.Web.Services.WebService
    {
        /// <summary>
        /// This is the web Method that would be exposed to the web. It just calls into the actual code.
        /// </summary>
        /// <param name="documentID"></param>
        /// <param name="barcode"></param>
        [WebMethod]
        public void InsertBarcodeForProcessing(long documentID, string barcode, long batchnum)
        {
            ALMBapiRegister.InsertBarcodeForProcessing(documentID, barcode, batchnum);
        }

        /// <summary>
        /// This would immediately send a barcode to R3.
        /// </summary>
        /// <param name="documentID">Onbase Docunent ID</param>
        /// <param name="barcode">The Barcode.</param>
        [WebMethod]
        public void SendBarcodeImmediate(long documentID, string barcode)
        {
            ALMBapiRegister.SendBarcodeImmediate(documentID, barcode);
        }
    }
}
