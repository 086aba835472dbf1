using System;

namespace Meldanix.Core.Configuration.Repository.Data
{
  /// <summary>
  /// The flags of a stored action or rule property (actionprops.flags, ruleprops.flags). With
  /// AP_PROPTYPE set, the row's propertytype names the repository item type its value refers to.
  /// No code or data gives the bit, so it takes the lowest one.
  /// </summary>
  [Flags]
  internal enum ActionPropsFlags : long
  {
    AP_PROPTYPE = 0x00000001,
  }
}
