using System;
using System.Collections;

namespace Meldanix.Public
{
    /// <summary>
    /// A dictionary of named values carried by elements, parameters and archival tokens.
    /// </summary>
    public interface IPropertyBag : IDictionary, ICloneable
    {
        bool ContainsKey(object key);
    }
}
