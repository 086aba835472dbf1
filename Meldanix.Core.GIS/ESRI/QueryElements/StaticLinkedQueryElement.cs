using System.Collections.Generic;
using Meldanix.Data;

namespace Meldanix.Core.GIS.ESRI.QueryElements
{
    /// <summary>
    /// Represents a special inner join used during ad hoc queries to
    /// verify if an Item is "linked" to a feature on one or more layers.
    /// </summary>
    /// <remarks>
    /// The <see cref="StaticLinkedQueryElement"/>does not override PrimaryElement.
    /// This is because the 'view' between the primary table and itemtype is the 
    /// itemxitemtype table, which is joined with the geolayer only when centralized
    /// georef mode is enabled.
    /// </remarks>
    internal class StaticLinkedQueryElement : CustomQueryElementBase, System.IEquatable<StaticLinkedQueryElement>
    {
        /// <summary>
        /// Each pair is a layer ID and a static link attribute value. One OR'd condition is emitted
        /// per pair.
        /// </summary>
        System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<long, string>> _layerIdAndStaticLinkAttr;
        /// <summary>
        /// Each pair is a layer ID and a feature object ID. One OR'd condition is emitted per pair.
        /// </summary>
        System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<long, long>> _layerIdAndObjectId;
        Session _session;
        /// <summary>
        /// Fixed table and alias. CheckTableAlias keys on the alias to avoid a duplicate join.
        /// </summary>
        const string _tableName = "dranerel.georeference";
        const string _alias = "georef";
        const string _countColumn = "itemnum";

        /// <summary>
        /// Overloaded constructor creates an instance of the <see cref="StaticLinkedQueryElement"/>class using a session object,  key value pair of layer Ids and static link attributes and key value pair of layer ids and object Ids.
        /// </summary>
        /// <param name="session">An OnBase session object.</param>
        /// <param name="layerIdAndObjectId">List of layer ids and their respective geoobject ids.</param>
       /// <param name="layerIdAndStaticLinkAttr">List of layer ids and their respective static link attribute values.</param>
        internal StaticLinkedQueryElement(Session session,
           List<KeyValuePair<long, long>> layerIdAndObjectId,
           List<KeyValuePair<long, string>> layerIdAndStaticLinkAttr)
        {
            _session = session;
            _layerIdAndObjectId = layerIdAndObjectId;
            _layerIdAndStaticLinkAttr = layerIdAndStaticLinkAttr;
        }

        /// <summary>
        /// Creates a copy of the current instance of the <see cref="StaticLinkedQueryElement"/>.
        /// </summary>
        /// <returns>A copy of the current instance.</returns>
        public override object Clone()
        {
            // This is a shallow copy, so the clone shares the session and both pair lists with the
            // original.
            return MemberwiseClone() as StaticLinkedQueryElement;
        }

        /// <summary>
        /// Gets the name of the georeference table for the custom query.
        /// </summary>
        public override string TableName
        {
            get { return _tableName; }
        }

        /// <summary>
        /// Gets the alias for the georeference table.
        /// </summary>
        public override string Alias
        {
            get { return _alias; }
        }

        /// <summary>
        /// Gets a value that indicates whether this element is a secondary inner join to the primary element.
        /// </summary>
        public override bool JoinToPrimary
        {
            get
            {
                // Always joins to the primary element, on itemnum, in GetFromClause.
                return true;
            }
        }

        /// <summary>
        /// Appends the from clause for the georeference static link element's FROM_CLAUSE_SECTION of the associated 
        /// <see cref="FullTextQuery" />.
        /// </summary>
        /// <param name="queryState">Used to maintain information while building the query.</param>
        /// <param name="desc">A description of the desired query syntax.</param>
        /// <returns>
        /// True if the section was designated to be printed.
        /// False otherwise.
        /// </returns>
        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            // Specify tracking of the alias so as to avoid duplication of joins.
            queryState.CheckTableAlias(_alias);

            // Get the current primary element of the query, which should be an itemtype table
            if (PrimaryElement != null)
            {
                // Append the secondary join.
                queryState.Builder.AppendFormat("INNER JOIN {0} {1} ON ({1}.itemnum = {2}.itemnum)", _tableName, _alias, PrimaryElement.Alias);
            }
            // Returns true even when no primary element exists and nothing is appended.
            return true;
        }

        /// <summary>
        /// Emits one parenthesised condition per pair, joined by OR, with two placeholders each.
        /// Parameters are added in the same order as the placeholders, so the text and the
        /// parameter list must stay in step.
        /// </summary>
        public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            int i1 = 0;
            string or = "OR";
            foreach (KeyValuePair<long, long> keyValue in _layerIdAndObjectId)
            {
                i1++;
                // The last object pair gets no trailing OR. For example, with two pairs the output
                // is "(..) OR (..)".
                if (i1 == _layerIdAndObjectId.Count)
                {
                    or = string.Empty;
                }
                // Builds strings like the following.
                // ( georef.geolayerid = ? AND georef.geoobjectid = ? ) OR
                queryState.Builder.AppendFormat("( {0}.geolayerid = ? AND {0}.geoobjectid = ? ) {1} ", _alias, or);
                queryState.AddParameter(DataType.Integer, keyValue.Key);
                queryState.AddParameter(DataType.Integer, keyValue.Value);
            }

            int i2 = 0;
            or = "OR";
            foreach (KeyValuePair<long, string> keyValue in _layerIdAndStaticLinkAttr)
            {
                i2++;
                if (i2 == _layerIdAndStaticLinkAttr.Count)
                {
                    or = string.Empty;
                }
                // When object conditions were written, the first static link condition opens with
                // OR to chain onto them. Resetting i1 makes later ones use the plain form.
                if (i1 > 0)
                {
                    // Builds strings like the following.
                    // ( georef.geolayerid = ? AND georef.geostaticlinkattr = ? )
                    queryState.Builder.AppendFormat(" OR ( {0}.geolayerid = ? AND {0}.geostaticlinkattr = ? ) {1} ", _alias, or);
                    i1 = 0;
                }
                else
                {
                    queryState.Builder.AppendFormat("( {0}.geolayerid = ? AND {0}.geostaticlinkattr = ? ) {1} ", _alias, or);
                }
                queryState.AddParameter(DataType.Integer, keyValue.Key);
                // The attribute value is bound as Text, while the layer ID is bound as Integer.
                queryState.AddParameter(DataType.Text, keyValue.Value);

            }

           return true;
        }
        /// <summary>
        /// Gets a hash code for the current instance of the <see cref="StaticLinkedQueryElement"/>.
        /// </summary>
        /// <returns>A hash code for the current instance of the <see cref="StaticLinkedQueryElement"/>.</returns>
        public override int GetHashCode()
        {
            // The hash uses only the session, so elements built on the same session hash alike
            // whatever their layer lists hold.
            return _session.GetHashCode();
        }



        /// <summary>
        /// Compares equivalency between the static linked query element and a specified object.
        /// </summary>
        /// <param name="obj">The object to compare to.</param>
        /// <returns>
        ///   <c>true</c> if the current instance and object are equal.
        ///   <c>false</c> otherwise.
        /// </returns>
        public override bool Equals(object obj)
        {
           return Equals<StaticLinkedQueryElement>(obj, this);
        }
        public bool Equals(StaticLinkedQueryElement other)
        {
            return object.Equals(_session, other._session)
                && System.Linq.Enumerable.SequenceEqual(_layerIdAndObjectId, other._layerIdAndObjectId)
                && System.Linq.Enumerable.SequenceEqual(_layerIdAndStaticLinkAttr, other._layerIdAndStaticLinkAttr);
        }
    }
}
