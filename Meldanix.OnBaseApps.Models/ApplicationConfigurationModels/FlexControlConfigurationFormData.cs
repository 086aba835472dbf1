/*
 * Form settings for a control: a form name, one field, and an UpdateOn string.
 */
namespace Meldanix.OnBaseApps.Models.ApplicationConfigurationModels
{
    public class FlexControlConfigurationFormData
    {
        public string Name { get; set; }

        public FlexFormField Field { get; set; }

        public string UpdateOn { get; set; }
    }
}
