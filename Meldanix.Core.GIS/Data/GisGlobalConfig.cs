using System.Configuration;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.GIS.Common.Models.Configuration;
using Meldanix.Logging;
using FenteLor;
using Schema = FenteLor;

namespace Meldanix.Core.GIS.Data
{
	/// <summary>
	/// A data access object representing the GIS Global Configuration.
	/// </summary>
	public class GisGlobalConfig : DataObjectContainer<Schema.gisglobalconfig>, IConvertGISCommonSystemwide<GlobalConfig>
	{
		/// <summary>
		/// These are bit masks stored together in the single flags column. A new member needs an
		/// unused power of two, or it will alias an existing option.
		/// </summary>
		internal enum FlagsType : long
		{
			UseTransactionLog = 0x01,
			FeatureLayerAttributeFieldName = 0x02,
			PersistBrowserFilters = 0x04,
		}

		/// <summary>
		/// This method will takes the current GisGlobalConfig object and convert it into
		/// and return a GlobalConfig.
		/// </summary>
		/// <param name="session">OnBase session object</param>
		/// <param name="dataSourceName">The database instance to convert the data for</param>
		/// <returns>Returns a new instance of the GlobalConfig Model</returns>
		public GlobalConfig ConvertCommon(Session session, string dataSourceName = "")
		{
			var model = new GlobalConfig
			{
				IsUseTransactionSearchOnKeyUpdates = IsUseTransactionLogSearchOnKeywordChanges,
				MaxFeatures = MaxFeatures,
				IsUseFeatureLayerAttributeFieldName = IsUseFeatureLayerAttributeFieldName,
				IsPersistFilterInBrowser = IsPersistBrowserFilters
			};

            // A fresh model is never given a positive warn limit here, so this block is where it
            // is filled in, and it reads the app setting only then.
            if (model.MaxSelectionsWorkflowWarn <= 0)
	        {
	            var maxSelectionsWarn = GlobalConfig.MAX_SELCECTION_WORKFLOW_WARN;
	            // A missing key keeps the default. A key that will not parse as a long also falls
	            // back to the default, because a failed TryParse leaves the out value at zero.
	            if(ConfigurationManager.AppSettings != null && 
                    ConfigurationManager.AppSettings["GISMaxSelectionsWorkflowWarn"] != null &&
	                !long.TryParse(ConfigurationManager.AppSettings["GISMaxSelectionsWorkflowWarn"], out maxSelectionsWarn))
	            {
	                maxSelectionsWarn = GlobalConfig.MAX_SELCECTION_WORKFLOW_WARN;
	            }
                model.MaxSelectionsWorkflowWarn = maxSelectionsWarn;
	        }

		    // When the app setting is present and parses, it overrides the stored flag. An
		    // unparseable value leaves the stored flag as it was.
		    if (ConfigurationManager.AppSettings != null &&
		        ConfigurationManager.AppSettings["GISIsUseTransactionLogSearchOnKeywordChanges"] != null)
		    {
		        var useTransactionSearch = true;
                if (bool.TryParse(ConfigurationManager.AppSettings["GISIsUseTransactionLogSearchOnKeywordChanges"], out useTransactionSearch))
                {
                    model.IsUseTransactionSearchOnKeyUpdates = useTransactionSearch;
                }
		    }
            // Without a session, the wildcard rules come from the named data source. With a
            // session, its data source wins and dataSourceName is ignored.
            var sysProps = SystemProperties.GetSystemProperties(session == null ? dataSourceName : session.DataSourceName);
			model.IsPreventLeadingWildcardsInKeywordQueries = sysProps.PreventLeadingWildcardsInKeywordQueries;
			model.IsPreventTrailingWildcardsInKeywordQueries = sysProps.PreventTrailingWildcardsInKeywordQueries;

			return model;
		}

		internal long ID { get { return this.dataObject.gisglobalcfgnum; } }

		internal long MaxFeatures
		{
			get
			{
				return this.dataObject.maxfeatures;
			}
			set
			{
				this.dataObject.maxfeatures = value;
			}
		}

		/// <summary>
		/// Gets or sets if we should update the map control for a transaction log search (as opposed to key update)
		/// </summary>
		/// <value><c>true</c> if this instance is use transaction log search on keyword changes; otherwise, <c>false</c>.</value>
		internal bool IsUseTransactionLogSearchOnKeywordChanges
		{
			get
			{
				return this.flags.IsFlagSet(FlagsType.UseTransactionLog);
			}
			set
			{
				this.flags = this.flags.SetFlag(FlagsType.UseTransactionLog, value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is use the featurelayer attribute fieldname
		/// </summary>
		/// <value><c>true</c> if this instance is use featurelayer attribute fieldname; otherwise, <c>false</c>.</value>
		internal bool IsUseFeatureLayerAttributeFieldName
		{
			get
			{
				return this.flags.IsFlagSet(FlagsType.FeatureLayerAttributeFieldName);
			}
			set
			{
				this.flags = this.flags.SetFlag(FlagsType.FeatureLayerAttributeFieldName, value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to persist browser filters.
		/// </summary>
		/// <value><c>true</c> if this instance is persist browser filters; otherwise, <c>false</c>.</value>
		internal bool IsPersistBrowserFilters
		{
			get
			{
				return this.flags.IsFlagSet(FlagsType.PersistBrowserFilters);
			}
			set
			{
				this.flags = this.flags.SetFlag(FlagsType.PersistBrowserFilters, value);
			}
		}

		/// <summary>
		/// This maps straight to the row's flags column, so each Is* setter rewrites only its own
		/// bit and leaves the others intact.
		/// </summary>
		private long flags
		{
			get
			{
				return this.dataObject.flags;
			}
			set
			{
				this.dataObject.flags = value;
			}
		}

		/// <summary>
		/// When no row exists, this returns an unsaved object with the transaction-log search
		/// turned on and a limit of 100 features. Nothing is written until Save is called.
		/// </summary>
		internal static GisGlobalConfig GetOrGenerateDefaultConfig(Session session,
			string dataSourceName = "")
		{
			var dataAccess = session == null
				? GisGlobalConfigDataAccessRegistry.Instance.GetService().Create(dataSourceName)
				: GisGlobalConfigDataAccessRegistry.Instance.GetService().Create(session);

		    var globalConfig = dataAccess.GetGisGlobalConfig();
	        if (globalConfig == null)
	        {
	            globalConfig = new GisGlobalConfig
	            {
	                IsUseTransactionLogSearchOnKeywordChanges = true,
	                MaxFeatures = 100
	            };
	        }
		    return globalConfig;
        }

		/// <summary>
		/// Every persisted option is copied from the model. The wildcard rules and the warn limit
		/// come from elsewhere and are not stored here.
		/// </summary>
		internal static void SetFromCommon(Session session, GlobalConfig cfg)
		{
		    var dataAccess = GisGlobalConfigDataAccessRegistry.Instance.GetService().Create(session);
		    var globalConfig = dataAccess.GetGisGlobalConfig();
		    if (globalConfig == null)
		    {
		        globalConfig = new GisGlobalConfig();
		    }

		    globalConfig.IsUseTransactionLogSearchOnKeywordChanges = cfg.IsUseTransactionSearchOnKeyUpdates;
		    globalConfig.MaxFeatures = cfg.MaxFeatures;
		    globalConfig.IsUseFeatureLayerAttributeFieldName = cfg.IsUseFeatureLayerAttributeFieldName;
		    globalConfig.IsPersistBrowserFilters = cfg.IsPersistFilterInBrowser;

		    globalConfig.Save(session);
		}

		internal void Save(Session session)
		{
			var dataOp = new GisConfiguredLayerDataAccess(session);
			// A new row is inserted. An existing row is updated whether or not it is dirty.
			if (IsNew)
			{
				dataOp.Insert(this);
			}
			else if (IsDirty)
			{
				dataOp.Update(this);
			}
			else
			{
				dataOp.Update(this);
			}
		}

	}

    internal class GisGlobalConfigDataAccess : DataAccessBase,
        IGisGlobalConfigDataAccess
    {
        private Session _session = null;
        /// <summary>
        /// The session must be non-null, because its data source is read before the body runs.
        /// </summary>
        internal GisGlobalConfigDataAccess(Session session)
            :base(session.DataSourceName)
        {
            _session = session;
        }

        internal GisGlobalConfigDataAccess(string dataSourceName)
            : base(dataSourceName)
        {
            _session = null;
        }

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            obj.SessionObject = _session;
        }

        protected Session Session
        {
            get
            {
                return _session;
            }
        }

        public GisGlobalConfig GetGisGlobalConfig()
        {
            var wc = new WhereClause();
            // The row key must be greater than zero. The first matching row is taken as the single
            // global configuration.
            wc.Add(Schema.gisglobalconfig.Columns.GISGLOBALCFGNUM, 0, Operator.Greater);
            return NewDataOperation().Select<GisGlobalConfig>(wc);
        }
    }
}
