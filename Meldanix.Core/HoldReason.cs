using System;
using System.Collections.Generic;

using Meldanix.Core.Data;

using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;

using Meldanix.Common;
using Meldanix.Security;
using Meldanix.Types;




using FenteLor;


namespace Meldanix.Core
{
	/// <summary>
	/// Represents a <see cref="HoldReasonSet"/> <see cref="Meldanix.Core.HoldReason"/>.
	/// </summary>
    public class HoldReason : CoreDataObjectContainerDataSourceBased<holdreason>, IHoldReason
	{
		#region Members
		private static DatasourceLoader<HoldReasonList> holdReasonLoader =
			new DatasourceLoader<HoldReasonList>(loadHoldReasons);
		#endregion

		#region Static Methods
		/// <summary>
        /// Returns <see cref="HoldReasonList"/>.
		/// </summary>
        /// <param name="datasourceName">Name of Datasource</param>
        public static HoldReasonList GetHoldReasons(string datasourceName)
		{
			return CoreUtility.GetDatasourceCollection<HoldReasonList>(datasourceName,
				holdReasonLoader, CacheKey.HoldReasonList);
		}

		private static HoldReasonList loadHoldReasons(string datasourceName)
		{
			FolderDataAccess dataAccess = new FolderDataAccess(datasourceName);
			return dataAccess.GetAllHoldReasons();
		}
		#endregion

		#region SessionBased Static Methods
		static SessionLoader<HoldReasonList> _sessionLoader = new SessionLoader<HoldReasonList>(sessionHoldReasonLoader);

		/// <summary>
		/// Gets a Collection of Hold Reasons.
		/// </summary>
		/// <param name="session">The session Object...for security</param>
		public static HoldReasonList GetHoldReasons(Session session)
		{
			return CoreUtility.GetSessionCollection<HoldReasonList>(session,
				_sessionLoader, CacheKey.HoldReasonList);
		}

		private static HoldReasonList sessionHoldReasonLoader(Session session)
		{
			HoldReasonList container = new HoldReasonList();
            container.AddRange(GetHoldReasons(session.DataSourceName));
			return container;
		}
		#endregion

        /// <summary>
        /// Gets the description of the HoldReason.  
        /// </summary>
		public string Description
		{
			get { return this.dataObject.reasontext; }
		}

		internal long HoldReasonSetID
		{
			get { return this.dataObject.holdsetnum; }
		}

        /// <summary>
        /// Gets the Id of this HoldReason.
        /// </summary>
		public long ID
		{
			get { return this.dataObject.holdreasonnum; }
		}

        /// <summary>
        /// Gets the Name of this HoldReason.
        /// </summary>
		public string Name
		{
			get { return this.dataObject.holdreasonname; }
		}

        /// <summary>
        /// Gets the localized name of this HoldReason.
        /// </summary>
		public string NameLocalized
		{
			// Falls back to the untranslated Name when no localized entry exists for this reason
			// id.
			get
			{
				LocalizedConfigItem config =
					LocalizedConfigItem.GetLocalizedName(
					this.DataSourceName,
					ConfigurationItemType.HoldReason,
					this.ID
                );

				if (config == null)
					return this.Name;
				else
					return config.TranslatedValue;

			}
		}

		#region Constructors
        /// <summary>
        /// Constructs an empty Hold Reason.
        /// </summary>
		public HoldReason() { }

		#endregion
	}

}
