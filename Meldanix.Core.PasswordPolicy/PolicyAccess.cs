using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using FenteLor;
using StaticQuery = Meldanix.Data.StaticQuery;
using Schema = FenteLor;

namespace Meldanix.Core.PasswordPolicy
{
    /// <summary>
    /// PolicyAccess Class Implements IPolicyAccess related to creating Policy objects
    /// </summary>
    public class PolicyAccess : DataAccessBase, IPolicyAccess
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataSourceName">Data source used for Password Policy</param>
        public PolicyAccess( String dataSourceName )
        : base( dataSourceName ) {}


        /// <summary>
        /// Creates a Policy object from a pswdpolicy table object
        /// </summary>
        /// <param name="policy">pswdpolicy Table</param>
        /// <returns></returns>
        private Policy CreatePolicy( Schema.pswdpolicy policy )
        {
            // Returns null for policy types other than the two data access types, even though the
            // rules were already loaded.
            Policy retval = null;

            pswdruleList rules = StaticQueryExt.ExecuteListAs<pswdruleList>( _pswdruleByPolicyNumQuery, this.NewDataOperation(), policy.pswdpolicynum );
            //Nda policy
            if( (policy.policytype == (Int64)PolicyType.POLICY_DATAACCESS_NDA)
                || (policy.policytype == (Int64)PolicyType.POLICY_DATAACCESS) )
            {
                retval = new StandardPolicy( policy, rules );
            }

            return retval;
        }

        /// <summary>
        /// Retrieves the highest priority policy which is enforced based on the percentage of users
        /// </summary>
        /// <param name="uniquePolicyNums">Unique policy ID's Fetched Based On The User Roles</param>
        /// <returns>Object of class Policy</returns>
        public Policy GetHighestPriortyPolicy( HashSet<Int64> uniquePolicyNums )
        {
            Policy retVal = null;
            if( uniquePolicyNums.Count > 0 )
            {
                var whereClause = new WhereClause();
                foreach( Int64 policyNum in uniquePolicyNums )
                {
                    // Each number is ORed in, so any listed policy can match.
                    whereClause.Add( Schema.pswdpolicy.Columns.PSWDPOLICYNUM, policyNum, Connector.Or );
                }

                var orderBy = new OrderClause();
                // The lowest sequence number wins; Select returns one row, and that row is taken
                // as the highest priority policy.
                orderBy.Add( Schema.pswdpolicy.Columns.SEQNUM );

                Schema.pswdpolicy policy = this.NewDataOperation().Select<Schema.pswdpolicy>( whereClause, orderBy );

                if( policy != null )
                {
                    retVal = CreatePolicy( policy );
                }
            }

            return retVal;
        }

        private static StaticQuery.IQuery _pswdruleByPolicyNumQuery =
        (
            StaticQuery.Select.From<Schema.pswdrule>()
            .Where.Column( Schema.pswdrule.Columns.PSWDPOLICYNUM ).Equals.Value
        ).EndQuery;
    }
}
