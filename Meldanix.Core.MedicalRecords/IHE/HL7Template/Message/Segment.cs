/*
 * Models one HL7 segment as a tree of fields, components and subcomponents, built from flat values
 * tagged with their positions. The constructor groups those values through FieldCreator and sorts
 * every level by number. Parse goes the other way, splitting a message through FieldParser into
 * the same flat form first. FillInGaps pads missing field numbers and then has each field pad
 * itself, Build joins the fields into text, and Flatten turns the tree back into a flat list.
 */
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
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Meldanix.Common;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.HL7Template.Message
{
	/// <summary>
	/// A representation of individual field, component, and subcomponent values.
	/// Provides an easy, readable way to sort field, component, and subcomponent values and create HL7 messages for OnBase to send to the Medical Record Repository.
	/// </summary>
	internal sealed class Segment
	{
		public ICollection<Field> Fields { get; private set; }

		#region Constructors

		public Segment(IEnumerable<IComponentData> allSegmentData)
		{
			Fields = new Collection<Field>();

			IEnumerable<Field> fieldTokens = FieldCreator.CreateFields(allSegmentData);

			foreach(Field fieldToken in fieldTokens)
			{
				IEnumerable<Component> componentTokens = FieldCreator.CreateComponents(allSegmentData, fieldToken.FieldId);

				foreach(Component componentToken in componentTokens)
				{
					IEnumerable<Subcomponent> subcomponentTokens = FieldCreator.CreateSubcomponents(allSegmentData, fieldToken.FieldId, componentToken.ComponentId);
					componentToken.Subcomponents.AddRange(subcomponentTokens);
				}
				fieldToken.Components.AddRange(componentTokens);
			}
			Fields.AddRange(fieldTokens);

			// Sorting here means Build and Flatten see fields and their children in ascending
			// number order, even before FillInGaps runs.
			Sort();
		}

		#endregion

		#region Methods

		public void FillInGaps()
		{
			// The flag makes any second call do nothing. An empty segment is left empty and is not
			// marked as filled.
			if(Fields.Count == 0 || _alreadyFilledInGaps)
			{
				return;
			}
			ICollection<Field> fill = new Collection<Field>();

			long maxFieldId = Fields.Max((s) => s.FieldId);

			var knownFields = Fields.ToDictionary((f) => f.FieldId);
			// Field numbers start at 1, so fields 1 and 3 gain an empty field 2. ToDictionary
			// throws if two fields share a number.
			for(long i = 1L; i <= maxFieldId; i++)
			{
				if(!knownFields.ContainsKey(i))
				{
					var unknownField = new ComponentData()
					{
						FieldId = i
					};
					fill.Add(new Field(unknownField));
				}
			}

			foreach(Field f in fill)
			{
				Fields.Add(f);
			}

			foreach(Field item in Fields)
			{
				item.FillInGaps();
			}
			// Sorting again moves the padding fields, which were appended at the end, into number
			// order.
			Sort();
			_alreadyFilledInGaps = true;
		}

		private Boolean _alreadyFilledInGaps;

		/// <summary>
		/// Creates a complete HL7 message from all existing fields, components, and subcomponents.
		/// </summary>
		/// <returns>The HL7 message, including the Segment Header.</returns>
		public string Build()
		{
			var builder = new StringBuilder();

			// Fields are joined with '|' and no trailing separator, so the fields "A", an empty
			// one and "C" build "A||C".
			int lastFieldIndex = Fields.Count - 1;
			for(int i = 0; i < Fields.Count; i++)
			{
				Fields.ElementAt(i).Build(builder);
				if(i != lastFieldIndex)
				{
					builder.Append('|');
				}
			}

			return builder.ToString();
		}

		public IEnumerable<IComponentData> Flatten()
		{
			// Each field is followed by its components, and each component by its subcomponents,
			// in the current sorted order.
			ICollection<IComponentData> flattened = new Collection<IComponentData>();
			foreach(var field in Fields)
			{
				flattened.Add(field);
				foreach(var component in field.Components)
				{
					flattened.Add(component);
					flattened.AddRange(component.Subcomponents);
				}
			}
			return flattened;
		}

		/// <summary>
		/// Creates a <see cref="Segment"/> from an HL7 message.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <returns>A <see cref="Segment"/> type.</returns>
		public static Segment Parse(string message)
		{
			ICollection<IComponentData> data = new Collection<IComponentData>();
			IEnumerable<FieldParser.IComponentParseProperties> properties = FieldParser.ParseFields(data, message);
			foreach(var prop in properties)
			{
				IEnumerable<FieldParser.ISubcomponentParseProperties> subProps = FieldParser.ParseComponents(data, prop);
				foreach(var subProp in subProps)
				{
					FieldParser.ParseSubcomponents(data, subProp);
				}
			}

			return new Segment(data);
		}


		private void Sort()
		{
			foreach(Field item in Fields)
			{
				item.Sort();
			}
			Fields = Fields.OrderBy(h => h.FieldId).ToList();
		}

		#endregion
	}
}
