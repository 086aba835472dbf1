using System;


namespace Meldanix.Core
{
    internal class CustomQueryDocumentTypeElement: QueryElementBase
    {
        private CustomQuery _customQuery;
        #region Properties

        internal CustomQuery CustomQuery
        {
            private get { return _customQuery; }
            set { _customQuery = value; }
        }

        #endregion

        // Cloning just means return the Memberwise clone, no other memebers to override
        public override object Clone()
        {
            return this.MemberwiseClone();
        }

        // Returns the custom query item table -- a table we use to hold extra information on the indexed items we need
        // to index using custom queries
        public override string TableName
        {
            get { return "dranerel.customit"; }
        }

        // we don't join here, but we should be joined to something on something -- this is custom query stuff
        public override bool JoinToPrimary
        {
            get { return true; }
        }

        // we only select the seqnum
        public override long SelectColumnCount
        {
            get { return 1; }
        }

        public override bool GetSelectClauseColumn(QueryGeneratorState queryState, QueryClauseDescription desc, long index)
        {
            if (index != 0)
            {
                throw new ArgumentException(string.Format("Invalid index ({0}) specified", index), "index");
            }

            // The cit alias must match the alias written by GetFromClause.
            queryState.Builder.Append("cit.seqnum");
            return true;
        }

        // custom query sorting is customized
        public override long GetSortItemColumn(QueryDisplayItem item)
        {
            if (item.Type == DisplayItemTokenType.Attribute && item.TokenValue == DisplayItemAttribute.CustomQuerySeqNum)
            {
                return 1;
            }
            return 0;
        }

        // join the custom query items to the primary element on the item type
        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            queryState.CheckTableAlias("dranerel.customit");
            // The custom query ID is formatted straight into the SQL. CustomQuery and
            // PrimaryElement must both be set before this runs.
            queryState.Builder.AppendFormat(
                "JOIN dranerel.customit cit on ({0}.itemtypenum = cit.itemtypenum AND (cit.cqnum = {1}))", this.PrimaryElement.Alias, this.CustomQuery.ID);
            return true;
        }

        // nothing, we joined already
        public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            return false;
        }
    }
}
