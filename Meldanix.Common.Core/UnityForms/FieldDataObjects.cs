using FenteLor;

namespace Meldanix.Common.Core.UnityForms
{
    /// <summary>
    /// The stored rows of one form field: its uffield row and, for a calculated field, its
    /// expression row (null for any other field).
    /// </summary>
    public class FieldDataObjects
    {
        public uffield Field { get; set; }

        public uffieldexp Expression { get; set; }
    }
}
