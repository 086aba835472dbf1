using Meldanix.Common;
using Meldanix.Common.Core.Email.Mapping;
using Meldanix.Core.Email.Metadata;
using Meldanix.Logging;
using System.Collections.Generic;

namespace Meldanix.Core.Email.Mapping
{
	/// <inheritdoc cref="MappingFactoryBase"/>
	public sealed class EmailMappingFactory : MappingFactoryBase
	{
		/// <summary>
		/// Every registered getter has this shape so one table can serve all metadata types;
		/// getters that need no argument ignore it.
		/// </summary>
		private delegate IEnumerable<string> FactoryMapping(IMailMetadata mailMetadata, string argument);

		private IMailMetadata _mailMetadata;

		/// <summary>
		/// Filled only by the static constructor and read afterwards, so it is shared by all
		/// instances and holds one getter per metadata type.
		/// </summary>
		private static Dictionary<EmailMetadataType, FactoryMapping> _factoryMap = new Dictionary<EmailMetadataType, FactoryMapping>();

		/// <summary>
		/// Runs once before first use. A metadata type missing here makes FindEmailFactoryMapping
		/// throw KeyNotFoundException at execution time, not at construction.
		/// </summary>
		static EmailMappingFactory()
		{
			RegisterFactoryMapping(EmailMetadataType.SenderAddress, new FactoryMapping(GetSenderAddress));
			RegisterFactoryMapping(EmailMetadataType.SenderDisplayName, new FactoryMapping(GetSenderDisplayName));
			RegisterFactoryMapping(EmailMetadataType.ToAddresses, new FactoryMapping(GetToAddressArray));
			RegisterFactoryMapping(EmailMetadataType.ToDisplayNames, new FactoryMapping(GetToDisplayNameArray));
			RegisterFactoryMapping(EmailMetadataType.CCAddresses, new FactoryMapping(GetCCAddressesArray));
			RegisterFactoryMapping(EmailMetadataType.CCDisplayNames, new FactoryMapping(GetCCDisplayNameArray));
			RegisterFactoryMapping(EmailMetadataType.ReplyToAddresses, new FactoryMapping(GetReplyToAddressArray));
			RegisterFactoryMapping(EmailMetadataType.ReplyToDisplayNames, new FactoryMapping(GetReplyToDisplayNameArray));
			RegisterFactoryMapping(EmailMetadataType.Subject, new FactoryMapping(GetSubject));
			RegisterFactoryMapping(EmailMetadataType.Importance, new FactoryMapping(GetImportance));
			RegisterFactoryMapping(EmailMetadataType.DateSent, new FactoryMapping(GetDateSent));
			RegisterFactoryMapping(EmailMetadataType.MessageId, new FactoryMapping(GetMessageId));
			RegisterFactoryMapping(EmailMetadataType.MessageSize, new FactoryMapping(GetMessageSize));
			RegisterFactoryMapping(EmailMetadataType.AttachmentCount, new FactoryMapping(GetAttachmentCount));
			RegisterFactoryMapping(EmailMetadataType.AttachmentDisplayNames, new FactoryMapping(GetAttachmentDisplayNames));
			RegisterFactoryMapping(EmailMetadataType.Body, new FactoryMapping(GetBody));
			RegisterFactoryMapping(EmailMetadataType.BodyFormat, new FactoryMapping(GetBodyFormat));
			RegisterFactoryMapping(EmailMetadataType.Sensitivity, new FactoryMapping(GetSensitivity));
			RegisterFactoryMapping(EmailMetadataType.AllHeaders, new FactoryMapping(GetAllHeaders));
			RegisterFactoryMapping(EmailMetadataType.NamedHeader, new FactoryMapping(GetNamedHeader));
		}

		/// <summary>
		/// Give the mapping factory the mail metadata.
		/// </summary>
		/// <param name="mailMetadata">The mail metadata to have this factory work on.</param>
		public EmailMappingFactory(IMailMetadata mailMetadata)
			: base(MappingType.EmailMapping)
		{
			// Every getter dereferences the metadata, so a null is rejected here rather than on
			// first mapping.
			Guard.VerifyArgumentNotNull(mailMetadata, "mailMetadata");
			_mailMetadata = mailMetadata;
		}

		/// <inheritdoc />
		public override string ExecuteMapping(IPropertyMapping propertyMapping)
		{
			// Forces full enumeration of the lazy result. Two addresses "a@x" and "b@y" become
			// "a@x;b@y"; an empty sequence becomes an empty string.
			IEnumerable<string> items = ExecuteEnumerableMapping(propertyMapping);
			return string.Join(Delimiter, items);
		}

		/// <inheritdoc />
		public override IEnumerable<string> ExecuteEnumerableMapping(IPropertyMapping propertyMapping)
		{
			// Rejects null mappings, mappings without a property name and mappings of another
			// MappingType, so the cast below only sees email mappings.
			if (!ValidateMapping(propertyMapping))
			{
				throw new System.InvalidOperationException("Invalid property mapping detected for Email Mapping Factory.");
			}

			// The cast assumes every mapping with MappingType.EmailMapping is an
			// EmailPropertyMapping; any other implementation with that type throws
			// InvalidCastException here.
			EmailPropertyMapping myProperty = (EmailPropertyMapping)propertyMapping;
			DiagnosticsLogger.WriteTraceMessage(
				"Attempting to execute email property mapping of metadata type {0} to {1} instance property {2}.",
				myProperty.MetadataType,
				myProperty.PropertyType == PropertyType.Single ? "single" : "multiple",
				myProperty.PropertyName);
			return this.ExecuteEnumerable(myProperty.MetadataType, myProperty.EmailArgument);
		}

		/// <summary>
		/// Execute the mapping to the underlying mail metadata.
		/// </summary>
		/// <param name="metadataType">The metadata type to map.</param>
		/// <param name="argument">The argument being passed to the email mapping factory.</param>
		/// <returns>An enumerable of string that is a lazy evaluated results of the specified mapping.</returns>
		public IEnumerable<string> ExecuteEnumerable(EmailMetadataType metadataType, string argument = null)
		{
			// Throws KeyNotFoundException for a metadata type with no registered getter.
			FactoryMapping factoryFunction = FindEmailFactoryMapping(metadataType);
			// Multi-value getters return the metadata's own sequence, so how lazy the result is
			// depends on the metadata implementation.
			return factoryFunction(_mailMetadata, argument);
		}

		/// <summary>
		/// Execute the mapping to the underlying mail metadata.
		/// </summary>
		/// <param name="metadataType">The metadata type to map.</param>
		/// <param name="argument">The argument being passed to the email mapping factory.</param>
		/// <returns>The string result of the specified mapping.</returns>
		public string Execute(EmailMetadataType metadataType, string argument = null)
		{
			FactoryMapping factoryFunction = FindEmailFactoryMapping(metadataType);
			// ExecuteEnumerable performs the same lookup again, so the result of the lookup above
			// is not used for the call.
			IEnumerable<string> items = ExecuteEnumerable(metadataType, argument);
			return string.Join(Delimiter, items);
		}

		private static FactoryMapping FindEmailFactoryMapping(EmailMetadataType metadataType)
		{
			FactoryMapping factoryFunction;

			// TryGetValue keeps the lookup to one pass and lets the error name the missing
			// metadata type.
			if (!_factoryMap.TryGetValue(metadataType, out factoryFunction))
			{
				throw new KeyNotFoundException($"Unregistered email factory mapping for metadata type {metadataType}.");
			}

			return factoryFunction;
		}

		private static void RegisterFactoryMapping(EmailMetadataType metadataType, FactoryMapping factoryMapping)
		{
			// The indexer replaces an earlier registration for the same type instead of throwing,
			// so the last registration wins.
			_factoryMap[metadataType] = factoryMapping;
		}

		private static IEnumerable<string> GetSenderAddress(IMailMetadata mailMetadata, string argument)
		{
			return Yield(mailMetadata.SenderAddress);
		}

		private static IEnumerable<string> GetSenderDisplayName(IMailMetadata mailMetadata, string argument)
		{
			return Yield(mailMetadata.SenderDisplayName);
		}

		private static IEnumerable<string> GetToAddressArray(IMailMetadata mailMetadata, string argument)
		{
			return mailMetadata.ToAddresses;
		}

		private static IEnumerable<string> GetToDisplayNameArray(IMailMetadata mailMetadata, string argument)
		{
			return mailMetadata.ToDisplayNames;
		}

		private static IEnumerable<string> GetCCAddressesArray(IMailMetadata mailMetadata, string argument)
		{
			return mailMetadata.CCAddresses;
		}

		private static IEnumerable<string> GetCCDisplayNameArray(IMailMetadata mailMetadata, string argument)
		{
			return mailMetadata.CCDisplayNames;
		}

		private static IEnumerable<string> GetReplyToAddressArray(IMailMetadata mailMetadata, string argument)
		{
			return mailMetadata.ReplyToAddresses;
		}

		private static IEnumerable<string> GetReplyToDisplayNameArray(IMailMetadata mailMetadata, string argument)
		{
			return mailMetadata.ReplyToDisplayNames;
		}

		private static IEnumerable<string> GetSubject(IMailMetadata mailMetadata, string argument)
		{
			return Yield(mailMetadata.Subject);
		}

		private static IEnumerable<string> GetImportance(IMailMetadata mailMetadata, string argument)
		{
			// The "D" format writes the enum's numeric value instead of its name, so stored
			// properties keep the number even if a member is renamed.
			return Yield(mailMetadata.Importance.ToString(IntegerFormat));
		}

		private static IEnumerable<string> GetDateSent(IMailMetadata mailMetadata, string argument)
		{
			return Yield(mailMetadata.DateSent);
		}

		private static IEnumerable<string> GetMessageId(IMailMetadata mailMetadata, string argument)
		{
			return Yield(mailMetadata.MessageId);
		}

		private static IEnumerable<string> GetMessageSize(IMailMetadata mailMetadata, string argument)
		{
			// Uses the current culture's default integer format, unlike the enum getters, which
			// pass IntegerFormat.
			return Yield(mailMetadata.MessageByteLength.ToString());
		}

		private static IEnumerable<string> GetAttachmentCount(IMailMetadata mailMetadata, string argument)
		{
			return Yield(mailMetadata.AttachmentCount.ToString());
		}

		private static IEnumerable<string> GetAttachmentDisplayNames(IMailMetadata mailMetadata, string argument)
		{
			return mailMetadata.AttachmentDisplayNames;
		}

		private static IEnumerable<string> GetBody(IMailMetadata mailMetadata, string argument)
		{
			return Yield(mailMetadata.Body);
		}

		private static IEnumerable<string> GetBodyFormat(IMailMetadata mailMetadata, string argument)
		{
			// Written as the numeric enum value for the same reason as Importance.
			return Yield(mailMetadata.BodyFormat.ToString(IntegerFormat));
		}

		private static IEnumerable<string> GetSensitivity(IMailMetadata mailMetadata, string argument)
		{
			return Yield(mailMetadata.Sensitivity.ToString(IntegerFormat));
		}

		private static IEnumerable<string> GetAllHeaders(IMailMetadata mailMetadata, string argument)
		{
			// Returns all header lines as separate items, so ExecuteMapping joins them with ';'.
			return mailMetadata.Headers;
		}

		private static IEnumerable<string> GetNamedHeader(IMailMetadata mailMetadata, string argument)
		{
			// Only the named-header mapping uses the argument; a null or empty header name is
			// rejected before the lookup.
			Guard.StringIsNotNullOrEmpty(argument, "Argument cannot be null or empty when getting a named header.");

			// Always yields exactly one item, even when the header lookup returns null.
			return Yield(mailMetadata.GetHeaderValue(argument));
		}
	}

	/// <summary>
	/// Base class for all mapping factories to derive from.
	/// </summary>
	public abstract class MappingFactoryBase
	{
		/// <summary>
		/// The delimiter for which to use in the mappings that have multiple outputs.
		/// </summary>
		public const string Delimiter = ";";

		/// <summary>
		/// Integers should always be converted with this format.
		/// </summary>
		protected const string IntegerFormat = "D";

		/// <summary>
		/// The type of factory for this mapping base.
		/// </summary>
		protected readonly MappingType _factoryType;

		/// <summary>
		///  Execute the property mapping.
		/// </summary>
		/// <param name="propertyMapping">The property mapping to execute.</param>
		/// <returns>The result of the property mapping.</returns>
		public abstract string ExecuteMapping(IPropertyMapping propertyMapping);

		/// <summary>
		/// Executes the property mapping holding the results in a lazy enumerable to allow the users of the instance control
		/// over what resources are consumed.
		/// </summary>
		/// <param name="propertyMapping">The property mapping to execute.</param>
		/// <returns>An enumerable of string that is a lazy evaluated results of the property mapping.</returns>
		public abstract IEnumerable<string> ExecuteEnumerableMapping(IPropertyMapping propertyMapping);

		/// <summary>
		/// Constructor for the mapping factory base.
		/// </summary>
		/// <param name="factoryType">The factory type of this mapping.</param>
		protected MappingFactoryBase(MappingType factoryType)
		{
			_factoryType = factoryType;
		}

		/// <summary>
		/// Gets the mapping type for this factory.
		/// </summary>
		public MappingType FactoryMappingType
		{
			get { return _factoryType; }
		}

		/// <summary>
		/// Validates the given mapping is correct for the derived type of factory.
		/// </summary>
		/// <param name="propertyMapping">The mapping to validate.</param>
		/// <returns>True for valid, false otherwise.</returns>
		public virtual bool ValidateMapping(IPropertyMapping propertyMapping)
		{
			var valid = false;
			if (propertyMapping != null)
			{
				if (!string.IsNullOrEmpty(propertyMapping.PropertyName))
				{
					//make sure this is our mapping.
					if (propertyMapping.MappingType == this.FactoryMappingType)
					{
						valid = true;
					}
				}
				else
				{
					// Logged because a mapping of any type without a target property cannot be
					// applied.
					DiagnosticsLogger.WriteErrorMessage(Meldanix.Localization.Strings.GetString("STR_EMAIL_MISSING_PROPERTY_MAPPING_NAME"));
				}
			}

			return valid;
		}

		/// <summary>
		/// Provides a single string result.
		/// </summary>
		/// <param name="item">The item to yield as the sequence data.</param>
		/// <returns>The single item.</returns>
		protected static IEnumerable<string> Yield(string item)
		{
			yield return item;
		}
	}
}
