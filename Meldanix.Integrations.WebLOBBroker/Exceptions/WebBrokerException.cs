/*
 * A plain data-contract class, not an Exception, that carries an error's numeric code, message and
 * details together.
 */
using System.Runtime.Serialization;

namespace Meldanix.Integrations.WebLOBBroker.Exceptions
{
    [DataContract]
    public class WebBrokerException
      {
          [DataMember]
          public int ErrorCode { get; set; }

          [DataMember]
          public string Message { get; set; }

          [DataMember]
          public string Details { get; set; }
      }
}
