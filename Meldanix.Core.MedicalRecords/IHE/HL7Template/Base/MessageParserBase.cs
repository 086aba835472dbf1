/*
 * Turns HL7 rule values into parsed repository field values and hands them to a subclass that
 * builds the result of type T. The constructor splits rule values on repetitions once. Parse then
 * reads each piece as a segment, flattens it into component data and escapes each component value.
 * The components are matched against the repository field groups of the rule's template. For each
 * field of every matching group, the value is looked up by field identifier, translated through a
 * table when the field has one, and validated. When no group matches, a warning is written and the
 * match fields of all candidate groups are passed to required-match validation instead.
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
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.API;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.API.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.IHERules;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using Guard = Meldanix.Common.Guard;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.Message;

namespace Meldanix.Core.MedicalRecords.IHE.HL7Template.Base
{
	internal abstract class MessageParserBase<T>
	{
		#region Member Variables

		private readonly IEnumerable<IRuleValue> _hl7RuleValues;
		private readonly TransactionRoot _transactionRoot;
		private readonly FieldValueValidation _validation;
		private readonly IValueTranslationProvider _translationProvider;
		private readonly IEscaper _escaper;

		#endregion

		#region Ctor

		public MessageParserBase( TransactionRoot root, FieldValueValidation fieldValueValidation, IEnumerable<IRuleValue> hl7RuleValues, IValueTranslationProvider provider, IEscaper escaper )
		{
			Guard.VerifyArgumentNotNull<TransactionRoot>( root, nameof( root ), null );
			Guard.VerifyArgumentNotNull<IEnumerable<IRuleValue>>( hl7RuleValues, nameof( hl7RuleValues ), null );
			Guard.VerifyArgumentNotNull<FieldValueValidation>( fieldValueValidation, nameof( fieldValueValidation ), null );
			Guard.VerifyArgumentNotNull<IValueTranslationProvider>( provider, nameof( provider ), null );
			Guard.VerifyArgumentNotNull<IEscaper>( escaper, nameof( escaper ), null );

			_transactionRoot = root;
			_validation = fieldValueValidation;
			_translationProvider = provider;
			_escaper = escaper;

			// Splitting here means Parse only sees single-repetition values, and repeated Parse
			// calls reuse the same split list.
			_hl7RuleValues = splitRepetitions( root.DataAccessRoot, hl7RuleValues );
		}

		#endregion

		#region Public Methods

		public T Parse()
		{
			ICollection<IParsedValue> parsedValues = new Collection<IParsedValue>();

			foreach( IRuleValue ruleValue in _hl7RuleValues )
			{
				Segment segment = Segment.Parse( ruleValue.Value );
				IEnumerable<IComponentData> escapedComponentData = escapeData( segment.Flatten() );

				IEnumerable<IRepositoryFieldGroup> groupOptions = IHEHL7Field.GetRepositoryFieldGroups( _transactionRoot.DataAccessRoot, ruleValue.Rule.TemplateID );
				// ToList evaluates IsMatch once per group, so the Any check and the loop below
				// work on the same matched set.
				IEnumerable<IRepositoryFieldGroup> matchedGroups = groupOptions.Where( f => f.IsMatch( escapedComponentData ) ).ToList();

				if( !matchedGroups.Any() )
				{
					IHEWriter.WriteWarning( $"Could not find a matching group for template ID: {ruleValue.Rule.TemplateID} in community: {ruleValue.Rule.CommunityID} when processing value: {ruleValue.Value}" );
					// With no matching group there are no values to parse, so each candidate
					// group's match fields go to the validation object for its required-match
					// check.
					validateRequiredMatchFields( groupOptions.SelectMany( f => f.MatchFields ) );
				}
				else
				{
					// Every matching group contributes its own fields, so a field that belongs to
					// two matched groups adds two parsed values.
					foreach( IRepositoryFieldGroup matchedGroup in matchedGroups )
					{
						translateAndValidateComponentData( parsedValues, escapedComponentData, matchedGroup );
					}
				}
			}

			return OnValuesParsed( parsedValues );
		}

		#endregion

		#region Overrideable Methods

		/// <summary>
		/// Receives the values from one Parse call, ordered by rule value, then by matched group,
		/// then by field within the group.
		/// </summary>
		protected abstract T OnValuesParsed( IEnumerable<IParsedValue> parsedValues );

		#endregion

		#region Private Methods

		private void validateRequiredMatchFields( IEnumerable<IRepositoryField> matchFields )
		{
			foreach( IRepositoryField field in matchFields )
			{
				_validation.ValidateRequiredMatch( field );
			}
		}

		/// <summary>
		/// Each repository field yields exactly one parsed value. When no component carries the
		/// field's identifier, that value is an empty string.
		/// </summary>
		private void translateAndValidateComponentData( ICollection<IParsedValue> parsedValues, IEnumerable<IComponentData> componentData, IRepositoryFieldGroup group )
		{
			Guard.VerifyArgumentNotNull<IRepositoryFieldGroup>( group, nameof( group ), null );

			foreach( IRepositoryField repoField in group.RepositoryFields )
			{
				string value = getValueFromComponent( repoField, componentData );

				if( repoField.HasTranslationTable )
				{
					ITranslationResult result = _translationProvider.Translate( repoField.TableID, value );

					// A value with no entry in the table is kept as read, and it still goes on to
					// validation.
					if( result.ValueTranslated )
					{
						value = result.Value;
					}
				}

				// Validation runs on the translated value rather than the raw one.
				_validation.ValidateValue( value, repoField );

				parsedValues.Add( new ParsedValue()
				{
					RepositoryField = repoField,
					Value = value
				} );
			}
		}

		/// <summary>
		/// The escaped components are collected into a list. This way the repeated enumeration, by
		/// IsMatch for each group and by each field lookup, does not run the escaper again.
		/// </summary>
		private IEnumerable<IComponentData> escapeData( IEnumerable<IComponentData> componentData )
		{
			ICollection<IComponentData> values = new Collection<IComponentData>();
			foreach( IComponentData data in componentData )
			{
				IComponentData newData = new ComponentData( _escaper.EscapeValue( data.Value ), data );
				values.Add( newData );
			}

			return values;
		}

		/// <summary>
		/// Each input rule value becomes one entry per string that its RepetitionSeparator
		/// produces. Every piece keeps the original Rule and CanStore, so the pieces of one value
		/// are matched against the same template.
		/// </summary>
		private static IEnumerable<IRuleValue> splitRepetitions( IDataAccessRoot root, IEnumerable<IRuleValue> hl7RuleValues )
		{
			ICollection<IRuleValue> splitValues = new Collection<IRuleValue>();
			foreach( IRuleValue ruleValue in hl7RuleValues )
			{
				RepetitionSeparator repetitionSeparator = new RepetitionSeparator( root, ruleValue );
				foreach( string newValue in repetitionSeparator.CreateNewValues() )
				{
					splitValues.Add( new RuleValue()
					{
						CanStore = ruleValue.CanStore,
						Rule = ruleValue.Rule,
						Value = newValue
					} );
				}
			}

			return splitValues;
		}

		private static IComponentData findComponentByIdentifier( IRepositoryField repoField, IEnumerable<IComponentData> componentData )
		{
			Guard.VerifyArgumentNotNull<IRepositoryField>( repoField, nameof( repoField ), null );

			IFieldIdentifier fieldIdentifier = new FieldIdentifier( repoField.FullFieldIdentifier );
			return componentData.FirstOrDefault( c => FieldIdentifierComparer.Instance.Equals( c, fieldIdentifier ) );
		}

		/// <summary>
		/// Takes the first component whose identifier equals the field's full identifier under
		/// FieldIdentifierComparer. A field with no such component reads as an empty string.
		/// </summary>
		private static string getValueFromComponent( IRepositoryField field, IEnumerable<IComponentData> componentData )
		{
			Guard.VerifyArgumentNotNull<IRepositoryField>( field, nameof( field ), null );

			IFieldIdentifier fieldIdentifier = new FieldIdentifier( field.FullFieldIdentifier );
			IComponentData data = componentData.FirstOrDefault( c => FieldIdentifierComparer.Instance.Equals( c, fieldIdentifier ) );
			string value = string.Empty;
			if( data != null )
			{
				value = data.Value;
			}

			return value;
		}

		#endregion

		#region Nested Type

		private class ParsedValue : IParsedValue
		{
			public IRepositoryField RepositoryField { get; set; }
			public string Value { get; set; }
		}

		#endregion
	}
}
