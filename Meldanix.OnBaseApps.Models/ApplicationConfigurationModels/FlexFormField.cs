/*
 * A form field: a dynamically typed default value plus its validation rules.
 */
using System.Collections.Generic;

namespace Meldanix.OnBaseApps.Models.ApplicationConfigurationModels
{
    public class FlexFormField
    {
        public dynamic DefaultValue { get; set; }

        public IEnumerable<FlexFormFieldValidation> Validations { get; set; }
    }
}
