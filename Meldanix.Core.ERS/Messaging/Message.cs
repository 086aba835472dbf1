namespace Meldanix.Core.ERS.Messaging
{
  /// <summary>
  /// Plain data holder for one message; its auto-properties start at type defaults and do no
  /// validation.
  /// </summary>
  public class Message
  {
    public string Text { get; set; }

    public long[] Events { get; set; }

    public bool IsPing { get; set; }

    public long ActionNum { get; set; }

    public long SubactionNum { get; set; }

    public string Guid { get; set; }

    public long Url { get; set; }
  }  
}
