/*
 * Client-side WCF inspector that stamps each outgoing request with the headers held in its two
 * dictionaries. HTTP headers go into the request's HttpRequestMessageProperty, reusing the one
 * already attached or adding a new one. SOAP message headers are added to the message itself.
 * Callers fill the dictionaries before sending, and the contents apply to every request made
 * through the channel.
 */
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

namespace Meldanix.Types
{
   internal sealed class CustomMessageInspector
      : IClientMessageInspector
   {
      public string OBToken { get; internal set; }

      public SerializationContext SerializationContext { get; internal set; }

      public void AfterReceiveReply(ref Message reply, object correlationState) { }

      public object BeforeSendRequest(ref Message request, IClientChannel channel)
      {
         // The HTTP property is looked up or created only when there is at least one HTTP header
         // to add.
         if (HttpRequestHeaders.Any())
         {
            HttpRequestMessageProperty httpProperty;
            object property; // The properties in a Request are poorly documented and heavily overloaded
            if (request.Properties.TryGetValue(HttpRequestMessageProperty.Name, out property))
            {
               httpProperty = property as HttpRequestMessageProperty;
            }
            else
            {
               httpProperty = new HttpRequestMessageProperty();
               request.Properties.Add(HttpRequestMessageProperty.Name, httpProperty);
            }

            foreach (var httpRequestHeader in HttpRequestHeaders)
            {
               httpProperty.Headers.Add(httpRequestHeader.Key, httpRequestHeader.Value);
            }
         }

         foreach (var reqMessageHeader in RequestMessageHeaders.Values)
         {
            request.Headers.Add(reqMessageHeader);
         }

         // No correlation state is needed because AfterReceiveReply does nothing with the reply.
         return null;
      }

      public Dictionary<string, MessageHeader> RequestMessageHeaders { get; } = new Dictionary<string, MessageHeader>();
      public Dictionary<string, string> HttpRequestHeaders { get; } = new Dictionary<string, string>();
   }
}
