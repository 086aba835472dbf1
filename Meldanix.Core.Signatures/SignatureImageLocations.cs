using System.Collections.Generic;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Signatures
{
	/// <summary>
	/// Where on a page a signature of a signature definition is placed (a row of the
	/// signaturelocationimg table).
	/// </summary>
	public class SignatureImageLocations : DataObjectContainer<signaturelocationimg>, IDataIndexedById, ISignatureImageLocation
	{
		/// <summary>
		/// One loader is shared by all instances; with the cache key it gives each data source one
		/// dictionary of the locations, keyed by signature definition ID.
		/// </summary>
		private static DatasourceLoader<Dictionary<long, SignatureImageLocationsList>> signatureLocationsLoader =
			new DatasourceLoader<Dictionary<long, SignatureImageLocationsList>>(loadSignatureLocations);

		/// <summary>The ID of the location.</summary>
		public long ID => dataObject.sigimglocationnum;

		/// <summary>The ID of the location.</summary>
		public long SignatureLocationNum => dataObject.sigimglocationnum;

		/// <summary>The ID of the signature definition the location belongs to.</summary>
		public long SignatureDefinitionID => dataObject.sigdefnum;

		public long PageNumber => dataObject.itempagenum;

		public long SignatureLocationTop => dataObject.signaturetop;

		public long SignatureLocationBotton => dataObject.signaturebottom;

		public long SignatureLocationRight => dataObject.signatureright;

		public long SignatureLocationLeft => dataObject.signatureleft;

		public long RegionUnits => dataObject.regionunits;

		private static Dictionary<long, SignatureImageLocationsList> loadSignatureLocations(string dataSourceName)
		{
			SignatureImageLocationsList all = SignatureDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetAllSignatureImageLocations();
			Dictionary<long, SignatureImageLocationsList> result = new Dictionary<long, SignatureImageLocationsList>();
			foreach (SignatureImageLocations location in all)
			{
				SignatureImageLocationsList list;
				if (!result.TryGetValue(location.SignatureDefinitionID, out list))
				{
					list = new SignatureImageLocationsList();
					result.Add(location.SignatureDefinitionID, list);
				}
				list.Add(location);
			}
			return result;
		}

		/// <summary>
		/// The locations of a signature definition from the data source's cached snapshot; changes
		/// made after it was loaded are not seen. An unknown definition yields an empty list.
		/// </summary>
		public static SignatureImageLocationsList GetSignatureLocationsForSignatureDef(string dataSourceName, long signatureDefinitionID)
		{
			SignatureImageLocationsList result;
			if (CoreUtility.GetDatasourceCollection<Dictionary<long, SignatureImageLocationsList>>(dataSourceName, signatureLocationsLoader, CacheKey.SignatureImageLocationsList)
				.TryGetValue(signatureDefinitionID, out result))
			{
				return result;
			}
			return new SignatureImageLocationsList();
		}

		/// <summary>
		/// The locations of a signature definition as the database holds them now.
		/// </summary>
		public static SignatureImageLocationsList GetUpdatedSignatureLocationsForSignatureDef(string dataSourceName, long signatureDefinitionID)
		{
			return SignatureDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetSignatureLocationsImageList(signatureDefinitionID);
		}
	}
}
