using Meldanix.Common.Core.Canvas;
using Meldanix.Common.Core.Model;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using System;
using System.Linq;

namespace Meldanix.Core.Canvas.UserOptions
{
    /// <summary>
    /// This class contains extension methods for converting <see cref="Meldanix.Common.Core.Model.UserOptionPolicyModel"/>
    /// and <see cref="Meldanix.Common.Core.Model.PolicyOptionModel"/> to their respective DataObject counterparts
    /// <see cref="UserOptionPolicy"/> and <see cref="PolicyUserOption"/>.
    /// </summary>
    public static class ModelExtensionMethods
    {
        /// <summary>
        /// Convert a <see cref="UserOptionPolicyModel"/> to a <see cref="UserOptionPolicy"/> using an extension method.
        /// </summary>
        /// <param name="policyModel">The UserOptionPolicyModel to convert to a UserOptionPolicy DataObject.</param>
        /// <returns>The UserOptionPolicy that represents the UserOptionPolicyModel provided.</returns>
        public static UserOptionPolicy ToDataObject(this UserOptionPolicyModel policyModel)
        {
            var policyData = new UserOptionPolicy(policyModel.Id);
            policyData.PolicyName = policyModel.Name;
            policyData.Description = policyModel.Description;
            policyData.Priority = policyModel.Priority;
            policyData.Flags = policyModel.Flags;

            // Only options marked IsConfigured are saved, so options left at their defaults are
            // not stored with the policy.
            foreach (var option in policyModel.UserOptions.Where(option => option.IsConfigured))
            {
                // Each option is given the policy's id, so the option rows point back to this
                // policy.
                policyData.UserOptions.Add(option.ToDataObject(policyData.ID));
            }

            return policyData;
        }

        /// <summary>
        /// Convert a <see cref="PolicyOptionModel"/> to a <see cref="PolicyUserOption"/> using an extension method.
        /// </summary>
        /// <param name="optionModel">The PolicyOptionModel to convert.</param>
        /// <param name="policyId">The policyId of the current policy to save the PolicyUserOption to.</param>
        /// <returns>The PolicyUserOption that represents the PolicyOptionModel provided.</returns>
        public static PolicyUserOption ToDataObject(this PolicyOptionModel optionModel, long policyId = 0)
        {
            var optionData = new PolicyUserOption();
            optionData.PolicyId = policyId;
            optionData.OptionName = optionModel.Name;
            optionData.Description = optionModel.Description;
            optionData.DataType = (CanvasUserOptionDataTypes)optionModel.DataType;
            optionData.IntOption = optionModel.IntOption;
            optionData.DateOption = optionModel.DateOption;
            optionData.CharOption = optionModel.CharOption;
            optionData.Flags = (long)optionModel.Flags;

            foreach (var optionProperty in optionModel.Properties)
            {
                var optionPropertyData = new PolicyUserOptionProperty();
                optionPropertyData.PolicyId = policyId;
                // Each property row repeats the policy id and option name, so it can be tied back
                // to its option.
                optionPropertyData.OptionName = optionModel.Name;
                optionPropertyData.Key = optionProperty.PropertyName;
                optionPropertyData.Value = optionProperty.PropertyValue;
                optionData.Properties.Add(optionPropertyData);
            }

            return optionData;
        }
    }
}
