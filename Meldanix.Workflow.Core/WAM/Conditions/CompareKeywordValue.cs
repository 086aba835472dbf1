namespace Meldanix.Workflow.Core.WAM.Conditions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Meldanix.Common.Core;
    using WorkflowUtils = Meldanix.Workflow.Core.WorkflowUtils;
    using Meldanix.Keywords;
    using FenteLor;
    using Meldanix.Workflow.WAM;
    using Meldanix.Workflow.WAM.Providers;
    using Meldanix.Workflow;
    using Meldanix.Workflow.Core.Trace;
    using Meldanix.Workflow.PropertyBags;
    using Meldanix.Workflow.Shared;
    using Guard = Meldanix.Workflow.Shared.Guard;
    using Meldanix.Workflow.Shared.WAM;

    /// <summary>
    /// Condition that evaluates keyword types associated to a work item.
    /// </summary>
    internal class CompareKeywordValue : ApprovalRuleCondition
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CompareKeywordValue"/> class.
        /// </summary>
        /// <param name="dataSourceName">
        /// Name of the data source.
        /// </param>
        /// <param name="dbObject">
        /// The DB condition object.
        /// </param>
        /// <param name="approvalProviderFacade">
        /// The approval provider facade.
        /// </param>
        internal CompareKeywordValue(string dataSourceName, approvalcondition dbObject, IApprovalProviderFacade approvalProviderFacade)
            : base(dataSourceName, dbObject, approvalProviderFacade)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(dbObject, nameof(dbObject));
            Guard.VerifyArgumentNotNull(approvalProviderFacade, nameof(approvalProviderFacade));
        }

        #region Public Methods

        /// <summary>Evaluates the specified work item against the condition.</summary>
        /// <param name="session">The Meldanix session.</param>
        /// <param name="rule">The parent rule.</param>
        /// <param name="approvalQueue">The approval queue the rule belongs to. Optional.</param>
        /// <param name="scopedPropertyBag">The scoped property bag to use for custom properties during evaluation.</param>
        /// <param name="workItem">The content to approve/deny.</param>
        /// <returns>The evaluation result.</returns>
        public override ConditionEvalResult Evaluate(
            Meldanix.ISession session,
            IApprovalRule rule,
            IApprovalQueue approvalQueue,
            IPropertyBag scopedPropertyBag,
            IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(rule, nameof(rule));
            Guard.DoNotVerify(approvalQueue);
            Guard.VerifyArgumentNotNull(scopedPropertyBag, nameof(scopedPropertyBag));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

            // Work items without keywords cannot match, so they return false instead of throwing.
            IWorkItemWithKeywords iwk = workItem as IWorkItemWithKeywords;
            if (null == iwk)
            {
                // If the WorkItem does not implement IWorkItemWithKeywords we are done
                return ConditionEvalResult.False;
            }

            IWorkflowTrace trace = WorkflowTrace.GetWorkflowTrace(session);

            IConfigurationProperties props = GetProperties();

            // Determine the primary keyword type we're working with
            IKeywordType keyType = GetKeywordType(props, "KeywordTypeID", true);
            if (null == keyType)
            {
                throw new ConditionUnconfiguredException(rule, this);
            }

            // Operator defaults to Equal and Flags to 0 when they are not stored.
            OperatorType op = (OperatorType)props.GetPropertyAsLong("Operator", (long)OperatorType.Equal);
            long flags = props.GetPropertyAsLong("Flags", 0);

            if (OperatorType.KeywordValue == op)
            {
                // This one is tricky because it's not really a filtering app so much as a query mechanism

                // We need to know which segment we have to pull out of the keyword give that we're
                // using a separator character.  We're sticking with what make sense from a user
                // perspective (use 1-index)
                long segNum = props.GetPropertyAsLong("SegmentNumber", 1);

                // Then normalize to 0-index
                --segNum;

                if (segNum >= 0)
                {
                    string separator = props.GetPropertyAsString("SegmentSeparator", ".");

                    // If the type isn't case sensitive, then we're not either
                    bool ignoreCase = !keyType.CaseSensitive;

                    List<string> values = new List<string>();
                    // Flag bit 4 switches from comparing against the configured Value to comparing
                    // against the values of a second keyword type on the same work item.
                    if (FlagUtility.IsFlagSet(flags, 4))
                    {
                        // We're doing a double keyword "filtering like" comparison, so we need the 2nd keyword type
                        IKeywordType keyType2 = GetKeywordType(props, "ComparedToKeywordTypeID", true);
                        if (keyType2 == null)
                        {
                            throw new ConditionUnconfiguredException(rule, this);
                        }

                        // Blank second-type keywords are left out; if none remain, values is empty
                        // and nothing can match.
                        foreach (IKeyword k in iwk.GetKeywordsOfType(keyType2))
                        {
                            // Make sure it's not blank
                            if (!k.IsBlank)
                            {
                                // For back-compat, we'll ignore any segment stuff on this keyword

                                // We'll ignore special boundary values too, but we will make sure we get secure values
                                values.Add(k.GetNormalizedString(ForceSecurityMask.Secure));
                            }
                        }
                    }
                    else
                    {
                        string val = props.GetPropertyAsString("Value", string.Empty);

                        // We'll do a direct comparison against the configured value
                        values.Add(val);
                    }

                    // Check against all values of the type (in case of multivalue) to see if any of them match
                    foreach (IKeyword k in iwk.GetKeywordsOfType(keyType))
                    {
                        // Don't compare against blank values (that's another condition)
                        if (!k.IsBlank)
                        {
                            string keyValue = k.GetValue<string>();
                            // Example: value "10.20.30" with separator "." and SegmentNumber 2
                            // splits into three parts and tests "20"; a value with fewer parts
                            // than the segment number is skipped.
                            string[] segs = keyValue.Split(new[] { separator }, StringSplitOptions.None);
                            if (segs.Length > segNum)
                            {
                                // We've got enough segments, so test it
                                string segment = segs[segNum];

                                for (int i = 0; i < values.Count; ++i)
                                {
                                    trace.Write("Comparing keyword value '{0}' (segment '{1}') to value '{2}' ({3}, {4})", keyValue, segment, values[i], op, ignoreCase ? "case-insensitive" : "case-sensitive");

                                    // The segment is always tested with Equal, whatever op says;
                                    // op only appears in the trace text.
                                    if (WorkflowUtils.CompareObjectValues(session, segment, values[i], OperatorType.Equal, ignoreCase))
                                    {
                                        // A match
                                        return ConditionEvalResult.True;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // We'll be using the normal keyword comparisons

                if (OperatorRequiresValue(op) && FlagUtility.IsFlagSet(flags, 4))
                {
                    IKeywordType comparedToKeyType = GetKeywordType(props, "ComparedToKeywordTypeID", true);
                    if (null == comparedToKeyType)
                    {
                        throw new ConditionUnconfiguredException(rule, this);
                    }

                    // For Not_Equal the loops stop at the first pair that does not compare true;
                    // for other operators at the first pair that does. The single bResult holds
                    // the result of the latest pair compared.
                    bool bSeekFalse = OperatorType.Not_Equal == op;
                    bool bResult = false;
                    bool bFoundComparedToKeyword = false;

                    foreach (IKeyword lhs in iwk.GetKeywordsOfType(keyType))
                    {
                        if (!lhs.IsBlank)
                        {
                            foreach (IKeyword rhs in iwk.GetKeywordsOfType(comparedToKeyType))
                            {
                                if (!rhs.IsBlank)
                                {
                                    if (false == bFoundComparedToKeyword)
                                    {
                                        bFoundComparedToKeyword = true;
                                    }

                                    // The casts assume both keywords are the concrete Keyword
                                    // class; any other IKeyword implementation makes this throw.
                                    bResult = WorkflowUtils.CompareKeyword(session, (Meldanix.Common.Core.Keywords.Keyword)lhs, op, (Meldanix.Common.Core.Keywords.Keyword)rhs, false);

                                    if ((false == bSeekFalse) && bResult)
                                    {
                                        // We found what we were looking for
                                        break;
                                    }
                                    else if (bSeekFalse && (false == bResult))
                                    {
                                        // We found what we weren't looking for
                                        break;
                                    }
                                }
                            }

                            if ((false == bSeekFalse) && bResult)
                            {
                                // We found what we were looking for
                                break;
                            }
                            else if (bSeekFalse && (false == bResult))
                            {
                                // We found what we weren't looking for
                                break;
                            }
                        }
                    }

                    // With Not_Equal and no non-blank keyword of the second type, the result is
                    // forced true.
                    if (bSeekFalse && (false == bFoundComparedToKeyword))
                    {
                        // If we're dealing with an "not equal" against other keywords, and also didn't find the other keyword,
                        // then we'll declare that we didn't find what we weren't looking for and return true.  This is kind of cheating,
                        // but it avoids cluttering the UI.
                        bResult = true;
                    }

                    if (false == bResult)
                    {
                        return ConditionEvalResult.False;
                    }
                    else
                    {
                        return ConditionEvalResult.True;
                    }
                }
                else
                {
                    // We're doing a normal single keyword comparison

                    long currencyFormatID = props.GetPropertyAsLong("CurrencyFormatID", 0);
                    string value = props.GetPropertyAsString("Value", string.Empty);

                    // Value operators need a configured Value; Has_Value and Is_Blank work with an
                    // empty one.
                    if (OperatorRequiresValue(op) && StringUtils.IsNullOrEmpty(value))
                    {
                        throw new ConditionUnconfiguredException(rule, this);
                    }

                    if (WorkflowUtils.CompareKeywords(session, iwk.GetKeywordsOfType(keyType), op, value, false, currencyFormatID, true))
                    {
                        return ConditionEvalResult.True;
                    }
                }
            }

            return ConditionEvalResult.False;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Gets the keyword type identified by the given key in the given property collection.
        /// </summary>
        ///
        /// <param name="props">
        /// The properties holding the keyword type id.
        /// </param>
        ///
        /// <param name="keyTypeEntryName">
        /// The key for the property entry holding the keyword type id in the given <paramref name="props"/>.
        /// </param>
        ///
        /// <param name="throwExceptionOnError">
        /// Not used; the caller decides how to handle a missing keyword type.
        /// </param>
        ///
        /// <returns>
        /// The found keyword type with id in the given <paramref name="props"/> using the given
        /// <paramref name="keyTypeEntryName"/> if the property holds an ID that exists in the database.
        /// </returns>
        private IKeywordType GetKeywordType(IConfigurationProperties props, string keyTypeEntryName, bool throwExceptionOnError)
        {
            Guard.VerifyArgumentNotNull(props, nameof(props));
            Guard.DoNotVerify(keyTypeEntryName);

            long kti = props.GetPropertyAsLong(keyTypeEntryName, 0);

            if (kti <= 0)
            {
                return null;
            }

            return ApprovalProviderFacade.KeywordTypeProvider.GetKeywordType(DataSourceName, kti);
        }

        /// <summary>
        /// Determines whether the given operator requires a value in comparison.
        /// </summary>
        /// <param name="op">
        /// The operator type to test.
        /// </param>
        ///
        /// <returns>
        /// True unless the given <paramref name="op"/> is either
        /// <see cref="OperatorType.Has_Value"/> or <see cref="OperatorType.Is_Blank"/>.
        /// </returns>
        private bool OperatorRequiresValue(OperatorType op)
        {
            // Only Has_Value and Is_Blank test a keyword without a value to compare against; every
            // other operator needs one.
            bool bRequiresValue = true;

            switch (op)
            {
                case OperatorType.Has_Value:
                case OperatorType.Is_Blank:
                {
                    bRequiresValue = false;
                    break;
                }
            }

            return bRequiresValue;
        }

        /// <summary>
        /// Generates the string token that represents the current
        /// configuration of this condition.
        /// </summary>
        /// <returns>
        /// The generated configuration string.
        /// </returns>
        public override string ToString()
        {
            IConfigurationProperties props = GetProperties();

            // ToString reads the same properties as Evaluate but never throws when they are
            // missing; an unknown keyword type shows as "?" and an empty value as "<blank>".
            IKeywordType keyType = GetKeywordType(props, "KeywordTypeID", false);
            string keyTypeName = keyType == null ? "?" : keyType.Name;

            OperatorType op = (OperatorType)props.GetPropertyAsLong("Operator", (long)OperatorType.Equal);

            string valueText = string.Empty;

            long flags = props.GetPropertyAsLong("Flags", 0);
            if (FlagUtility.IsFlagSet(flags, 4))
            {
                // We're doing a double keyword comparison

                IKeywordType comparedToKeywordType = GetKeywordType(props, "ComparedToKeywordTypeID", false);
                if (null != comparedToKeywordType)
                {
                    valueText = comparedToKeywordType.Name;
                }
            }
            else
            {
                valueText = props.GetPropertyAsString("Value", string.Empty);
            }

            // Include the value if there is one
            if (OperatorRequiresValue(op))
            {
                return "[" + ID + "] Compare " + keyTypeName + " " + op + " " + (string.IsNullOrWhiteSpace(valueText) ? ("<blank>") : valueText);
            }
            else
            {
                return "[" + ID + "] Compare " + keyTypeName + " " + op;
            }
        }

        #endregion
    }
}
