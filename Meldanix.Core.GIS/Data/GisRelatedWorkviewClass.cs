/*
 * Links one class, with a filter id, to a configured layer and holds that link's attribute
 * mappings. The model constructor builds a new link and its mappings in memory.
 * GetLayerDataObjects loads the saved links for a layer and attaches their mappings, which
 * ConvertCommon needs because it converts Attributes directly.
 */
using Meldanix.Data.Legacy;
using FenteLor;
using Schema = FenteLor;

namespace Meldanix.Core.GIS.Data
{
    using GIS = Meldanix.GIS.Common.Models.FeatureBasedAccess;

    public class GisRelatedWorkviewClass : CoreDataObjectContainerSessionBased<gisrelatedclass>,
        IConvertGISCommon<GIS.RelatedWorkviewClass>, IMappedAttributes
    {
        /// <summary>
        /// Single bit, value 1, in the flags column for using class filters.
        /// </summary>
        internal enum FlagsType : long
        {
            UseClassFilters = 1,
        }

        /// <summary>
        /// The attribute mappings of the related class
        /// </summary>
        public GisAttributeMappingList Attributes { get; set; }
        public GisRelatedWorkviewClass() { }
        /// <summary>
        /// Attribute mappings are created from the model in its order and each is marked new;
        /// nothing is stored yet.
        /// </summary>
        public GisRelatedWorkviewClass(Session session, long layerId, GIS.RelatedWorkviewClass relWvClass)
        {
            this.LayerId = layerId;
            this.ClassId = relWvClass.ClassId;
            this.FilterId = relWvClass.FilterId;

            this.Attributes = new GisAttributeMappingList();
            foreach(GIS.AttributeMapping attribute in relWvClass.AttributeMappings)
            {
                GisAttributeMapping attrMapping = new GisAttributeMapping(session, attribute);
                this.Attributes.Add(attrMapping);
            }

            this.IsNew = true;
        }

        /// <summary>
        /// Removes only the class link row; the layer's DeleteMappings removes the link's attribute
        /// mappings before calling this.
        /// </summary>
        internal void Delete(Session session)
        {
            GisConfiguredLayerDataAccess da = new GisConfiguredLayerDataAccess(session);
            da.DeleteWorkviewClassMapping(this.ID);
        }

        /// <summary>
        /// Row type pairing an attribute mapping number with a related class number.
        /// </summary>
        internal class GisRelatedWorkviewClassAttr : CoreDataObjectContainerSessionBased<gisrelclasxattrmapping>
        {
            internal long gisattrmapID
            {
                get { return this.dataObject.gisattrmapnum; }
                set { this.dataObject.gisattrmapnum = value; }
            }

            internal long gisrelatedclassID
            {
                get { return this.dataObject.gisrelclassnum; }
                set { this.dataObject.gisrelclassnum = value; }
            }
        }

        internal long ID { get { return this.dataObject.gisrelclassnum; } }

        internal long LayerId
        {
            get { return this.dataObject.gisconfiglayernum; }
            set { this.dataObject.gisconfiglayernum = value; }
        }

        internal long ClassId
        {
            get { return this.dataObject.classid; }
            set { this.dataObject.classid = value; }
        }

        internal long FilterId
        {
            get { return this.dataObject.filterid; }
            set { this.dataObject.filterid = value; }
        }

        private long flags { get { return this.dataObject.flags; } set { this.dataObject.flags = value; } }

        /// <summary>
        /// Requires Attributes to be set, either by the model constructor or by
        /// GetLayerDataObjects; the parameterless constructor leaves it null.
        /// </summary>
        public GIS.RelatedWorkviewClass ConvertCommon(Session session)
        {
            string className = "";
            GisConfiguredLayerDataAccess da = new GisConfiguredLayerDataAccess(session);
            // A missing class leaves retClass null and the class name empty.
            Schema.rmclass retClass = da.GetClass(this.ClassId);
            if (retClass != null)
                className = retClass.classdisplayname;

            return new GIS.RelatedWorkviewClass
            {
                AttributeMappings = this.Attributes.ConvertCommon(session),
                ClassName = className,
                ClassId = this.ClassId,
                FilterId = this.FilterId
            };
        }

        /// <summary>
        /// Runs one query for the layer's class links, then one attribute query per link, replacing
        /// each link's Attributes with the loaded list.
        /// </summary>
        internal static GisRelatedWorkviewClassList GetLayerDataObjects(Session sessionObject, GisConfiguredLayer cfgLay)
        {
            GisConfiguredLayerDataAccess da = new GisConfiguredLayerDataAccess(sessionObject);
            GisRelatedWorkviewClassList retList = da.GetGisRelatedWorkviewClasses(cfgLay.ID);
            foreach (GisRelatedWorkviewClass tempRel in retList)
            {
                GisAttributeMappingList attrs = da.GetGisRelatedWorkviewClassAttributes(tempRel.ID);
                tempRel.Attributes = attrs;
            }

            return retList;
        }
    }
}
