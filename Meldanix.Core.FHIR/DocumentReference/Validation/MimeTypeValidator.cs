/*
 * Rejects a request whose MIME type the provider cannot map to an import MIME type, and records an
 * Invalid error naming that type. Any type the provider resolves passes, with no further check
 * here.
 */
using Meldanix.Common;
using Meldanix.Core.FHIR.Logging;
using Meldanix.Logging;
using Microsoft.Owin.Logging;
using static Meldanix.Core.FHIR.IssueType;

namespace Meldanix.Core.FHIR.DocumentReference.Validation
{
	/// <inheritdoc />
	public sealed class MimeTypeValidator : DocumentReferenceStoreValidatorBase
	{
		/// <summary>
		/// This is the same provider lookup the service uses for updates, so a type that passes
		/// here can later be resolved there.
		/// </summary>
		private readonly IMimeTypeProvider _mimeTypeProvider;
		private readonly ILogger _logger;

		/// <param name="issueWriter">issue writer to record any problems that might occur</param>
		/// <param name="mimeTypeProvider">MimeType management</param>
		public MimeTypeValidator(IIssueWriter issueWriter, IMimeTypeProvider mimeTypeProvider, ILoggerFactory loggerFactory) : base(issueWriter)
		{
			Guard.VerifyArgumentNotNull(mimeTypeProvider, nameof(mimeTypeProvider));
			Guard.VerifyArgumentNotNull(loggerFactory, nameof(loggerFactory));			
			_mimeTypeProvider = mimeTypeProvider;
			_logger = loggerFactory.Create(nameof(MimeTypeValidator));
			Guard.VerifyArgumentNotNull(_logger, nameof(_logger));
		}

		/// <inheritdoc />
		protected override bool IsValidInternal(IDocumentReferenceStoreProperties properties)
		{
			// A null or unrecognised MIME string both reach this test, and whether they fail
			// depends only on the provider returning null.
			if (_mimeTypeProvider.GetImportMimeType(properties.MimeType) == null)
			{
				//meldanix-code-ignore-next-line InjectLiteralsIntoResources
				_issueWriter.AddErrorIssue(_logger, $"Unknown MIME Type of '{properties.MimeType}'. The DocumentReference was not created.", Invalid);
				return false;
			}

			return true;
		}
	}
}
