/*
 * Describes one custom action step: its ID, its type and its named options, and the option text a
 * translation may replace.
 */
namespace Meldanix.Common.Core.UnityForms.CustomActions
{
    public interface IFormAction
    {
        System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>> GetOptions();
        bool GetTranslatableText(ref string optionType, ref string optionText);
        long ID { get; set; }
        long Type { get; set; }
    }
}
