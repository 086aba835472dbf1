/*
 * Serializable descriptions of callable lookups and broker operations: a lookup's name,
 * description, return type and parameter list, and an operation's data source with its request and
 * response and their types. Every property carries DataMember, so each one is written and read by
 * the data contract serializer, with types kept as strings.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Schema;

namespace Meldanix.Integrations.WebLOBBroker
{
    [DataContract]
    public class LookupInformation
    {
        [DataMember]
        public string LookupName { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public IEnumerable<LookupParameterInfo> Parameters { get; set; }

        [DataMember]
        public string ReturnType { get; set; }
    }

    [DataContract]
    public class LookupParameterInfo
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Type { get; set; }

        /// <summary>
        /// HasDefaultValue tells whether DefaultValue holds a real default, since the string alone
        /// cannot tell a missing default from a null one.
        /// </summary>
        [DataMember]
        public bool HasDefaultValue { get; set; }

        [DataMember]
        public string DefaultValue { get; set; }

        [DataMember]
        public bool IsOptional { get; set; }

        [DataMember]
        public int Position { get; set; }

        [DataMember]
        public bool IsOutParameter { get; set; }
    }

    [DataContract]
    public class OperationInformation
    {
        [DataMember]
        public string DataSource { get; set; }
        [DataMember]
        public string OperationName { get; set; }
        [DataMember]
        public string Request { get; set; }
        [DataMember]
        public string RequestType { get; set; }
        [DataMember]
        public string Response { get; set; }
        [DataMember]
        public string ResponseType { get; set; }

    }
}
