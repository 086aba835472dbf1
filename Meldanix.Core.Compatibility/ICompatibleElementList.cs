using System.Collections;
using Meldanix.Public;

namespace Meldanix.Core.Compatibility
{
  /// <summary>
  /// Common interface shared by all element list implementations.
  /// </summary>
  public interface ICompatibleElementList : IElementList, IList, ICollection, IEnumerable, ISupportCustomXmlFormat
  {
    /// <summary>
    /// Initialize this list with the required info. Should not be used by applications.
    /// </summary>
    /// <param name="session"></param>
    /// <param name="name"></param>
    void Initialize(Session session, string name);

    /// <summary>
    /// Add a value to this list. Should not be used by applications.
    /// </summary>
    /// <param name="val"></param>
    /// <param name="changeName"></param>
    /// <returns></returns>
    int Add(IElement val, bool changeName);
  }
}
