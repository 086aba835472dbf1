namespace Meldanix.WorkView
{
  public enum HeaderFooterRuleType
  {
    Basic,
    Advanced,
  }
}
