using System.Collections.Generic;

namespace Meldanix.Common.Forms
{
    public class NestedTableFormField : FormFieldBase
    {
        /// <summary>The fields (columns) of a row of the table.</summary>
        public List<FormField> Fields { get; } = new List<FormField>();

        public List<CalculatedFormField> CalculatedFields { get; } = new List<CalculatedFormField>();

        /// <summary>The table nested in each row of this one; null when there is none.</summary>
        public NestedTableFormField ChildNestedTable { get; set; }
    }
}
