/*
 * Registers the FolderPop tab under Integrations. It declares no settings of its own, so any
 * settings come from PopConfigSection.
 */
using System.Configuration;

namespace Meldanix.Applications.Web.ConfigSections
{
  public class FolderPopConfigSection : PopConfigSection
  {
    /// <summary>
    /// The type value is also the section name that GetFolderPopSettings reads.
    /// </summary>
    public FolderPopConfigSection()
    {
      handler = "Meldanix.Applications.Web.ConfigSections.FolderPopConfigSection, Meldanix.Applications.Web";
      tabName = "FolderPop";
      parent = "Integrations";
      checkboxName = "protectedencryptFolderPop";
      type = "Meldanix.Web.FolderPop";
    }

    /// <summary>
    /// Returns null when "Meldanix.Web.FolderPop" is missing.
    /// </summary>
    public static FolderPopConfigSection GetFolderPopSettings()
    {
      return ConfigurationManager.GetSection("Meldanix.Web.FolderPop") as FolderPopConfigSection;
    }
  }
}
