/*
 * A repeater field holding the fields of each repeated item and its calculated fields, in lists
 * created empty with it.
 */
using System.Collections.Generic;

namespace Meldanix.Common.Forms
{
    public class RepeaterFormField : DataFormField, IFormFieldTypeContainer
    {
        /// <summary>The fields of one repeated item.</summary>
        public List<FormField> Fields { get; } = new List<FormField>();

        public List<CalculatedFormField> CalculatedFields { get; } = new List<CalculatedFormField>();
    }
}
