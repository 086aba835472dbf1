/*
 * Reads a source stream back as a sequence of values, covariant in T.
 */
using System.Collections.Generic;
using System.IO;

namespace Meldanix.ServiceModel
{
    public interface IDecoder<out T>
    {
        IEnumerable<T> Take(Stream source);
    }
}
