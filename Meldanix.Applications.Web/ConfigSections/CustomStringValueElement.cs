/*
 * Wraps a single read-only "value" attribute and returns it in string form.
 */
using System.Configuration;

namespace Meldanix.Applications.Web.ConfigSections
{
  public class CustomStringValueElement : ConfigurationElement
  {
    [ConfigurationProperty("value")]
    public string Value
    {
      get
      {
        return this["value"].ToString();
      }
    }
  }
}
