namespace Meldanix.Unity.Upop
{
  /// <summary>
  /// Allows creation of the URL to the Upop Presentation Layer State Machine.
  /// </summary>
  public interface IUpopLinkGenerator
  {
    /// <summary>
    /// Allows creation of the URL to the Upop Presentation Layer for an external post.
    /// </summary>
    /// <returns>The URL to the Upop Presentation instance</returns>
    string CreateUpopLink();
  }
}
