using Meldanix.Common;
using Meldanix.Core.FHIR.Logging;
using Meldanix.Logging;
using Microsoft.Owin.Logging;
using static Meldanix.Core.FHIR.IssueType;
using System;

namespace Meldanix.Core.FHIR.DocumentReference.Validation
{
	/// <inheritdoc />
	public sealed class DocumentTypeValidator : DocumentReferenceStoreValidatorBase
	{
		private readonly string _dataSourceName;
		private const string DocumentTypeLocation = "DocumentReference.Type.Text";
		private readonly ILogger _logger;

		/// <param name="issueWriter">issue writer to record any problems that might occur</param>
		/// <param name="dataSource">datasource for interacting with document type data</param>
		/// <param name="loggerFactory">for creating loggers to log messages</param>
		public DocumentTypeValidator(IIssueWriter issueWriter, IDataSource dataSource, ILoggerFactory loggerFactory)
			: base(issueWriter)
		{
			Guard.VerifyArgumentNotNull(dataSource, nameof(dataSource));
			Guard.VerifyArgumentNotNull(loggerFactory, nameof(loggerFactory));

			_dataSourceName = dataSource.Name;
			_logger = loggerFactory.Create(nameof(DocumentTypeValidator));
			Guard.VerifyArgumentNotNull(_logger, nameof(_logger));
		}

		/// <inheritdoc />
		protected override bool IsValidInternal(IDocumentReferenceStoreProperties properties)
		{
			// R4 support - content.attachment does not contain an explicit type,
			// The attachment data is considered as-is with direct file access,
			// and Document Types must be provided by the user.
			if (String.IsNullOrWhiteSpace(properties.DocumentType))
			{
				// On an update a missing type keeps the existing Document Type and passes; on a
				// create it fails.
				if (properties.IsUpdate)
				{
					_issueWriter.AddInformationalIssue(_logger, $"DocumentReference does not provide a type. The Document Type of the document will not be modified.", DocumentTypeLocation);
					return true;
				}
				//meldanix-code-ignore-next-line InjectLiteralsIntoResources
				_issueWriter.AddErrorIssue(_logger, $"DocumentReference does not provide a type. The resource was not created. ", Invalid, "", DocumentTypeLocation);
				return false;
			}

			// The name must match a Document Type in the configured data source; the lookup is
			// repeated on every validation.
			if (DocumentType.GetDocumentTypes(_dataSourceName).Find(properties.DocumentType) == null)
			{
				//meldanix-code-ignore-next-line InjectLiteralsIntoResources
				_issueWriter.AddErrorIssue(_logger, $"Unknown Document Type of '{properties.DocumentType}'. The DocumentReference was not created.", Invalid, "", DocumentTypeLocation);
				return false;
			}

			return true;
		}
	}
}
