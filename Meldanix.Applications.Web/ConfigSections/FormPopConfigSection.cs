/*
 * Defines the FormPop section under Integrations. It adds one flag on top of PopConfigSection and
 * a static accessor for the "Meldanix.Web.FormPop" section.
 */
using System.Configuration;

namespace Meldanix.Applications.Web.ConfigSections
{
  public class FormPopConfigSection : PopConfigSection
  {
    public FormPopConfigSection()
    {
      handler = "Meldanix.Applications.Web.ConfigSections.FormPopConfigSection, Meldanix.Applications.Web";
      tabName = "FormPop";
      parent = "Integrations";
      checkboxName = "protectedencryptFormPop";
      type = "Meldanix.Web.FormPop";
    }

    #region Properties

    /// <summary>
    /// The attribute name starts in lower case, unlike DocPop's "AutoDisplayOneDocument", so the
    /// config file must use this exact casing.
    /// </summary>
    [ConfigurationProperty("autoDisplayOneDocument", IsRequired = false)]
    public CustomBoolValueElement autoDisplayOneDocument
    {
      get
      {
        return this["autoDisplayOneDocument"] as CustomBoolValueElement;
      }
    }

    #endregion

    /// <summary>
    /// Null when the section is absent or is of another type.
    /// </summary>
    public static FormPopConfigSection GetFormPopSettings()
    {
      return ConfigurationManager.GetSection("Meldanix.Web.FormPop") as FormPopConfigSection;
    }
  }
}
