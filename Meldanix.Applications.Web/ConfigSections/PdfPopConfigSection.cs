/*
 * Extends the shared PopConfigSection attributes with two boolean display options. It sets the
 * section's handler, tab and type strings and loads the section by that type string.
 */
using System.Configuration;

namespace Meldanix.Applications.Web.ConfigSections
{
    public class PdfPopConfigSection : PopConfigSection
    {
        public PdfPopConfigSection()
        {
            handler = "Meldanix.Applications.Web.ConfigSections.PdfPopConfigSection, Meldanix.Applications.Web";
            tabName = "PdfPop";
            parent = "Integrations";
            checkboxName = "protectedencryptPdfPop";
            type = "Meldanix.Web.PdfPop";
        }

        [ConfigurationProperty("AutoDisplayOneDocument")]
        public CustomBoolValueElement AutoDisplayOneDocument { get { return this["AutoDisplayOneDocument"] as CustomBoolValueElement; } }

        [ConfigurationProperty("singleDocumentMode")]
        public CustomBoolValueElement SingleDocumentMode { get { return this["singleDocumentMode"] as CustomBoolValueElement; } }

     
        public static PdfPopConfigSection GetPdfPopSettings()
        {
            // Null comes back when the section is absent, and each boolean property is null when
            // its element does not cast to CustomBoolValueElement.
            return ConfigurationManager.GetSection("Meldanix.Web.PdfPop") as PdfPopConfigSection;
        }
    }
}
