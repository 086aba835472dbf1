/*
 * Contract for a form condition: settable ID, Type, Parentnum and Connector numbers, plus its
 * options as string key-value pairs.
 */
namespace Meldanix.Common.Core.UnityForms.CustomActions
{
    public interface IFormCondition
    {
        long Connector { get; set; }
        System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>> GetOptions();
        long ID { get; set; }
        long Parentnum { get; set; }
        long Type { get; set; }
    }
}
