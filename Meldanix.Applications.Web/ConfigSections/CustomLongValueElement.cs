/*
 * Wraps a single "value" attribute and reads it back as a 64-bit integer through Convert.ToInt64.
 */
using System;
using System.Configuration;

namespace Meldanix.Applications.Web.ConfigSections
{
  public class CustomLongValueElement : ConfigurationElement
  {
    [ConfigurationProperty("value")]
    public long Value
    {
      get
      {
        return Convert.ToInt64(this["value"]);
      }
    }
  }
}
