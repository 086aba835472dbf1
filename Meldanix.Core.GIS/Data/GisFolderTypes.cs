/*
 * Stores the folder type, and an optional default child folder type, that a configured GIS layer
 * maps to, together with its attribute mappings. The constructor builds a new object from a
 * FolderTypesConfigured model and creates one GisAttributeMapping for each model mapping.
 * GetLayerDataObject loads the stored row for a layer through GisConfiguredLayerDataAccess, then
 * loads that row's attributes. ConvertCommon resolves folder type names for display; when the
 * folder type is missing, it logs the problem and substitutes a localized invalid-type string.
 */
using Meldanix.Common.Core.GIS;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Logging;
using FenteLor;
using System;
using System.Data;
using Meldanix.Types;
using Meldanix.Security;
using System.Text;
using System.Xml.XPath;
using Meldanix.Common;
using Meldanix.Workflow;
using Meldanix.Core;
using Meldanix;
using Meldanix.Data;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.GIS.Data
{
    using GIS = Meldanix.GIS.Common;

    public class GisFolderTypes : CoreDataObjectContainerSessionBased<gisfoldertypes>, IMappedAttributes, IConvertGISCommon<GIS.Models.FeatureBasedAccess.FolderTypesConfigured>
    {
        public GisFolderTypes()
        { }

        /// <summary>
        /// Copies the model's IDs and link name and converts each attribute mapping with the same
        /// session. The object is marked new, and session and layerId must be supplied by the
        /// caller.
        /// </summary>
        public GisFolderTypes(Session session, long layerId, GIS.Models.FeatureBasedAccess.FolderTypesConfigured ft)
        {
            this.FolderTypeId = ft.FolderId;
            this.ChildFolderTypeId = ft.DefaultChildFolderTypeId;
            this.FolderLinkName = ft.FolderURLLinkName;
            this.LayerId = layerId;
            this.Attributes = new GisAttributeMappingList();
            foreach (var attr in ft.AttributeMappings)
            {
                var gisAttribute = new GisAttributeMapping(session, attr);
                this.Attributes.Add(gisAttribute);
            }
            this.IsNew = true;
        }

        /// <summary>
        /// Returns null when the layer has no folder row. The attributes can only be fetched after
        /// the row is found, because the lookup uses the row's own ID.
        /// </summary>
        internal static GisFolderTypes GetLayerDataObject(Session sessionObject, GisConfiguredLayer cfgLay)
        {
            var dataAccess = new GisConfiguredLayerDataAccess(sessionObject);
            GisFolderTypes gisFolderType = dataAccess.GetGisFolderType(cfgLay.ID);
            if (gisFolderType != null)
            {
                gisFolderType.Attributes = dataAccess.GetGisFolderTypeAttributes(gisFolderType.ID);
            }
            return gisFolderType;
        }

        #region DataObject Properties

        internal new long ID
        {
            get
            {
                return base.dataObject.gisfoldertypesnum;
            }
            private set
            {
                base.dataObject.gisfoldertypesnum = value;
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

        internal long FolderTypeId
        {
            get
            {
                return base.dataObject.foldertypenum;
            }
            set
            {
                base.dataObject.foldertypenum = value;
            }
        }

        internal long ChildFolderTypeId
        {
            get
            {
                return base.dataObject.childfoldertypenum;
            }
            set
            {
                base.dataObject.childfoldertypenum = value;
            }
        }

        internal string FolderLinkName
        {
            get
            {
                return base.dataObject.folderurllinkname;
            }
            set
            {
                base.dataObject.folderurllinkname = value;
            }
        }

        #endregion

        #region Mappings

        public GisAttributeMappingList Attributes { get; set; }

        public GIS.Models.FeatureBasedAccess.FolderTypesConfigured ConvertCommon(Session session)
        {
            // Find can return null for a folder type number that no longer exists; the guard below
            // handles that case.
            var folderType = FolderType.GetFolderTypes(session.DataSourceName).Find(this.FolderTypeId);

            string folderTypeName = string.Empty;
            bool isInvalidType = false;
            try
            {
                // Throws ArgumentNullException when folderType is null. The exception is caught
                // below, so conversion continues with a placeholder name.
                Guard.VerifyArgumentNotNull(folderType, nameof(this.FolderTypeId), $"FolderType type '{this.FolderTypeId}' is invalid.");
                folderTypeName = folderType.NameLocalized;
            }
            catch (ArgumentNullException ae)
            {
                folderTypeName = Meldanix.Localization.Strings.GetString(GisConfiguredLayer.STR_RC_GIS_INVALID_DATA_TYPE);
                GisConfiguredLayer.LogInValidTypeException(ae, this.FolderTypeId, "FolderType");
                // Recording the failure here keeps the child lookup below from dereferencing the
                // null folderType.
                isInvalidType = true;
            }

            var childFolderTypeName = string.Empty;
            // A ChildFolderTypeId of 0 or less means no default child, which leaves the child name
            // empty.
            if (this.ChildFolderTypeId > 0 && !isInvalidType)
            {
                var folderChildTypes = folderType.GetConfiguredChildFolderTypes();
                // Scans the folder type's configured children. If several match, the last one
                // wins, and Name is used when NameLocalized is empty; for example, a child with
                // NameLocalized "" and Name "Permits" gives "Permits".
                foreach (FolderType ct in folderChildTypes)
                {
                    if (ct.ID == this.ChildFolderTypeId)
                    {
                        childFolderTypeName = ct.NameLocalized.IsNullOrEmpty() ? ct.Name : ct.NameLocalized;
                    }
                }
            }

            // Attributes must be non-null here; the constructor sets it, and so does
            // GetLayerDataObject when a row is found.
            GIS.Models.FeatureBasedAccess.FolderTypesConfigured ft = new GIS.Models.FeatureBasedAccess.FolderTypesConfigured
            {
                AttributeMappings = this.Attributes.ConvertCommon(session),
                FolderTypeName = folderTypeName,
                FolderId = this.FolderTypeId,
                FolderURLLinkName = this.FolderLinkName,
                DefaultChildFolderTypeId = this.ChildFolderTypeId,
                DefaultChildFolderTypeName = childFolderTypeName
            };
            return ft;
        }

        /// <summary>
        /// Deletes by this object's stored ID through a new data access for the session.
        /// </summary>
        public void Delete(Session session)
        {
            var dataAccess = new GisConfiguredLayerDataAccess(session);
            dataAccess.DeleteFolder(this.ID);
        }

        #endregion

        #region For Folder Types Attr
        /// <summary>
        /// Link row pairing a folder-type row number with an attribute-mapping row number.
        /// </summary>
        internal class GisFolderTypesAttr : CoreDataObjectContainerSessionBased<gisfolderxattrmapping>
        {
            #region DataObject properties

            internal long GISFolderTypeID
            {
                get
                {
                    return base.dataObject.gisfoldertypesnum;
                }
                set
                {
                    base.dataObject.gisfoldertypesnum = value;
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
