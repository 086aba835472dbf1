/*
 * Wraps one stored IHE community row and exposes its columns plus booleans decoded from a flags
 * bitmask. Static lookups search a per-datasource cached list of all communities. The lookups by
 * ID and external ID, and ValidateCommunity, also check that the server is licensed for the
 * community's exchange type, and throw if the community is missing or unlicensed.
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
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using FenteLor;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE
{
	public class IHECommunity
		: ICommunity, ICommunityData
	{
		public IHECommunity(ihecommunity community)
		{
			Community = community;
		}

		internal ihecommunity Community { get; }

		public long ID
		{
			get { return Community.ihecommunitynum; }
		}

		public string CommunityName
		{
			get { return Community.ihecommunityname; }
		}

		public string ExternalCommunityID
		{
			get { return Community.ihecommunityid; }
		}

		private long Flags
		{
			get { return Community.flags; }
		}

		public string SourceID
		{
			get { return Community.ihesourceid; }
		}

		public string RepositoryId
		{
			get { return Community.iherepositoryid; }
		}

		public bool IsXDRCommunity
		{
			get { return OnBaseUtility.IsFlagSet(Flags, IHECommunityFlag.XdrEnabled); }
		}

		public bool IsXDSCommunity
		{
			get { return OnBaseUtility.IsFlagSet(Flags, IHECommunityFlag.XdsEnabled); }
		}

		public bool IsRegistrationDelayed
		{
			get { return OnBaseUtility.IsFlagSet(Flags, IHECommunityFlag.IsRegCreateDelayed); }
		}
		
		public bool CanOverwriteRendition
		{
			get { return OnBaseUtility.IsFlagSet(Flags, IHECommunityFlag.CanOverwriteRendition); }
		}

		public static IEnumerable<IHECommunity> GetCommunities(IDataAccessRoot root)
		{
			Guard.VerifyArgumentNotNull(root, "root");
			// Results are cached under CacheKey.IHECommunities, keyed by the session's datasource
			// name; the loader reads communities through root.CommunityDataAccess.
			return CoreUtility.GetDatasourceCollection<IEnumerable<IHECommunity>>(root.Session.DataSourceName,
				new DatasourceLoader<IEnumerable<IHECommunity>>(dsn =>
				{
					return root.CommunityDataAccess.GetCommunities();
				}),
				CacheKey.IHECommunities);
		}

		public static IHECommunity GetCommunityByID(IDataAccessRoot root, long communityID)
		{
			// Matches on the internal numeric key; unlike GetCommunityByName, a miss throws
			// instead of returning null.
			IHECommunity community = GetCommunities(root).FirstOrDefault(c => c.ID == communityID);

			if (community == null)
			{
				throw new UnknownCommunityException(FormattableString.Invariant($"Community: [{communityID}] not found."));
			}

			if (!community.IsCommunityLicensed(root))
			{
				throw new ProductLicenseException(getProductLicenseErrorMessage(community));
			}

			return community;
		}
		/// <summary>
		/// Runs the same existence and licence checks as GetCommunityByID but discards the
		/// community, for callers that only need the exceptions.
		/// </summary>
		public static void ValidateCommunity(IDataAccessRoot root, long communityID)
		{
			IHECommunity community = GetCommunities(root).FirstOrDefault(c => c.ID == communityID);

			if (community == null)
			{
				throw new UnknownCommunityException(FormattableString.Invariant($"Community: [{communityID}] not found."));
			}

			if (!community.IsCommunityLicensed(root))
			{
				throw new ProductLicenseException(getProductLicenseErrorMessage(community));
			}

		}

		public static IHECommunity GetCommunityByExternalID(IDataAccessRoot root, string externalCommunityID)
		{
			// Comparison ignores case, so an external ID of "abc" finds a stored "ABC".
			IHECommunity community =
				GetCommunities(root).FirstOrDefault(c => c.ExternalCommunityID.Equals(externalCommunityID, StringComparison.OrdinalIgnoreCase));

			if (community == null)
			{
				throw new UnknownCommunityException(FormattableString.Invariant($"Community: [{externalCommunityID}] not found."));
			}

			if (!community.IsCommunityLicensed(root))
			{
				throw new ProductLicenseException(getProductLicenseErrorMessage(community));
			}

			return community;
		}

		public static IHECommunity GetCommunityByName(IDataAccessRoot root, string communityName)
		{
			// Returns null when nothing matches and performs no licence check.
			return GetCommunities(root).FirstOrDefault(c => c.CommunityName.Equals(communityName, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// XDR is tested before XDS, so a community with both flags needs only the XDR licence;
		/// with neither flag the result stays false.
		/// </summary>
		internal bool IsCommunityLicensed(IDataAccessRoot root)
		{
			bool isLicensed = false;
			if (IsXDRCommunity)
			{
				isLicensed = root.CoreWrapper.IsLicensed(Meldanix.ServerProductCode.CrossEnterpriseDocumentReliableInterchange);
			}
			else if (IsXDSCommunity)
			{
				isLicensed = root.CoreWrapper.IsLicensed(Meldanix.ServerProductCode.CrossEnterpriseDocumentSharing);
			}
			return isLicensed;
		}

		/// <summary>
		/// XDS is tested first here; a community with neither flag gets an empty message, so its
		/// ProductLicenseException carries an empty string.
		/// </summary>
		internal static string getProductLicenseErrorMessage(IHECommunity community)
		{
			string errorMessage = string.Empty;
			if (community.IsXDSCommunity)
			{
				errorMessage = FormattableString.Invariant($"Cross Enterprise Document Sharing product license is required.");
			}
			else if (community.IsXDRCommunity)
			{
				errorMessage = FormattableString.Invariant($"Cross Enterprise Document Reliable Interchange product license is required.");
			}
			return errorMessage;
		}

	}
}
