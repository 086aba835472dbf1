/*
 * Creates page data from a stream or from a byte array, each with a file extension.
 */
using System.IO;

namespace Meldanix.Providers
{
    public interface IPageDataProvider
    {
        IPageData Create(Stream stream, string extension);

        IPageData CreatePageDataOnBytes(byte[] bytes, string extension);
    }
}
