using System.IO;
using Meldanix.Types;
using Meldanix.Types.Streaming;
using Xunit;

namespace Meldanix.Tests.Services
{
    // The optimized pipeline's binary response list, as the server writes it and a client reads it.
    public class DRANERELSerializerTests
    {
        [Fact]
        public void AStreamedParameterValueIsReadBackByTheReaderItNames()
        {
            var response = new Response();
            response.Parameters.Add(new Parameter("Results", new Rows()));
            var responses = new ResponseList();
            responses.Add(response);

            using (var serializer = new DRANERELSerializerV2())
            using (var buffer = new MemoryStream())
            {
                serializer.Serialize(responses, buffer);
                buffer.Position = 0;
                Assert.Equal("row 1", ((Response)serializer.DeserializeResponseList(buffer)[0])["Results"]);
            }
        }

        // A binary parameter value that writes one row, and its reader.
        public sealed class Rows : IBinaryParameterDataWriter, IBinaryParameterDataReader
        {
            public string BinaryParameterDataReaderTypeName => typeof(Rows).AssemblyQualifiedName;
            public void WriteValue(BinaryWriter writer) => writer.Write("row 1");
            public object ReadValue(BinaryReader reader) => reader.ReadString();
        }
    }
}
