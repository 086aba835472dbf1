using System;
using Meldanix.SAPIntegration.Common.SAPTypes;

namespace Meldanix.SAPIntegration.Common.SAPTypes
{
  /// <summary>
  /// Values are field positions, so they are not consecutive.
  /// </summary>
  public enum FieldsBapiret2 : int
  {
    Type = 0,
    Message = 3,

  }

    public enum FieldsBapireturn : int
    {
        Type = 0,

    }
}
