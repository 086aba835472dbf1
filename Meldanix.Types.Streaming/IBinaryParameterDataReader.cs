/*
 * Reads one parameter value from a BinaryReader and returns it as object.
 */
using System.IO;

namespace Meldanix.Types.Streaming
{
    public interface IBinaryParameterDataReader
    {
        object ReadValue(System.IO.BinaryReader reader);
    }
}
