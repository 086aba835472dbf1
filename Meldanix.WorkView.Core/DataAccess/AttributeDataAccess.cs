/*
 * Loads attribute rows from a data source and wraps each in a Core.Attribute built with the shared
 * data object helper. It can also update the related class id of a set of attributes in one
 * statement. A single attribute can be fetched together with its class link through a left join.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.WorkView.Data;
using Meldanix.Data.StaticQuery;
using System;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.DataAccess
{
    /// <summary>
    /// Attribute data access.
    /// </summary>
    internal class AttributeDataAccess : DataAccessBase, IAttributeDataAccess
    {
        /// <summary>
        /// Passed to every Core.Attribute this class creates.
        /// </summary>
        private readonly IDataObjectHelper _dataObjectHelper;

        private IQuery _getAllAttributes = Select.Columns(rmattribute.Columns.All).From<rmattribute>().OrderAscendingBy.Column(rmattribute.Columns.ATTRIBUTENAME).EndQuery;
        /// <summary>
        /// Has two value slots, filled in order by UpdateRelatedClassIDs: the new related class id,
        /// then the IN list of attribute ids.
        /// </summary>
        private IModifierQuery _updateRelClassId = Update<rmattribute>.Set.Column(rmattribute.Columns.RELATEDCLASSID).Equals.Value.Where.Column(rmattribute.Columns.ATTRIBUTEID).In.Values.EndQuery;
        /// <summary>
        /// A left outer join, so an attribute with no class row still returns one row without class
        /// data; an attribute linked to several classes returns one row per link.
        /// </summary>
        private IQuery _getAllJoinedAttributes = Select.Columns(rmattribute.Columns.All, rmclassattributes.Columns.All).From<rmattribute>().LeftOuterJoin<rmclassattributes>().On.Column(rmattribute.Columns.ATTRIBUTEID).Equals.Column(rmclassattributes.Columns.ATTRIBUTEID).Where.Column(rmattribute.Columns.ATTRIBUTEID).Equals.Value.EndQuery;

        /// <summary>
        /// Constructs a <see cref="AttributeDataAccess" /> instance.
        /// </summary>
        /// <param name="dataObjectHelper">Data object helper.</param>
        public AttributeDataAccess(IDataObjectHelper dataObjectHelper)
        {
            Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));
            _dataObjectHelper = dataObjectHelper;
        }


        #region IAttributeDataAccess Implementation
        
        /// <summary>
        /// Gets every Attribute defined in the <see cref="rmattribute" /> table.
        /// </summary>
        /// <param name="dataSourceName">The datasource name.</param>
        /// <returns>Every Attribute defined in the <see cref="rmattribute" /> table.</returns>
        public ICoreObjectList<IAttribute> GetAttributes(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            
            CoreObjectList<IAttribute> attributes = new CoreObjectList<IAttribute>();

            DatabaseContext databaseContext = GetNewDatabaseContext(dataSourceName);

            IEnumerable<AggregateDataObject> queryResult = databaseContext.Execute(_getAllAttributes);
            foreach (AggregateDataObject aggregateDataObject in queryResult)
            {
                // Rows arrive ordered by attribute name, and the list keeps that order.
                Core.Attribute coreAttribute = new Core.Attribute(dataSourceName, aggregateDataObject.GetDataObject<rmattribute>(), _dataObjectHelper);
                attributes.Add(coreAttribute);
            }

            return attributes;
        }

        /// <summary>
        /// Sets the related class id of every listed attribute and returns the value Execute
        /// reports. When HasItems finds no ids, it returns 0 before the data source name is checked
        /// or the database is touched.
        /// </summary>
        public long UpdateRelatedClassIDs(string dataSourceName, long setRelatedClass, IEnumerable<long> attributeIDs)
        {
            if(!attributeIDs.HasItems<long>())
            {
                return 0L;
            }

            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            DatabaseContext databaseContext = GetNewDatabaseContext(dataSourceName);
            return databaseContext.Execute(_updateRelClassId, setRelatedClass, new InClauseList(attributeIDs));
        }

        /// <summary>
        /// Gets the Attribute specified by the given ID.
        /// </summary>
        /// <param name="dataSourceName">The datasource name.</param>
        /// <param name="id">The ID.</param>
        /// <returns>The Attribute specified by the given ID; <see langword="null" /> if no Attribute exists with that ID.</returns>
        public IAttribute FromID(string dataSourceName, long id)
        {
            // Non-positive ids return null without validating the data source name or querying.
            if (id <= 0)
                return null;
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            DatabaseContext databaseContext = GetNewDatabaseContext(dataSourceName);
            // Only the first joined row is used, so for an attribute linked to several classes,
            // ClassID comes from whichever row the database returns first.
            AggregateDataObject queryResult = databaseContext.Execute(_getAllJoinedAttributes, id).FirstOrDefault();
            if (queryResult == null)
                return null;

            Core.Attribute coreAttribute = new Core.Attribute(dataSourceName, queryResult.GetDataObject<rmattribute>(), _dataObjectHelper);
            var aggClassAttributes = queryResult.GetDataObject<rmclassattributes>();
            // Null when the left join found no class row; ClassID is then not assigned here.
            if (aggClassAttributes != null)
                coreAttribute.ClassID = aggClassAttributes.classid;
            return coreAttribute;
        }

        #endregion
    }
}
