/*
 * Checks a settings object against the data-annotation validation attributes on its properties and
 * throws one exception that lists every failure. ValidateSettings calls Validate. Validate reads
 * the properties through an AssociatedMetadataTypeTypeDescriptionProvider, so attributes declared
 * on a linked metadata type count as well. It tests each attribute against the property's current
 * value and records a failure under the property's name. ValidateSettings then joins the messages
 * one per line.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text;

using Meldanix;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls
{
    internal class SettingsValidator
    {
        internal static void ValidateSettings(object settings)
        {
            IEnumerable<ValidationResult> validationResults = Validate(new ValidationContext(settings, null, null));
            StringBuilder messageBuilder = new StringBuilder();

            foreach (ValidationResult res in validationResults)
            {
                messageBuilder.AppendFormat("{0}{1}", res.ErrorMessage, Environment.NewLine);
            }

            // Trim removes the trailing newline after the last message; with no failures the text
            // is empty and no exception is thrown.
            string message = messageBuilder.ToString().Trim();

            if (StringUtils.IsNotNullOrEmpty(message))
            {
                throw new ValidationException(String.Format("Validation of settings of type {0} has failed with the following errors:{1}{2}", settings.GetType().Name, Environment.NewLine, message));
            }
        }

        internal static IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            List<ValidationResult> results = new List<ValidationResult>();

            Type t = validationContext.ObjectInstance.GetType();
            PropertyDescriptorCollection propertyDescriptors = new AssociatedMetadataTypeTypeDescriptionProvider(t).GetTypeDescriptor(t, validationContext.ObjectInstance).GetProperties();

            foreach (PropertyDescriptor propertyDescriptor in propertyDescriptors)
            {
                // Only ValidationAttribute instances are checked; other attributes on the property
                // are ignored.
                ValidationAttribute[] attributes = propertyDescriptor.Attributes.OfType<ValidationAttribute>().ToArray();

                foreach (ValidationAttribute attribute in attributes)
                {
                    // Each attribute is tested on its own, so one property can add several
                    // results.
                    if (!attribute.IsValid(propertyDescriptor.GetValue(validationContext.ObjectInstance)))
                        results.Add(new ValidationResult(attribute.FormatErrorMessage(propertyDescriptor.Name), new[] { propertyDescriptor.Name }));
                }
            }

            return results;
        }
    }
}
