/*
 * Holds only the selector string that identifies a control definition.
 */
namespace Meldanix.OnBaseApps.Models.ApplicationConfigurationModels
{
    public class FlexControlDefinition
    {
        public string Selector { get; set; }
    }
}
