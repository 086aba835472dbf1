/*
 * Abstract base for page-deletion messages raised by barcodes. It only records the page number and
 * leaves Text to each subclass.
 */
using System.Runtime.Serialization;
using Meldanix.ServiceModel.Messages;

namespace Meldanix.BarCodes.Messages
{
    [DataContract]
    public abstract class PageDeletedByBarCodeMessage : UserVisibleMessage
    {
        protected PageDeletedByBarCodeMessage(long pageNumber)
        {
            PageNumber = pageNumber;
        }
    }
}
