/*
 * Reads and writes user option policies, which are spread across policy, option, option-property,
 * blob and policy-to-user-group tables. Read methods run prebuilt static queries and fold the
 * joined rows into policy objects, either bare or with their options and properties attached. The
 * create and update methods hold one sustained connection and a transaction scope while they write
 * the policy row and then replace its options and properties, moving long property values into
 * blob rows. Any failed insert returns null before the commit. Group configuration methods compare
 * the session's user groups with the stored assignment rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

using Meldanix;
using Meldanix.Core;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Model.UserOption;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Canvas.UserOptions
{
	public class UserOptionDataAccess : DataAccessBase
	{
	    /// <summary>
	    /// Bundles the inputs for the second CreatePolicy overload: the new policy, optional group
	    /// assignments, and an optional priority ordering in which the unsaved policy appears as an
	    /// entry with ID 0.
	    /// </summary>
	    public class NewPolicyCreationProperties
	    {
	        public NewPolicyCreationProperties( 
                UserOptionPolicy userOptionPolicy,
                ModelListBase<UserGroupConfiguration> assignedUserGroups,
	            List<UserOptionPolicy> priorityList)
	        {
	            UserOptionPolicy = userOptionPolicy ;
	            AssignedUserGroups = assignedUserGroups ;
	            PriorityList = priorityList ;
	        }

	        public UserOptionPolicy UserOptionPolicy { get; private set; }
            public ModelListBase<UserGroupConfiguration> AssignedUserGroups{get;private set;}
            public List<UserOptionPolicy> PriorityList { get; private set; }
	    }

		/// <summary>
		/// Selects only policy columns, so its rows go through
		/// GetPolicyListFromAggregateDataObjects and the policies come back without options.
		/// </summary>
		private static readonly IQuery _allPoliciesOrderedByName = 
			Select
				.Columns( cvspolicy.Columns.CVSPOLICYNUM, cvspolicy.Columns.POLICYNAME, cvspolicy.Columns.PRIORITY )
				.From<cvspolicy>()
			.OrderAscendingBy
				.Column( cvspolicy.Columns.POLICYNAME )
			.EndQuery;

		private static readonly IQuery _allPoliciesOrderedByPriorityQuery = 
			Select
				.Columns( cvspolicy.Columns.CVSPOLICYNUM, cvspolicy.Columns.POLICYNAME, cvspolicy.Columns.PRIORITY )
				.From<cvspolicy>()
			.OrderAscendingBy
				.Column( cvspolicy.Columns.PRIORITY )
			.EndQuery;

		/// <summary>
		/// Exact match on policy name; the name passed to ExecuteList fills the single Value
		/// placeholder.
		/// </summary>
		private static readonly IQuery _policyByName =
			Select
				.Columns( cvspolicy.Columns.CVSPOLICYNUM, cvspolicy.Columns.POLICYNAME, cvspolicy.Columns.PRIORITY )
				.From<cvspolicy>()
			.Where.Column( cvspolicy.Columns.POLICYNAME ).Equals.Value
			.EndQuery;

		/// <summary>
		/// Joins policy, options and option properties, so one policy comes back as one row per
		/// option-property pair. GetPolicyListWithUserOptionsFromAggregateDataObjects folds those
		/// rows back into a single policy.
		/// </summary>
		private static readonly IQuery _policyByIdQuery = 
			GetPolicyJoinWithoutWhere()
			.Where.Column( cvspolicy.Columns.CVSPOLICYNUM ).Equals.Value
			.EndQuery;

		/// <summary>
		/// The filter is on the left-joined link table, so policies with no group link are
		/// excluded. Distinct collapses the repeated rows that appear when a policy is linked to
		/// several of the requested groups. Results are ordered by descending priority.
		/// </summary>
		private static readonly IQuery _policyByUserGroups = 
			GetDistincPolicyJoinWithoutWhere()
				.LeftOuterJoin<cvspolicyxusergroup>().On
				.Column( cvspolicy.Columns.CVSPOLICYNUM )
				.Equals.Column( cvspolicyxusergroup.Columns.CVSPOLICYNUM )
			.Where.Column( cvspolicyxusergroup.Columns.USERGROUPNUM ).In.Values
			.OrderDescendingBy
				.Column( cvspolicy.Columns.PRIORITY )
			.EndQuery;

		/// <summary>
		/// Chains the policy-group links to group membership and filters on one user number.
		/// Distinct removes duplicates when the user belongs to several groups linked to the same
		/// policy. Unlike the group query, this one orders by ascending priority.
		/// </summary>
		private static readonly IQuery _policyByUser = 
			GetDistincPolicyJoinWithoutWhere()
				.LeftOuterJoin<cvspolicyxusergroup>().On
					.Column( cvspolicy.Columns.CVSPOLICYNUM )
					.Equals.Column( cvspolicyxusergroup.Columns.CVSPOLICYNUM )
				.LeftOuterJoin<userxusergroup>().On
					.Column( cvspolicyxusergroup.Columns.USERGROUPNUM )
					.Equals.Column( userxusergroup.Columns.USERGROUPNUM )
			.Where.Column( userxusergroup.Columns.USERNUM ).Equals.Value
			.OrderAscendingBy
				.Column( cvspolicy.Columns.PRIORITY )
			.EndQuery;

		/// <summary>
		/// Returns the link rows between one policy and its user groups, keyed by policy number.
		/// </summary>
		private static readonly IQuery _policyXUserGroupQuery =
			Select.From<cvspolicyxusergroup>()
			.Where.Column( cvspolicyxusergroup.Columns.CVSPOLICYNUM ).Equals.Value
			.EndQuery;

        /// <summary>
        /// Set only by the session-based constructor; the scope-based constructor leaves it at its
        /// default. The group configuration methods pass it to UserGroup.GetUserGroups.
        /// </summary>
        protected Session Session { get; private set; }
        /// <summary>
        /// Property values longer than this many characters are stored in the blob table, and the
        /// property row keeps an empty value plus the blob number.
        /// </summary>
        private const long PROPERTY_VALUE_MAX_LENGTH = 255;

		public UserOptionDataAccess( Session session ) : base( session.DataSourceName )
		{
		    Session = session;
		}

		public UserOptionDataAccess( TransactionScope scope ) : base( scope )
		{
		}

		public UserOptionPolicyList GetAllPolicies()
		{
			IEnumerable<AggregateDataObject> policies = _allPoliciesOrderedByName.ExecuteList(
				NewDataOperation() );

			return GetPolicyListFromAggregateDataObjects( policies );
		}

		public UserOptionPolicyList GetAllPolicesByName( String name )
		{
			IEnumerable<AggregateDataObject> policies = _policyByName.ExecuteList(
				NewDataOperation(),
				name );

			return GetPolicyListFromAggregateDataObjects( policies );
		}

		public UserOptionPolicyList GetAllPoliciesOrderedByPriority()
		{
			IEnumerable<AggregateDataObject> policies = _allPoliciesOrderedByPriorityQuery.ExecuteList(
				NewDataOperation() );

			return GetPolicyListFromAggregateDataObjects( policies );
		}

		public UserOptionPolicy GetPolicyById(long policyId)
		{
		    IEnumerable<AggregateDataObject> policies = _policyByIdQuery.ExecuteList(
		        NewDataOperation(), policyId);

		    // FirstOrDefault yields null when no policy has this ID, because the folded list is
		    // then empty.
		    return GetPolicyListWithUserOptionsFromAggregateDataObjects(policies).FirstOrDefault();
		}

		/// <summary>
		/// Creates a new UserOptions policy
		/// </summary>
		/// <param name="policy">The policy to create, the ID will be set on the policy and returned.
		/// Note that policy's do not have properties on the database</param>
		/// <returns>The database populated policy.</returns>
		public UserOptionPolicy CreatePolicy( UserOptionPolicy policy )
		{
			// The sustained connection keeps every insert below on one connection under the
			// transaction scope. Each early return skips Commit, so a partly written policy is
			// never committed.
			using (ObtainSustainedConnection())
			{
				using (var transaction = ObtainTransactionScope())
				{
					// InsertPolicyOptions reads policy.Id next, so this insert must run first; per
					// the doc comment, it sets the ID on the policy.
					if (!Insert( policy ))
					{
						return null;
					}

					if (!InsertPolicyOptions( policy.UserOptions, policy.Id ))
					{
						return null;
					}
					transaction.Commit();
					return policy;
				}
			}
		}

        /// <summary>
        /// Creates a new UserOptions policy with properties
        /// </summary>
        /// <param name="properties">The policy to create, the ID will be set on the policy and returned.
        /// Note that policy's do not have properties on the database</param>
        /// <returns>The database populated policy.</returns>
        public UserOptionPolicy CreatePolicy(NewPolicyCreationProperties properties)
        {
            // Same sequence as the single-policy overload, with group links and priority
            // renumbering added under the same transaction.
            using (ObtainSustainedConnection())
            {
                using (var transaction = ObtainTransactionScope())
                {
                    if (!Insert(properties.UserOptionPolicy))
                    {
                        return null;
                    }

                    if (!InsertPolicyOptions(properties.UserOptionPolicy.UserOptions, properties.UserOptionPolicy.Id))
                    {
                        return null;
                    }

                    // A null group list skips this step, while an empty list inserts nothing and
                    // succeeds.
                    if (!ReferenceEquals(properties.AssignedUserGroups,null))
                    {
                        if (!InsertUserGroupForPolicy(properties.UserOptionPolicy.ID, properties.AssignedUserGroups))
                        {
                            return null;
                        }
                    }

                    // Example: the list [A(ID 5), new(ID 0), B(ID 7)] becomes [A, saved policy,
                    // B], and those entries then get priorities 0, 1 and 2. Only the first entry
                    // with ID 0 is replaced. If there is none, the list is renumbered as it
                    // stands.
                    if (properties.PriorityList != null)
                    {
                        //Since we didn't have UOP ID, we can't put this into the properties.PriorityList object.
                        //Have to replace it in the properties.PriorityList object with the id included
                        for (int i = 0; i < properties.PriorityList.Count; i++)
                        {
                            if (properties.PriorityList[i].ID == 0)
                            {
                                properties.PriorityList[i] = properties.UserOptionPolicy;
                                break;
                            }
                        }

                        // Passing false runs the priority updates inside this method's transaction
                        // instead of opening a nested scope.
                        if (!UpdatePolicyPriorities(properties.PriorityList, false))
                        {
                            return null;
                        }
                    }

                    transaction.Commit();
                    return properties.UserOptionPolicy;
                }
            }
        }

		/// <summary>
		/// Updates a UserOptions policy
		/// </summary>
		/// <param name="policy">The policy to update.
		/// Note that policy's do not have properties on the database</param>
		/// <returns>The database populated policy.</returns>
		public UserOptionPolicy UpdatePolicy( UserOptionPolicy policy )
		{
			using (ObtainSustainedConnection())
			{
				using (var transaction = ObtainTransactionScope())
				{
					// Options and properties are replaced as a whole: every existing child row and
					// blob is deleted, then the policy's current options are reinserted.
					Update( policy );

					DeletePolicyChildren( policy.Id );

					if (!InsertPolicyOptions( policy.UserOptions, policy.Id ))
					{
						return null;
					}
					transaction.Commit();
				}
			}
			// Reached only after the commit; the failure path returns null earlier.
			return policy;
		}

		/// <summary>
		/// Deletes a policy from the table
		/// Cascades the delete to the other UserOption tables that use the same ID
		/// </summary>
		/// <param name="policyId">Policy ID</param>
		public void DeletePolicy( long policyId )
		{
			// Runs on the sustained connection without opening its own transaction scope. Children
			// and group links are removed before the policy row they refer to.
			using (ObtainSustainedConnection())
			{
				DeletePolicyChildren( policyId );

				DeleteUserGroupsForPolicy( policyId );

				WhereClause where = new WhereClause();
				where.Add( cvspolicy.Columns.CVSPOLICYNUM, policyId );
				NewDataOperation().Delete<cvspolicy>( where );
			}
		}

		/// <summary>
		/// Updates the policies in the passed in collection with priority values starting
		/// at 0 in the list order. This can be done within the scope of another transaction
		/// </summary>
		/// <param name="policies">Policies to set priorities on.</param>
		/// <param name="useTransactionScope">true if a transaction scope should be used</param>
		/// <returns></returns>
		public bool UpdatePolicyPriorities( IEnumerable<UserOptionPolicy> policies, bool useTransactionScope )
		{
			// With true, a scope is opened here and committed only if every priority update
			// succeeds. With false, the work joins whatever transaction the caller already holds.
			if (useTransactionScope)
			{
				using (TransactionScope scope = ObtainTransactionScope())
				{
					if (UpdatePolicyPriorities( policies ))
					{
						scope.Commit();
						return true;
					}
				}
			}
			else
			{
				//just run it in the same transaction
				return UpdatePolicyPriorities( policies );
			}

			// Reached only when the scoped update reports a failure, so the scope is disposed
			// without a commit.
			return false;
		}

		/// <summary>
		/// Internal implementation of updating policy priorities.
		/// This method should have either already created a transaction
		/// or been called within the scope of a transaction.
		/// </summary>
		/// <param name="policies">Policies to set priorities on</param>
		/// <returns>true if all policies were updated.</returns>
		private bool UpdatePolicyPriorities( IEnumerable<UserOptionPolicy> policies )
		{
			// Renumbers in enumeration order and changes each policy object in place. For example,
			// three policies get priorities 0, 1 and 2.
			long priorityIndex = 0;
			foreach (UserOptionPolicy policy in policies)
			{
				policy.Priority = priorityIndex++;
				WhereClause where = new WhereClause();
				where.Add( cvspolicy.Columns.CVSPOLICYNUM, policy.ID );
				// Only the PRIORITY column is written. An update that affects no row, such as a
				// policy ID missing from the table, stops the loop and returns false. Updates
				// already issued stay pending in the surrounding transaction.
				if (NewDataOperation().Update<UserOptionPolicy>( policy,
																where,
																cvspolicy.Columns.PRIORITY ) <= 0)
				{
					return false;
				}
			}
			return true;
		}

		public UserOptionPolicyList GetAllPoliciesForUserGroups( List<long> userGroupIds )
		{
			// Returns at once for an empty list, so the query never runs with an empty IN list.
			if (userGroupIds.Count == 0)
			{
				return new UserOptionPolicyList();
			}
			InClauseList inUserGroupIds = new InClauseList( userGroupIds );

			IEnumerable<AggregateDataObject> policies = _policyByUserGroups.ExecuteList(
				NewDataOperation(),
				inUserGroupIds );

			return GetPolicyListWithUserOptionsFromAggregateDataObjects( policies );
		}

		public UserOptionPolicyList GetAllPoliciesForUser( long userId )
		{
			IEnumerable<AggregateDataObject> policies = _policyByUser.ExecuteList(
				NewDataOperation(),
				userId );

			return GetPolicyListWithUserOptionsFromAggregateDataObjects( policies );
		}

		/// <summary>
		/// Takes all columns of the three tables. Properties join on both policy number and option
		/// name, so each property attaches to its own option.
		/// </summary>
		private static IPostRHSJoin GetPolicyJoinWithoutWhere()
		{
			return
				Select
					.Columns(
						cvspolicy.Columns.All,
						cvspolicyoption.Columns.All,
						cvspolicyoptionprop.Columns.All )
					.From<cvspolicy>()
						.LeftOuterJoin<cvspolicyoption>().On
						.Column(cvspolicy.Columns.CVSPOLICYNUM )
						.Equals.Column( cvspolicyoption.Columns.CVSPOLICYNUM )
					.LeftOuterJoin<cvspolicyoptionprop>().On
						.Column(cvspolicyoption.Columns.CVSPOLICYNUM )
						.Equals.Column( cvspolicyoptionprop.Columns.CVSPOLICYNUM )
					.And.Column( cvspolicyoption.Columns.OPTIONNAME )
						.Equals.Column( cvspolicyoptionprop.Columns.OPTIONNAME );
		}

		/// <summary>
		/// Same joins as GetPolicyJoinWithoutWhere, but with an explicit column list under
		/// Distinct, so rows that repeat because of extra joins added by the caller collapse into
		/// one.
		/// </summary>
		private static IPostRHSJoin GetDistincPolicyJoinWithoutWhere()
		{
			return Select.Distinct
					.Columns(
						cvspolicy.Columns.CVSPOLICYNUM,
						cvspolicy.Columns.POLICYNAME,
						cvspolicy.Columns.PRIORITY,
						cvspolicyoption.Columns.CVSPOLICYNUM,
						cvspolicyoption.Columns.OPTIONNAME,
						cvspolicyoption.Columns.DATATYPE,
						cvspolicyoption.Columns.INTOPTION,
						cvspolicyoption.Columns.DATEOPTION,
						cvspolicyoption.Columns.CHAROPTION,
						cvspolicyoption.Columns.FLAGS,
						cvspolicyoptionprop.Columns.CVSPOLICYNUM,
						cvspolicyoptionprop.Columns.OPTIONNAME,
						cvspolicyoptionprop.Columns.CVSPOLICYPROPNAME,
						cvspolicyoptionprop.Columns.CVSPOLICYPROPVALUE,
						cvspolicyoptionprop.Columns.OBBLOBNUM )
					.From<cvspolicy>()
						.LeftOuterJoin<cvspolicyoption>().On
						.Column( cvspolicy.Columns.CVSPOLICYNUM )
						.Equals.Column( cvspolicyoption.Columns.CVSPOLICYNUM )
					.LeftOuterJoin<cvspolicyoptionprop>().On
						.Column( cvspolicyoption.Columns.CVSPOLICYNUM )
						.Equals.Column( cvspolicyoptionprop.Columns.CVSPOLICYNUM )
					.And.Column( cvspolicyoption.Columns.OPTIONNAME )
						.Equals.Column( cvspolicyoptionprop.Columns.OPTIONNAME );
		}

		/// <summary>
		/// Given a JOIN of cvspolicy AND cvspolicyoption this method constructs
		/// a list of policy objects and populates the options and their properties.
		/// </summary>
		/// <param name="dataObjects">Collection of policy, policy option and policy option property data objects</param>
		/// <returns>List of policies</returns>
		private UserOptionPolicyList GetPolicyListWithUserOptionsFromAggregateDataObjects( IEnumerable<AggregateDataObject> dataObjects )
		{
			// Example: the rows (P1, optA, prop1), (P1, optA, prop2) and (P1, optB, none) become
			// one P1 whose optA holds prop1 and prop2 and whose optB holds nothing. The PolicyId >
			// 0 checks skip the empty side of the left joins.
			UserOptionPolicyList policies = new UserOptionPolicyList();

			foreach (AggregateDataObject dataObject in dataObjects)
			{
				UserOptionPolicy policy = new UserOptionPolicy( dataObject.GetDataObject<cvspolicy>() );
				// A repeated policy ID reuses the instance already in the list, so its options
				// build up across rows.
				if (policies.ContainsID( policy.Id ))
				{
					policy = policies.Find( policy.Id );
				}
				else
				{
					policies.Add( policy );
				}

				PolicyUserOption option = new PolicyUserOption( dataObject.GetDataObject<cvspolicyoption>() );
				if (option.PolicyId > 0)
				{
					//may need to add this option to the policy's options
					PolicyUserOption existingOption = policy.UserOptions.FirstOrDefault( o => o.OptionName == option.Name );
					if (ReferenceEquals( existingOption, null ))
					{
						policy.UserOptions.Add( option );
					}
					else
					{
						// Switching to the stored instance makes the property below attach to the
						// option the policy actually holds, not to a discarded copy.
						option = existingOption;
					}
				}

				PolicyUserOptionProperty prop = new PolicyUserOptionProperty( dataObject.GetDataObject<cvspolicyoptionprop>() );
				if (prop.PolicyId > 0)
				{
					if (prop.BlobId > 0)
					{
						// A property stored as a blob has an empty value in its row, so the real
						// text is read back from the blob table here.
						prop.Value = ReadBlob<cvspolicyoptionblob>( prop.BlobId );
					}
					option.Properties.Add( prop );
				}
			}

			return policies;
		}

		/// <summary>
		/// Given a JOIN of cvspolicy AND cvspolicyoption this method constructs
		/// a list of policy objects.
		/// </summary>
		/// <param name="dataObjects">Collection of policy and policy option data objects</param>
		/// <returns>List of policies</returns>
		private UserOptionPolicyList GetPolicyListFromAggregateDataObjects( IEnumerable<AggregateDataObject> dataObjects )
		{
			// Ignores option and property columns and keeps the first row per policy ID in query
			// order.
			UserOptionPolicyList policies = new UserOptionPolicyList();

			foreach (AggregateDataObject dataObject in dataObjects)
			{
				UserOptionPolicy policy = new UserOptionPolicy( dataObject.GetDataObject<cvspolicy>() );
				if (!policies.ContainsID( policy.Id ))
				{
					policies.Add( policy );
				}
			}

			return policies;
		}

		private bool InsertPolicyOptions( IEnumerable<PolicyUserOption> options, long policyId )
		{
			foreach (PolicyUserOption option in options)
			{
				// The foreign keys are set on each option and property before insert, because
				// newly created options do not yet carry the policy ID.
				option.PolicyId = policyId;
				if (!Insert( option ))
				{
					return false;
				}

				foreach (PolicyUserOptionProperty prop in option.Properties)
				{
					prop.PolicyId = policyId;
					prop.OptionName = option.Name;

					// Example: a 300-character value goes to a blob row, and the property keeps
					// only the blob number and an empty value. A value of exactly 255 characters
					// stays in the property row.
					if (prop.Value.Length > PROPERTY_VALUE_MAX_LENGTH)
					{
						//blobbit
						prop.BlobId = InsertBlob<cvspolicyoptionblob>( prop.Value );
						prop.Value = string.Empty;
					}

					if (!Insert( prop ))
					{
						return false;
					}
				}
			}

			return true;
		}

        public PolicyUserGroupConfiguration GetPolicyUserGroups(long policyId)
        {
            IEnumerable<AggregateDataObject> policyXUserGroups = _policyXUserGroupQuery.ExecuteList(
            NewDataOperation(), policyId);

            // Loads every user group of the session and puts each one into exactly one list:
            // assigned if a link row names its ID, available otherwise.
            UserGroupList userGroupList = UserGroup.GetUserGroups(Session);
            PolicyUserGroupConfiguration userGroupConfiguration = new PolicyUserGroupConfiguration();

            foreach (UserGroup ug in userGroupList)
            {
                if (policyXUserGroups.Any(d =>
                {
                    UserOptionPolicyXUserGroup policyXUserGroup = new UserOptionPolicyXUserGroup(d.GetDataObject<cvspolicyxusergroup>());
                    return policyXUserGroup.UserGroupId == ug.ID;
                }))
                {
                    var userGroup = new UserGroupConfiguration()
                    {
                        Name = ug.Name,
                        UserGroupId = ug.ID
                    };

                    userGroupConfiguration.AssignedUserGroups.Add(userGroup);
                }
                else
                {
                    var userGroup = new UserGroupConfiguration()
                    {
                        Name = ug.Name,
                        UserGroupId = ug.ID
                    };

                    userGroupConfiguration.AvailableUserGroups.Add(userGroup);
                }
            }

            return userGroupConfiguration;
        }

        /// <summary>
        /// A new policy has no link rows, so every session group starts as available and none as
        /// assigned.
        /// </summary>
        public PolicyUserGroupConfiguration GetNewPolicyUserGroups()
        {
            UserGroupList userGroupList = UserGroup.GetUserGroups(Session);
            PolicyUserGroupConfiguration userGroupConfiguration = new PolicyUserGroupConfiguration();

            userGroupConfiguration.AvailableUserGroups.AddRange(userGroupList.Select(ug =>
                new UserGroupConfiguration()
                {
                    Name = ug.Name,
                    UserGroupId = ug.ID
                }));

            return userGroupConfiguration;
        }

        /// <summary>
        /// Keeps only groups that exist in the session's group list. A link row whose group ID is
        /// not found there is dropped.
        /// </summary>
        public UserGroupList GetUserGroupsAssignedToPolicy(long policyId)
        {
            IEnumerable<AggregateDataObject> policyXUserGroups = _policyXUserGroupQuery.ExecuteList(
            NewDataOperation(), policyId);

            UserGroupList retVal = new UserGroupList();
            UserGroupList userGroupList = UserGroup.GetUserGroups(Session);

            foreach (AggregateDataObject obj in policyXUserGroups)
            {
                UserOptionPolicyXUserGroup policyUserGroup = new UserOptionPolicyXUserGroup(obj.GetDataObject<cvspolicyxusergroup>());
                UserGroup userGroup = userGroupList.Find(policyUserGroup.UserGroupId);

                if (userGroup != null)
                {
                    retVal.Add(userGroup);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Runs with no transaction scope of its own. Removals go first, so a group that appears in
        /// both lists ends up linked again.
        /// </summary>
        public void UpdateUserGroupsConfigurationForPolicy(long policyId, ModelListBase<UserGroupConfiguration> addedUserGroups, ModelListBase<UserGroupConfiguration> removedUserGroups)
        {
            DeleteUserGroupsForPolicy(policyId, removedUserGroups);
            InsertUserGroupForPolicy(policyId, addedUserGroups);
        }

        internal void DeleteUserGroupsForPolicy(long policyid, IEnumerable<UserGroupConfiguration> userGroupsToRemove)
        {
            if (!userGroupsToRemove.HasItems())
            {
                return;
            }

            var dataOperation = NewDataOperation();

            // Builds "policy = id AND (group = g1 OR group = g2 ...)". For example, groups 3 and 8
            // delete only those two links for this policy.
            WhereClause clause = new WhereClause();
            clause.Add(cvspolicyxusergroup.Columns.CVSPOLICYNUM, policyid);

            var innerClause = new WhereClause();
            userGroupsToRemove.SafeForEach(ucg =>
                {
                    innerClause.Add(cvspolicyxusergroup.Columns.USERGROUPNUM, ucg.UserGroupId, Connector.Or);
                });
            clause.Add(innerClause);

            dataOperation.Delete<cvspolicyxusergroup>(clause);
        }

        /// <summary>
        /// Removes every group link of the policy, whatever the group. DeletePolicy uses it before
        /// deleting the policy row.
        /// </summary>
        internal void DeleteUserGroupsForPolicy(long policyId)
        {
            var dataOperation = NewDataOperation();

            WhereClause clause = new WhereClause();
            clause.Add(cvspolicyxusergroup.Columns.CVSPOLICYNUM, policyId);

            dataOperation.Delete<cvspolicyxusergroup>(clause);
        }

        /// <summary>
        /// Inserts one link row per group and stops at the first failed insert, returning false.
        /// Rows already inserted stay in place.
        /// </summary>
        internal bool InsertUserGroupForPolicy(long policyId, IEnumerable<UserGroupConfiguration> userGroups)
        {
            foreach (var userGroup in userGroups)
            {
                UserOptionPolicyXUserGroup policyUserGroup = new UserOptionPolicyXUserGroup()
                {
                    PolicyId = policyId,
                    UserGroupId = userGroup.UserGroupId
                };                
                if(!NewDataOperation().Insert(policyUserGroup))
                {
                    return false;
                }
            }
            return true;
        }

		/// <summary>
		/// Removes a policy's options, its blob-backed property data and its option properties, in
		/// that order.
		/// </summary>
		private void DeletePolicyChildren( long policyId )
		{
			DataOperation dataOperation = NewDataOperation();
			WhereClause where = new WhereClause();
			where.Add( cvspolicyoption.Columns.CVSPOLICYNUM, policyId );
			dataOperation.Delete<cvspolicyoption>( where );

			where = new WhereClause();
			where.Add( cvspolicyoptionprop.Columns.CVSPOLICYNUM, policyId );
			where.Add( cvspolicyoptionprop.Columns.OBBLOBNUM, 0, Operator.NotEquals );
			// The blob numbers are read before the property rows are deleted, because those rows
			// hold the only reference to the blobs. Only properties with a nonzero blob number are
			// selected.
			PolicyUserOptionPropertyList propertiesWithBlobs = dataOperation.SelectList<PolicyUserOptionPropertyList>( where );

			if (propertiesWithBlobs.Any())
			{
				where = new WhereClause();
				// For example, properties holding blobs 11 and 12 produce "blob = 11 OR blob =
				// 12", so both blobs are deleted in one statement.
				foreach (var prop in propertiesWithBlobs)
				{
					where.Add( cvspolicyoptionblob.Columns.OBBLOBNUM, prop.BlobId, Connector.Or );
				}
				dataOperation.Delete<cvspolicyoptionblob>( where );
			}

			where = new WhereClause();
			where.Add( cvspolicyoptionprop.Columns.CVSPOLICYNUM, policyId );
			dataOperation.Delete<cvspolicyoptionprop>( where );
		}

		/// <summary>
		/// Stores blob data to the cvspolicyoptionblob table
		/// </summary>
		/// <typeparam name="T">The schema type that extends cvspolicyoptionblob, typed as a parameter</typeparam>
		/// <param name="blobData">The blob data to store in the blob field</param>
		/// <returns>The obBlobNum that can be used to relate back to the blob field</returns>
		private long InsertBlob<T>( String blobData ) where T : DataObject, new()
		{
			// Encodes the text as UTF-16 into memory. ReadBlob must decode with the same encoding.
			using (MemoryStream ms = new MemoryStream())
			{
				using (StreamWriter writer = new StreamWriter( ms,
															   Encoding.Unicode ))
				{
					writer.Write( blobData );
					// Flushing pushes the buffered characters into the memory stream, and the seek
					// rewinds it so BlobAccess reads from the first byte.
					writer.Flush();
					ms.Seek( 0, SeekOrigin.Begin );
					return BlobAccess<T>.InsertBlob( DataSourceName, ms );
				}
			}
		}

		/// <summary>
		/// Reads blob data from the blob table based on the blob data
		/// </summary>
		/// <typeparam name="T">The schema type that extends cvspolicyoptionblob, typed as a parameter</typeparam>
		/// <param name="blobId">The obBlobNum to look in the cvspolicyoptionblob table for</param>
		/// <returns>A string that represents the data contained in the blob data field</returns>
		private string ReadBlob<T>( long blobId ) where T : DataObject, new()
		{
			// Decodes with the same UTF-16 encoding that InsertBlob used and returns the whole
			// blob as one string.
			using (var stream = BlobAccess<T>.ReadBlob( DataSourceName, blobId ))
			{
				using (var reader = new StreamReader( stream, Encoding.Unicode ))
				{
					return reader.ReadToEnd();
				}
			}
		}
	}
}
