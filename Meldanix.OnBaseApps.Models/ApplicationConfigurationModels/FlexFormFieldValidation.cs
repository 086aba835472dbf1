/*
 * One named validation rule with arbitrary string-keyed, dynamically typed data.
 */
using System.Collections.Generic;

namespace Meldanix.OnBaseApps.Models.ApplicationConfigurationModels
{
    public class FlexFormFieldValidation
    {
        public string Name { get; set; }

        public Dictionary<string, dynamic> Data { get; set; }
    }
}
