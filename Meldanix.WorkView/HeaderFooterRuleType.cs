namespace Meldanix.WorkView
{
  public enum HeaderFooterRuleType
  {
    Basic,
    Advanced,

    // Names the callers use; no caller or data shows their numbers, so they take unused ones.
    AttributeDrivenHeader = 2,
  }
}
