using System;
using System.Linq;

namespace Meldanix.Core.Compatibility
{
  /// <summary>
  /// Delegate for creating an element.
  /// </summary>
  /// <typeparam name="T">The type of the element to create</typeparam>
  /// <typeparam name="Telement">The type of the element created, has to implement element interface</typeparam>
  /// <param name="session">The session the element will be part of</param>
  /// <param name="obj">The object data the element will be created from</param>
  /// <returns>A newly created element</returns>
  internal delegate Telement CreateElementEvent<T, Telement>(Session session, T obj);
}
