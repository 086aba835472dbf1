/*
 * Writes a sequence of values onto a target stream, contravariant in T.
 */
using System.Collections.Generic;
using System.IO;

namespace Meldanix.ServiceModel
{
    public interface IEncoder<in T>
    {
        void Put(IEnumerable<T> source, Stream target);
    }
}
