using System;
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
using System.Linq;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.HL7Template.Message
{
    /// <summary>
    /// Used to create the <see cref="Field"/>, <see cref="Component"/>, and <see cref="Subcomponent"/> objects.
    /// </summary>
    internal static class FieldCreator
    {
        /// <summary>
        /// Creates the <see cref="Field" />, and its child <see cref="IComponent" /> and <see cref="ISubcomponent" /> objects.
        /// </summary>
        /// <param name="allSegmentData">The segment's <see cref="IComponentData" />, where each item in the enumeration represent an individual field on the <see cref="Field" /> object.</param>
        /// <returns>A <see cref="IEnumerable{T}" /> of <see cref="IField" /> objects that represent the components on the segment parsed.</returns>
        public static IEnumerable<Field> CreateFields(IEnumerable<IComponentData> allSegmentData)
        {
            // Groups all parts by field ID; each group yields one Field regardless of how many
            // components it holds.
            ILookup<long, IComponentData> fieldData = allSegmentData.ToLookup(c => c.FieldId);
            ICollection<Field> fields = new Collection<Field>();

            foreach (IGrouping<long, IComponentData> componentGrouping in fieldData)
            {
                //Get the component with a componentID of 1 to create the field;
                IComponentData firstComponent = componentGrouping.FirstOrDefault(c => c.ComponentId == 1);
                Field field;
                if (firstComponent != null)
                {
                    field = new Field(firstComponent);
                }
                else
                {
                    // A field with no component-1 entry still gets a Field with empty value, so
                    // its later components are not lost.
                    field = new Field(componentGrouping.Key, 1, 1);
                }

                fields.Add(field); 
            }

            return fields;
        }

        /// <summary>
        /// Creates the <see cref="Component" />, and its child <see cref="Subcomponent" /> objects.
        /// </summary>
        /// <param name="allDataByField">The <see cref="IComponentData" /> by field, where the enumeration represents components on the <see cref="IField" /> object.</param>
        /// <param name="fieldId">The field ID to create the <see cref="Component" /> objects for.</param>
        /// <returns>A <see cref="IEnumerable{T}" /> that represents all <see cref="IComponent" /> objects for the specified <paramref name="fieldId" />.</returns>
        public static IEnumerable<Component> CreateComponents(IEnumerable<IComponentData> allDataByField, long fieldId)
        {
            // Component 1 is excluded because it is the field itself, already built by
            // CreateFields.
            ILookup<long, IComponentData> componentData = allDataByField
                .Where(c => c.ComponentId != 1 && c.FieldId == fieldId)
                .ToLookup(c => c.ComponentId);
            ICollection<Component> components = new Collection<Component>();

            foreach (IGrouping<long, IComponentData> componentGrouping in componentData)
            {
                //Get the subcomponent with a id of 1 to create the component
                IComponentData firstSubcomponent = componentGrouping.FirstOrDefault(c => c.SubcomponentId == 1);
                Component component;
                if (firstSubcomponent != null)
                {
                    component = new Component(firstSubcomponent);
                }
                else
                {
                    // Without a subcomponent-1 entry the component is created empty at
                    // subcomponent 1.
                    component = new Component(fieldId, componentGrouping.Key, 1);
                }
                
                components.Add(component);
            }

            return components;
        }

        /// <summary>
        /// Creates the <see cref="Subcomponent" /> objects.
        /// </summary>
        /// <param name="allDataByComponent">The <see cref="IComponentData" />, where each item in the enumeration represent a subcomponent on the <see cref="IComponent" /> object.</param>
        /// <param name="fieldId">The field ID to create the <see cref="Subcomponent" /> objects for.</param>
        /// <param name="componentId">The component ID to create the <see cref="Subcomponent" /> objects for.</param>
        /// <returns>A <see cref="IEnumerable{T}" /> that represents all <see cref="ISubcomponent" /> objects for the specified <paramref name="fieldId" /> and <paramref name="componentId"/>.</returns>
        public static IEnumerable<Subcomponent> CreateSubcomponents(IEnumerable<IComponentData> allDataByComponent, long fieldId, long componentId)
        {
            // Subcomponent 1 is excluded because it is the component itself, already built by
            // CreateComponents.
            IEnumerable<IComponentData> allSubcomponentData = allDataByComponent
                .Where(c => c.SubcomponentId != 1 && c.FieldId == fieldId && c.ComponentId == componentId);
            ICollection<Subcomponent> subcomponents = new Collection<Subcomponent>();

            foreach (IComponentData subcomponentData in allSubcomponentData)
            {
                var subcomponent = new Subcomponent(subcomponentData);
                subcomponents.Add(subcomponent);
            }

            return subcomponents;
        }
    }
}
