using Meldanix.WorkView.Shared.Attributes;

namespace Meldanix.WorkView
{
  /// <summary>
  /// None is 0, so a default-initialized value means no header height.
  /// </summary>
  public enum HeaderHeight
  {
    [Localization("STR_RC_NONE")] None = 0,
    [Localization("STR_WV_MEDIUM")] Medium = 1,
    [Localization("STR_WV_MEDIUM_TALL")] MediumTall = 2,
    [Localization("STR_WV_TALL")] Tall = 3,
    // The names 120's configuration items give these values.
    Large = Tall,
  }
}
