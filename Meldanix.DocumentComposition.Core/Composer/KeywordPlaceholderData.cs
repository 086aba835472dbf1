/*
 * Resolves a keyword placeholder to plain text. With a positive DocID the value is the first
 * keyword of KeywordTypeID on that document, or on the repeater's MIKGInstance for a scoped
 * placeholder. The document's keywords are refreshed once per shared PlaceholderCache. Otherwise
 * the value comes from screen-scrape XML through XPathNavigator and is reformatted for the current
 * culture by the keyword type's data type. Missing documents, keywords or scrape values are logged
 * as warnings and give string.Empty.
 */
#region Using Directives

using Meldanix.Common.Core.DocumentComposition;
using Meldanix.Keywords;
using Meldanix.DocumentComposition.Core.Modules;
using Meldanix.DocumentComposition.Shared;
using Meldanix.Logging;
using Meldanix.Workflow;
using System;
using System.Linq;
using System.Xml.XPath;
using Meldanix.DocumentComposition.Composer;

#endregion // Using Directives

namespace Meldanix.DocumentComposition.Core.Composer
{
	internal class KeywordPlaceholderData : PlaceholderData, IKeywordPlaceholderData
	{
		public KeywordPlaceholderData(ISession session)
		{
			Session = session;
		}

		#region Properties

		public long DocID
		{
			get;
			set;
		}

		public long KeywordTypeID
		{
			get;
			set;
		}

		public string XPathText
		{
			get
			{
				return string.Format("/SCRAPE/KEYWORD[@id={0}]/@value", KeywordTypeID);
			}
		}

		/// <summary>
		/// Set true only when the XPath query returned at least one node.
		/// </summary>
		public bool IsValueFromScreenScrape
		{
			get;
			private set;
		}

		public override PlaceholderContents PlaceholderContents
		{
			get { return PlaceholderContents.PlainText; }
		}

		#endregion // Properties

		#region Methods

		protected override object getValue()
		{
			if (DocID <= 0)
			{
				return this.GetAppEnablerKeywordValue();
			}

			var document = Meldanix.Services.ItemCacher.GetDocument((Meldanix.Core.Session)Session, DocID);

			if (document != null)
			{
				// Keywords are refreshed only for the first keyword placeholder using this cache;
				// KeywordRecords is read and discarded before the flag is set for the rest.
				if (!this.PlaceholderCache.SourceDocumentKeywordsLoaded)
				{
					document.RefreshKeywords();

					_ = document.KeywordRecords;

					this.PlaceholderCache.SourceDocumentKeywordsLoaded = true;
				}

				Meldanix.Common.Core.Keywords.Keyword kw = null;
				if (IsScoped == false)
				{
					document.TryGetFirstKeyword(Meldanix.Common.Core.Keywords.KeywordType.FromID(Session.DataSourceName, this.KeywordTypeID), out kw);
				}
				else
				{
					// If the repeater has no MIKGInstance, kw stays null and the warning below is
					// logged.
					if (ScopedRepeaterPlaceholderData.MIKGInstance != null)
					{
						kw = (Common.Core.Keywords.Keyword)ScopedRepeaterPlaceholderData.MIKGInstance.Keywords.FirstOrDefault(keyword => keyword.KeywordType.ID == this.KeywordTypeID);
					}
				}

				if (kw != null)
				{
					// The value is read with ForceSecurityMask.Always, and a comment records the
					// source document's name.
					string kwValue = kw.GetLocalizedString(ForceSecurityMask.Always);

					Comments.Add(new Shared.Composer.DocCompComments(Localization.Strings.GetString("STR_DC_KeywordPlaceholder_FromDocument"), document.Name));

					return kwValue;
				}
				else
				{
					Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Warning,
					"Document Composition",
					"Keyword object is null. Unable to compose Keyword Placeholder: {FieldName}"
					, Field.Name);
				}
			}
			else
			{
				Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Warning,
					"Document Composition",
					"Document is null. Unable to compose Keyword Placeholder: {FieldName}"
					, Field.Name);
			}

			return string.Empty;
		}

		/// <summary>
		/// Returns string.Empty unless the navigator holds scrape XML, and also when the query
		/// fails before a value is formatted.
		/// </summary>
		private string GetAppEnablerKeywordValue()
		{
			if (XPathNavigator == null || !XPathNavigator.InnerXml.Contains("SCRAPE"))
			{
				// If the navigator was never set by Document Composer, there is no
				// Application Enabler data; so return string.Empty.
				return string.Empty;
			}

			// Document Composition calls into ECM APIs to determine the
			// normalized value from the keyword type, and from the keyword enumerations.
			// The assumption here will be that the screen scrape XML is in raw, unformatted text.
			// This is an appropriate assumption since Application Enabler will scrape data and
			// save directly to XML data structure.
			string normalizedValue = string.Empty;
			string xPathResult = string.Empty;

			try
			{
				// The XPath is adapted to the navigator's default namespace before it is
				// evaluated.
				object result = XPathNavigator.Evaluate(Common.Core.DocumentComposition.Utility.CreateDefaultNamespaceXPath(XPathText,
					XPathNavigator,
					NamespaceManager), NamespaceManager);
				XPathNodeIterator resultIterator = result as XPathNodeIterator;
				if (resultIterator != null)
				{
					// For a node set only the first match is used.
					if (resultIterator.Count > 0)
					{
						this.IsValueFromScreenScrape = true;
						resultIterator.MoveNext();

						normalizedValue = resultIterator.Current.Value;
					}
					else
					{
						Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Warning,
						"Document Composition",
						"The XPath query did not return any values {XPath}",
						XPathText);
					}
				}
				else
				{
					// A non-node result such as a number or string is used in its string form.
					normalizedValue = result.ToString();
				}

				var keyword = Meldanix.Common.Core.Keywords.KeywordType.FromID(this.Session.DataSourceName, this.KeywordTypeID);

				// Raw scrape values are reformatted for the current culture; values that cannot be
				// parsed stay as scraped.
				switch (keyword.DataType)
				{
					case KeywordDataType.Currency:
					case KeywordDataType.SpecificCurrency:
						xPathResult = normalizedValue;

						// Only a '.' decimal point is swapped: 12.50 becomes 12,50 where the
						// culture's currency separator is a comma.
						if (!System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator.Equals("."))
						{
							xPathResult = normalizedValue.Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);
						}
						break;
					case KeywordDataType.Date:
						xPathResult = normalizedValue;
						DateTime date;
						// Dates try the exact MM-dd-yyyy form first and then a general parse, and
						// are written with the short date pattern.
						bool dateParsed = DateTime.TryParseExact(normalizedValue, "MM-dd-yyyy", null, System.Globalization.DateTimeStyles.None, out date);

						if (!dateParsed)
						{
							dateParsed = DateTime.TryParse(normalizedValue, out date);
						}

						if (dateParsed)
						{

							xPathResult = date.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
						}
						else
						{
							Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Warning,
							"Document Composition",
							"Failed to parse Application Enabler Date: {NormalizedValue}. Expected MM-dd-yyyy"
							, normalizedValue);
						}
						break;
					case KeywordDataType.DateTime:
						xPathResult = normalizedValue;
						DateTime dateTime;
						// Date-times try a general parse first and then MM-dd-yyyy, and are
						// written with the full date-time pattern.
						bool dateTimeParsed = DateTime.TryParse(normalizedValue, out dateTime);

						if (!dateTimeParsed)
						{
							dateTimeParsed = DateTime.TryParseExact(normalizedValue,
								"MM-dd-yyyy", null, System.Globalization.DateTimeStyles.None, out dateTime);
						}

						if (dateTimeParsed)
						{
							xPathResult = dateTime.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FullDateTimePattern);
						}
						else
						{
							Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Warning,
							"Document Composition",
							"Failed to parse Application Enabler Date/Time: {NormalizedValue}"
							, normalizedValue);
						}
						break;
					default:
						xPathResult = normalizedValue;
						break;
				}

				if (StringUtils.IsNotNullOrEmpty(xPathResult))
				{
					Comments.Add(new Shared.Composer.DocCompComments(Localization.Strings.GetString("STR_DC_ApplicationEnabler_Keyword_Placeholder"), xPathResult));
				}
			}
			catch
			{
				Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Warning,
				"Document Composition",
				"Failed to evaluate XPath {XPath}.",
				XPathText);
			}

			return xPathResult;
		}

		/// <summary>
		/// True when the keyword's type ID equals KeywordTypeID.
		/// </summary>
		private bool MatchesKeywordType(IKeyword kw)
		{
			return (kw.KeywordType.ID == KeywordTypeID);
		}

		#endregion // Methods
	}
}
