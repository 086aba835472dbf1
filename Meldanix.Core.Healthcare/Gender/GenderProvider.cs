using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Healthcare.Gender
{
	/// <summary>
	/// Provides access to genders
	/// </summary>
    public static class GenderProvider
	{
        #region public methods

        /// <summary>
        /// Gets the genders
        /// </summary>
        /// <param name="dataSourceName">The data source name</param>
        /// <returns>The enumerable collection of genders</returns>
        /// <exception cref="ArgumentNullException"><paramref name="dataSourceName"/> is null</exception>
		public static IEnumerable<IGender> GetGenders(string dataSourceName)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

			return getCachedGenders(dataSourceName).Values;
		}

        /// <summary>
        /// Retrieves a gender from an identifier
        /// </summary>
        /// <param name="dataSourceName">The data source name</param>
        /// <param name="id">The gender identifier</param>
        /// <returns>The gender or null</returns>
        /// <exception cref="ArgumentNullException"><paramref name="dataSourceName"/> is null</exception>
        public static IGender FromID(string dataSourceName, long id)
        {
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

			IGender gender;
			// A miss may mean the cached set is stale, so the cache entry is dropped and rebuilt
			// once before giving up; an unknown id therefore costs a database reload on every
			// call.
			if (!getCachedGenders(dataSourceName).TryGetValue(id, out gender))
			{
				// Removing the cached entry forces the next getCachedGenders call to reload from
				// the database.
				DataSource.GetCache(dataSourceName).RemoveItem(CacheKey.PatientGender, true);

				// The result of this second lookup is returned as is, so gender stays null if the
				// id is still absent.
				getCachedGenders(dataSourceName).TryGetValue(id, out gender);
			}

			return gender;
        }

		/// <summary>
		/// Retrieves a gender from a Code or Name
		/// </summary>
		/// <param name="dataSourceName">The data source name</param>
		/// <param name="value">The gender value</param>
		/// <returns>The gender or null</returns>
		/// <exception cref="ArgumentNullException"><paramref name="dataSourceName"/> is null</exception>
		public static IGender FromValue(string dataSourceName, string value)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

			// A null or unmatched value misses here and triggers one cache reload before null is
			// returned.
			IGender gender = getGenderFromValue(dataSourceName, value);
			if (gender != null)
			{
				return gender;
			}

			DataSource.GetCache(dataSourceName).RemoveItem(CacheKey.PatientGender, true);
			return getGenderFromValue(dataSourceName, value);
		}
        #endregion

		#region private methods

		private static IGender getGenderFromValue(string dataSourceName, string value)
		{
			foreach (var genderPair in getCachedGenders(dataSourceName))
			{
				IGender gender = genderPair.Value;

				// Matches Code or Name with no regard to case; the first gender in dictionary
				// order that matches wins if several share a value.
				if (string.Equals(value, gender.Code, StringComparison.OrdinalIgnoreCase)
				    || string.Equals(value, gender.Name, StringComparison.OrdinalIgnoreCase))
				{
					return gender;
				}
			}

			return null;
		}

        /// <summary>
        /// Returns a dictionary of all genders keyed by ID
        /// </summary>
        /// <param name="dataSourceName">The data source name</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"><paramref name="dataSourceName"/> is null</exception>
		private static IReadOnlyDictionary<long, IGender> getCachedGenders(string dataSourceName)
		{
			return CoreUtility.GetDatasourceCollection(
				dataSourceName,
				dsn =>
				{
					var access = new Data.GenderDataAccess(dataSourceName);
					// ToDictionary throws on duplicate IDs, so two genders with the same
					// mrgendernum make the whole load fail.
					return access.GetGenders().ToDictionary(g => g.ID);
				},
				CacheKey.PatientGender);
		}

        #endregion //private methods
    }
}
