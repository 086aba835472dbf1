/*
 * Splits one HL7 segment string in three passes: fields on '|', components on '^' and
 * subcomponents on '&'. Each pass adds IComponentData entries to a collection the caller supplies
 * and returns descriptors for the next level down. So the caller feeds the results of ParseFields
 * to ParseComponents, and the results of ParseComponents to ParseSubcomponents, all with the same
 * collection. The text before a field's first '^' is stored as component 1, and the text before a
 * component's first '&' as subcomponent 1. Components and subcomponents after that are numbered
 * from 2. For example, "A|B^C&D^E" yields (1,1,1)=A, (2,1,1)=B, (2,2,1)=C, (2,2,2)=D and
 * (2,3,1)=E.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.Interfaces;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.HL7Template.Message
{
    /// <summary>
    /// Responsible for string parsing specific elements in an HL7 segment, including fields, components, and subcomponents.
    /// </summary>
    internal static class FieldParser
    {
        /// <summary>
        /// Parses the given message to create <see cref="IFieldIdentifier"/> objects, and outputs them to the <paramref name="componentData"/> parameter.
        /// </summary>
        /// <param name="componentData">An output variable that contains all <see cref="IComponentData"/> for the segment's fields.</param>
        /// <param name="message">The full segment message.</param>
        public static IEnumerable<IComponentParseProperties> ParseFields(ICollection<IComponentData> componentData,
            string message)
        {
            // Only fields that contain a '^' get a descriptor here; fields without components go
            // straight into componentData.
            ICollection<IComponentParseProperties> componentParseProperties =
                new Collection<IComponentParseProperties>();

            // A null or empty segment adds nothing to componentData and yields no descriptors.
            if (string.IsNullOrEmpty(message))
            {
                return componentParseProperties;
            }

            //Fields, field IDs begin at position 1.
            long fieldId = 1;
            // Empty fields, as in "A||B", still come out of the split as empty strings, so they
            // get an entry and keep later field IDs in step with their positions.
            string[] fields = message.Split('|');

            foreach (string field in fields)
            {
                // Only the first '^' matters here; the whole field text and that position are kept
                // so ParseComponents can split the rest.
                int componentStart = field.IndexOf('^');
                if (componentStart < 0)
                {
                    componentData.Add(createComponentData(field, fieldId));
                    fieldId++;
                }
                else
                {
                    // For "B^C" this keeps "B" as the field's own value, stored under component 1
                    // and subcomponent 1 by the defaults of createComponentData.
                    string fieldValue = field.Substring(0, componentStart);
                    IComponentData data = createComponentData(fieldValue, fieldId);
                    componentData.Add(data);
                    var componentsToParse = new ComponentParseProperties
                    {
                        FullFieldValue = field,
                        ComponentStartPosition = componentStart,
                        FieldId = fieldId
                    };
                    componentParseProperties.Add(componentsToParse);

                    fieldId++;
                }
            }

            return componentParseProperties;
        }

        /// <summary>
        /// Parses the components in the given field and outputs the results in <paramref name="componentData"/> parameter.
        /// </summary>
        /// <param name="componentData">An output variable that contains all <see cref="IComponentData"/> for the segment's components.</param>
        public static IEnumerable<ISubcomponentParseProperties> ParseComponents(ICollection<IComponentData> componentData, 
            IComponentParseProperties properties)
        {
            // No null check guards componentData, which is only added to.
            Guard.VerifyArgumentNotNull(properties, nameof(properties));
            ICollection<ISubcomponentParseProperties> subcomponentParseProperties =
                new Collection<ISubcomponentParseProperties>();

            // Whitespace-only field text adds nothing, even though ParseFields only builds a
            // descriptor for a field that contains '^'.
            if (string.IsNullOrWhiteSpace(properties.FullFieldValue))
            {
                return subcomponentParseProperties;
            }

            //Components, component IDs begin at position 2.
            long componentId = 2;
            // The parse resumes one character past the first '^', so for "B^C^D" with start 1 the
            // text split is "C^D". A trailing '^' leaves an empty string, which the split still
            // turns into one empty component with ID 2.
            int charsBetweenSeparators = 1;
            string[] components = properties.FullFieldValue
                .Substring(properties.ComponentStartPosition + charsBetweenSeparators)
                .Split('^');

            foreach (string component in components)
            {
                // As with fields, a component holding '&' keeps only its text before the first '&'
                // as its value, and the rest is passed on in a descriptor.
                int subcomponentStartPosition = component.IndexOf('&');

                if (subcomponentStartPosition < 0)
                {
                    componentData.Add(createComponentData(component, properties.FieldId, componentId));
                    componentId++;
                }
                else
                {
                    string componentValue = component.Substring(0, subcomponentStartPosition);
                    IComponentData data = createComponentData(componentValue, properties.FieldId, componentId);
                    componentData.Add(data);
                    // The whole component text and the '&' position are kept so ParseSubcomponents
                    // can skip past the first subcomponent, which is already stored.
                    var subcomponentsToParse = new SubcomponentParseProperties
                    {
                        FieldId = properties.FieldId,
                        ComponentId = componentId,
                        FullComponentValue = component,
                        SubcomponentStartPosition = subcomponentStartPosition
                    };
                    subcomponentParseProperties.Add(subcomponentsToParse);
                    componentId++;
                }
            }

            return subcomponentParseProperties;
        }

        /// <summary>
        /// Parses the subcomponents in the given subcomponent and outputs the results in <paramref name="componentData"/> parameter.
        /// </summary>
        /// <param name="componentData">An output variable that contains all <see cref="IComponentData"/> for the segment's subcomponents.</param>
        public static void ParseSubcomponents(ICollection<IComponentData> componentData, ISubcomponentParseProperties properties)
        {
            Guard.VerifyArgumentNotNull(properties, nameof(properties));

            if (string.IsNullOrWhiteSpace(properties.FullComponentValue))
            {
                return;
            }

            //Subcomponents, subcomponent IDs begin at position 2.
            long subcomponentId = 2;
            int charsBetweenSeparators = 1;
            // Starts one character past the first '&', so "C&D&E" with start 1 yields "D" as
            // subcomponent 2 and "E" as subcomponent 3. No further separator level is parsed below
            // this one.
            string[] subcomponents = properties.FullComponentValue
                .Substring(properties.SubcomponentStartPosition + charsBetweenSeparators)
                .Split('&');

            foreach (string subcomponent in subcomponents)
            {
                componentData.Add(createComponentData(subcomponent, properties.FieldId, properties.ComponentId, subcomponentId));
                subcomponentId++;
            }
        }

        /// <summary>
        /// Component and subcomponent default to 1, so a field value is stored as (field,1,1) and a
        /// component value as (field,component,1).
        /// </summary>
        private static IComponentData createComponentData(string value, long fieldId, long componentId = 1,
            long subcomponentId = 1)
        {
            IFieldIdentifier fieldIdentifier = new FieldIdentifier(fieldId, componentId, subcomponentId);
            IComponentData componentData = new ComponentData(value, fieldIdentifier);

            return componentData;
        }

        #region Nested Interfaces

        /// <summary>
        /// Carries a field that held a '^' from ParseFields to ParseComponents.
        /// </summary>
        public interface IComponentParseProperties
        {
            long FieldId { get; }

            string FullFieldValue { get; }

            int ComponentStartPosition { get; }
        }

        /// <summary>
        /// Carries a component that held an '&amp;' from ParseComponents to ParseSubcomponents.
        /// </summary>
        public interface ISubcomponentParseProperties
        {
            long FieldId { get; }

            long ComponentId { get; }

            string FullComponentValue { get; }

            int SubcomponentStartPosition { get; }
        }

        #endregion Nested Interfaces

        #region Nested Classes

        private class ComponentParseProperties : IComponentParseProperties
        {
            public long FieldId { get; set; }

            public string FullFieldValue { get; set; }

            public int ComponentStartPosition { get; set; }
        }

        private class SubcomponentParseProperties : ISubcomponentParseProperties
        {
            public long FieldId { get; set; }
            
            public long ComponentId { get; set; }

            public string FullComponentValue { get; set; }

            public int SubcomponentStartPosition { get; set; }
        }

        #endregion Nested Classes
    }
}
