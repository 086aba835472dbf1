/*
 * Loads text records by id and fills an attribute value's Value from the store chosen by its
 * attribute type. Plain text comes through the text data access layer. Formatted text, memo and
 * encrypted alphanumeric values go through the matching providers obtained from the provider
 * access. For cache clearing it reports only the IText collection key.
 */
using Meldanix.Common;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;
using System;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core.Providers
{
	internal class TextProvider : ProviderBase, ITextProvider
	{
		private readonly IDataAccessFacade _dataAccessFacade;
		private readonly IProviderAccess _providerAccess;

		public TextProvider(IDataSourceCacheProvider dataSourceCacheProvider, IDataAccessFacade dataAccessFacade, IProviderAccess providerAccess, Internal.IUserSecurityService userSecurityService) : base(dataSourceCacheProvider, userSecurityService)
		{
			Guard.VerifyArgumentNotNull(dataAccessFacade, "dataAccessFacade");
			Guard.VerifyArgumentNotNull(providerAccess, "providerAccess");
			_dataAccessFacade = dataAccessFacade;
			_providerAccess = providerAccess;
		}

		private ITextDataAccess TextDataAccess => _dataAccessFacade.TextDataAccess;

		private IProviderAccess ProviderAccess => _providerAccess;

		protected override IEnumerable<string> CacheKeysToClear()
		{
			yield return DataSourceCollectionCacheKey<IText>();
		}

		/// <summary>
		/// An id of zero or below returns null before the data source name is checked, so a blank
		/// name combined with id 0 does not throw.
		/// </summary>
		public IText FromID(string dataSourceName, long textID)
		{
			if (textID <= 0)
				return null;
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			return TextDataAccess.GetTextByID(dataSourceName, textID);
		}

		/// <summary>
		/// Overwrites attributeValue.Value in place and returns the same instance. Anything that is
		/// not an AttributeValueLongString, or that has RelatedId 0, gets an empty string.
		/// Otherwise RelatedId is the key into the chosen store: a Memo attribute with RelatedId 42
		/// takes its value from memo 42.
		/// </summary>
		public IAttributeValue ResolveTextForAttributeValue(string dataSourceName, IAttributeValue attributeValue)
		{
			AttributeValueLongString avls = attributeValue as AttributeValueLongString;
			if (avls == null || avls.RelatedId == 0)
				attributeValue.Value = String.Empty;
			else
			{
				// Any attribute type other than these four throws, with the type named in the
				// message.
				switch (attributeValue.Attribute.Type)
				{
					case AttributeType.Text:
						IText text = FromID(dataSourceName, avls.RelatedId);
						attributeValue.Value = text.Value;
						break;
					case AttributeType.FormattedText:
						IFormattedText formattedText = ProviderAccess.FormattedTextProvider.FromID(dataSourceName, avls.RelatedId);
						attributeValue.Value = formattedText.Value;
						break;
					case AttributeType.Memo:
						IMemo memo = ProviderAccess.MemoProvider.FromID(dataSourceName, avls.RelatedId);
						attributeValue.Value = memo.Value;
						break;
					case AttributeType.EncryptedAlphanumeric:
						IEncryptedAlphanumeric encrypted = ProviderAccess.EncryptedAlphanumericProvider.FromID(dataSourceName, avls.RelatedId);
						attributeValue.Value = encrypted.Value;
						break;
					default:
						throw new Exception("Unsupported TEXT type: " + attributeValue.Attribute.Type.ToString());
				}
			}
			return attributeValue;
		}
	}
}
