/*
 * Wraps one approval rule record, exposing its stored fields and evaluating its tree of conditions
 * against a work item. The conditions are loaded from the data-access facade on first use and
 * cached under one lock. Condition picks the root from that cached list. Update writes the new
 * name and description to the store, copies them onto the in-memory record and, when conditions
 * are deleted, clears both caches so the next read reloads them. Evaluate makes one scoped
 * property bag and passes it down the recursive EvaluateCondition, which combines child results as
 * AND or OR, stopping early, up to a nesting limit.
 */
using System;
using System.Linq;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.WAM.Providers;

namespace Meldanix.Workflow.Core.WAM
{
    internal class ApprovalRule : CoreDataObjectContainerDataSourceBased<approvalrule1>, IDataIndexedById,
        ICoreObjectIndexedById, IDataIndexedByName, ICoreObjectIndexedByName, IApprovalRule
    {
        #region Members

        /// <summary>
        /// Bounds recursion in EvaluateCondition: the root is at depth 0, so a chain of 20 nested
        /// levels (depths 0 to 19) is allowed and a condition reached at depth 20 throws.
        /// </summary>
        private const long MAX_CONDITION_DEPTH = 20;

        /// <summary>
        /// Cached condition list and root condition; both stay null until first read and are reset
        /// to null by Update when conditions are deleted.
        /// </summary>
        private ICoreObjectList<IApprovalRuleCondition> _conditionList;
        private IApprovalRuleCondition _condition;
        private readonly IApprovalProviderFacade _approvalProviderFacade;
        /// <summary>
        /// Shared by both lazy loads and by Update's reset, so a reset cannot interleave with a
        /// load.
        /// </summary>
        private readonly object _lock = new object();

        #endregion

        #region Constructors

        internal ApprovalRule(string dataSourceName, approvalrule1 dbObject,
            IApprovalProviderFacade approvalProviderFacade)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(dbObject, nameof(dbObject));
            Guard.VerifyArgumentNotNull(approvalProviderFacade, nameof(approvalProviderFacade));

            DataSourceName = dataSourceName;
            dataObject = dbObject;
            _approvalProviderFacade = approvalProviderFacade;
        }

        #endregion

        #region IApprovalRule

        public long ID
        {
            get { return dataObject.approvalrulenum; }
        }

        public string Name
        {
            get { return dataObject.approvalrulename; }
        }

        public string Description
        {
            get { return dataObject.approvalruledesc; }
        }

        public long ApprovalProcessID
        {
            get { return dataObject.approvalprocnum; }
        }

        public ApprovalRuleType ApprovalRuleType
        {
            // Plain cast of the stored number with no range check; a value with no matching member
            // still casts, to an unnamed enum value.
            get { return (ApprovalRuleType) dataObject.approvalruletype; }
        }

        /// <summary>
        /// The top level condition on the rule if one exits.
        /// </summary>
        public IApprovalRuleCondition Condition
        {
            get
            {
                // Double-checked lock. GetConditions takes the same lock inside this block, which
                // works because C# locks are reentrant. If no condition has ParentConditionID 0
                // the field stays null, and the lookup reruns on every read.
                if (_condition == null)
                {
                    lock (_lock)
                    {
                        if (_condition == null)
                        {
                            // A condition with ParentConditionID 0 has no parent and is the root;
                            // if several do, only the first in list order is used.
                            _condition = GetConditions().FirstOrDefault(
                                o =>
                                    o.ParentConditionID == 0);
                        }
                    }
                }

                return _condition;
            }
        }

        public ICoreObjectList<IApprovalRuleCondition> GetConditions()
        {
            if (_conditionList == null)
            {
                lock (_lock)
                {
                    if (_conditionList == null)
                    {
                        // Loaded once per instance; later changes in the store are not seen until
                        // Update is called with deleteConditions set.
                        _conditionList =
                            _approvalProviderFacade.ApprovalsDataAccess.GetConditionsForApprovalRule(DataSourceName,
                                ID);
                    }
                }
            }

            return _conditionList;
        }

        /// <summary>
        ///     Update's an approval rule's name, description or conditions.
        /// </summary>
        /// <exception cref="RuleNameAlreadyExistsException">
        ///     If there's another Approval Rule machine with the same name within
        ///     the same approval process.
        /// </exception>
        /// <exception cref="ArgumentNullException">If session is null.</exception>
        public void Update(ISession session, string name, string description, bool deleteConditions)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.StringIsNotNullOrWhitespace(name, nameof(name));
            Guard.DoNotVerify(description);

            // The rule's own ID is passed so that keeping its current name is not counted as a
            // clash; the check is scoped to this rule type and approval process.
            if (_approvalProviderFacade.ApprovalsDataAccess.IsApprovalRuleNameInUse(DataSourceName, ApprovalRuleType,
                name, ApprovalProcessID, ID))
                throw new RuleNameAlreadyExistsException();

            // The store is written before the in-memory record, so if this call throws, the name
            // and description held in memory keep their old values.
            _approvalProviderFacade.ApprovalsDataAccess.UpdateApprovalRule(DataSourceName, ID, name, description,
                deleteConditions);
            dataObject.approvalrulename = name;
            dataObject.approvalruledesc = description;

            if (deleteConditions)
            {
                // Both caches are cleared together under the lock so Condition cannot keep a root
                // from a list that no longer exists.
                lock (_lock)
                {
                    _conditionList = null;
                    _condition = null;
                }
            }

            // A change to a rule counts as a change to its owning approval process.
            _approvalProviderFacade.WorkflowApprovalService.UpdateLastModifiedTimestamp(session, ApprovalProcessID);
        }

        /// <summary>
        /// Evaluates the rule and returns true if the conditions are met, otherwise false.
        /// If no conditions are set on the rule, it will evaluate to false.
        /// </summary>
        public bool Evaluate(ISession session, IApprovalQueue approvalQueue, IWorkItem content)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.DoNotVerify(approvalQueue);
            Guard.VerifyArgumentNotNull(content, nameof(content));

            Trace(session, "Evaluating approval rule {0}...", ToString());

            // Reading Condition here triggers the lazy load of the conditions, so this is the
            // first point that reaches the store.
            if (Condition == null)
            {
                Trace(session, "Approval rule {0} evaluated to false because it contains no conditions", ToString());

                return false;
            }

            bool returnValue;
            // One bag, set to cache retrievals, is shared by every condition evaluated in this
            // call.
            var scopedPropertyBag = _approvalProviderFacade.PropertyBagProvider.CreateScopedPropertyBag(session,
                PropertyBagCachePolicy.CacheRetrievals);

            try
            {
                returnValue = EvaluateCondition(session, approvalQueue, scopedPropertyBag, content, Condition);
                Trace(session, "Approval rule {0} evaluated to {1}.", ToString(), returnValue);
            }
            catch (ConditionUnconfiguredException)
            {
                // Traced and rethrown unchanged so callers can catch this exception type.
                Trace(session, "Failed to evaluate approval rule {0}: It contains a conditon that is not fully configured",
                    ToString());

                //Don't wrap it in an ApprovalException, because this can be normal operation.
                throw;
            }
            catch (Exception e)
            {
                Trace(session, "Failed to evaluate approval rule {0}: {1}", ToString(), e);

                throw;
            }

            return returnValue;
        }

        #endregion

        #region Object

        public override string ToString()
        {
            // For example, ID 42 with name Spend gives "42 'Spend'".
            return $"{ID.ToString()} '{Name}'";
        }

        #endregion

        #region Internal Methods

        private bool EvaluateCondition(ISession session, IApprovalQueue approvalQueue, IPropertyBag scopedPropertyBag,
            IWorkItem content, IApprovalRuleCondition condition)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.DoNotVerify(approvalQueue);
            Guard.DoNotVerify(scopedPropertyBag);
            Guard.VerifyArgumentNotNull(content, nameof(content));
            Guard.VerifyArgumentNotNull(condition, nameof(condition));

            // Evaluation of the root always starts at depth 0.
            return EvaluateCondition(session, approvalQueue, scopedPropertyBag, content, condition, 0);
        }

        /// <summary>Evaluates the condition recursively on all child conditions</summary>
        /// <param name="session">Session to use</param>
        /// <param name="approvalQueue">The approval queue to use</param>
        /// <param name="content">The workitem to evaluate</param>
        /// <param name="condition">The condition to evaluate</param>
        /// <param name="currentDepth">The depth the condition is currently nested</param>
        /// <returns>The boolean result of evaluating the condition.</returns>
        private bool EvaluateCondition(ISession session, IApprovalQueue approvalQueue, IPropertyBag scopedPropertyBag,
            IWorkItem content, IApprovalRuleCondition condition, long currentDepth)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.DoNotVerify(approvalQueue);
            Guard.DoNotVerify(scopedPropertyBag);
            Guard.VerifyArgumentNotNull(content, nameof(content));
            Guard.VerifyArgumentNotNull(condition, nameof(condition));
            Guard.DoNotVerify(currentDepth);

            // The closing trace lambda reads this variable when the using block ends, so it
            // reports the final value set in the switch.
            bool returnValue = false;

            if (currentDepth >= MAX_CONDITION_DEPTH)
            {
                throw new Exception(string.Format(
                    "Unable to evaluate condition in approval rule {0}, as it contains conditions that are too deeply nested",
                    ToString()));
            }

            // The dot prefix is one dot per nesting level, e.g. depth 3 gives "...", so nested
            // conditions are indented in the trace.
            using (WorkflowTrace.GetWorkflowTrace(session).WriteScoped(
                WorkflowTraceLevel.Niche,
                () => string.Format("{0} Evaluating condition '{1}'...", new string('.', Convert.ToInt32(currentDepth)), condition),
                () => string.Format("{0} Condition '{1}' evaluated to {2}", new string('.', Convert.ToInt32(currentDepth)), condition, returnValue)))
            {
                ConditionEvalResult conditionEvalResult =
                    condition.Evaluate(session, this, approvalQueue, scopedPropertyBag, content);

                switch (conditionEvalResult)
                {
                    case ConditionEvalResult.AndCondition:
                    case ConditionEvalResult.OrCondition:
                        // An AND or OR with no children is false; an empty AND does not count as
                        // true.
                        if (condition.GetChildConditions(this).Count == 0)
                        {
                            returnValue = false;
                            break;
                        }

                        // AND starts true and a false child overturns it; OR starts false and a
                        // true child proves it. Example: AND over children true, false, true stops
                        // at the second with false, and the third is never evaluated.
                        if (conditionEvalResult == ConditionEvalResult.AndCondition)
                            returnValue = true;
                        else
                            returnValue = false;

                        // Children are evaluated in list order, each one level deeper, so the
                        // order decides which children are skipped by an early stop.
                        foreach (IApprovalRuleCondition childCondition in condition.GetChildConditions(this))
                        {
                            if (EvaluateCondition(session, approvalQueue, scopedPropertyBag, content, childCondition,
                                currentDepth + 1))
                            {
                                // A true child ends an OR at once; for AND it changes nothing and
                                // the loop goes on.
                                if (conditionEvalResult == ConditionEvalResult.OrCondition)
                                {
                                    returnValue = true;
                                    break;
                                }
                            }
                            else //If we have an AND Condition and the childCondition evaluates it to FALSE then exit returning false.
                            {
                                // A false child ends an AND at once; for OR the loop goes on, and
                                // if no child is true the result stays false.
                                if (conditionEvalResult == ConditionEvalResult.AndCondition)
                                {
                                    returnValue = false;
                                    break;
                                }
                            }
                        }

                        break;
                    // A leaf condition's own result is used directly, with no children consulted.
                    case ConditionEvalResult.True:
                        returnValue = true;
                        break;
                    case ConditionEvalResult.False:
                        returnValue = false;
                        break;
                    // Any other result value is not handled and throws a plain Exception naming
                    // the rule, the condition and the result.
                    default:
                        throw new Exception(string.Format("Rule {0} Condition '{1}' evaluated to result {2})",
                            ToString(), condition,
                            conditionEvalResult));
                }
            }

            return returnValue;
        }

        /// <exception cref="ArgumentNullException">If value of session is null.</exception>
        /// <exception cref="ArgumentNullException">If value of message is null.</exception>
        /// <exception cref="ArgumentException">If value of message is empty.String passed in is empty.</exception>
        /// <exception cref="ArgumentException">If message is empty. String passed in is empty.</exception>
        private void Trace(ISession session, string message, params object[] args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.StringIsNotNullOrWhitespace(message, nameof(message));
            Guard.DoNotVerify(args);

            // Every trace from this class is written at Niche level through the session's workflow
            // trace.
            WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Niche, 1, message, args);
        }

        #endregion
    }
}
