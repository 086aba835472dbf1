using System.IO;
using Meldanix.ServiceModel;

namespace Meldanix.Scanning.Imaging
{
    /// <summary>
    /// Encodes a source image into the target stream at the quality given.
    /// </summary>
    public interface IImageEncoder<in TSource>
    {
        ImageEncoderResult Put(TSource source, Stream target, Percent quality);
    }
}
