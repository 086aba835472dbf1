/*
 * Stores and removes the configuration of approval processes: rules, their typed conditions and
 * condition properties, approval paths, auto-approval paths, levels and user rules. Each method
 * checks its arguments with Guard, opens a DatabaseContext for the named data source and runs
 * prepared query fields or inserts row objects. Create methods insert a row and then wrap it in a
 * domain object, most of them bound to _approvalProviderFacade. New sequence numbers come from the
 * GetNext methods, which return one more than the first returned row's seqnum, or 0 when there are
 * none. Deletes first collect child IDs, then remove rows together with their cross-reference
 * rows. DeleteApprovalRule deletes nothing while any path, level, user rule or auto path still
 * refers to the rule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Core.WAM;
using Meldanix.Workflow.Core.WAM.Conditions;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.WAM;

namespace Meldanix.Workflow.Core.Data
{
    /// <inheritdoc cref="Meldanix.Workflow.Data.IApprovalsDataAccess" />
    internal partial class ApprovalsDataAccess : DataAccessBase, IApprovalsDataAccess
    {
        /// <inheritdoc />
        public ICoreObjectList<IApprovalRuleCondition> GetConditionsForApprovalRule(string datasourcename, long ruleID)
        {
            // Both guards throw before any database work, so an empty name or a ruleID of 0 or
            // less never reaches the query.
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(ruleID, nameof(ruleID));

            // Entries appear in the order the query returns rows; a rule with no conditions yields
            // an empty list, not null.
            var result = new CoreObjectList<IApprovalRuleCondition>();

            IDatabaseContext sdc = new DatabaseContext(datasourcename);

            foreach (AggregateDataObject e in sdc.Execute(_getConditionsForApprovalRuleIDQuery, ruleID))
            {
                // Each row is an aggregate, and only its approvalcondition part is used to build
                // the condition object.
                approvalcondition approvalcondition = e.GetDataObject<approvalcondition>();

                // The stored long is cast straight to the enum, so a value matching no named
                // member still casts and ends up in the default branch.
                ApprovalConditionType conditionType = (ApprovalConditionType) approvalcondition.approvalcondtype;
                // The stored type picks the concrete condition class, so the object returned
                // matches how that condition is meant to behave; every class gets the same data
                // source, row and facade.
                switch (conditionType)
                {
                    case ApprovalConditionType.AllChildConditionsSatisfied:
                        result.Add(new AllChildConditionsAreTrue(datasourcename,
                                                                 approvalcondition,
                                                                 _approvalProviderFacade));
                        continue;
                    case ApprovalConditionType.AnyChildConditionsSatisfied:
                        result.Add(new AnyChildConditionsAreTrue(datasourcename,
                                                                 approvalcondition,
                                                                 _approvalProviderFacade));
                        continue;
                    case ApprovalConditionType.KeywordComparison:
                        result.Add(new CompareKeywordValue(datasourcename,
                                                           approvalcondition,
                                                           _approvalProviderFacade));
                        continue;
                    case ApprovalConditionType.UnityFormFieldComparison:
                        result.Add(new CompareUnityFormFieldValue(datasourcename,
                                                                  approvalcondition,
                                                                  _approvalProviderFacade));
                        continue;
                    case ApprovalConditionType.DocumentTypeComparison:
                        result.Add(new CompareDocumentType(datasourcename,
                                                           approvalcondition,
                                                           _approvalProviderFacade));
                        continue;
                    case ApprovalConditionType.RunUnityScript:
                        result.Add(new RunUnityScript(datasourcename,
                                                      approvalcondition,
                                                      _approvalProviderFacade));
                        continue;
                    // Unrecognized type values still produce a base ApprovalRuleCondition instead
                    // of being skipped, so each row returned gives exactly one list entry.
                    default:
                        result.Add(new ApprovalRuleCondition(datasourcename,
                                                             approvalcondition,
                                                             _approvalProviderFacade));
                        continue;
                }
            }

            return result;
        }

        /// <inheritdoc />
        public IApprovalRule CreateNewApprovalRule(ISession session,
                                                   long approvalprocessid,
                                                   ApprovalRuleType ruleType,
                                                   string name,
                                                   string description)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(approvalprocessid, nameof(approvalprocessid));
            Guard.StringIsNotNullOrWhitespace(name, nameof(name));
            // Description may be null or empty; only the name must hold text.
            Guard.DoNotVerify(description);

            // Names are unique only within one rule type and one process, so the same name can
            // exist under another type or process. The check and the insert are separate calls.
            if (IsApprovalRuleNameInUse(session.DataSourceName, ruleType, name, approvalprocessid))
            {
                // Thrown before any row is written, so a duplicate name leaves the database
                // unchanged.
                throw new RuleNameAlreadyExistsException();
            }

            approvalrule1 approvalrule = new approvalrule1
            {
                approvalruletype = (long) ruleType,
                approvalrulename = name,
                approvalruledesc = description,
                approvalprocnum  = approvalprocessid
            };

            IDatabaseContext sdc = new DatabaseContext(session.DataSourceName);

            // The rule row is written before the process timestamp update, so the timestamp
            // reflects the addition of this rule.
            sdc.Insert(approvalrule);

            // UpdateLastModifiedTimestamp guards the user ID as greater than zero, and that check
            // runs only after the rule row exists.
            UpdateLastModifiedTimestamp(session.DataSourceName, approvalprocessid, session.UserID);
            // The returned rule wraps the same approvalrule1 object that was just inserted.
            return new ApprovalRule(session.DataSourceName,
                                    approvalrule,
                                    _approvalProviderFacade);
        }

        /// <inheritdoc />
        public void UpdateApprovalRule(string datasourcename, long ruleID, string name, string description, bool deleteConditions)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(ruleID, nameof(ruleID));
            Guard.StringIsNotNullOrWhitespace(name, nameof(name));
            Guard.DoNotVerify(description);

            IDatabaseContext sdc = new DatabaseContext(datasourcename);

            // Arguments go in the order name, description, ruleID to match the query's parameters.
            // No name-uniqueness check is made in this method.
            sdc.Execute(_updateApprovalRule, name, description, ruleID);

            // When set, every existing condition and its properties are removed, so the caller can
            // rebuild the set through CreateNewApprovalRuleCondition.
            if (deleteConditions)
            {
                DeleteConditionsForApprovalRule(datasourcename, ruleID);
            }
        }

        /// <inheritdoc />
        public void DeleteConditionsForApprovalRule(string datasourcename, long ruleID)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(ruleID, nameof(ruleID));


            IDatabaseContext sdc = new DatabaseContext(datasourcename);

            List<long> conditionIDs = new List<long>();
            // First we need to get a list of condition IDs to kill, so nothing is deleted while the results are traversed.
            foreach (AggregateDataObject e in sdc.Execute(_getApprovalConditionIDsForRuleQuery, ruleID))
            {
                approvalcondition approvalcondition = e.GetDataObject<approvalcondition>();
                conditionIDs.Add(approvalcondition.approvalcondnum);
            }

            // Each condition's row is deleted first and then its property rows; a rule without
            // conditions leaves the loop empty and deletes nothing.
            foreach (long conditionID in conditionIDs)
            {
                sdc.Execute(_deleteCondition, conditionID);
                sdc.Execute(_deleteConditionProps, conditionID);
            }
        }

        /// <inheritdoc />
        public IApprovalRuleCondition CreateNewApprovalRuleCondition(string datasourcename,
                                                                     long approvalRuleID,
                                                                     ApprovalConditionType conditionType,
                                                                     long parentConditionID,
                                                                     long sequence,
                                                                     Dictionary<string, string> properties)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(approvalRuleID, nameof(approvalRuleID));
            // Parent ID and sequence are stored exactly as passed, zero or negative included.
            Guard.DoNotVerify(parentConditionID);
            Guard.DoNotVerify(sequence);
            Guard.VerifyArgumentNotNull(properties, nameof(properties));

            IDatabaseContext sdc = new DatabaseContext(datasourcename);

            approvalcondition ac = new approvalcondition
            {
                approvalrulenum         = approvalRuleID,
                approvalcondtype        = (long) conditionType,
                parentapprovalcondnum   = parentConditionID,
                seqnum                  = sequence
            };
            // The condition is inserted before its properties because each property row is keyed
            // by arule.ID, which is read from the object built on this inserted row.
            sdc.Insert(ac);

            // The base ApprovalRuleCondition is returned whatever conditionType is; the typed
            // subclasses are only produced when conditions are read back through
            // GetConditionsForApprovalRule.
            IApprovalRuleCondition arule = new ApprovalRuleCondition(datasourcename, ac, _approvalProviderFacade);

            // Each dictionary entry becomes one property row, so names are not duplicated within
            // one call; an empty dictionary gives a condition with no properties.
            foreach (KeyValuePair<string, string> prop in properties)
            {
                // Every property row is written with the same fixed propertytype, elementloc and
                // flags values, whatever the property is.
                approvalconditionprops prp = new approvalconditionprops
                {
                    approvalcondnum = arule.ID,
                    propertyname    = prop.Key,
                    propertyvalue   = prop.Value,
                    propertytype    = 2,
                    elementloc      = 0x0000,
                    flags           = 0x0000
                };
                sdc.Insert(prp);
            }

            return arule;
        }

        /// <inheritdoc />
        public IConfigurationProperties GetApprovalRuleConditionProperties(string datasourcename,
                                                                           long conditionID)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(conditionID, nameof(conditionID));

            IDatabaseContext sdc = new DatabaseContext(datasourcename);

            List<approvalconditionprops> props = new List<approvalconditionprops>();

            // Rows are collected in query order; a condition with no properties yields an empty
            // ConfigurationProperties, not null.
            foreach (AggregateDataObject e in sdc.Execute(_getConditionPropertiesQuery, conditionID))
            {
                approvalconditionprops prop = e.GetDataObject<approvalconditionprops>();
                props.Add(prop);
            }

            return new ConfigurationProperties(props);
        }

        /// <inheritdoc />
        public bool IsApprovalRuleNameInUse(string datasourcename,
                                            ApprovalRuleType ruletype,
                                            string rulename,
                                            long approvalprocessid)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.StringIsNotNullOrWhitespace(rulename, nameof(rulename));
            Guard.VerifyArgumentGreaterThanZero(approvalprocessid, nameof(approvalprocessid));

            IDatabaseContext sdc = new DatabaseContext(datasourcename);

            // Only whether a first row exists matters; the row's contents are not read.
            var finder = sdc.Execute(_isApprovalRuleNameInUse,
                                     (long) ruletype,
                                     rulename,
                                     approvalprocessid).FirstOrDefault();
            return finder != null;
        }

        /// <inheritdoc />
        public bool IsApprovalRuleNameInUse(string datasourcename,
                                            ApprovalRuleType ruletype,
                                            string rulename,
                                            long approvalprocessid,
                                            long excludeid)
        {
            // The extra excludeid lets a rule's own row be ignored, so renaming a rule to its
            // current name does not count as a conflict; excludeid must be greater than zero.
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.StringIsNotNullOrWhitespace(rulename, nameof(rulename));
            Guard.VerifyArgumentGreaterThanZero(approvalprocessid, nameof(approvalprocessid));
            Guard.VerifyArgumentGreaterThanZero(excludeid, nameof(excludeid));

            IDatabaseContext sdc = new DatabaseContext(datasourcename);

            var finder = sdc.Execute(_isApprovalRuleNameInUse_ExcludeID,
                                     (long) ruletype,
                                     rulename,
                                     approvalprocessid,
                                     excludeid).FirstOrDefault();
            return finder != null;
        }

        /// <inheritdoc />
        public bool DeleteApprovalRule(string datasourcename,
                                       long approvalprocessid,
                                       long approvalruleid,
                                       out bool isinuse)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(approvalprocessid, nameof(approvalprocessid));
            Guard.VerifyArgumentGreaterThanZero(approvalruleid, nameof(approvalruleid));
            

            IDatabaseContext sdc = new DatabaseContext(datasourcename);

            var result = false;
            // The out parameter must be assigned on every path; the checks below may overwrite it.
            isinuse = false;

            // #1 - Check if this approval rule is in use by any paths:
            isinuse = sdc.ExecuteCount(_numberOfPathsForRule, approvalruleid) > 0;

            // #2 - Check if this approval rule is in use by any levels:
            if (isinuse == false)
            {
                // This count query is built on each call rather than held in a field; its single
                // Value placeholder is bound to approvalruleid. Checks run in order and stop at
                // the first one that finds a reference.
                var q = Select.Columns(approvallevel1.Columns.APPROVALLEVELNUM.SQLCountOf())
                              .From<approvallevel1>()
                              .Where.Column(approvallevel1.Columns.APPROVALRULENUM).Equals.Value
                              .EndQuery;
                isinuse = sdc.ExecuteCount(q, approvalruleid) > 0;
            }

            // #3 - Check if this approval rule is in use by any levels for a Users rule type:
            if (isinuse == false)
            {
                // A count is never negative, so != 0 here behaves the same as the > 0 used in the
                // other checks.
                isinuse = sdc.ExecuteCount(_usersForRule, approvalruleid) != 0;
            }
            
            // #4 - Check if this approval rule is in use by any auto-approval paths:
            if (isinuse == false)
            {
                isinuse = sdc.ExecuteCount(_numberOfAutoPathsForRule, approvalruleid) > 0;
            }

            if (isinuse == false)
            {
                // The delete filters on both process and rule ID, so a rule under a different
                // process matches no row, result stays false and its conditions are kept.
                result = sdc.Execute(_deleteApprovalRule,
                                     approvalprocessid,
                                     approvalruleid) > 0;

                if (result)
                {
                    // Conditions are removed only after the rule row has actually been deleted,
                    // never for a rule that is still in use or was not found.
                    DeleteConditionsForApprovalRule(datasourcename, approvalruleid);
                }
            }

            // False means either the rule is in use (isinuse true) or no row matched (isinuse
            // false).
            return result;
        }

        /// <inheritdoc />
        public long GetNextLApprovalPathSeqNum(string datasourcename, long approvalprocessid)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(approvalprocessid, nameof(approvalprocessid));

            IDatabaseContext sdc = new DatabaseContext(datasourcename);

            //Get the max path sequence number for this approval process.
            var maxpath = sdc.Execute(_getApprovalPathSeqNumQuery, approvalprocessid).FirstOrDefault();

            // A process with no paths yields 0, so sequence numbering starts at zero, the same
            // base the Set sequence methods use.
            if (maxpath == null)
            {
                return 0;
            }

            // One past the returned row's seqnum; e.g. a returned seqnum of 4 gives 5.
            return maxpath.GetDataObject<approvalpath>().seqnum + 1;
        }

        /// <inheritdoc />
        public IApprovalPath CreateNewApprovalPath(string datasourcename, long approvalprocessid, long ruleid)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(approvalprocessid, nameof(approvalprocessid));
            Guard.VerifyArgumentGreaterThanZero(ruleid, nameof(ruleid));

            IDatabaseContext sdc = new DatabaseContext(datasourcename);

            // The sequence is read before the insert in a separate call, and the two steps are not
            // combined into one statement.
            var nextapprovalpathseq = GetNextLApprovalPathSeqNum(datasourcename, approvalprocessid);

            approvalpath path = new approvalpath
            {
                approvalprocnum = approvalprocessid,
                approvalrulenum = ruleid,
                seqnum = nextapprovalpathseq
            };

            // The path row must exist before the level below is created, because the level is
            // keyed by newpath.ID.
            sdc.Insert(path);
            IApprovalPath newpath = new ApprovalPath(datasourcename, path, _approvalProviderFacade);

            // Every new path starts with one level whose rule ID is 0, accepted because
            // CreateNewLevel does not check ruleid; being the path's first level, it gets sequence
            // 0.
            CreateNewLevel(datasourcename, approvalprocessid, newpath.ID, 0);

            return newpath;
        }

        /// <inheritdoc />
        public long GetNextAutoApprovalPathSeqNum(string datasourcename, long approvalprocessid)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(approvalprocessid, nameof(approvalprocessid));

            IDatabaseContext sdc = new DatabaseContext(datasourcename);

            //Get the max path sequence number for this approval process.
            var maxpath = sdc.Execute(_getAutoApprovalPathSeqNumQuery, approvalprocessid).FirstOrDefault();

            if (maxpath == null)
            {
                return 0;
            }

            return maxpath.GetDataObject<approvalautopath>().seqnum + 1;
        }

        /// <inheritdoc />
        public IAutoApprovalPath CreateNewAutoApprovalPath(string datasourcename, long approvalprocessid, long ruleid)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(approvalprocessid, nameof(approvalprocessid));
            Guard.VerifyArgumentGreaterThanZero(ruleid, nameof(ruleid));

            IDatabaseContext sdc = new DatabaseContext(datasourcename);

            // Auto-approval paths have their own numbering, separate from normal paths, starting
            // at 0.
            var nextapprovalpathseq = GetNextAutoApprovalPathSeqNum(datasourcename, approvalprocessid);

            approvalautopath dbObjectPath = new approvalautopath
                {approvalprocnum = approvalprocessid, approvalrulenum = ruleid, seqnum = nextapprovalpathseq};

            sdc.Insert(dbObjectPath);
            // Unlike the other create methods, no facade is passed, and no level is created for an
            // auto path.
            var approvalPath = new AutoApprovalPath(datasourcename, dbObjectPath);
            
            return approvalPath;
        }

        /// <inheritdoc />
        public long GetNextLevelSeqNum(string datasourcename, long approvalprocessid, long approvalpathid)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(approvalprocessid, nameof(approvalprocessid));
            // The process ID is checked but only the path ID is passed to the query, so levels are
            // numbered per path.
            Guard.VerifyArgumentGreaterThanZero(approvalpathid, nameof(approvalpathid));

            IDatabaseContext sdc = new DatabaseContext(datasourcename);

            //Get the max level sequence number for this approval path.
            var maxlevel = sdc.Execute(_getLevelSeqNumQuery, approvalpathid).FirstOrDefault();

            if (maxlevel == null)
            {
                return 0;
            }

            return maxlevel.GetDataObject<approvallevel1>().seqnum + 1;
        }

        /// <inheritdoc />
        public IApprovalLevel CreateNewLevel(string datasourcename, long approvalprocessid, long approvalpathid, long ruleid)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(approvalprocessid, nameof(approvalprocessid));
            Guard.VerifyArgumentGreaterThanZero(approvalpathid, nameof(approvalpathid));
            // Zero or any other rule ID is accepted, which is what lets CreateNewApprovalPath add
            // a level with no rule.
            Guard.DoNotVerify(ruleid);

            IDatabaseContext sdc = new DatabaseContext(datasourcename);
            var nextsequence = GetNextLevelSeqNum(datasourcename,
                                                   approvalprocessid,
                                                   approvalpathid);

            // New levels always start with approvaltype 1 and minapprovals 1; any other values
            // must be set through other code.
            approvallevel1 lvl = new approvallevel1
            {
                approvalpathnum = approvalpathid,
                approvalrulenum = ruleid,
                approvaltype    = 1,
                minapprovals    = 1,
                seqnum          = nextsequence
            };

            sdc.Insert(lvl);

            return new ApprovalLevel(datasourcename,
                                     lvl,
                                     _approvalProviderFacade);
        }

        /// <inheritdoc />
        public IApprovalUserRule CreateNewUserRule(string datasourcename, long approvallevelid, long ruleid)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(approvallevelid, nameof(approvallevelid));
            Guard.VerifyArgumentGreaterThanZero(ruleid, nameof(ruleid));

            IDatabaseContext sdc = new DatabaseContext(datasourcename);

            // The user rule row only links a level to a rule; no approver rows are written here.
            var rule = new approvaluserrule { approvallevelnum = approvallevelid, approvalrulenum = ruleid };
            sdc.Insert(rule);
            
            return new ApprovalUserRule(datasourcename,
                                        rule,
                                        _approvalProviderFacade);
        }

        /// <inheritdoc />
        public bool IsApprovalPathInUse(string datasourcename, long approvalpathid)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(approvalpathid, nameof(approvalpathid));

            
            IDatabaseContext ddc = new DatabaseContext(datasourcename);
            // Any returned row means the path is in use; no rows means it is not.
            var finder = ddc.Execute(_isApprovalPathInUseQuery, approvalpathid).FirstOrDefault();
            return finder != null;
        }

        /// <inheritdoc />
        public bool IsLevelInUse(string datasourcename, long levelID)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(levelID, nameof(levelID));

            IDatabaseContext sdc = new DatabaseContext(datasourcename);
            // The second argument is a fixed 1L passed to the query alongside the level ID; any
            // pending item counted makes the level in use.
            long findcount = sdc.ExecuteCount(_itemsPendingForLevel,
                                              levelID,
                                              1L);
            return findcount > 0;
        }

        /// <inheritdoc />
        public void DeleteApprovalPath(string datasourcename, long approvalprocessid, long approvalpathid)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(approvalprocessid, nameof(approvalprocessid));
            Guard.VerifyArgumentGreaterThanZero(approvalpathid, nameof(approvalpathid));

            IDatabaseContext sdc = new DatabaseContext(datasourcename);

            //Get the approval levels first for this path, so we can remove the level xref,
            var levels = new HashSet<long>();

            // Level IDs are gathered into a set before the path is deleted, so they are still
            // known afterward and nothing is deleted while results are being read.
            foreach (AggregateDataObject e in sdc.Execute(_getApprovalLevelsForApprovalPathQuery, approvalpathid))
            {
                approvallevel1 arl = e.GetDataObject<approvallevel1>();
                levels.Add(arl.approvallevelnum);
            }

            // Levels and user rules are removed only if the path row was deleted; a path ID under
            // a different process deletes nothing at all.
            if (sdc.Execute(_deleteApprovalPathByID, approvalprocessid, approvalpathid) > 0)
            {
                // Now that the path has been deleted,
                // go ahead and delete its levels and their user rules.
                foreach (long levelid in levels)
                {
                    //Get the list of this levels user rules.
                    var userules = new HashSet<long>();
                    // User rule IDs are collected before the level row goes, for the same reason
                    // the level IDs were collected first.
                    foreach (AggregateDataObject e in sdc.Execute(_getApprovalUserRulesForApprovalLevelIDQuery, levelid))
                    {
                        approvaluserrule arur = e.GetDataObject<approvaluserrule>();
                        userules.Add(arur.approvuserrulenum);
                    }

                    // The level row and its approver cross-reference are removed, then each user
                    // rule and its approver cross-reference; DeleteLevel repeats these steps and
                    // the two should be kept in step.
                    sdc.Execute(_deleteApprovalLevelByID, levelid);
                    sdc.Execute(_deleteLevelxApprover, levelid);
                    foreach (long userruleid in userules)
                    {
                        sdc.Execute(_deleteUserRuleByID, userruleid);
                        sdc.Execute(_deleteUserRulexApprover, userruleid);
                    }
                }
            }
        }

        /// <inheritdoc />
        public void DeleteLevel(string datasourcename, long levelID)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(levelID, nameof(levelID));

            IDatabaseContext sdc = new DatabaseContext(datasourcename);
            var userules = new HashSet<long>();

            // Get the list of this levels user rules.
            foreach (AggregateDataObject e in sdc.Execute(_getApprovalUserRulesForApprovalLevelIDQuery, levelID))
            {
                approvaluserrule arur = e.GetDataObject<approvaluserrule>();
                userules.Add(arur.approvuserrulenum);
            }

            // No in-use check happens here; IsLevelInUse is a separate call. Remaining levels keep
            // their old sequence numbers, leaving a gap until SetLevelSequence is run.
            sdc.Execute(_deleteApprovalLevelByID, levelID);
            sdc.Execute(_deleteLevelxApprover, levelID);
            foreach (long userruleid in userules)
            {
                sdc.Execute(_deleteUserRuleByID, userruleid);
                sdc.Execute(_deleteUserRulexApprover, userruleid);
            }
        }

        /// <inheritdoc />
        public void DeleteUserRule(string datasourcename, long userRuleID)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(userRuleID, nameof(userRuleID));

            IDatabaseContext sdc = new DatabaseContext(datasourcename);

            // Both the user rule row and its approver cross-reference rows are removed; an ID with
            // no rows simply affects nothing.
            sdc.Execute(_deleteUserRuleByID, userRuleID);
            sdc.Execute(_deleteUserRulexApprover, userRuleID);
        }

        /// <inheritdoc />
        public void DeleteAutoApprovalPath(string datasourcename,
                                           long approvalprocessid,
                                           long autoapprovalpathid)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(approvalprocessid, nameof(approvalprocessid));
            Guard.VerifyArgumentGreaterThanZero(autoapprovalpathid, nameof(autoapprovalpathid));
            
            IDatabaseContext sdc = new DatabaseContext(datasourcename);

            //Unlike approval paths and levels, auto approval paths have no xref, so we can just delete the path now.
            sdc.Execute(_deleteAutoApprovalPathByID, approvalprocessid, autoapprovalpathid);
        }

        /// <inheritdoc />
        public void SetApprovalPathSequence(string datasourcename, long[] approvalpathids)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentNotNull(approvalpathids, nameof(approvalpathids));

            // One context serves every update in the loop.
            IDatabaseContext sdc = NewDatabaseContext(datasourcename);

            // The array position becomes the sequence: for [42, 17, 9], path 42 gets 0, 17 gets 1
            // and 9 gets 2. An empty array changes nothing, and an ID given twice ends with its
            // later position.
            for (int i = 0; i < approvalpathids.Length; ++i)
            {
                sdc.Execute(_updatePathSequenceQuery, i, approvalpathids[i]);
            }
        }

        /// <inheritdoc />
        public void SetLevelSequence(string datasourcename, long[] levelIdList)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentNotNull(levelIdList, nameof(levelIdList));

            IDatabaseContext sdc = NewDatabaseContext(datasourcename);

            for (int i = 0; i < levelIdList.Length; ++i)
            {
                // Same position-to-sequence rule as for paths: index i is written as the seqnum of
                // levelIdList[i].
                sdc.Execute(_updateLevelSequenceQuery, i, levelIdList[i]);
            }
        }

        /// <inheritdoc />
        public void SetAutoApprovalPathSequence(string datasourcename, long[] autoapprovalpathids)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentNotNull(autoapprovalpathids, nameof(autoapprovalpathids));

            IDatabaseContext sdc = NewDatabaseContext(datasourcename);

            for (int i = 0; i < autoapprovalpathids.Length; ++i)
            {
                // Auto paths are renumbered the same way, starting at 0 in array order.
                sdc.Execute(_updateAutoPathSequenceQuery, i, autoapprovalpathids[i]);
            }
        }

        /// <inheritdoc />
        public void UpdateLastModifiedTimestamp(string datasourcename, long approvalprocessid, long userID)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(approvalprocessid, nameof(approvalprocessid));
            Guard.VerifyArgumentGreaterThanZero(userID, nameof(userID));

            // The time comes from the data source provider rather than the local clock.
            DateTime time = _approvalProviderFacade.DataSourceProvider
                                                   .GetDataSource(datasourcename)
                                                   .GetDataSourceTime();
            
            IDatabaseContext sdc = new DatabaseContext(datasourcename);

            // Arguments go in the order time, user, process to match the update query's
            // parameters.
            sdc.Execute(_updateApprovalProcTimestamp, time, userID, approvalprocessid);
        }

        /// <inheritdoc />
        public long GetApprovalProcessIdForApprovalLevelId(string datasourcename, long levelID)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(levelID, nameof(levelID));

            var aggregateDataObject = new DatabaseContext(datasourcename).Execute(_getApprovalProcessIDForLevelQuery, levelID).FirstOrDefault();
            // Returns 0 when no row matches; since valid IDs pass a greater-than-zero guard, 0 can
            // be read as not found.
            return aggregateDataObject?.GetDataObject<approvalpath>()?.approvalprocnum ?? 0;
        }

        /// <inheritdoc />
        public DateTime GetApprovalProcessLastUpdated(string datasourcename, long approvalprocessid)
        {
            Guard.StringIsNotNullOrWhitespace(datasourcename, nameof(datasourcename));
            Guard.VerifyArgumentGreaterThanZero(approvalprocessid, nameof(approvalprocessid));

            var aggregateDataObject = new DatabaseContext(datasourcename).Execute(_getApprovalProcessLastUpdatedQuery, approvalprocessid).FirstOrDefault();
            // DateTime.MinValue is returned when the process row is not found.
            return aggregateDataObject?.GetDataObject<approvalprocess>()?.lastupdated ?? DateTime.MinValue;
        }
    }
}
