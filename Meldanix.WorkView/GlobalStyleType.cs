using Meldanix.WorkView.Shared.Attributes;

namespace Meldanix.WorkView
{
  /// <summary>
  /// Starts at 1, so 0 is not a named style type; each member carries a localization key for its
  /// display text.
  /// </summary>
  public enum GlobalStyleType
  {
    [Localization("STR_WV_GLOBAL_STYLE_LABEL")] Label = 1,
    [Localization("STR_WV_GLOBAL_STYLE_FIELD_INPUT")] ViewItemInput = 2,
    [Localization("STR_WV_GLOBAL_STYLE_FIELD_LABEL")] FieldLabel = 3,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        AutoLabels = 4,
  }
}
