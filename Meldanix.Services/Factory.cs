/*
 * Creates a new concrete client on each call for the two supported interface types; any other type
 * throws.
 */
using Meldanix.Public;
using System;

namespace Meldanix.Services
{
    public class Factory : IFactory
    {
        public object CreateObject(Type type)
        {
            object result = null;

            if (type == typeof(ISoapServiceClient))
            {
                result = new Meldanix.Types.InternalMeldanixTypesSoapServiceClient();
            }
            else if (type == typeof(Meldanix.Public.Services.ILocalServiceClient))
            {
                result = new LocalServiceClient();
            }
            else
            {
                // The message names only the simple type name, not its namespace.
                throw new Exception(String.Format("Object of type {0} either does not exist or is not externally creatable.", type.Name));
            }

            return result;
        }
    }
}
