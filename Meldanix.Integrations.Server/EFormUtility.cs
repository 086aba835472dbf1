/*
 * Holds the intermediate result of EForm serialization: values of top-level fields keyed by output
 * name, and a list of named repeated groups.
 */
using System.Collections.Generic;

namespace Meldanix.Integrations.Server
{
    class EFormUtility
    {
        internal class NamedFieldGroup
        {
            public string Name { get; private set; }

            public NamedFieldGroup(string name)
            {
                this.Name = name;
            }
        }

        internal class RepeatedFields : NamedFieldGroup
        {
            /// <summary>
            /// Each dictionary maps a child field's output name to its values, one per row;
            /// EFormContent adds one dictionary per group.
            /// </summary>
            public List<Dictionary<string, List<string>>> RepeatedEFormField { get; set; }

            public RepeatedFields(string name) : base(name)
            {
                RepeatedEFormField = new List<Dictionary<string, List<string>>>();
            }
        }

        internal class EFormFields
        {
            public Dictionary<string, List<string>> StandaloneFields { get; set; }

            public List<RepeatedFields> RepeatedFields_Records { get; set; }

            public EFormFields()
            {
                StandaloneFields = new Dictionary<string, List<string>>();
                RepeatedFields_Records = new List<RepeatedFields>();
            }
        }
    }
}
