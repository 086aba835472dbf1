/*
 * Serializable error with a type and a message. Type is left out of the output when it is the
 * enum's zero value, and Message is left out when it is null.
 */
using System;
using System.Runtime.Serialization;

namespace Meldanix.WorkView.Services.DataFeedModels
{
    [DataContract]
    public class ExceptionModel
    {
        [DataMember(EmitDefaultValue = false, Name = "type")]
        public ExceptionType Type { get; set; }

        [DataMember(EmitDefaultValue = false, Name = "message")]
        public string Message { get; set; }

        public ExceptionModel(ExceptionType type, string message)
        {
            this.Type = type;
            this.Message = message;
        }
    }
}
