/*
 * Stores a document type related to a configured GIS layer, its attribute mappings, and whether
 * range keyword types are used with a chosen decimal range buffer. The constructor resolves the
 * document type from the model, packs the range-buffer choice into flag bits, and creates one
 * GisAttributeMapping for each model mapping. GetLayerDataObjects loads every row for a layer and
 * then each row's attributes. ConvertCommon rebuilds the model, turning the flag bits back into a
 * FloatingPointAccuracy through RangeAccuracy. Two objects count as equal when their IDs match.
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
using System.IO;
using System.Text;
using System.Xml.XPath;
using Meldanix.Common;
using Meldanix.Workflow;
using Meldanix.Core;
using Meldanix;
using Meldanix.Data;
using Meldanix.Data.Database;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.GIS.Data
{
    using GIS = Meldanix.GIS.Common;

    public class GisRelatedDocumentTypes : CoreDataObjectContainerSessionBased<gisrelateddocuments>, IEquatable<GisRelatedDocumentTypes>, IMappedAttributes, IConvertGISCommon<GIS.Models.FeatureBasedAccess.RelatedDocumentTypes>
    {
        /// <summary>
        /// Bits packed into flags. The constructor writes HasRangeKeywordTypes and at most one
        /// buffer bit; for example, Hundredths with range keywords gives 0x0001 | 0x0008 = 0x0009.
        /// </summary>
        internal enum FlagsType : long
        {
                HasRangeKeywordTypes = 0x0001,
                RangeBufferTenths = 0x0004,
                RangeBufferHundredths = 0x0008,
                RangeBufferThousandths = 0x0010,
                RangeBufferTenThousandths = 0x0020,
        }

        public GisRelatedDocumentTypes()
        {

        }

        /// <summary>
        /// Builds a new, unsaved mapping for the given layer from the model; no row is written
        /// here.
        /// </summary>
        public GisRelatedDocumentTypes(Session session, long layerId, GIS.Models.FeatureBasedAccess.RelatedDocumentTypes relDT)
        {
            this.LayerId = layerId;
            // A positive DocumentTypeId is looked up by ID; otherwise the model's name is used.
            // For example, ID 0 with the name "Deed" is resolved by the name.
            var relDocType = relDT.DocumentTypeId > 0 ? DocumentType.GetDocumentTypes(session.DataSourceName).Find(relDT.DocumentTypeId) : DocumentType.GetDocumentTypes(session.DataSourceName).Find(relDT.DocumentTypeName);
            try
            {
                // When the type is not found the exception is caught and only logged, and the ID
                // the model gives is kept.
                Guard.VerifyArgumentNotNull(relDocType, nameof(relDT.DocumentTypeName), $"Document type ({relDT.DocumentTypeId}) '{relDT.DocumentTypeName}' is invalid.");
            }
            catch (ArgumentNullException ae)
            {
                // Logs the missing type and carries on; the ID is then taken from the model below.
                GisConfiguredLayer.LogInValidTypeException(ae, relDT.DocumentTypeId, "DocumentType");
            }

            // Uses the resolved type's ID when one was found, so a name-only model still stores a
            // real ID. Otherwise it keeps the model's ID, which may be 0.
            this.DocumentTypeId = relDocType != null ? relDocType.ID : relDT.DocumentTypeId;
            this.Attributes = new GisAttributeMappingList();
            var accuracy = relDT.RangeBuffer;
            // Every branch writes all four buffer bits, so exactly one is set, or none for None or
            // any other value, and no bit from an earlier value is left behind.
            switch (accuracy)
            {
                case GIS.Models.FeatureBasedAccess.RelatedDocumentTypes.FloatingPointAccuracy.Tenths:
                    this.IsRangeBufferTenths = true;
                    this.IsRangeBufferHundredths = false;
                    this.IsRangeBufferThousandths = false;
                    this.IsRangeBufferTenThousandths = false;
                    break;
                case GIS.Models.FeatureBasedAccess.RelatedDocumentTypes.FloatingPointAccuracy.Hundredths:
                    this.IsRangeBufferTenths = false;
                    this.IsRangeBufferHundredths = true;
                    this.IsRangeBufferThousandths = false;
                    this.IsRangeBufferTenThousandths = false;
                    break;
                case GIS.Models.FeatureBasedAccess.RelatedDocumentTypes.FloatingPointAccuracy.Thousandths:
                    this.IsRangeBufferTenths = false;
                    this.IsRangeBufferHundredths = false;
                    this.IsRangeBufferThousandths = true;
                    this.IsRangeBufferTenThousandths = false;
                    break;
                case GIS.Models.FeatureBasedAccess.RelatedDocumentTypes.FloatingPointAccuracy.TenThousandths:
                    this.IsRangeBufferTenths = false;
                    this.IsRangeBufferHundredths = false;
                    this.IsRangeBufferThousandths = false;
                    this.IsRangeBufferTenThousandths = true;
                    break;
                default:
                    this.IsRangeBufferTenths = false;
                    this.IsRangeBufferHundredths = false;
                    this.IsRangeBufferThousandths = false;
                    this.IsRangeBufferTenThousandths = false;
                    break;
            }
            // Set independently of the buffer bits. When it is false, the buffer bit is still
            // stored, but RangeAccuracy reports None.
            this.HasRangeKeywordTypes = relDT.HasRangeKeywordTypes;


            //convert the attrs
            foreach (var attr in relDT.AttributeMappings)
            {
                var gisAttr = new GisAttributeMapping(session, attr);
                this.Attributes.Add(gisAttr);
            }

            this.IsNew = true;
        }

        /// <summary>
        /// Issues one attribute query per related row after the list query; a layer with no rows
        /// returns the empty list from data access.
        /// </summary>
        internal static GisRelatedDocumentTypesList GetLayerDataObjects(Session sessionObject, GisConfiguredLayer cfgLay)
        {
            var dataAccess = new GisConfiguredLayerDataAccess(sessionObject);
            GisRelatedDocumentTypesList gisRelatedDocumentTypes = dataAccess.GetGisRelatedDocumentTypes(cfgLay.ID);

            foreach (var relatedGisType in gisRelatedDocumentTypes)
            {
                GisAttributeMappingList gisRelatedDocumentTypesAttributes = dataAccess.GetGisRelatedDocumentTypesAttributes(relatedGisType.ID);
                relatedGisType.Attributes = gisRelatedDocumentTypesAttributes;
            }

            return gisRelatedDocumentTypes;
        }

        #region DataObject Properties
        /// <summary>
        /// Read-only here, so the stored number can only come from the data object itself, such as
        /// a loaded row.
        /// </summary>
        internal new long ID
        {
            get
            {
                return base.dataObject.gisrelateddocnum;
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

        internal long DocumentTypeId
        {
            get
            {
                return base.dataObject.itemtypenum;
            }
            set
            {
                base.dataObject.itemtypenum = value;
            }
        }

        #endregion

        #region Hybrid Properties
        /// <summary>
        /// Holds every bit of FlagsType; the flag properties below read and write single bits of it
        /// through FlagUtility.
        /// </summary>
        internal long flags
        {
            get
            {
                return base.dataObject.flags;
            }
            set
            {
                base.dataObject.flags = value;
            }
        }

        /// <summary>
        /// Returns None unless HasRangeKeywordTypes is set; otherwise the first set buffer bit
        /// wins, checked from tenths down. For example, 0x0009 gives Hundredths, while 0x0008 alone
        /// gives None.
        /// </summary>
        internal GIS.Models.FeatureBasedAccess.RelatedDocumentTypes.FloatingPointAccuracy RangeAccuracy
        {
            get
            {
                var accuracy = GIS.Models.FeatureBasedAccess.RelatedDocumentTypes.FloatingPointAccuracy.None;
                if (this.HasRangeKeywordTypes)
                {
                    if (this.IsRangeBufferTenths)
                    {
                        accuracy = GIS.Models.FeatureBasedAccess.RelatedDocumentTypes.FloatingPointAccuracy.Tenths;
                    }
                    else if (this.IsRangeBufferHundredths)
                    {
                        accuracy = GIS.Models.FeatureBasedAccess.RelatedDocumentTypes.FloatingPointAccuracy.Hundredths;
                    }
                    else if (this.IsRangeBufferThousandths)
                    {
                        accuracy = GIS.Models.FeatureBasedAccess.RelatedDocumentTypes.FloatingPointAccuracy.Thousandths;
                    }
                    else if (this.IsRangeBufferTenThousandths)
                    {
                        accuracy = GIS.Models.FeatureBasedAccess.RelatedDocumentTypes.FloatingPointAccuracy.TenThousandths;
                    }
                    else
                    {
                        accuracy = GIS.Models.FeatureBasedAccess.RelatedDocumentTypes.FloatingPointAccuracy.None;
                    }
                }
                return accuracy;
            }
        }

        /// <summary>
        /// Bit 0x0001 of flags; it gates whether RangeAccuracy looks at the buffer bits at all.
        /// </summary>
        internal bool HasRangeKeywordTypes
        {
            get
            {
                return FlagUtility.IsFlagSet(flags, GisRelatedDocumentTypes.FlagsType.HasRangeKeywordTypes);
            }
            private set
            {
                flags = FlagUtility.SetFlag(flags, GisRelatedDocumentTypes.FlagsType.HasRangeKeywordTypes, value);
            }
        }

        /// <summary>
        /// Bit 0x0004 of flags; only the constructor's switch sets it.
        /// </summary>
        internal bool IsRangeBufferTenths
        {
            get
            {
                return FlagUtility.IsFlagSet(flags, GisRelatedDocumentTypes.FlagsType.RangeBufferTenths);
            }
            private set
            {
                flags = FlagUtility.SetFlag(flags, GisRelatedDocumentTypes.FlagsType.RangeBufferTenths, value);
            }
        }

        /// <summary>
        /// Bit 0x0008 of flags; RangeAccuracy checks it after the tenths bit.
        /// </summary>
        internal bool IsRangeBufferHundredths
        {
            get
            {
                return FlagUtility.IsFlagSet(flags, GisRelatedDocumentTypes.FlagsType.RangeBufferHundredths);
            }
            private set
            {
                flags = FlagUtility.SetFlag(flags, GisRelatedDocumentTypes.FlagsType.RangeBufferHundredths, value);
            }
        }


        /// <summary>
        /// Bit 0x0010 of flags; it is checked third, after tenths and hundredths.
        /// </summary>
        internal bool IsRangeBufferThousandths
        {
            get
            {
                return FlagUtility.IsFlagSet(flags, GisRelatedDocumentTypes.FlagsType.RangeBufferThousandths);
            }
            private set
            {
                flags = FlagUtility.SetFlag(flags, GisRelatedDocumentTypes.FlagsType.RangeBufferThousandths, value);
            }
        }


        /// <summary>
        /// Bit 0x0020 of flags; it is the last buffer bit RangeAccuracy checks.
        /// </summary>
        internal bool IsRangeBufferTenThousandths
        {
            get
            {
                return FlagUtility.IsFlagSet(flags, GisRelatedDocumentTypes.FlagsType.RangeBufferTenThousandths);
            }
            private set
            {
                flags = FlagUtility.SetFlag(flags, GisRelatedDocumentTypes.FlagsType.RangeBufferTenThousandths, value);
            }
        }

        #endregion

        #region IEquatable
        /// <summary>
        /// Compares stored IDs only, so two objects for the same row are equal even if their
        /// attributes or flags differ.
        /// </summary>
        public bool Equals(GisRelatedDocumentTypes other)
        {
            return this.ID.Equals(other.ID);
        }
        #endregion

        #region Mappings

        public GisAttributeMappingList Attributes { get; set; }

        #endregion

        public GIS.Models.FeatureBasedAccess.RelatedDocumentTypes ConvertCommon(Session session)
        {
            // FromID can return null for a document type number that no longer exists; the guard
            // below handles that case.
            var docType = DocumentType.FromID(session.DataSourceName, this.DocumentTypeId);
            string documentName = string.Empty;
            try
            {
                Guard.VerifyArgumentNotNull(docType, nameof(this.DocumentTypeId), $"Document type '{this.DocumentTypeId}' is invalid.");
                documentName = docType.NameLocalized;
            }
            catch (ArgumentNullException ae)
            {
                // A missing type still converts, with a localized invalid-type name in place of
                // the real name and the stored ID kept.
                documentName = Meldanix.Localization.Strings.GetString(GisConfiguredLayer.STR_RC_GIS_INVALID_DATA_TYPE);
                GisConfiguredLayer.LogInValidTypeException(ae, this.DocumentTypeId, "document");
            }
            // RangeBuffer comes from RangeAccuracy, so it is None whenever HasRangeKeywordTypes is
            // false, whatever buffer bit is stored.
            return new GIS.Models.FeatureBasedAccess.RelatedDocumentTypes
            {
                AttributeMappings = this.Attributes.ConvertCommon(session),
                DocumentTypeName = documentName,
                DocumentTypeId = this.DocumentTypeId,
                HasRangeKeywordTypes = this.HasRangeKeywordTypes,
                RangeBuffer = this.RangeAccuracy
            };
        }

        /// <summary>
        /// Deletes the document mapping by this object's stored ID through a new data access for
        /// the session.
        /// </summary>
        internal void Delete(Session session)
        {
            var dataAccess = new GisConfiguredLayerDataAccess(session);
            dataAccess.DeleteDocumentMapping(this.ID);
        }

        // For GIS Related Attributes
        internal class GisRelatedTypesAttr : CoreDataObjectContainerSessionBased<gisreldocxattrmapping>
        {
            #region DataObject properties

            /// <summary>
            /// Link row pairing an attribute-mapping row number with a related-document row number.
            /// </summary>
            internal long gisattrmapID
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

            internal long gisrelateddocID
            {
                get
                {
                    return base.dataObject.gisrelateddocnum;
                }
                set
                {
                    base.dataObject.gisrelateddocnum = value;
                }
            }
            #endregion
        }
    }
}
