using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using Meldanix.Common;
using Meldanix.Core.Data;
using Meldanix.Core.Security;
using Meldanix.Core.Security.CryptoFactory;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.GIS.Common.Models.Configuration;
using Meldanix.GIS.Common.Models.Geocoding;
using Meldanix.Logging;
using FenteLor;

namespace Meldanix.Core.GIS.Data
{
    /// <summary>
    /// Persists one map layer row; display options and geocoder address format are packed as bits
    /// in flags, and geocoder layers reuse the query where clause and out fields columns for max
    /// matches and min score.
    /// </summary>
    public class GisMapConfigLayer : CoreDataObjectContainerSessionBased<gismapconfiglayer>
        , IConvertGISCommon<EsriMapServiceData>
    {
        #region Public methods

        #region Constructor(s)

        public GisMapConfigLayer()
        {
            GeocodeDocTypeMapping = new GeolocationGeocoderDocumentTypeList();
        }

        /// <summary>
        /// Builds a new, unsaved layer from the common service model, encrypting any password
        /// before it reaches the data object.
        /// </summary>
        public GisMapConfigLayer(Session session, EsriMapServiceData se)
        {
            GeocodeDocTypeMapping = new GeolocationGeocoderDocumentTypeList();

            String passwordencrytpted = String.Empty;
            String passEntropy = String.Empty;
            Int64 passAlgoId = 0;
            // With no password, passwordsecure, entropy and algorithm id are stored as empty
            // string, empty string and 0.
            if (StringUtils.IsNotNullOrEmpty(se.Password))
            {
                var cryptoResults = CryptoHelper.CreateCryptoHelper(session.DataSourceName, CryptoContext.gisMapConfiglayer_Password)
                    .Encrypt(se.Password);

                passwordencrytpted = cryptoResults.EncryptedValue;
                passEntropy = cryptoResults.Entropy;
                // A null algorithm id from the crypto helper is stored as 0.
                passAlgoId = cryptoResults.AlgorithmID ?? 0;
                // The ciphertext must stay under 80 characters; the whole constructor fails rather
                // than storing a longer value.
                if(passwordencrytpted.Length >= 80)
                {
                    throw new InvalidOperationException("The GIS MapConfigLayer password length exceeds 80 characters once encrypted.");
                }
            }

            this.IsAutoLoad = se.AutoLoad;
            this.IsShowLegend = se.IsShowLegend;
            this.IsUseTimeExtent = se.UseTimeExtent;
            this.IsVisible = se.IsVisible;

            this.layeropacity = Convert.ToDecimal(se.Opacity);
            this.loginclientid = se.ClientId;
            this.querydateformat = se.DateFormat;
            this.serviceauthtype = se.AuthType;
            this.servicedisplayname = se.DisplayName;
            this.serviceredirecturi = se.RedirectUri;
            this.servicetype = se.ServiceType;
            this.serviceuri = se.ServiceUri;
            this.passwordsecure = passwordencrytpted;
            this.passwordEntropy = passEntropy;
            this.passwordAlgorithmId = passAlgoId;

            // Geocoding layers take MaxMatches and MinScore, which write into the where clause and
            // out fields columns, so only the other service types copy OutFields and WhereClause.
            if (se.ServiceType == EsriMapServiceData.EsriServiceType.Geocoding)
            {
                this.GeocoderMaxMatches = se.MaxMatches;
                this.GeocoderMinScore = se.MinScore;
                // Exactly one address format bit is set; any unrecognised format falls through to
                // World.
                switch (se.AddressFormat)
                {
                    case GeocoderFormatType.Freeform:
                        this.IsGeocoderAddressSingleField = true;
                        this.IsGeocoderAddressSingleLine = false;
                        this.IsGeocoderAddressUSA = false;
                        this.IsGeocoderAddressWorld = false;
                        break;
                    case GeocoderFormatType.SingleLine:
                        this.IsGeocoderAddressSingleField = false;
                        this.IsGeocoderAddressSingleLine = true;
                        this.IsGeocoderAddressUSA = false;
                        this.IsGeocoderAddressWorld = false;
                        break;
                    case GeocoderFormatType.US:
                        this.IsGeocoderAddressSingleField = false;
                        this.IsGeocoderAddressSingleLine = false;
                        this.IsGeocoderAddressUSA = true;
                        this.IsGeocoderAddressWorld = false;
                        break;
                    case GeocoderFormatType.World:
                    default:
                        this.IsGeocoderAddressSingleField = false;
                        this.IsGeocoderAddressSingleLine = false;
                        this.IsGeocoderAddressUSA = false;
                        this.IsGeocoderAddressWorld = true;
                        break;
                }
                // The flag records whether any document type was mapped, so an empty list leaves
                // it cleared and adds nothing.
                this.IsGeocoderDocTypeAssigned = se.GeolocationDocumentTypeList.Count > 0;         

                if (this.IsGeocoderDocTypeAssigned)
                {
                    foreach (GeolocationDocType docType in se.GeolocationDocumentTypeList)
                    {
                        this.GeocodeDocTypeMapping.Add(new GeolocationGeocoderDocumentType(docType));
                    }
                }

                // The flags value is formatted only at Trace level.
                if (Logger.MinimumLevel == Microsoft.Extensions.Logging.LogLevel.Trace)
                {
                    // Write out the geocoder flags to the log as a flags enum string
                    FlagsType flagType;

                    if (Enum.TryParse(this.flags.ToString(), out flagType))
                    {
                        TraceLogWriter.Write(Microsoft.Extensions.Logging.LogLevel.Trace, 
                            "GisMapConfigLayer geocoder flags: {0}", 
                            flagType.ToString());
                    }
                }
            }
            else
            {
                this.queryoutfields = se.OutFields;
                this.querywhereclause = se.WhereClause;
            }
            // Marks the object as new so it is inserted rather than updated.
            this.IsNew = true;
        }

        #endregion // Constructor(s)

        #region IConvertGISCommon<EsriMapServiceData> Members

        /// <summary>
        /// Rebuilds the common service model, decrypting the password with the stored algorithm id
        /// and entropy.
        /// </summary>
        public EsriMapServiceData ConvertCommon(Session session)
        {
            string passwordclear = String.Empty;
            //decrypt the password if there is one
            if (StringUtils.IsNotNullOrEmpty(this.passwordsecure))
            {
                CryptoProperties encrypt = new CryptoProperties
                {
                    AlgorithmID = this.passwordAlgorithmId,
                    Entropy = this.passwordEntropy,
                    EncryptedValue = this.passwordsecure
                };
                passwordclear = CryptoHelper.CreateCryptoHelper(session.DataSourceName, CryptoContext.gisMapConfiglayer_Password)
                    .Decrypt(encrypt);

                // Clear the password if it contains invalid xml chars
                // Otherwise it will break serialization and all layers will fail to load
                if (!HasValidXmlCharacters(passwordclear))
                {
                    passwordclear = String.Empty;
                    ErrorViewerWriter.WriteMessage("Invalid xml chars in Esri service password. Password removed for Name: '{0}' URL: '{1}' Type: '{2}'.",
                        servicedisplayname,
                        serviceredirecturi,
                        servicetype);
                }
            }

            var retObj = new EsriMapServiceData
            {
                Id = this.ID,
                AutoLoad = this.IsAutoLoad,
                IsShowLegend = this.IsShowLegend,
                UseTimeExtent = this.IsUseTimeExtent,
                IsVisible = true,

                Opacity = Convert.ToDouble(this.layeropacity),
                ClientId = this.loginclientid,
                Password = passwordclear,
                DateFormat = this.querydateformat,
                OutFields = this.queryoutfields,
                WhereClause = this.querywhereclause,
                AuthType = this.serviceauthtype,
                DisplayName = this.servicedisplayname,
                RedirectUri = this.serviceredirecturi,
                ServiceType = this.servicetype,
                ServiceUri = this.serviceuri
            };


            // Geocoding layers read MinScore and MaxMatches back from the reused query columns, so
            // their OutFields and WhereClause come back as those numbers in text.
            if (this.servicetype == EsriMapServiceData.EsriServiceType.Geocoding)
            {
                List<GeolocationDocType> docTypelist = new List<GeolocationDocType>();
                foreach (var item in this.GeocodeDocTypeMapping)
                {
                    docTypelist.Add(new GeolocationDocType
                    {
                        Id = item.ID,
                        DocTypeId = item.itemtypenum,
                        IsExifOverrideDeviceLocation = item.IsExifOverrideDeviceLocation
                    });
                }

                retObj.GeolocationDocumentTypeList = docTypelist;
                retObj.AddressFormat = this.GeoAddressFormat;
                retObj.MinScore = this.GeocoderMinScore;
                retObj.MaxMatches = this.GeocoderMaxMatches;
            }


            return retObj;
        }

        #endregion // IConvertGISCommon<EsriMapServiceData> Members

        #endregion // Public methods

        #region Public properties

        public long ID
        {
            get { return base.dataObject.gismapcfglayernum; }
        }

        public long gismapconfignum
        {
            get { return base.dataObject.gismapconfignum; }
            set { base.dataObject.gismapconfignum = value; }
        }

        public EsriMapServiceData.EsriServiceType servicetype
        {
            // The enum is stored as its Int64 value and parsed back on read.
            get { return Enum<EsriMapServiceData.EsriServiceType>.Parse(base.dataObject.servicetype); }
            private set { base.dataObject.servicetype = Convert.ToInt64(value); }
        }

        #endregion // Public properties

        #region Internal Properties

        internal EsriMapServiceData.EsriAuthType serviceauthtype
        {
            get { return Meldanix.Enum<EsriMapServiceData.EsriAuthType>.Parse(base.dataObject.serviceauthtype); }
            private set { base.dataObject.serviceauthtype = Convert.ToInt64(value); }
        }

        // This property cannot be null, an empty string will be stored as an empty string on the server
        // This is because the property is listed in the Schema as a required value and will not accept
        // a null value when you attempt to store out null on create.
        //
        // However the concern ends there since SwigDBMgd will store out an empty string as NULL on existing
        // records that were stored with an empty string. Therefore you have to perform null checks in the query
        // portion of LayerData.cs when you create your object data
        internal string querywhereclause
        {
            get { return base.dataObject.querywhereclause; }
            private set { base.dataObject.querywhereclause = value; }
        }

        // This property cannot be null, an empty string will be stored as an empty string on the server
        // This is because the property is listed in the Schema as a required value and will not accept
        // a null value when you attempt to store out null on create.
        //
        // However the concern ends there since SwigDBMgd will store out an empty string as NULL on existing
        // records that were stored with an empty string. Therefore you have to perform null checks in the query
        // portion of LayerData.cs when you create your object data
        internal string queryoutfields
        {
            get { return base.dataObject.queryoutfields; }
            private set { base.dataObject.queryoutfields = value; }
        }

        // This property cannot be null, an empty string will be stored as an empty string on the server
        // This is because the property is listed in the Schema as a required value and will not accept
        // a null value when you attempt to store out null on create.
        //
        // However the concern ends there since SwigDBMgd will store out an empty string as NULL on existing
        // records that were stored with an empty string. Therefore you have to perform null checks in the query
        // portion of LayerData.cs when you create your object data
        internal string servicedisplayname
        {
            get { return base.dataObject.servicedisplayname; }
            private set { base.dataObject.servicedisplayname = value; }
        }

        /// <summary>
        /// Stored as an integer scaled by 1,000,000; for example 0.75 is saved as 750000 and read
        /// back as 0.75.
        /// </summary>
        internal Decimal? layeropacity
        {
            get 
            {
                return Convert.ToDecimal(((double)base.dataObject.layeropacity) / 1000000);
            }
            private set 
            {
                // Convert.ToInt64 rounds, so digits past the sixth decimal place are lost.
                base.dataObject.layeropacity = Convert.ToInt64(value * 1000000);
            }
        }

        internal string serviceuri
        {
            get { return base.dataObject.serviceuri; }
            private set { base.dataObject.serviceuri = value; }
        }

        internal string loginclientid
        {
            get { return base.dataObject.loginclientid; }
            private set { base.dataObject.loginclientid = value; }
        }

        // This property cannot be null, an empty string will be stored as an empty string on the server
        // This is because the property is listed in the Schema as a required value and will not accept
        // a null value when you attempt to store out null on create.
        //
        // However the concern ends there since SwigDBMgd will store out an empty string as NULL on existing
        // records that were stored with an empty string. Therefore you have to perform null checks in the query
        // portion of LayerData.cs when you create your object data
        internal string passwordsecure
        {
            get { return base.dataObject.passwordsecure; }
            private set { base.dataObject.passwordsecure = value; }
        }

        // This property cannot be null, an empty string will be stored as an empty string on the server
        // This is because the property is listed in the Schema as a required value and will not accept
        // a null value when you attempt to store out null on create.
        //
        // However the concern ends there since SwigDBMgd will store out an empty string as NULL on existing
        // records that were stored with an empty string. Therefore you have to perform null checks in the query
        // portion of LayerData.cs when you create your object data
        internal string serviceredirecturi
        {
            get { return base.dataObject.serviceredirecturi; }
            private set { base.dataObject.serviceredirecturi = value; }
        }

        // This property cannot be null, an empty string will be stored as an empty string on the server
        // This is because the property is listed in the Schema as a required value and will not accept
        // a null value when you attempt to store out null on create.
        //
        // However the concern ends there since SwigDBMgd will store out an empty string as NULL on existing
        // records that were stored with an empty string. Therefore you have to perform null checks in the query
        // portion of LayerData.cs when you create your object data
        internal string querydateformat
        {
            get { return base.dataObject.querydateformat; }
            private set { base.dataObject.querydateformat = value; }
        }

        internal String passwordEntropy
        {
            get { return base.dataObject.initvectordata; }
            set { base.dataObject.initvectordata = value; }
        }

        internal Int64 passwordAlgorithmId
        {
            get { return base.dataObject.cryptotype; }
            set { base.dataObject.cryptotype = value; }
        }

        internal Int64 flags
        {
            get { return base.dataObject.flags; }
            private set { base.dataObject.flags = value; }
        }

        internal Boolean IsAutoLoad
        {
            get { return FlagUtility.IsFlagSet<GisMapConfigLayer.FlagsType>(flags, GisMapConfigLayer.FlagsType.AutoLoad); }
            set { flags = FlagUtility.SetFlag<GisMapConfigLayer.FlagsType>(flags, GisMapConfigLayer.FlagsType.AutoLoad, value); }
        }

        internal Boolean IsShowLegend
        {
            get { return FlagUtility.IsFlagSet<GisMapConfigLayer.FlagsType>(flags, GisMapConfigLayer.FlagsType.ShowLegend); }
            set { flags = FlagUtility.SetFlag<GisMapConfigLayer.FlagsType>(flags, GisMapConfigLayer.FlagsType.ShowLegend, value); }
        }

        internal Boolean IsUseTimeExtent
        {
            get { return FlagUtility.IsFlagSet<GisMapConfigLayer.FlagsType>(flags, GisMapConfigLayer.FlagsType.UseTimeExtent); }
            set { flags = FlagUtility.SetFlag<GisMapConfigLayer.FlagsType>(flags, GisMapConfigLayer.FlagsType.UseTimeExtent, value); }
        }

        internal Boolean IsVisible
        {
            get { return FlagUtility.IsFlagSet<GisMapConfigLayer.FlagsType>(flags, GisMapConfigLayer.FlagsType.Visible); }
            set { flags = FlagUtility.SetFlag<GisMapConfigLayer.FlagsType>(flags, GisMapConfigLayer.FlagsType.Visible, value); }
        }

        internal Boolean IsGeocoderDocTypeAssigned
        {
            get { return FlagUtility.IsFlagSet<GisMapConfigLayer.FlagsType>(flags, GisMapConfigLayer.FlagsType.GeocoderDocTypeAssigned); }
            set { flags = FlagUtility.SetFlag<GisMapConfigLayer.FlagsType>(flags, GisMapConfigLayer.FlagsType.GeocoderDocTypeAssigned, value); }
        }

        internal Boolean IsGeocoderAddressWorld
        {
            get { return FlagUtility.IsFlagSet<GisMapConfigLayer.FlagsType>(flags, GisMapConfigLayer.FlagsType.GeocoderAddressWorld); }
            set { flags = FlagUtility.SetFlag<GisMapConfigLayer.FlagsType>(flags, GisMapConfigLayer.FlagsType.GeocoderAddressWorld, value); }
        }

        internal Boolean IsGeocoderAddressUSA
        {
            get { return FlagUtility.IsFlagSet<GisMapConfigLayer.FlagsType>(flags, GisMapConfigLayer.FlagsType.GeocoderAddressUSA); }
            set { flags = FlagUtility.SetFlag<GisMapConfigLayer.FlagsType>(flags, GisMapConfigLayer.FlagsType.GeocoderAddressUSA, value); }
        }

        internal Boolean IsGeocoderAddressSingleLine
        {
            get { return FlagUtility.IsFlagSet<GisMapConfigLayer.FlagsType>(flags, GisMapConfigLayer.FlagsType.GeocoderAddressSingleLine); }
            set { flags = FlagUtility.SetFlag<GisMapConfigLayer.FlagsType>(flags, GisMapConfigLayer.FlagsType.GeocoderAddressSingleLine, value); }
        }

        internal Boolean IsGeocoderAddressSingleField
        {
            get { return FlagUtility.IsFlagSet<GisMapConfigLayer.FlagsType>(flags, GisMapConfigLayer.FlagsType.GeocoderAddressSingleField); }
            set { flags = FlagUtility.SetFlag<GisMapConfigLayer.FlagsType>(flags, GisMapConfigLayer.FlagsType.GeocoderAddressSingleField, value); }
        }

        /// <summary>
        /// Field that will contain a long value that 
        /// represents how many geocoder results are returned
        /// </summary>
        internal long GeocoderMaxMatches
        {
            get 
            {
                // Falls back to 1 when the column is empty or not a whole number.
                long valueLong = 1;
                if (StringUtils.IsNotNullOrEmpty(dataObject.querywhereclause)
                    && !long.TryParse(dataObject.querywhereclause, out valueLong))
                    valueLong = 1;
                return valueLong;
            }
            private set
            {
                dataObject.querywhereclause = Convert.ToString(value);
            }
        }

        /// <summary>
        /// Checks World, then SingleField, then USA, and defaults to SingleLine, so with no address
        /// bit set the format reads as SingleLine.
        /// </summary>
        internal GeocoderFormatType GeoAddressFormat
        {
            get
            {
                GeocoderFormatType format = GeocoderFormatType.SingleLine;
                if (IsGeocoderAddressWorld)
                    format = GeocoderFormatType.World;
                else if (IsGeocoderAddressSingleField)
                    format = GeocoderFormatType.Freeform;
                else if (IsGeocoderAddressUSA)
                    format = GeocoderFormatType.US;
                return format;
            }
        }

        /// <summary>
        /// Field that is misused to store the slider value from 0-100
        /// on geocoder layers
        /// </summary>
        internal long GeocoderMinScore
        {
            get
            {
                // Falls back to 100 when the column is empty or not a whole number.
                long valueLong = 100;
                if (StringUtils.IsNotNullOrEmpty(dataObject.queryoutfields)
                    && !long.TryParse(dataObject.queryoutfields, out valueLong))
                    valueLong = 100;
                return valueLong;
            }
            private set
            {
                dataObject.queryoutfields = Convert.ToString(value);
            }
        }

        #endregion // Internal Properties

        #region Internal properties

        #region Geographic location mapping properties

        public GeolocationGeocoderDocumentTypeList GeocodeDocTypeMapping { get; private set; }

        #endregion // Geographic location mapping properties

        #endregion // Internal properties

        #region Private methods

        /// <summary>
        /// A null string counts as valid; otherwise stops at the first character that XML cannot
        /// hold.
        /// </summary>
        private bool HasValidXmlCharacters(string inString)
        {
            bool isValid = true;
            if (inString != null)
            {
                int numChars = inString.Length;
                for (int i = 0; i < numChars; i++)
                {
                    Char c = inString[i];
                    if (!XmlConvert.IsXmlChar(c))
                    {
                        isValid = false;
                        break;
                    }
                }
            }
            return isValid;
        }

        #endregion // Private methods

        #region Nested classses

        /// <summary>
        /// One document type mapped to a geocoder layer, with its EXIF preference kept as bit 0x1
        /// in its own flags.
        /// </summary>
        public class GeolocationGeocoderDocumentType : CoreDataObjectContainerSessionBased<geolocconfigdoctype>
            , IConvertGISCommon<Meldanix.GIS.Common.Models.Configuration.GeolocationConfig>
        {
            internal enum FlagsTypeGeodoctype : long
            {
                /// <summary>
                /// Set flag to 1 when EXIF data
                /// takes precedence over device location
                /// </summary>
                ExifOverrideDeviceLocation = 0x1L,
            }

            #region Public methods

            #region Constructor(s)

            public GeolocationGeocoderDocumentType()
            {
            }

            public GeolocationGeocoderDocumentType(GeolocationDocType geoLocDocType)
            {
                this.itemtypenum = geoLocDocType.DocTypeId;
                this.IsExifOverrideDeviceLocation = geoLocDocType.IsExifOverrideDeviceLocation;
            }

            #endregion // Constructor(s)

            #region IConvertGISCommon<GeolocationConfiguration> Members

            /// <summary>
            /// Returns an empty model; none of this object's fields are copied.
            /// </summary>
            public Meldanix.GIS.Common.Models.Configuration.GeolocationConfig ConvertCommon(Session session)
            {
                return new Meldanix.GIS.Common.Models.Configuration.GeolocationConfig();
            }

            #endregion // IConvertGISCommon<GeolocationConfiguration> Members

            #endregion // Public methods

            #region Internal Fields

            internal long ID
            {
                get { return base.dataObject.geoloccfgdtnum; }
            }

            #endregion // Public Fields

            #region Internal Fields

            public long gismapcfglayernum
            {
                get { return base.dataObject.gismapcfglayernum; }
                set { base.dataObject.gismapcfglayernum = value; }
            }

            internal long itemtypenum
            {
                get { return base.dataObject.itemtypenum; }
                private set { base.dataObject.itemtypenum = value; }
            }

            internal Boolean IsExifOverrideDeviceLocation
            {
                get { return FlagUtility.IsFlagSet<GisMapConfigLayer.GeolocationGeocoderDocumentType.FlagsTypeGeodoctype>(flags, GisMapConfigLayer.GeolocationGeocoderDocumentType.FlagsTypeGeodoctype.ExifOverrideDeviceLocation); }
                set { flags = FlagUtility.SetFlag<GisMapConfigLayer.GeolocationGeocoderDocumentType.FlagsTypeGeodoctype>(flags, GisMapConfigLayer.GeolocationGeocoderDocumentType.FlagsTypeGeodoctype.ExifOverrideDeviceLocation, value); }
            }

            internal long flags
            {
                get { return base.dataObject.flags; }
                private set { base.dataObject.flags = value; }
            }

            #endregion // Internal Fields
        }

        public class GeolocationGeocoderDocumentTypeList : DataObjectList<GeolocationGeocoderDocumentType>
        {
            public GeolocationGeocoderDocumentTypeList()
            {
            }
        }

        /// <summary>
        /// The "1" flags shift is used throughout DataObjectContainerSessionBased.
        /// I need enum values that do not intersect with that. Also, these numbers
        /// will be used in places aside from just ESRI object is this is a 
        /// case of me over-engineering a solution where simple shifted ints
        /// worked just fine.
        /// </summary>
        [Flags]
        internal enum FlagsType : long
        {
            AutoLoad = 0x1L,
            Visible = 0x2L,
            UseTimeExtent = 0x4L,
            ShowLegend = 0x8L,
            GeocoderDocTypeAssigned = 0x10L,
            GeocoderAddressWorld = 0x20L,
            GeocoderAddressUSA = 0x40L,
            GeocoderAddressSingleLine = 0x80L, // Appends "&singleLine=" to the URL
            GeocoderAddressSingleField = 0x100L, // Appends "&SingleField=" to the URL
        }


        #endregion // Nested classes
    }

    #region Nested classses

    public class GisMapConfigLayerList : DataObjectList<GisMapConfigLayer>
    {
        public GisMapConfigLayerList()
        {
        }
    }

    #endregion // Nested classes
}
