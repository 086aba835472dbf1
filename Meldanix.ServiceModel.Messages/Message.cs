using System.Runtime.Serialization;

namespace Meldanix.ServiceModel.Messages
{
    /// <summary>
    /// The base of every message a pipeline, scan or sweep sends to its message targets.
    /// </summary>
    [DataContract]
    public abstract class Message
    {
    }
}
