using Meldanix.Common;
using Meldanix.Core.FHIR.Logging;
using Meldanix.Logging;
using Microsoft.Owin.Logging;
using static Meldanix.Core.FHIR.IssueType;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

namespace Meldanix.Core.FHIR.DocumentReference.Validation
{
	/// <inheritdoc />
	public sealed class KeywordTypeValidator : DocumentReferenceStoreValidatorBase
	{
		private readonly string _dataSourceName;
		private readonly ILogger _logger;

		/// <param name="issueWriter">issue writer to record any problems that might occur</param>
		/// <param name="dataSource">datasource for interacting with keyword type data</param>
		/// <param name="loggerFactory">instantiates loggers to write logging messages</param>
		public KeywordTypeValidator(IIssueWriter issueWriter, IDataSource dataSource, ILoggerFactory loggerFactory) 
			: base(issueWriter)
		{
			Guard.VerifyArgumentNotNull(dataSource, nameof(dataSource));
			Guard.VerifyArgumentNotNull(loggerFactory, nameof(loggerFactory));

			_dataSourceName = dataSource.Name;
			_logger = loggerFactory.Create(nameof(KeywordTypeValidator));
			Guard.VerifyArgumentNotNull(_logger, nameof(_logger));
		}

		/// <inheritdoc />
		protected override bool IsValidInternal(IDocumentReferenceStoreProperties properties)
		{
			// We want to know every problem instead of just the first one detected,
			// so an exception is not thrown or a ref/out param is not used.
			bool valid = true;

			// The keyword types are loaded once per validation and reused for every keyword.
			var keywordTypes = KeywordType.GetKeywordTypes(_dataSourceName);

			// Every unknown keyword type adds its own issue, and an empty keyword list passes.
			foreach (var keyword in properties.Keywords)
			{
				if (keywordTypes.Find(keyword.KeywordTypeID) == null)
				{
					//meldanix-code-ignore-next-line InjectLiteralsIntoResources
					_issueWriter.AddErrorIssue(_logger, $"An internal error occurred. Unable to map value to Keyword Type '{keyword.KeywordTypeID}'. The request was not processed.", Invalid);
					valid = false;
				}
			}

			return valid;
		}
	}
}
