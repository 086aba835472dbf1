using System;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using BRARENEX.Interop.Utilities;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using FenteLor;
using System.Collections.Generic;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE
{
	/// <summary>
	/// A class representing the real properties of a Mime type.
	/// </summary>
	public sealed class IHEMimeType : IMimeType
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="mimeType">mimeType schema object</param>
		/// <param name="extensions">extensions</param>
		/// <exception cref="System.ArgumentNullException">extensions is <c>null</c>.</exception>
		public IHEMimeType(ihemimetype mimeType, IEnumerable<IFileExtension> extensions)
		{
			// The extension list is required, because validation calls Any() and Count() on it.
			// The mimeType argument is not checked here.
			Guard.VerifyArgumentNotNull(extensions, nameof(extensions));

			IHEMimeTyping = mimeType;
			FileExtensions = extensions;
		}

		internal ihemimetype IHEMimeTyping { get; }

		#region IMimeType

		/// <summary>
		/// ID.
		/// </summary>
		public long ID
		{
			get { return IHEMimeTyping.ihemimetypenum; }
		}

		/// <summary>
		/// Community ID.
		/// </summary>
		public long CommunityID
		{
			get { return IHEMimeTyping.ihecommunitynum; }
		}

		/// <summary>
		/// File Type ID.
		/// </summary>
		public long FileTypeID
		{
			get { return IHEMimeTyping.filetypenum; }
		}

		/// <summary>
		/// Mime Type value.
		/// </summary>
		public string MimeType
		{
			get { return IHEMimeTyping.mimetype; }
		}

		/// <summary>
		/// Associated file extensions.
		/// </summary>
		public IEnumerable<IFileExtension> FileExtensions { get; }
		#endregion

		/// <summary>
		/// Gets a Mime Type based on its ID.
		/// </summary>
		/// <param name="root">Root object.</param>
		/// <param name="communityID">The community ID.</param>
		/// <param name="mimeTypeID">ID to search by.</param>
		/// <returns>An IHEMimeType object.</returns>
		public static IMimeType FromID(IDataAccessRoot root, long communityID, long mimeTypeID)
		{
			return getMimeTypeProvider(root).GetMimeTypeByID(communityID, mimeTypeID);
		}

		/// <summary>
		/// Gets Mime Types by File Type ID.
		/// </summary>
		/// <param name="communityID">The community ID.</param>
		/// <param name="root">Root object.</param>
		/// <param name="fileTypeID">ID to search by.</param>
		/// <returns>enumerable of IHEMimeType object.</returns>
		public static IEnumerable<IMimeType> GetMimeTypesByFileTypeID(IDataAccessRoot root, long communityID, long fileTypeID)
		{
			return getMimeTypeProvider(root).GetMimeTypesByFileTypeID(communityID, fileTypeID);
		}

		/// <summary>
		/// Gets Mime Types by community.
		/// </summary>
		/// <param name="root">Root object.</param>
		/// <param name="communityID">The community ID.</param>
		/// <returns>enumerable of IHEMimeType object.</returns>
		public static IEnumerable<IMimeType> GetMimeTypesByCommunityID(IDataAccessRoot root, long communityID)
		{
			return getMimeTypeProvider(root).GetCommunityMimeTypes(communityID);
		}

		/// <summary>
		/// Gets the mime type object based on the text of the mime type found in IHE as a rule value.
		/// </summary>
		/// <param name="dar">Data access object.</param>
		/// <param name="ruleValue">The rules value.</param>
		/// <param name="communityId">The community ID.</param>
		/// <returns>Mime Type object.</returns>
		public static IMimeType GetMimeTypeByValue(IDataAccessRoot dar, IRuleValue ruleValue, long communityId)
		{
			Guard.VerifyArgumentNotNull(ruleValue, nameof(ruleValue));

			// The match ignores case, and if several mime types match, the first one is returned.
			return
				GetMimeTypesByCommunityID(dar, communityId)
				.FirstOrDefault(m =>
					string.Equals(m.MimeType, ruleValue.Value, System.StringComparison.OrdinalIgnoreCase));
		}

		private static MimeTypeProvider getMimeTypeProvider(IDataAccessRoot root)
		{
			Guard.VerifyArgumentNotNull(root, nameof(root));

			// The provider is built once for each data source and then cached.
			var provider = CoreUtility.GetDatasourceCollection(
				root.Session.DataSourceName,
				dsn => new MimeTypeProvider(root),
				CacheKey.iheMimeTypes);

			// Validation runs on every lookup, so one bad mime type anywhere makes lookups fail
			// for every community.
			provider.ValidateMimeTypes();

			return provider;
		}

		private sealed class MimeTypeProvider
		{
			private ILookup<long, IMimeType> MimeTypesByCommunityID { get; }
			private IDictionary<System.Tuple<long, long>, IMimeType> MimeTypesByCommunityAndID { get; }
			private ILookup<System.Tuple<long, long>, IMimeType> MimeTypesByCommunityAndFileTypeID { get; }
			private IEnumerable<IMimeType> AllMimeTypes { get; }

			public MimeTypeProvider(IDataAccessRoot root)
			{
				AllMimeTypes = root.MimeTypeDataAccess.GetAllMimetypes();

				MimeTypesByCommunityID = AllMimeTypes.ToLookup(m => m.CommunityID);
				// ToDictionary throws if two mime types share a community and ID, so that pair
				// must be unique.
				MimeTypesByCommunityAndID = AllMimeTypes.ToDictionary(m => getMimeTypeByIDKey(m.CommunityID, m.ID));
				MimeTypesByCommunityAndFileTypeID = AllMimeTypes.ToLookup(m => getMimeTypeByFileTypeKey(m.CommunityID, m.FileTypeID));
			}

			internal void ValidateMimeTypes()
			{
				//some data validation.
				foreach (var mimeType in AllMimeTypes)
				{
					if (!mimeType.FileExtensions.Any())
					{
						throw new RepositoryException(
							System.FormattableString.Invariant($"Mime type [{mimeType.MimeType}] in community: [{mimeType.CommunityID}] has no configured file extensions and is invalid."),
							IHEStatusType.UnsupportedMimeType);
					}

					// Exactly one extension must be the repository default. Zero defaults or two
					// or more defaults both fail.
					if (mimeType.FileExtensions.Count(f => f.IsRepositoryDefault) != 1)
					{
						throw new RepositoryException(
							System.FormattableString.Invariant($"Mime type [{mimeType.MimeType}] in community: [{mimeType.CommunityID}] must have exactly 1 Repository Default."),
							IHEStatusType.UnsupportedMimeType);
					}
				}
			}

			public IEnumerable<IMimeType> GetCommunityMimeTypes(long communityID)
			{
				// A lookup returns an empty sequence for an unknown key, never null.
				return MimeTypesByCommunityID[communityID];
			}

			public IMimeType GetMimeTypeByID(long communityID, long mimeTypeID)
			{
				IMimeType mimeType = null;
				// The result stays null when the key is not found.
				MimeTypesByCommunityAndID.TryGetValue(getMimeTypeByIDKey(communityID, mimeTypeID), out mimeType);

				return mimeType;
			}

			public IEnumerable<IMimeType> GetMimeTypesByFileTypeID(long communityID, long fileTypeID)
			{
				return MimeTypesByCommunityAndFileTypeID[getMimeTypeByFileTypeKey(communityID, fileTypeID)];
			}

			/// <summary>
			/// Tuple compares by value, so a new key made with the same numbers finds the stored
			/// entry.
			/// </summary>
			private static System.Tuple<long, long> getMimeTypeByFileTypeKey(long communityID, long fileTypeID)
			{
				return new System.Tuple<long, long>(communityID, fileTypeID);
			}

			private static System.Tuple<long, long> getMimeTypeByIDKey(long communityID, long ID)
			{
				return new System.Tuple<long, long>(communityID, ID);
			}
		}
	}

	/// <summary>
	/// A class representing the real properties of a MimeType-FileExtension one to many relationship.
	/// </summary>
	internal sealed class IHEMimeTypeXFileExtension : IFileExtension
	{
		/// <summary>
		/// The constructor which takes the schema object.
		/// </summary>
		/// <param name="dataObject">The data, schema object.</param>
		public IHEMimeTypeXFileExtension(ihemimetypexfileext dataObject)
		{
			MimeTypeXFileExt = dataObject;
		}
		public ihemimetypexfileext MimeTypeXFileExt { get; }

		/// <inheritdoc />
		public bool IsRepositoryDefault
		{
			// This is true only when the RepositoryDefault bit is set in the stored flags.
			get { return OnBaseUtility.IsFlagSet(MimeTypeXFileExt.flags, IHEMimeTypeXFileExtFlag.RepositoryDefault); }
		}

		/// <inheritdoc />
		public string Extension
		{
			get { return MimeTypeXFileExt.fileextension; }
		}
	}
}
