/*
 * Pairs a MIME type with a method that opens the matching content stream.
 */
using System.IO;

namespace Meldanix.Epic.ROI.Services.Models
{
    internal interface IStreamData
    {
        string MimeType { get; }

        Stream GetStream();
    }
}
