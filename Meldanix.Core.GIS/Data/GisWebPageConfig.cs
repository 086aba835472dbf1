/*
 * Stores a web page configured for a GIS layer: a display name, a base URL, and the layer
 * attribute names the page uses, kept as GisAttributeMapping rows. The model constructor turns
 * each attribute name into a new mapping with no keyword type and fixed Equal/And settings.
 * GetLayerDataObject loads the page row for a layer and then its attributes. ConvertCommon returns
 * only the attribute names, in list order, and Delete removes the row by ID.
 */
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Security;
using Meldanix.Keywords;
using Meldanix.Core.GIS;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Common;
using System.Collections.Generic;
using Meldanix.BarCodes;

namespace Meldanix.Core.GIS.Data
{
    using GIS = Meldanix.GIS.Common;

    public class GisWebPageConfig : CoreDataObjectContainerSessionBased<giswebpageconfiguration>, IMappedAttributes, IConvertGISCommon<GIS.Models.FeatureBasedAccess.WebPageConfigured>
    {
        /// <summary>
        /// Marks the object new even when no values are given.
        /// </summary>
        public GisWebPageConfig()
        {
            this.IsNew = true;
        }

        /// <summary>
        /// Builds a new, unsaved page for the layer, with one mapping for each attribute name in
        /// the model, in the model's order.
        /// </summary>
        public GisWebPageConfig(Session session, long layerId, GIS.Models.FeatureBasedAccess.WebPageConfigured webPage)
        {
            this.LayerId = layerId;
            this.DisplayName = webPage.WebPageFriendlyName;
            this.BaseUrl = webPage.BaseURL;
            this.Attributes = new GisAttributeMappingList();
            foreach (var attr in webPage.MapAttributes)
            {
                // Only LayerAttributeName carries page data. KeywordTypeId is 0 and import and
                // retrieve are off, and ConvertCommon reads back only the name.
                var gisAttr = new GisAttributeMapping
                {
                    IsNew = true,
                    KeywordTypeId = 0,
                    LayerAttributeName = attr,
                    IsImport = false,
                    IsRetrieve = false,
                    KeyOperator = Meldanix.Keywords.KeywordOperator.Equal,
                    KeyRelation = Meldanix.Keywords.KeywordRelation.And
                };
                this.Attributes.Add(gisAttr);
            }
            this.IsNew = true;
        }

        /// <summary>
        /// Returns null when the layer has no page row. Attributes are fetched only after the row
        /// is found, because the lookup uses the row's ID.
        /// </summary>
        internal static GisWebPageConfig GetLayerDataObject(Session sessionObject, GisConfiguredLayer cfgLay)
        {
            var dataAccess = new GisConfiguredLayerDataAccess(sessionObject);
            GisWebPageConfig gisWebpageConfig = dataAccess.GetWebPage(cfgLay.ID);
            if (gisWebpageConfig != null)
            {
                gisWebpageConfig.Attributes = dataAccess.GetWebPageAttributes(gisWebpageConfig.ID);
            }

            return gisWebpageConfig;
        }

        #region DataObject Properties
        internal new long ID
        {
            get
            {
                return base.dataObject.giswebpageconfnum;
            }
        }

        internal long LayerId
        {
            get
            {
                return base.dataObject.gisconfiglayernum;
            }
            set
            {
                base.dataObject.gisconfiglayernum = value;
            }
        }

        internal string DisplayName
        {
            get
            {
                return base.dataObject.webpagedisplayname;
            }
            set
            {
                base.dataObject.webpagedisplayname = value;
            }
        }

        internal string BaseUrl
        {
            get
            {
                return base.dataObject.baseurl;
            }
            set
            {
                base.dataObject.baseurl = value;
            }
        }
        #endregion

        #region Mappings

        public GisAttributeMappingList Attributes { get; set; }

        public GIS.Models.FeatureBasedAccess.WebPageConfigured ConvertCommon(Session session)
        {
            // Attributes must be non-null here. Each mapping contributes only its layer attribute
            // name, so an attribute list of "PIN" and "Owner" gives MapAttributes ["PIN",
            // "Owner"].
            var webmapAttrs = new List<string>();
            foreach (GisAttributeMapping attr in this.Attributes)
            {
                webmapAttrs.Add(attr.LayerAttributeName);
            }

            // The layer ID and the page's own ID are not part of the returned model.
            return new GIS.Models.FeatureBasedAccess.WebPageConfigured
            {
                MapAttributes = webmapAttrs,
                WebPageFriendlyName = this.DisplayName,
                BaseURL = this.BaseUrl
            };
        }

        /// <summary>
        /// Deletes the page row by this object's stored ID through a new data access for the
        /// session.
        /// </summary>
        internal void Delete(Session session)
        {
            var dataAccess = new GisConfiguredLayerDataAccess(session);
            dataAccess.DeleteWebPage(this.ID);
        }


        #endregion

        #region For Web Page Config Attr
        internal class GisWebPageConfigAttr : CoreDataObjectContainerSessionBased<giswebpagexattrmapping>
        {
            #region DataObject properties

            /// <summary>
            /// Link row pairing a web-page row number with an attribute-mapping row number.
            /// </summary>
            internal long WebPageID
            {
                get
                {
                    return base.dataObject.giswebpageconfnum;
                }
                set
                {
                    base.dataObject.giswebpageconfnum = value;
                }
            }

            internal long MapAttributeID
            {
                get
                {
                    return base.dataObject.gisattrmapnum;
                }
                set
                {
                    base.dataObject.gisattrmapnum = value;
                }
            }
            #endregion
        }
        #endregion
    }
}
