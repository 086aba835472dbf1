/*
 * Attribute holding one Guid, given directly or parsed from a string; unparsable text throws
 * during construction.
 */
using System;

namespace Meldanix.Deployment.Client.Registration
{
    public class RegistrationAttribute : System.Attribute
    {
        public RegistrationAttribute(string guid)
        {
            ID = new Guid(guid);
        }

        public RegistrationAttribute(Guid guid)
        {
            ID = guid;
        }

        public Guid ID { get; private set; }
    }
}
