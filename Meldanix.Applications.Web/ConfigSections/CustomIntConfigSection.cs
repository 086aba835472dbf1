/*
 * Wraps a single "value" attribute and converts its text to an int with Convert.ToInt32.
 */
using System;
using System.Configuration;

namespace Meldanix.Applications.Web.ConfigSections
{
  public class CustomIntConfigSection : ConfigurationElement
  {
    [ConfigurationProperty("value")]
    public int Value
    {
      get
      {
        return Convert.ToInt32(this["value"]);
      }
    }
  }
}
