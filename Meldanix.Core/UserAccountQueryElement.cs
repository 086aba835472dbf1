/*
 * Adds each row's user name by left outer joining the user account table onto the primary element
 * on the user number, and selects that single column for display, sorting and grouping.
 */
using System;

namespace Meldanix.Core
{
    internal class UserAccountQueryElement : QueryElementBase
    {

        // Cloning just means return the Memberwise clone, no other memebers to override
        public override object Clone()
        {
            return this.MemberwiseClone();
        }

        public override string TableName
        {
            get { return "dranerel.useraccount"; }
        }

        public override bool JoinToPrimary
        {
            get { return true; }
        }

        // we only select the username
        public override long SelectColumnCount
        {
            get { return 1;}
        }

        /// <summary>
        /// Only index 0 is valid, because SelectColumnCount is 1; any other index throws
        /// ArgumentException.
        /// </summary>
        public override bool GetSelectClauseColumn(QueryGeneratorState queryState, QueryClauseDescription desc, long index)
        {
            if (index != 0)
            {
                throw new ArgumentException(string.Format("Invalid index ({0}) specified", index), "index");
            }

            queryState.Builder.Append("dranerel.useraccount.username");
            return true;
        }

        /// <summary>
        /// Returns 1 for the user name attribute, pointing at this element's single selected
        /// column, and 0 for any other item.
        /// </summary>
        public override long GetSortItemColumn(QueryDisplayItem item)
        {
            if (item.Type == DisplayItemTokenType.Attribute && item.TokenValue == DisplayItemAttribute.UserName)
            {
                return 1;
            }
            return 0;
        }

        // left join the user account to the primary element
        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            // PrimaryElement must be set before this runs, since its alias names the table being
            // joined to; the outer join keeps rows whose user number has no account.
            queryState.CheckTableAlias("dranerel.useraccount");
            queryState.Builder.AppendFormat("LEFT OUTER JOIN dranerel.useraccount on ({0}.usernum = dranerel.useraccount.usernum)", PrimaryElement.Alias);
            return true;
        }

        // nothing, we joined already
        public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            return false;
        }
    }
}
