/*
 * Attribute holding a description and a web service visibility flag that defaults to true.
 */
using System;

namespace Meldanix.Integrations.LOBBroker
{
    public class LookupAttribute : Attribute
    {
        public string Description { get; set; }

        public bool IsWebServiceVisible { get; set; }

        public LookupAttribute(string description, bool isWebServiceVisible = true)
        {
            Description = description;
            IsWebServiceVisible = isWebServiceVisible;
        }
    }
}
