using Meldanix.Common;
using Meldanix.Public;
namespace Meldanix.Core.Compatibility
{
  // Interfaces to simplify building maintainable elements.
  /// <summary>
  /// Common interface for all compatible elements.
  /// </summary>
  public interface ICompatibleElement : IElement, ISupportCustomXmlFormat
  {
    /// <summary>
    /// Initialize the element with the necessary info the first time it is created. Should not be invoked by applications.
    /// </summary>
    /// <param name="session"></param>
    /// <param name="name"></param>
    void Initialize(Session session, string name);

    /// <summary>
    /// Set a property on this element. Should not be invoked by applications.
    /// </summary>
    /// <param name="name">Name of the property</param>
    /// <param name="dateTime">The date time value, should be utc</param>
    /// <param name="format">The date time format to use when putting into the xml.</param>
    void SetProperty(string name, System.DateTime dateTime, DateTimeFormat format);
  }
}
