using System;
using System.Linq;
using System.ServiceModel;

namespace Meldanix.Integrations.LOBBroker
{
	[MessageContract]
	public class OperationRequest
	{
		[MessageBodyMember]
		public string opName;

		// We pass the message in a string because .Net sometimes strips surrounding xml whitespace
		// when it should not. Instead we compute the checksum to test and reconstitute/parse from stream.
		// This results in the same documents being sent to native .NET types
		[MessageBodyMember]
		public string requestMessage;
		
		// Added V1.5 change
		[MessageBodyMember]
		public string lastChecksum;
	}


	// This allows us to add a header to the body of the message.
	[MessageContract]
	public class MessageInfo : IDisposable
	{
		[MessageHeader(MustUnderstand=true)]
		public string ObjectType;

		[MessageHeader(MustUnderstand = true)]
		public string Checksum;

		[MessageBodyMember]
		public System.IO.Stream MessageStream;

		/// <summary>
		/// Closes the stream and clears the field, so a second Dispose does nothing.
		/// </summary>
		public void Dispose()
		{
			if(MessageStream!=null)
			{
				MessageStream.Close();
				MessageStream = null;
			}
		}
	}
}
