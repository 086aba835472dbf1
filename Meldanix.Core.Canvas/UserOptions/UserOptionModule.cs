using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Model;
using Meldanix.Common.Core.Model.UserOption;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Canvas.UserOptions
{
    /// <summary>
    /// Entry point for user-option policy administration and for loading the current user's options
    /// with policies applied; every public member except LoadUserOptions first checks policy-admin
    /// rights.
    /// </summary>
    public class UserOptionModule
    {
        protected Session Session { get; private set; }

        protected UserOptionDataAccess DataAccess { get; private set; }

        public UserOptionModule(Session session)
        {
            this.Session = session;
            DataAccess = new UserOptionDataAccess(this.Session);
        }

        /// <summary>
        /// Get all policies from database. Will return an empty models if there is none.
        /// </summary>
        /// <returns></returns>
        public ModelListBase<UserOptionPolicyModel> GetAllPolicies()
        {
            // Throws SessionDoesNotHaveRightsException before any database access when the session
            // lacks rights.
            EnsureIsPolicyAdmin();
            return new ModelListBase<UserOptionPolicyModel>(DataAccess.GetAllPolicies().Cast<UserOptionPolicy>().Select(policy =>
                new
                {
                    policy,
                    model = policy.ToModel()
                }).Select(a => a.model));
        }

        /// <summary>
        /// Get all policies from database in correct priority order. Will return an empty models if there is none.
        /// </summary>
        /// <returns></returns>
        public ModelListBase<UserOptionPolicyModel> GetAllPoliciesOrderedByPriority()
        {
            EnsureIsPolicyAdmin();
            return new ModelListBase<UserOptionPolicyModel>(DataAccess.GetAllPoliciesOrderedByPriority().Cast<UserOptionPolicy>().Select(policy =>
                new
                {
                    policy,
                    model = policy.ToModel()
                }).Select(a => a.model));
        }

        /// <summary>
        /// Create fake new model for creating new policy
        /// </summary>
        /// <returns></returns>
        public UserOptionPolicyModel GetNewPolicy()
        {
            EnsureIsPolicyAdmin();
            UserOptionPolicy policy = new UserOptionPolicy();
            return policy.ToModel();
        }

        /// <summary>
        /// Get policy by id and convert to model
        /// </summary>
        /// <param name="policyId"></param>
        /// <returns></returns>
        public UserOptionPolicyModel GetPolicy(long policyId)
        {
            EnsureIsPolicyAdmin();
            return DataAccess.GetPolicyById(policyId).ToModel();
        }

        /// <summary>
        /// Get all userGroups assigned to assigned policy
        /// </summary>
        /// <param name="policyId"></param>
        /// <returns></returns>
        public ModelListBase<UserGroupConfiguration> GetAssignedUserGroupsForPolicy(long policyId)
        {
            EnsureIsPolicyAdmin();
            // Only the ID and name of each group are carried into the returned configuration
            // models.
            return new ModelListBase<UserGroupConfiguration>(DataAccess.GetUserGroupsAssignedToPolicy(policyId).Cast<UserGroup>().Select(ug =>
                new
                {
                    ug,
                    model = new UserGroupConfiguration()
                    {
                        UserGroupId = ug.ID,
                        Name = ug.Name
                    }
                }).Select(a => a.model));
        }

        /// <summary>
        /// Create a new policy
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public UserOptionPolicyModel CreatePolicy(UserOptionPolicyModel model, ModelListBase<UserGroupConfiguration> userGroups, IEnumerable<UserOptionPolicyModel> orderedByPriorityListModels)
        {
            EnsureIsPolicyAdmin();
            UserOptionPolicy policy = model.ToDataObject();
            // The caller's priority ordering is passed through so the data layer can place the new
            // policy relative to the existing ones.
            var orderedGroups = new List<UserOptionPolicy>(orderedByPriorityListModels.Select(m => m.ToDataObject()));
            var propertiesForNewPolicy = new UserOptionDataAccess.NewPolicyCreationProperties(policy, userGroups, orderedGroups);
            policy = DataAccess.CreatePolicy(propertiesForNewPolicy);
            return policy.ToModel();
        }

        /// <summary>
        /// Update a a policy and return updated model
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public UserOptionPolicyModel UpdatePolicy(UserOptionPolicyModel model)
        {
            EnsureIsPolicyAdmin();
            UserOptionPolicy policy = model.ToDataObject();
            policy = DataAccess.UpdatePolicy(policy);
            return policy.ToModel();
        }

        /// <summary>
        /// Delete a policy by a given id
        /// </summary>
        /// <param name="policyId"></param>
        public void DeletePolicy(long policyId)
        {
            EnsureIsPolicyAdmin();
            DataAccess.DeletePolicy(policyId);
        }

        /// <summary>
        /// Update the given Policies priorities based on the given models
        /// </summary>
        /// <param name="models"></param>
        /// <returns></returns>
        public bool UpdatePolicyPriorities(IEnumerable<UserOptionPolicyModel> models)
        {
            EnsureIsPolicyAdmin();
            IEnumerable<UserOptionPolicy> policies = models.Select(model => model.ToDataObject());
            // Conflicts block the update rather than being resolved silently; the returned flag
            // reports the outcome.
            return DataAccess.UpdatePolicyPriorities(policies, useTransactionScope: true);
        }

        /// <summary>
        /// Get User Group information for the until the policy is saved
        /// </summary>
        /// <param name="policyId"></param>
        /// <returns>The Model that contain the Assigned UserGroups and the Staging UserGroups</returns>
        public PolicyUserGroupConfiguration GetPolicyUserGroupConfiguration(long policyId)
        {
            EnsureIsPolicyAdmin();
            // A positive id means a saved policy; zero or negative means a policy still being
            // created, whose group configuration comes from the staging state.
            if (policyId > 0)
            {
                return DataAccess.GetPolicyUserGroups(policyId);
            }
            else
            {
                return DataAccess.GetNewPolicyUserGroups();
            }
        }

        /// <summary>
        /// Update the Staging User Groups with the Temporarily changes done in the current session
        /// </summary>
        /// <param name="policyId"></param>
        /// <param name="addedUserGroups"></param>
        /// <param name="removedUserGroups"></param>
        /// <returns></returns>
        public void UpdatePolicyUserGroupConfiguration(long policyId, ModelListBase<UserGroupConfiguration> addedUserGroups, ModelListBase<UserGroupConfiguration> removedUserGroups)
        {
            EnsureIsPolicyAdmin();
            DataAccess.UpdateUserGroupsConfigurationForPolicy(policyId, addedUserGroups, removedUserGroups);
        }

        /// <summary>
        /// Gets the results set for user groups.
        /// </summary>
        /// <param name="userGroupIds">List of userGroupsIds</param>
        /// <returns></returns>
        public ModelListBase<PolicyOptionModel> GetResultantSetForUserGroups(List<long> userGroupIds)
        {
            EnsureIsPolicyAdmin();
            // Starts from a fresh policy model so every known option is present once; policy
            // options with no matching name are ignored.
            UserOptionPolicyModel model = GetNewPolicy();

            // Policies are merged in the order the data layer returns them, so a later policy
            // overwrites earlier values and PolicyName ends up naming the last policy that touched
            // the option.
            foreach (UserOptionPolicy policy in DataAccess.GetAllPoliciesForUserGroups(userGroupIds))
            {
                foreach (PolicyUserOption policyUserOption in policy.UserOptions)
                {
                    PolicyOptionModel optionModel = model.UserOptions.FirstOrDefault(option => option.Name.Equals(policyUserOption.Name));
                    if (optionModel != null)
                    {
                        PolicyUserOption.MergeUserOption(optionModel, policyUserOption);
                        optionModel.PolicyName = policy.PolicyName;
                    }
                }
            }
            return model.UserOptions;
        }

        /// <summary>
        /// Load user options from user group options and base the user options from the first user group found in session
        /// </summary>
        /// <returns></returns>
        public ModelListBase<UserOptionModel> LoadUserOptions()
        {
            // Cached per session, so policy changes made after the first load are not seen until
            // the cache entry is replaced.
            Session.Cache.TryAddItem<ModelListBase<UserOptionModel>>(CacheKey.GetUserOptionList, LoadUserOptionsImpl, out var models);
            return models;
        }

        /// <summary>
        /// Gets all of the existing user groups from the datasource.
        /// </summary>
        public ModelListBase<UserGroupConfiguration> GetAllUserGroups()
        {
            EnsureIsPolicyAdmin();
            ModelListBase<UserGroupConfiguration> userGroups = new ModelListBase<UserGroupConfiguration>();

            foreach (UserGroup userGroup in UserGroup.GetUserGroups(Session.DataSourceName))
            {
                var ug = new UserGroupConfiguration()
                {
                    UserGroupId = userGroup.ID,
                    Name = userGroup.Name
                };
                userGroups.Add(ug);
            }
            return userGroups;
        }

        /// <summary>
        /// Ensures no other policys exist under the same name.
        /// </summary>
        /// <param name="policyId">Used when updating policy name, it's checked against it to see if the db call is valid</param>
        public bool IsPolicyNameValid(string name, long policyId)
        {
            EnsureIsPolicyAdmin();
            var policies = DataAccess.GetAllPolicesByName(name);
            // For a new policy any existing policy with this name makes the name invalid.
            if (policyId <= 0)
            {
                return policies.Count == 0;
            }

            // delete the model from collection if the model ID is matching
            UserOptionPolicy model = policies.FirstOrDefault(p => p.Id == policyId);
            policies.Remove(model);

            return policies.Count == 0;
        }


        /// <summary>
        /// Load user options from user group options and base the user options from the first user group found in session
        /// </summary>
        /// <returns></returns>
        private ModelListBase<UserOptionModel> LoadUserOptionsImpl()
        {
            // Options are read in the session context and converted with the current user's ID
            // before policies are applied.
            var userOptions =
                new ModelListBase<UserOptionModel>(
                    UserOption.GetOptions(Session).Cast<UserOption>().Select(option =>
                        new
                        {
                            option,
                            model = option.ToUserOptionModel(this.Session.User.ID)
                        }).Select(a => a.model));

            // apply all policies found for the primary user group for the current user session
            foreach (UserOptionPolicy policy in DataAccess.GetAllPoliciesForUser(Session.User.ID))
            {
                foreach (PolicyUserOption policyOption in policy.UserOptions)
                {
                    var option = userOptions.FirstOrDefault(op => op.Name.Equals(policyOption.Name));
                    // Only the first policy to reach an option is applied; IsFromPolicy stops
                    // later policies from overwriting it, so the data layer's ordering decides
                    // precedence.
                    if ((option != null) && (option.IsFromPolicy == false))
                    {
                        option.IsFromPolicy = true;
                        var readOnly = FlagUtility.IsFlagSet(policyOption.Flags, PolicyOptionFlags.ReadOnlyOption);

                        // A value the user has changed from the default is kept unless the policy
                        // marks the option read-only; either way the option is still flagged as
                        // coming from a policy.
                        if (option.IsDefault || readOnly)
                        {
                            // the user is allowed to override the default, or it is read-only. update the options model
                            option.IntOption = policyOption.IntOption;
                            option.DateOption = policyOption.DateOption;
                            option.CharOption = policyOption.CharOption;
                            option.IsReadOnly = readOnly;

                            // apply policy property values 
                            if (policyOption.Properties.Count > 0)
                            {
                                // Changes are grouped into one bulk modification so listeners are
                                // not notified for each property.
                                using (option.Properties.PerformBulkModifications())
                                {
                                    foreach (PolicyUserOptionProperty property in policyOption.Properties)
                                    {
                                        var itemToUpdate =
                                            option.Properties.FirstOrDefault(prop => prop.PropertyName == property.Key);
                                        if (itemToUpdate != null)
                                        {
                                            // Property values are cast to string; a non-string
                                            // value would throw InvalidCastException here.
                                            itemToUpdate.PropertyValue = (string) property.Value;
                                        }
                                        else
                                        {
                                            itemToUpdate = new UserOptionPropertyModel
                                            {
                                                OptionName = @option.Name,
                                                PropertyName = property.Key,
                                                PropertyValue = (string) property.Value
                                            };
                                            option.Properties.Add(itemToUpdate);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return userOptions;
        }

        /// <summary>
        /// Check if the current user is a Policy and Priority Admin with the current rights setup
        /// </summary>
        private void EnsureIsPolicyAdmin()
        {
            // Both the rights-administration privilege and the policy configuration privilege are required.
            bool accessGranted = User.AccessPermissions(Session, ClientPrivilege.SYS_RIGHTS_ADMIN) &&
                 User.AccessPermissions(Session, ClientPrivilege.ConfigurePolicies);

            if (!accessGranted)
            {
                throw new SessionDoesNotHaveRightsException("The user does not have sufficient rights to execute this operation.");
            }
        }
    }
}
