/*
 * Serializable filter configuration that extends PartialDefinitionModel with a name, a dashboard
 * flag and user entry constraints. Every setter except Exception's is internal, so only this
 * assembly can change those values after construction.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Meldanix.WorkView.Services.DataFeedModels
{
    [DataContract]
    public class FilterDefinitionModel : PartialDefinitionModel
    {
        [DataMember(Name = "displayAsDashboard")]
        public bool DisplayAsDashboard { get; internal set; }

        [DataMember(Name = "name")]
        public string Name { get; internal set; }

        [DataMember(Name = "userEntryConstraints")]
        public IList<FilterEntryConstraintAttributeModel> UserEntryConstraints { get; internal set; }

        [DataMember(EmitDefaultValue = false, Name = "exception")]
        public ExceptionModel Exception { get; set; }

        /// <summary>
        /// Passes null as dataAddress, so dataAddress never appears in the output.
        /// filterViewAttributes becomes the base Attributes, and the base replaces a null value
        /// with an empty dictionary.
        /// </summary>
        public FilterDefinitionModel(string classId, string name, bool displayAsDashboard, IDictionary<string, PartialAttributeModel> filterViewAttributes,
            IList<FilterEntryConstraintAttributeModel> userEntryConstraints, IDictionary<string, OperationDefinitionModel> operations)
          : base(classId, null, filterViewAttributes, operations)
        {
            this.DisplayAsDashboard = displayAsDashboard;
            this.Name = name;
            this.UserEntryConstraints = userEntryConstraints;
        }
    }
}
