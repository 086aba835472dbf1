using Meldanix.Types;


namespace Meldanix.Services
{
  /// <summary>
  /// StreamServiceProvider class for the stream interaction pattern
  /// </summary>
  public class StreamServiceProvider : ServiceProviderBase
  {
    public override string Name
    {
      get { return "Meldanix\\Stream"; }
    }
  }
}
