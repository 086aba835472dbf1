/*
 * Writes its value to a BinaryWriter and gives the type name of the reader that reads it back.
 */
using System.IO;

namespace Meldanix.Types.Streaming
{
    public interface IBinaryParameterDataWriter
    {
        void WriteValue(System.IO.BinaryWriter writer);
        string BinaryParameterDataReaderTypeName { get; }
    }
}
