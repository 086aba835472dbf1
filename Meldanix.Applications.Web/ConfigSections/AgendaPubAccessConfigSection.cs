/*
 * Reads a custom configuration section registered under the name
 * Meldanix.Applications.AgendaPubAccess.Client and exposes its SessionUser, SessionPassword and
 * DataSource elements as CustomStringValueElement values; the constructor fills fields inherited
 * from CustomConfigSection.
 */
using System.Configuration;
using System.Web;

namespace Meldanix.Applications.Web.ConfigSections
{
 public class AgendaPubAccessConfigSection : CustomConfigSection
 {
  public AgendaPubAccessConfigSection() : base()
  {
   handler = "Meldanix.Applications.Web.ConfigSections.AgendaPubAccessConfigSection, Meldanix.Applications.Web";
   tabName = "Agenda Public Access";
   parent = string.Empty;
   checkboxName = "protectedencryptAgendaPubAccess";
   // Matches the section name that GetAgendaPubAccessSettings asks ConfigurationManager for.
   type =  "Meldanix.Applications.AgendaPubAccess.Client";
  }
  /// <summary>
  /// Returns null when the section is missing or was built as another type, because of the as cast.
  /// </summary>
  public static AgendaPubAccessConfigSection GetAgendaPubAccessSettings()
  {
   return ConfigurationManager.GetSection("Meldanix.Applications.AgendaPubAccess.Client") as AgendaPubAccessConfigSection;
  }

  [ConfigurationProperty("SessionUser")]
  public CustomStringValueElement SessionUser { get { return this["SessionUser"] as CustomStringValueElement; } }
  [ConfigurationProperty("SessionPassword")]
  public CustomStringValueElement SessionPassword { get { return this["SessionPassword"] as CustomStringValueElement; } }
  [ConfigurationProperty("DataSource")]
  public CustomStringValueElement DataSource { get { return this["DataSource"] as CustomStringValueElement; } }
 }

}
