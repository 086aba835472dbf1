using System.Collections.Generic;
using System.Linq;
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
using Meldanix.Common;
using Meldanix.Epic.ScanSignatureDeficienciesApi;
using Microsoft.Extensions.Logging;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.DeficiencyAdapter
{
	/// <summary>
	/// Provides functionality for looking up by UserNum an <see cref="IEpicIdentifier"/> for an OnBase Physician.
	/// </summary>
	public sealed class OnBasePhysicianProviderForEpic : IPhysicianProvider
	{
		private readonly EpicScanSigApiLogger _logger;
		private readonly string _dataSource;
		private readonly string _identifierType;
		internal const string DEFAULT_IDENTIFIER_TYPE = "External";

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="logger">Logging provider.</param>
		/// <param name="dataSource">The data source name.</param>
		/// <param name="identifierType">Type of the identifier.
		/// Required parameter although it has a default because the default value has to be a compile time constant.</param>
		public OnBasePhysicianProviderForEpic(ILogger logger, string dataSource, string identifierType = DEFAULT_IDENTIFIER_TYPE)
		{
			Guard.VerifyArgumentNotNull(logger, nameof(logger));
			Guard.StringIsNotNullOrWhitespace(dataSource, nameof(dataSource));

			_logger = new EpicScanSigApiLogger(logger);
			_dataSource = dataSource;

			// A null, empty or whitespace type falls back to "External", so callers can pass an
			// unset config value.
			if (Meldanix.StringUtils.IsNullOrWhitespace(identifierType))
			{
				identifierType = DEFAULT_IDENTIFIER_TYPE;
				_logger.LogInfo("Epic Scan Signature Deficiencies API Physician ID Type not specified. Using default value: {0}", identifierType);
			}
			_identifierType = identifierType;
		}

		/// <summary>
		/// Gets an <see cref="IEpicIdentifier"/> for the specified user.
		/// </summary>
		/// <param name="usernum">The UserNum for the physician.</param>
		/// <returns>An <see cref="IEpicIdentifier"/> for the specified user.</returns>
		public IEpicIdentifier GetPhysician(long usernum)
        {
            // Zero and negative UserNums are rejected before any lookup.
            Guard.VerifyArgumentGreaterThanZero(usernum, nameof(usernum));

			Physician physician = Physician.FromID(_dataSource, usernum, true);
			// A physician that exists but has no PhysicianID is treated the same as a missing one,
			// because an identifier cannot be built without a value.
			if (physician != null && StringUtils.IsNotNullOrWhiteSpace(physician.PhysicianID))
			{
				_logger.LogDebug("Creating new EpicIdentifier with Identifier: {0}, Type: {1}", physician.PhysicianID, _identifierType);
				return new EpicIdentifier(physician.PhysicianID, _identifierType);
			}
            else
			{
				// Both the not-found case and the blank-ID case surface as an ArgumentException
				// against usernum.
				throw new ArgumentException($"Unable to find physician with ID: {usernum}", nameof(usernum));
			}
		}
	}
}
