/*
 * Maps a stored GIS map configuration row to and from the EsriServiceConfiguration model used
 * elsewhere. The converting constructor copies model values into the underlying data object, packs
 * the boolean options into one flags bitmask, and wraps each map service as a layer. For the
 * master configuration (group id 0) it also wraps each geocoder as a layer, then marks itself new
 * so Save inserts it. ConvertCommon reverses this: it reads the flags back, splits the license
 * codes and converts each layer, sending geocoder layers to the geolocation list only for the
 * master configuration. Loading, saving and deleting each resolve a data-access object from a
 * registry for the given session; decimal factors are stored as longs scaled by 1,000,000.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Core.GIS;
using Meldanix.GIS.Common.Models.Configuration;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.GIS.Common.Models.Geocoding;
using FenteLor;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.GIS.Data
{
    /// <summary>
    /// Every scalar value lives in base.dataObject, the gismapconfig row, so setters write straight
    /// into the row; only MapConfigLayers is held on this object itself.
    /// </summary>
    public class GisMapConfiguration : CoreDataObjectContainerSessionBased<gismapconfig>, IConvertGISCommon<EsriServiceConfiguration>
    {
        #region Enums

        /// <summary>
        /// Each member is a distinct power of two, so each option takes one bit of the stored flags
        /// column; for example ShowMapTips (8) and DebugMode (64) both on gives flags 72.
        /// </summary>
        [Flags]
        internal enum FlagsType : ulong
        {
            OpenNewMapWindow = 1,
            ZoomExtent = 2,
            AdvancedModeAllOptions = 4,
            ShowMapTips = 8,
            ShowLayerInfo = 16,
            CacheLicFile = 32,
            DebugMode = 64,
            Content_Configured = 128,
            Content_WorkView = 256,
            Content_DocumentType = 512,
            Content_Portal = 1024,
            Content_BaseMap = 2048,
            Button_MapState = 4096,
            Button_MapSnapShot = 8192,
            Button_Identify = 16384,
            Button_SelectTool = 32768,
        }

        #endregion

        /// <summary>
        /// After instantiaing this object, you still need to initialize the layers using the AddConfigLayers() method.
        /// </summary>
        public GisMapConfiguration() : base()
        {

        }

        /// <summary>
        /// Represents the configuration database object of the map setup in Administrator's 
        /// GIS Configuration form
        /// </summary>
        /// <param name="session"></param>
        public GisMapConfiguration(Session session, EsriServiceConfiguration mapConfig, long userGroupId)
        {
            // Set first because the geocoder block below reads userGroupId back from the row; 0
            // means the master configuration and any other value a group override.
            this.userGroupId = userGroupId;

            // The default geocoder's address format, max matches and min score are kept at
            // configuration level; ConvertCommon reapplies them to geocoders without document
            // types and to the fallback geocoder.
            var geoConfig = mapConfig.GetDefaultGeocoder(false);
            this.geoaddressformat = geoConfig.AddressFormat;
            this.geomaxmatches = geoConfig.MaxMatches;
            this.geominscore = geoConfig.MinScore;
            // The extent WKID is always written as 4326 here rather than taken from mapConfig.
            this.mapextentwkid = 4326L;
            this.mapinitialextent = mapConfig.InitialExtent;
            // Goes through the scaled setter, so for example a factor of 2.5 lands in the row as
            // 2500000.
            this.mapsearchextfactor = Convert.ToDecimal(mapConfig.SearchExtentFactor);
            this.mapwindowheight = Convert.ToInt64(mapConfig.WindowHeight);
            this.mapwindowwidth = Convert.ToInt64(mapConfig.WindowWidth);
            this.mapzoomfactor = Convert.ToDecimal(mapConfig.ZoomOutFactor);
            this.mapzoomdelay = mapConfig.ZoomDelayMilliseconds;
            this.userportaluri = mapConfig.PortalUri;
            this.userportaltokenuri = mapConfig.PortalTokenUri;

            // The advanced bit is written before the branch, so the check below reads back the
            // value just stored.
            this.IsAdvancedMode = mapConfig.IsAdvancedModeAllOptions;
            if (IsAdvancedMode == true)
            {
                // In advanced mode these show options are switched on whatever AdvancedModeOptions
                // says.
                this.IsShowButton_SelectTool = true;
                this.IsShowButton_Identify = true;
                this.IsShowButton_MapSnapShot = true;
                this.IsShowButton_MapState = true;
                this.IsShowContent_Configured = true;
                this.IsShowContent_DocumentType = true;
                this.IsShowContent_Portal = true;
                this.IsShowContent_WorkView = true;
            }
            else
            {
                this.IsShowButton_SelectTool = mapConfig.AdvancedModeOptions.IsShowButton_SelectTool;
                // Identify is turned on in both branches, regardless of the model option;
                // ConvertCommon does the same.
                this.IsShowButton_Identify = true;
                this.IsShowButton_MapSnapShot = mapConfig.AdvancedModeOptions.IsShowButton_MapSnapShot;
                this.IsShowButton_MapState = mapConfig.AdvancedModeOptions.IsShowButton_MapState;
                this.IsShowContent_BaseMap = mapConfig.AdvancedModeOptions.IsShowContent_BaseMap;
                this.IsShowContent_Configured = mapConfig.AdvancedModeOptions.IsShowContent_Configured;
                this.IsShowContent_DocumentType = mapConfig.AdvancedModeOptions.IsShowContent_DocumentType;
                this.IsShowContent_Portal = mapConfig.AdvancedModeOptions.IsShowContent_Portal;
                this.IsShowContent_WorkView = mapConfig.AdvancedModeOptions.IsShowContent_WorkView;
            }

            // Each assignment sets or clears one bit of the shared flags value, so their order
            // does not matter.
            this.IsCacheLicFile = mapConfig.IsCacheLicFile;
            this.IsDebugMode = mapConfig.Debug;
            this.IsOpenNewMapWindow = mapConfig.IsOpenNewMapWindow;
            this.IsShowMapTips = mapConfig.IsShowMapTips;
            this.IsZoomExtent = mapConfig.IsZoomExtent;
            this.IsShowLayerInfo = mapConfig.IsShowLayerInfo;

            // A fresh list replaces whatever MapConfigLayers held, so layers come only from this
            // mapConfig.
            this.MapConfigLayers = new GisMapConfigLayerList();

            foreach (var layer in mapConfig.EsriServices)
            {
                // This sets IsVisible on the caller's service objects themselves, before each one
                // is wrapped as a layer.
                layer.IsVisible = true;

                this.MapConfigLayers.Add(new GisMapConfigLayer(session, layer));
            }

            // GIS Portal Layers do not have Document Type Association, so they should be created
            // here in DataLayer and stored in the DataBase under the key of -1 in GM_DocTypeTemplate.
            // When retrieving Layers under a Group, the DataLayer will check for -1 in GM_DocTypeTemplate
            // to determine Layers that are not doc-type specifc.  This only needs to be done for
            // Master Config layers, not Group Overrides.
            if (this.userGroupId == 0)
            {
                // Each geocoder is turned into an EsriMapServiceData so it is stored as a layer
                // next to the map services; ConvertCommon later tells them apart by ServiceType
                // Geocoder.
                foreach (GeolocationConfig geocoder in mapConfig.GeolocationConfigList)
                {
                    EsriMapServiceData tgsd_geocoder = new EsriMapServiceData(geocoder);
                    tgsd_geocoder.IsVisible = true;
                    GisMapConfigLayer mcl = new GisMapConfigLayer(session, tgsd_geocoder);
                    MapConfigLayers.Add(mcl);
                }
            }
            EsriRuntimeClientId = mapConfig.EsriRuntimeClientId;
            EsriRuntimeLicenseCode = mapConfig.EsriRuntimeLicenseCode;

            StringBuilder sb = new StringBuilder();

            // The extended codes are joined with '|' and no trailing separator, for example
            // ["A","B","C"] gives "A|B|C"; a null or empty list leaves the builder empty, so an
            // empty string is stored.
            if (mapConfig.EsriRuntimeLicenseCodeExtended != null && mapConfig.EsriRuntimeLicenseCodeExtended.Count > 0)
            {
                Int32 count = 0;
                Int32 lastItem = mapConfig.EsriRuntimeLicenseCodeExtended.Count;

                foreach (string s in mapConfig.EsriRuntimeLicenseCodeExtended)
                {
                    count++;

                    // Comparing the running count with the list size finds the last item, which is
                    // appended without a pipe.
                    if (lastItem == count)
                        sb.AppendFormat("{0}", s);
                    else
                        sb.AppendFormat("{0}|", s);
                }
            }

            EsriRuntimeLicenseCodeExtended = sb.ToString();

            this.IsNew = true; // we need to make this as new for Save() to work
        }

        /// <summary>
        /// Builds a new model from the stored values. MapConfigLayers must already be set, by the
        /// converting constructor or AddConfigLayers, or the layer loop below throws on a null
        /// list.
        /// </summary>
        public EsriServiceConfiguration ConvertCommon(Session session)
        {
            EsriServiceConfiguration gConfig = new EsriServiceConfiguration();
            gConfig.Debug = this.IsDebugMode;
            gConfig.InitialExtent = this.mapinitialextent;
            gConfig.IsAdvancedModeAllOptions = this.IsAdvancedMode;
            gConfig.IsCacheLicFile = this.IsCacheLicFile;
            gConfig.IsOpenNewMapWindow = this.IsOpenNewMapWindow;
            gConfig.IsShowLayerInfo = this.IsShowLayerInfo;
            gConfig.IsShowMapTips = this.IsShowMapTips;
            gConfig.IsZoomExtent = this.IsZoomExtent;
            gConfig.PortalTokenUri = this.userportaltokenuri;
            gConfig.PortalUri = this.userportaluri;
            // The getter divides the scaled long, so a stored 2500000 comes back as 2.5 and then
            // becomes a double; it never yields null.
            gConfig.SearchExtentFactor = Convert.ToDouble(this.mapsearchextfactor);
            gConfig.WindowHeight = this.mapwindowheight;
            gConfig.WindowWidth = this.mapwindowwidth;
            gConfig.ZoomDelayMilliseconds = this.mapzoomdelay;
            gConfig.ZoomOutFactor = Convert.ToDouble(this.mapzoomfactor);

            gConfig.EsriRuntimeClientId = this.EsriRuntimeClientId;
            gConfig.EsriRuntimeLicenseCode = this.EsriRuntimeLicenseCode;

            // A null or empty stored string gives an empty list instead of being split; "A|B"
            // gives ["A","B"], so any code that itself contains '|' would come back as two
            // entries.
            gConfig.EsriRuntimeLicenseCodeExtended = (StringUtils.IsNullOrEmpty(this.EsriRuntimeLicenseCodeExtended))
                ? new List<string>() //We are purposely initializing an empty collection to differentiate from null. As we will need this value for client side js and Esri Api
                : EsriRuntimeLicenseCodeExtended.Split("|".ToCharArray()).ToList();

            // Advanced mode turns every option on, base map included, without looking at the
            // stored bits; otherwise each option mirrors its bit, except Identify, which is always
            // on.
            if (gConfig.IsAdvancedModeAllOptions == true)
            {
                gConfig.AdvancedModeOptions.IsShowButton_SelectTool = true;
                gConfig.AdvancedModeOptions.IsShowButton_Identify = true;
                gConfig.AdvancedModeOptions.IsShowButton_MapSnapShot = true;
                gConfig.AdvancedModeOptions.IsShowButton_MapState = true;
                gConfig.AdvancedModeOptions.IsShowContent_BaseMap = true;
                gConfig.AdvancedModeOptions.IsShowContent_Configured = true;
                gConfig.AdvancedModeOptions.IsShowContent_DocumentType = true;
                gConfig.AdvancedModeOptions.IsShowContent_Portal = true;
                gConfig.AdvancedModeOptions.IsShowContent_WorkView = true;
            }
            else
            {
                gConfig.AdvancedModeOptions.IsShowButton_SelectTool = this.IsShowButton_SelectTool;
                gConfig.AdvancedModeOptions.IsShowButton_Identify = true;
                gConfig.AdvancedModeOptions.IsShowButton_MapSnapShot = this.IsShowButton_MapSnapShot;
                gConfig.AdvancedModeOptions.IsShowButton_MapState = this.IsShowButton_MapState;
                gConfig.AdvancedModeOptions.IsShowContent_BaseMap = this.IsShowContent_BaseMap;
                gConfig.AdvancedModeOptions.IsShowContent_Configured = this.IsShowContent_Configured;
                gConfig.AdvancedModeOptions.IsShowContent_DocumentType = this.IsShowContent_DocumentType;
                gConfig.AdvancedModeOptions.IsShowContent_Portal = this.IsShowContent_Portal;
                gConfig.AdvancedModeOptions.IsShowContent_WorkView = this.IsShowContent_WorkView;
            }

            // The flags trace is built only when the logger's minimum level is Trace.
            if(Logger.MinimumLevel == LogLevel.Trace)
            {
                FlagsType flagsType = FlagsType.AdvancedModeAllOptions;
                // The numeric string parses to the enum value, and a [Flags] enum's ToString lists
                // the names, so 72 logs as "ShowMapTips, DebugMode". If parsing fails, TryParse
                // resets the output to 0, overwriting the initial value.
                Enum.TryParse(this.flags.ToString(), out flagsType);
                TraceLogWriter.Write(LogLevel.Trace,
                                     "GisMapConfiguration flags: {0}",
                                     new Object[] { flagsType.ToString() });
            }

            // Non-geocoder layers always go to EsriServices. Geocoder layers are used only when
            // userGroupId is 0 and are dropped for group overrides.
            gConfig.EsriServices = new List<EsriMapServiceData>();
            foreach (GisMapConfigLayer mcl in MapConfigLayers)
            {
                EsriMapServiceData tgsd = mcl.ConvertCommon(session);

                if (tgsd.ServiceType != EsriMapServiceData.EsriServiceType.Geocoder)
                {
                    gConfig.EsriServices.Add(tgsd);
                }
                else if (this.userGroupId == 0)
                {
                    // Geocoders with document types assigned keep their own settings through the
                    // one-argument constructor; the others take the configuration-level address
                    // format, max matches and min score.
                    if (tgsd.HasDocumentTypesAssigned == true)
                        gConfig.GeolocationConfigList.Add(new GeolocationConfig(tgsd));
                    else
                        gConfig.GeolocationConfigList.Add(new GeolocationConfig(tgsd, this.geoaddressformat, this.geomaxmatches, this.geominscore));
                }
            }

            // Geolocation has not been configured.  We will make a new Geolocation available for use.
            if (gConfig.GeolocationConfigList.Count == 0)
            {
                // The placeholder takes the configuration-level geocoder settings with empty URI,
                // credentials and name and OAuth2 auth, so the returned list has at least one
                // entry.
                gConfig.GeolocationConfigList.Add(new GeolocationConfig()
                {
                    AddressFormat = this.geoaddressformat,
                    MaxMatches = this.geomaxmatches,
                    MinScore = this.geominscore,
                    ServiceUri = string.Empty,
                    ClientId = string.Empty,
                    Password = string.Empty,
                    DisplayName = string.Empty,
                    AuthType = EsriMapServiceData.EsriAuthType.OAuth2,
                    GeolocationDocumentTypeList = new List<GeolocationDocType>()
                });
            }

            return gConfig;
        }

        /// <summary>
        /// Gets all GIS Map Configurations from the Database.
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        internal static GisMapConfigurationList GetAllGisMapConfiguration(Session session)
        {
            // No data-access object is cached; each call resolves one from the registry bound to
            // the given session.
            IGisMapConfigurationDataAccess dataAccess = GisMapConfigurationDataAccessRegistry.Instance.GetService(
                ).Create(session);
            return dataAccess.GetAllGisMapConfiguration();
        }

        /// <summary>
        /// Gets the GIS Map Configuration from the Database.  If no Group, then userGroupId is zero.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="userGroupId">Database PK</param>
        /// <returns></returns>
        internal static GisMapConfiguration GetGisMapConfiguration(Session session, long userGroupId)
        {
            IGisMapConfigurationDataAccess dataAccess = GisMapConfigurationDataAccessRegistry.Instance.GetService(
                ).Create(session);
            // A userGroupId of 0 selects the master configuration; any other value selects that
            // group's override.
            return dataAccess.GetGisMapConfiguration(userGroupId);
        }

        public long ID
        {
            get { return base.dataObject.gismapconfignum; }
        }

        internal string userportaluri { get { return base.dataObject.userportaluri; } private set { base.dataObject.userportaluri = value; } }

        internal string userportaltokenuri { get { return base.dataObject.userportaltokenuri; } private set { base.dataObject.userportaltokenuri = value; } }

        /// <summary>
        /// Stored as a long made from the enum value and converted back through
        /// Enum&lt;GeocoderFormatType&gt;.Parse when read.
        /// </summary>
        internal GeocoderFormatType geoaddressformat { get { return Enum<GeocoderFormatType>.Parse(base.dataObject.geoaddressformat); } private set { base.dataObject.geoaddressformat = Convert.ToInt64(value); } }

        internal long geomaxmatches { get { return base.dataObject.geomaxmatches; } private set { base.dataObject.geomaxmatches = value; } }

        internal long geominscore { get { return base.dataObject.geominscore; } private set { base.dataObject.geominscore = value; } }

        /// <summary>
        /// Stored as a long scaled by 1,000,000. 1.5 is written as 1500000 and read back as 1500000
        /// / 1000000.0 = 1.5. Digits past the sixth decimal are rounded away by Convert.ToInt64,
        /// and a null value is stored as 0.
        /// </summary>
        internal decimal? mapzoomfactor { get { return Convert.ToDecimal(base.dataObject.mapzoomfactor / 1000000.0); } private set { base.dataObject.mapzoomfactor = Convert.ToInt64(value * 1000000); } }

        internal long mapzoomdelay { get { return base.dataObject.mapzoomdelay; } private set { base.dataObject.mapzoomdelay = value; } }

        internal long mapwindowwidth { get { return base.dataObject.mapwindowwidth; } private set { base.dataObject.mapwindowwidth = value; } }

        internal long mapwindowheight { get { return base.dataObject.mapwindowheight; } private set { base.dataObject.mapwindowheight = value; } }

        internal string mapinitialextent { get { return base.dataObject.mapinitialextent; } private set { base.dataObject.mapinitialextent = value; } }

        /// <summary>
        /// The WKID is kept in the mapextentwkidtype column.
        /// </summary>
        internal long mapextentwkid { get { return base.dataObject.mapextentwkidtype; } private set { base.dataObject.mapextentwkidtype = value; } }

        /// <summary>
        /// Same scaling as mapzoomfactor: a search factor of 0.25 is stored as 250000, and the
        /// getter never returns null.
        /// </summary>
        internal decimal? mapsearchextfactor { get { return Convert.ToDecimal(base.dataObject.mapsearchextfactor / 1000000.0); } private set { base.dataObject.mapsearchextfactor = Convert.ToInt64(value * 1000000); } }

        public long userGroupId { get { return base.dataObject.usergroupnum; } private set { base.dataObject.usergroupnum = value; } }

        /// <summary>
        /// Every boolean Is* property below reads or writes one bit of this single long, so a
        /// setter rewrites the whole flags value while keeping the other bits.
        /// </summary>
        private long flags { get { return base.dataObject.flags; } set { base.dataObject.flags = value; } }

        #region Flags

        internal bool IsAdvancedMode
        {
            // Each getter tests and each setter sets or clears its own FlagsType bit in flags
            // through FlagUtility, so adding an option needs a new enum bit and a matching
            // property pair.
            get { return FlagUtility.IsFlagSet(flags, GisMapConfiguration.FlagsType.AdvancedModeAllOptions); }
            private set { flags = FlagUtility.SetFlag(flags, GisMapConfiguration.FlagsType.AdvancedModeAllOptions, value); }
        }

        // GIS Configure Content
        internal bool IsShowButton_SelectTool
        {
            get { return FlagUtility.IsFlagSet(flags, GisMapConfiguration.FlagsType.Button_SelectTool); }
            private set { flags = FlagUtility.SetFlag(flags, GisMapConfiguration.FlagsType.Button_SelectTool, value); }
        }

        internal bool IsShowButton_Identify
        {
            get { return FlagUtility.IsFlagSet(flags, GisMapConfiguration.FlagsType.Button_Identify); }
            private set { flags = FlagUtility.SetFlag(flags, GisMapConfiguration.FlagsType.Button_Identify, value); }
        }

        internal bool IsShowButton_MapSnapShot
        {
            get { return FlagUtility.IsFlagSet(flags, GisMapConfiguration.FlagsType.Button_MapSnapShot); }
            private set { flags = FlagUtility.SetFlag(flags, GisMapConfiguration.FlagsType.Button_MapSnapShot, value); }
        }

        internal bool IsShowButton_MapState
        {
            get { return FlagUtility.IsFlagSet(flags, GisMapConfiguration.FlagsType.Button_MapState); }
            private set { flags = FlagUtility.SetFlag(flags, GisMapConfiguration.FlagsType.Button_MapState, value); }
        }

        internal bool IsShowContent_BaseMap
        {
            get { return FlagUtility.IsFlagSet(flags, GisMapConfiguration.FlagsType.Content_BaseMap); }
            private set { flags = FlagUtility.SetFlag(flags, GisMapConfiguration.FlagsType.Content_BaseMap, value); }
        }

        internal bool IsShowContent_Configured
        {
            get { return FlagUtility.IsFlagSet(flags, GisMapConfiguration.FlagsType.Content_Configured); }
            private set { flags = FlagUtility.SetFlag(flags, GisMapConfiguration.FlagsType.Content_Configured, value); }
        }

        internal bool IsShowContent_DocumentType
        {
            get { return FlagUtility.IsFlagSet(flags, GisMapConfiguration.FlagsType.Content_DocumentType); }
            private set { flags = FlagUtility.SetFlag(flags, GisMapConfiguration.FlagsType.Content_DocumentType, value); }
        }

        internal bool IsShowContent_Portal
        {
            get { return FlagUtility.IsFlagSet(flags, GisMapConfiguration.FlagsType.Content_Portal); }
            private set { flags = FlagUtility.SetFlag(flags, GisMapConfiguration.FlagsType.Content_Portal, value); }
        }

        internal bool IsShowContent_WorkView
        {
            get { return FlagUtility.IsFlagSet(flags, GisMapConfiguration.FlagsType.Content_WorkView); }
            private set { flags = FlagUtility.SetFlag(flags, GisMapConfiguration.FlagsType.Content_WorkView, value); }
        }

        internal bool IsCacheLicFile
        {
            get { return FlagUtility.IsFlagSet(flags, GisMapConfiguration.FlagsType.CacheLicFile); }
            private set { flags = FlagUtility.SetFlag(flags, GisMapConfiguration.FlagsType.CacheLicFile, value); }
        }

        internal bool IsDebugMode
        {
            get { return FlagUtility.IsFlagSet(flags, GisMapConfiguration.FlagsType.DebugMode); }
            private set { flags = FlagUtility.SetFlag(flags, GisMapConfiguration.FlagsType.DebugMode, value); }
        }

        internal bool IsOpenNewMapWindow
        {
            get { return FlagUtility.IsFlagSet(flags, GisMapConfiguration.FlagsType.OpenNewMapWindow); }
            private set { flags = FlagUtility.SetFlag(flags, GisMapConfiguration.FlagsType.OpenNewMapWindow, value); }
        }

        internal bool IsShowMapTips
        {
            get { return FlagUtility.IsFlagSet(flags, GisMapConfiguration.FlagsType.ShowMapTips); }
            private set { flags = FlagUtility.SetFlag(flags, GisMapConfiguration.FlagsType.ShowMapTips, value); }
        }

        internal bool IsShowLayerInfo
        {
            get { return FlagUtility.IsFlagSet(flags, GisMapConfiguration.FlagsType.ShowLayerInfo); }
            private set { flags = FlagUtility.SetFlag(flags, GisMapConfiguration.FlagsType.ShowLayerInfo, value); }
        }

        internal bool IsZoomExtent
        {
            get { return FlagUtility.IsFlagSet(flags, GisMapConfiguration.FlagsType.ZoomExtent); }
            private set { flags = FlagUtility.SetFlag(flags, GisMapConfiguration.FlagsType.ZoomExtent, value); }
        }

        #endregion

        /// <summary>
        /// The runtime client id, license code and extended license codes are kept as plain string
        /// columns in the row.
        /// </summary>
        internal string EsriRuntimeClientId
        {
            get { return base.dataObject.runtmclientid; }
            private set { base.dataObject.runtmclientid = value; }
        }

        internal string EsriRuntimeLicenseCode
        {
            get { return base.dataObject.runtmliccode; }
            private set { base.dataObject.runtmliccode = value; }
        }

        internal string EsriRuntimeLicenseCodeExtended
        {
            // Holds the '|'-joined string built by the converting constructor; ConvertCommon
            // splits it back into a list.
            get { return base.dataObject.runtmliccodeext; }
            private set { base.dataObject.runtmliccodeext = value; }
        }

        /// <summary>
        /// The layer list is not stored in the data object. The parameterless constructor leaves it
        /// null until AddConfigLayers is called.
        /// </summary>
        public GisMapConfigLayerList MapConfigLayers { get; private set; }

        /// <summary>
        /// Stores the given list reference itself, so later changes to that list show up through
        /// MapConfigLayers and ConvertCommon.
        /// </summary>
        public void AddConfigLayers(GisMapConfigLayerList mapConfigLayers)
        {
            MapConfigLayers = mapConfigLayers;
        }

        internal void Delete(Session session)
        {
            IGisMapConfigurationDataAccess dataAccess = GisMapConfigurationDataAccessRegistry.Instance.GetService(
                ).Create(session);
            // The whole object is passed to the data-access delete; no state on this instance is
            // changed here.
            dataAccess.DeleteMapConfiguration(this);
        }

        /// <summary>
        /// Saves or creates depending on whether IsNew is on and is saves or creates depending on the given constructor used.
        /// </summary>
        /// <param name="session"></param>
        internal void Save(Session session)
        {
            IGisMapConfigurationDataAccess dataAccess = GisMapConfigurationDataAccessRegistry.Instance.GetService(
                ).Create(session);

            // Only an object made by the converting constructor has IsNew set by this class, so it
            // inserts; any other object reaches the throw below, so updates are not supported
            // here.
            if (this.IsNew == true)
            {
                dataAccess.InsertMapConfiguration(this);
            }
            else
            {
                throw new InvalidOperationException("Save currently only supports insert. Use a non-empty constructor.");
            }
        }
    }

    /// <summary>
    /// A typed list of configurations, the type returned by GetAllGisMapConfiguration.
    /// </summary>
    public class GisMapConfigurationList : DataObjectList<GisMapConfiguration>
    {
        #region Constructor

        public GisMapConfigurationList() : base() { }

        #endregion
    }
}
