/*
 * Reads a value from a transient object instance by data address, for use by the mapping
 * resolvers.
 */
using System;

using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core
{
  internal class AttributeMappingUtility
  {
    /// <summary>
    /// Handles two special addresses before falling back to a property name. "objectid" in any
    /// letter case returns the ObjectID as a string, and exactly "[Object]" returns the instance
    /// itself. Otherwise the named property's Property value is returned, or null with false when
    /// the property is absent.
    /// </summary>
    internal static bool TryResolveDataAddress(ITransientObjectInstance obj, string dataAddress, out object value)
    {
      bool retVal = false;
      if (String.Equals(dataAddress, "objectid", StringComparison.InvariantCultureIgnoreCase))
      {
        value = obj.ObjectID.ToString();
        retVal = true;
      }
      else if (dataAddress == "[Object]")
      {
        value = obj;
        retVal = true;
      }
      else
      {
        retVal = TryResolveProperty(obj, dataAddress, out value);
      }

      return retVal;
    }

    private static bool TryResolveProperty(ITransientObjectInstance obj, string propertyName, out object value)
    {
      bool retVal = false;

      if (obj.Properties.ContainsKey(propertyName))
      {
        value = obj.Properties[propertyName].Property;
        retVal = true;
      }
      else
      {
        value = null;
      }

      return retVal;
    }
  }
}
