/*
 * Reads a "value" attribute as a bool, with an explicit cast so callers can write
 * (bool)section.EnableChecksum.
 */
using System;
using System.Configuration;

namespace Meldanix.Applications.Web.ConfigSections
{
  public class CustomBoolValueElement : ConfigurationElement
  {
    [ConfigurationProperty("value")]
    public bool Value
    {
      get
      {
        return Convert.ToBoolean(this["value"]);
      }
    }

    public static explicit operator bool(CustomBoolValueElement element)
    {
      return element.Value;
    }
  }
}
