/*
 * Two int-backed enums that give fixed values to field names; TYPE is 0 in both.
 */
using System;
using Meldanix.SAPIntegration.Common.SAPTypes;

namespace Meldanix.SAPIntegration.Common.SAPTypes
{
  public enum FieldsBapiret2 : int
  {
    TYPE = 0,
    MESSAGE = 3,

  }

    public enum FieldsBapireturn : int
    {
        TYPE = 0,

    }
}
