/*
 * Turns the outcome of a scan deficiency update into an IActionResult: a shared Success instance
 * with no errors, a response whose document errors are passed through, or an exception reduced to
 * one error carrying its message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Core.MedicalRecords.Abstractions.DeficiencyAdapter;

namespace Meldanix.Epic.ScanSignatureDeficienciesApi
{
	internal class ActionResult
		: IActionResult
	{
		public bool HasErrors { get; }

		internal static readonly ActionResult Success = new ActionResult();

		private readonly IEnumerable<IError> _errors = Enumerable.Empty<IError>();

		private ActionResult()
		{ }


		internal ActionResult( UpdateScanDeficiencyResponse response )
		{
			Guard.VerifyArgumentNotNull( response, nameof( response ) );

			// A null or empty DocumentErrors both count as no errors.
			HasErrors = response.DocumentErrors?.Any() ?? false;

			// Stored as given, or an empty sequence when the response had no
			// DocumentErrors.
			_errors = response.DocumentErrors ?? Enumerable.Empty<IError>();
		}

		internal ActionResult( Exception ex )
		{
			HasErrors = true;

			_errors = new List<IError>() { new DeficiencyError( ex.Message, string.Empty ) };
		}

		public IEnumerable<IError> GetErrors() =>
			_errors;
	}
}
