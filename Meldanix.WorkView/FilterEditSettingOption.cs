/*
 * Names a filter's edit settings as bit flags that combine, e.g. ReadOnly | Required = 3.
 */
using System;

namespace Meldanix.WorkView
{
  [Flags]
  public enum FilterEditSettingOption
  {
    None = 0,
    ReadOnly = 1,
    Required = 2,
    AllowCreateFromLookup = 4,
    ShowAsFilter = 8,
    IsMultiAttributeAutocomplete = 16, // 0x00000010
  }
}
