/*
 * Builds one HL7 segment from a group of configured source fields. For each field it takes values
 * from a document keyword, a static value or nothing, and has FieldValueValidation check how many
 * there are. It keeps only the first value, translates it through a table if one is configured,
 * escapes it, and pairs it with the field's dotted position. Required items come first, and if any
 * of them yields no value the whole segment is cancelled; optional items that yield nothing are
 * simply left out. The collected values are grouped into a Segment whose gaps are then filled.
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
using Meldanix.Common;
using Meldanix.Common.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.API.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.Message;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.HL7Template
{
	internal sealed class HL7MessageBuilder
	{
		private readonly IValueTranslationProvider _translationProvider;
		private readonly IEscaper _escaper;

		/// <summary>
		/// Set to true when a required item cancels a segment. Nothing here resets it, so it stays
		/// true for later calls on the same builder.
		/// </summary>
		public Boolean SegmentSkipped { get; private set; }

		public HL7MessageBuilder(IValueTranslationProvider provider, IEscaper escaper)
		{
			Guard.VerifyArgumentNotNull(provider, nameof(provider));
			Guard.VerifyArgumentNotNull(escaper, nameof(escaper));

			_translationProvider = provider;
			_escaper = escaper;
		}

		public Segment BuildSegmentForGroup(TransactionRoot transRoot, ISourceFieldGroup group, ICoreDocumentWrapper document, FieldValueValidation fieldValidation)
		{
			Guard.VerifyArgumentNotNull(group, nameof(group));
			Guard.VerifyArgumentNotNull(document, nameof(document));
			Guard.VerifyArgumentNotNull(fieldValidation, nameof(fieldValidation));

			var componentData = new Collection<IComponentData>();
			IHEWriter.WriteDebug($"Processing required items for group with group ID [{@group.GroupID}]");
			foreach(var item in group.RequiredItems)
			{
				var componentToken = createComponentData(transRoot, item, document, fieldValidation);
				if(componentToken == null)
				{
					SegmentSkipped = true;
					IHEWriter.WriteWarning($"Skipped building an HL7 segment from " +
						$"template with template ID [{item.TemplateID}] " +
						$"because the primary item with field identifier [{item.FullFieldIdentifier}] " +
						$"and ID [{item.ID}] in group with ID [{item.GroupId}] contained no data.");

					// A null segment tells the caller that nothing should be built for this group;
					// components already made for earlier required items are discarded.
					return null;
				}

				componentData.Add(componentToken);
			}
			IHEWriter.WriteDebug($"Completed processing required items for group with group ID [{@group.GroupID}]");

			IHEWriter.WriteDebug($"Processing non-required items for group with group ID [{@group.GroupID}]");
			foreach(var item in group.GroupItems)
			{
				var componentToken = createComponentData(transRoot, item, document, fieldValidation);
				if(componentToken != null)
				{
					componentData.Add(componentToken);
				}
			}
			IHEWriter.WriteDebug($"Completed processing non-required items for group with group ID [{@group.GroupID}]");

			var segment = new Segment(componentData);
			// Filling gaps adds empty entries for missing field numbers, so the built text keeps
			// every delimiter in its place.
			segment.FillInGaps();

			return segment;
		}

		private IComponentData createComponentData(TransactionRoot transactionRoot, ISourceField field, ICoreDocumentWrapper document, FieldValueValidation fieldValidation)
		{
			IEnumerable<string> sourceValues;

			if(field.SourceUseKeyword)
			{
				sourceValues = document.GetKeywordValues(transactionRoot.DataAccessRoot, field.KeywordTypeID);
			}
			else if(field.SourceUseStaticValue)
			{
				sourceValues = EnumerableUtils.AsEnumerable(field.StaticValue);
			}
			else
			{
				sourceValues = System.Linq.Enumerable.Empty<string>();
			}

			fieldValidation.ValidateValues(sourceValues, field);

			// Only the first value is used, even when a keyword has several; an empty sequence
			// gives the empty string.
			string value = sourceValues.FirstOrDefault() ?? string.Empty;

			if(field.HasTranslationTable)
			{
				ITranslationResult translation = _translationProvider.Translate(field.TableID, value);
				if(translation.ValueTranslated)
				{
					value = translation.Value;
				}
			}

			// This check runs after translation, so a value that translates to blank text also
			// counts as missing.
			if(field.ValueRequiredToBuild && string.IsNullOrWhiteSpace(value))
			{
				return null;
			}

			// Escaping comes last, so translated text and static values are escaped as well.
			string escapedValue = _escaper.EscapeValue(value);
			var fieldData = new FieldIdentifier(field.FullFieldIdentifier);
			IHEWriter.WriteDebug($"Build item {field.FullFieldIdentifier} with value '{escapedValue}' for template {field.TemplateID} in group {field.GroupId}");
			return new ComponentData(escapedValue, fieldData);
		}
	}
}
