/*
 * Maps one GIS layer attribute to either a keyword type or a class attribute, together with an
 * operator, a relation and four on/off options packed into one flags value. Every property reads
 * and writes straight through to the underlying data row, so the object is a view over that row.
 * The model constructor turns an incoming common model into a new row. When the model gives a
 * keyword type name but no id, it resolves the name to an id. ConvertCommon does the reverse: it
 * resolves ids to display names and normalises the relation and operator values for the common
 * model.
 */
using System;
using System.Linq;

using Meldanix.Common;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Logging;
using FenteLor;
using Schema = FenteLor;

namespace Meldanix.Core.GIS.Data
{
    using GIS = Meldanix.GIS.Common.Models.FeatureBasedAccess;
    using Guard = Meldanix.Common.Guard;
    using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

    public class GisAttributeMapping : CoreDataObjectContainerSessionBased<gisattributemapping>,
        IConvertGISCommon<GIS.AttributeMapping>
    {
        /// <summary>
        /// Bit values stored together in the flags column. For example, Import plus FilterKeyword
        /// is stored as 1 + 8 = 9, and all four set give 43.
        /// </summary>
        internal enum FlagsType : long
        {
            Import = 1,
            Retrieve = 2,
            FilterKeyword = 8,
            DisplayKeyword = 32,
        }

        public GisAttributeMapping() { }

        /// <summary>
        /// Wraps an existing data row; the properties below then read and write that row.
        /// </summary>
        public GisAttributeMapping(gisattributemapping attMap) : base(attMap) { }

        /// <summary>
        /// Builds a new, unsaved mapping from the common model. The keyword type id is copied
        /// first, and the name lookup below replaces it only when the model names a keyword type
        /// but carries an id below 1.
        /// </summary>
        public GisAttributeMapping(Session session, GIS.AttributeMapping attrMapping)
        {
            this.IsImport = attrMapping.Import;
            this.IsRetrieve = attrMapping.Retrieve;
            this.IsFilterKeyword = attrMapping.IsFilterKeyword;
            this.IsDisplayKeyword = attrMapping.IsDisplayKeyword;

            this.ClassAttributeId = attrMapping.ClassAttributeId;

            this.KeywordTypeId = attrMapping.OnBaseKeywordTypeId;
            // The operator is stored as given; a None operator is turned into Equal only when
            // converting back in ConvertCommon.
            this.KeyOperator = Enum<KeywordOperator>.Parse(attrMapping.KeywordOperator);
            KeywordRelation keyRel = Enum<KeywordRelation>.Parse(attrMapping.KeywordRelation);

            // A relation of None is stored as And_NotWhenAlone, the reverse of ConvertCommon, which reports
            // And_NotWhenAlone as None.
            if (keyRel == KeywordRelation.None)
            {
                keyRel = KeywordRelation.And_NotWhenAlone;
            }

            this.KeyRelation = keyRel;

            this.LayerAttributeName = attrMapping.MapAttribute;

            // Example: a model with a type name set and id 0 gets the id of the matching keyword
            // type from the session's data source. If the name is not found, a message is logged
            // and the id stays 0, so the mapping keeps no keyword type rather than failing.
            if (attrMapping.OnBaseKeywordType.IsNotNullOrEmpty() && attrMapping.OnBaseKeywordTypeId < 1)
            {
                long keyTypeID = 0;
                KeywordType kt = KeywordType.GetKeywordTypes(session.DataSourceName).Find(attrMapping.OnBaseKeywordType);
                if (kt == null)
                {
                    ErrorViewerWriter.WriteMessage("Invalid Keyword name '{0}' GIS mapping ignored.", attrMapping.OnBaseKeywordType);
                }
                else
                {
                    keyTypeID = kt.ID;
                }

                this.KeywordTypeId = keyTypeID;
            }

            // Marks the row for insert; nothing has been written yet.
            this.IsNew = true;
        }

        /// <summary>
        /// Row number of the mapping; it has no setter, so this class never assigns it.
        /// </summary>
        internal long ID { get { return this.dataObject.gisattrmapnum; } }

        internal string LayerAttributeName { get { return this.dataObject.layerattribute; } set { this.dataObject.layerattribute = value; } }

        internal long KeywordTypeId { get { return this.dataObject.keytypenum; } set { this.dataObject.keytypenum = value; } }

        internal long ClassAttributeId { get { return this.dataObject.attributeid; } set { this.dataObject.attributeid = value; } }

        /// <summary>
        /// Stored as a long through Convert.ToInt64 and parsed back on each read, so the column
        /// holds the enum's numeric value.
        /// </summary>
        internal KeywordOperator KeyOperator { get { return Enum<KeywordOperator>.Parse(this.dataObject.kwkeyoperator); } set { this.dataObject.kwkeyoperator = Convert.ToInt64(value); } }

        internal KeywordRelation KeyRelation { get { return Enum<KeywordRelation>.Parse(this.dataObject.kwkeyconnect); } set { this.dataObject.kwkeyconnect = Convert.ToInt64(value); } }

        /// <summary>
        /// Each flag property tests or updates its own bit of the shared flags value through
        /// FlagUtility.
        /// </summary>
        internal bool IsRetrieve
        {
            get { return FlagUtility.IsFlagSet(this.flags, FlagsType.Retrieve); }
            set { this.flags = FlagUtility.SetFlag(this.flags, FlagsType.Retrieve, value); }
        }
        internal bool IsImport
        {
            get { return FlagUtility.IsFlagSet(this.flags, FlagsType.Import); }
            set { this.flags = FlagUtility.SetFlag(this.flags, FlagsType.Import, value); }
        }
        internal bool IsFilterKeyword
        {
            get { return FlagUtility.IsFlagSet(this.flags, FlagsType.FilterKeyword); }
            set { this.flags = FlagUtility.SetFlag(this.flags, FlagsType.FilterKeyword, value); }
        }
        internal bool IsDisplayKeyword
        {
            get { return FlagUtility.IsFlagSet(this.flags, FlagsType.DisplayKeyword); }
            set { this.flags = FlagUtility.SetFlag(this.flags, FlagsType.DisplayKeyword, value); }
        }

        /// <summary>
        /// Backing flags column shared by the four flag properties; writes go straight to the data
        /// row.
        /// </summary>
        private long flags { get { return this.dataObject.flags; } set { this.dataObject.flags = value; } }

        /// <summary>Converts an object to a common model</summary>
        /// <param name="session">onbase session</param>
        /// <returns>common model</returns>
        public GIS.AttributeMapping ConvertCommon(Session session)
        {
            // Only one name is resolved, and a keyword type id above 0 wins. The class attribute
            // is looked up only when there is no keyword type, so a mapping with keyword type 12
            // and class attribute 5 returns an empty class attribute name.
            string keywordTypeName = string.Empty;
            string classAttributetxt = string.Empty;

            if (this.KeywordTypeId > 0)
            {
                KeywordType kt = KeywordType.FromID(session.DataSourceName, this.KeywordTypeId);
                try
                {
                    // If the lookup found no type, the guard's ArgumentNullException is caught
                    // below. The id is logged and the name becomes the localized invalid-type
                    // text, so one stale id does not stop the whole layer from converting.
                    Guard.VerifyArgumentNotNull(kt, nameof(this.KeywordTypeId),
                        $"KeywordType type '{this.KeywordTypeId}' is invalid.");

                    keywordTypeName = kt.NameLocalized;
                }
                catch (ArgumentNullException ex)
                {
                    GisConfiguredLayer.LogInValidTypeException(ex, this.KeywordTypeId, "keyword");
                    keywordTypeName = Meldanix.Localization.Strings.GetString(GisConfiguredLayer.STR_RC_GIS_INVALID_DATA_TYPE);
                }
            }
            else if (this.ClassAttributeId > 0)
            {
                GisConfiguredLayerDataAccess da = new GisConfiguredLayerDataAccess(session);
                Schema.rmfilterviewattribute filterAttribute = da.GetClassAttribute(this.ClassAttributeId);
                // A missing class attribute yields text such as 'MISSING ATTRIBUTE ID 5' instead
                // of an error.
                classAttributetxt = filterAttribute == null ? string.Format("MISSING ATTRIBUTE ID {0}", this.ClassAttributeId) :
                    filterAttribute.headingname;
            }

            // Undoes the model constructor's mapping: a stored And_NotWhenAlone is reported as
            // None.
            KeywordRelation kwRel = this.KeyRelation;
            if (kwRel == KeywordRelation.And_NotWhenAlone)
            {
                kwRel = KeywordRelation.None;
            }

            // KeywordOperator.None added when upgrading from 6.x to below 10. It's invalid in this context, change it.
            KeywordOperator kwOp = this.KeyOperator;
            if (kwOp == KeywordOperator.None)
            {
                kwOp = KeywordOperator.Equal;
            }

            // Ids are returned as stored even when the name lookups above failed, so callers still
            // see which id was invalid.
            return new GIS.AttributeMapping()
            {
                Import = this.IsImport,
                Retrieve = this.IsRetrieve,
                IsFilterKeyword = this.IsFilterKeyword,
                IsDisplayKeyword = this.IsDisplayKeyword,
                MapAttribute = this.LayerAttributeName,
                OnBaseKeywordType = keywordTypeName,
                OnBaseKeywordTypeId = this.KeywordTypeId,
                KeywordOperator = Convert.ToInt64(kwOp),
                KeywordRelation = Convert.ToInt64(kwRel),
                ClassAttributeId = this.ClassAttributeId,
                ClassAttributeName = classAttributetxt
            };
        }
    }
}
