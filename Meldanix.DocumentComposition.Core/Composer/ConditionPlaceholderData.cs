/*
 * Resolves a condition placeholder by comparing the source placeholder's value with a set of
 * condition clauses, then stands in for the placeholder tied to the chosen clause. Conditions and
 * Placeholders are both keyed by FieldClauseID, so a matched clause is turned into its placeholder
 * through that ID. Resolution runs the first time MatchingCondition or MatchingFieldClause is read
 * while no matching placeholder is held. Reset clears both, so the next read resolves again.
 * Content flags and the value are then read through the matched placeholder, and each resolution
 * adds trace comments and trace log entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common.Core.DocumentComposition;
using Meldanix.DocumentComposition.Shared;
using Meldanix.DocumentComposition.Shared.Composer;
using Meldanix.DocumentComposition.Shared.Data;
using Microsoft.Extensions.Logging;
using Meldanix.Logging;
using Meldanix.Localization;
using Meldanix.DocumentComposition.Core.Modules;
using Meldanix.DocumentComposition.Composer;

namespace Meldanix.DocumentComposition.Core.Composer
{

    /// <summary>
    /// Placeholder Data of type Condition
    /// </summary>
    internal class ConditionPlaceholderData : PlaceholderData, IConditionPlaceholderData
    {
        /// <summary>
        /// Backing fields read by the getters and written by resolveValues; a null
        /// _matchingPlaceholderData is what marks the condition as unresolved.
        /// </summary>
        private PlaceholderData _matchingPlaceholderData;
        private FieldClause _matchingFieldClause;

        #region Construct

        /// <summary>
        /// Starts with empty clause and placeholder maps and no default, so until they are filled
        /// every resolution falls back to the source placeholder.
        /// </summary>
        public ConditionPlaceholderData(ISession session)
        {
            Session = session;
            Placeholders = new Dictionary<long, PlaceholderData>();
            Conditions = new Dictionary<long, FieldClause>();
            DefaultCondition = null;
            DefaultFieldClause = null;
        }

        #endregion Construct

        #region Properties and Property access methods

        /// <summary>
        /// Input to the condition - what's in the input placeholder which has been resolved against MMD
        /// </summary>
        public PlaceholderData SourcePlaceholderData
        {
            get;
            set;
        }

        /// <summary>
        /// Placeholder to insert for each clause, keyed by the same FieldClauseID used in
        /// Conditions; resolveValues indexes it directly with a matched clause's ID.
        /// </summary>
        public Dictionary<long, PlaceholderData> Placeholders
        {
            get;
            set;
        }

        /// <summary>
        /// Candidate clauses keyed by FieldClauseID; their ConditionText is compared with the
        /// source placeholder's value.
        /// </summary>
        public Dictionary<long, FieldClause> Conditions
        {
            get;
            set;
        }

        /// <summary>
        /// The MC Placeholder that matched our input - so we can insert the value of it later on
        /// </summary>
        public PlaceholderData MatchingCondition
        {
            get
            {
                // Only a null field triggers resolution, so a resolved match, even one that is the
                // source placeholder itself, is reused until Reset.
                if (_matchingPlaceholderData == null)
                {
                    resolveValues();
                }

                return _matchingPlaceholderData;
            }
            internal set
            {
                _matchingPlaceholderData = value;
                // The static-text adjustment applies only to a non-prompt placeholder that already
                // has a value, and only when the clause currently held has a quoted, non-empty
                // string.
                if (shouldEvaluateNonPromptMatchingCondition())
                {
                    var matchingConditionValue = _matchingPlaceholderData.Value.ToString();
                    if (shouldEvaluateStaticText())
                    {
                        // When the clause holds a quoted static string, its last character is
                        // swapped for a space in both the clause text and the matching value.
                        // "Yes!" becomes "Yes ". The length check in shouldEvaluateStaticText
                        // and the length check on the matching value keep Substring from getting a length of -1.
                        _matchingFieldClause.StaticClauseText = _matchingFieldClause.StaticClauseText.Substring(0, _matchingFieldClause.StaticClauseText.Length - 1) + " ";
                        _matchingPlaceholderData.Value = matchingConditionValue.Length > 0
                            ? matchingConditionValue.Substring(0, matchingConditionValue.Length - 1) + " "
                            : matchingConditionValue;
                    }
                }
            }
        }

        /// <summary>
        /// The WD Field Clause that was identified as our matching case - so we know how the value of the MC Placeholder will inform us on what to do with it later on
        /// </summary>
        public FieldClause MatchingFieldClause
        {
            get
            {
                // Checks the placeholder field rather than the clause field, so an unresolved
                // condition resolves here too. A condition that resolved without a matched clause
                // returns the held clause, possibly null, without resolving again.
                if (_matchingPlaceholderData == null)
                {
                    resolveValues();
                }

                return _matchingFieldClause;
            }
            internal set
            {
                _matchingFieldClause = value;
            }
        }

        public FieldClause DefaultFieldClause
        {
            get;
            set;
        }

        public PlaceholderData DefaultCondition
        {
            get;
            set;
        }

        /// <summary>
        /// Reads come from the source placeholder while writes go to the base class, so a name that
        /// is set is not what this getter returns.
        /// </summary>
        public override string Name
        {
            get
            {

                return SourcePlaceholderData.Name;
            }
            set
            {
                base.Name = value;
            }
        }



        /// <summary>
        /// This and the flag properties below read through MatchingCondition, so whichever of them
        /// is read first triggers resolution.
        /// </summary>
        public override PlaceholderContents PlaceholderContents
        {
            get
            {
                return MatchingCondition.PlaceholderContents;
            }
        }

        public override bool MatchDestinationStyle
        {
            get
            {
                return MatchingCondition.MatchDestinationStyle;
            }
        }

        public override bool IsTable
        {
            get
            {
                return MatchingCondition.IsTable;
            }
        }

        public override bool IsList
        {
            get
            {
                return MatchingCondition.IsList;
            }
        }

        public override bool IsBase64Image
        {
            get
            {
                return MatchingCondition.IsBase64Image;
            }
        }

        /// <summary>
        /// Uses the field instead of MatchingCondition, so reading Required never starts
        /// resolution; before resolution only the condition's own flag counts.
        /// </summary>
        public override bool Required
        {
            get
            {
                return base.Required
                    || (_matchingPlaceholderData != null && _matchingPlaceholderData.Required);
            }
            set
            {
                base.Required = value;
            }
        }

        #endregion Properties and Property Access Methods

        #region Methods

        /// <summary>
        /// Setting both to null makes the next read of MatchingCondition or MatchingFieldClause
        /// resolve again against the source's current value.
        /// </summary>
        public void Reset()
        {
            MatchingCondition = null;
            MatchingFieldClause = null;
        }

        /// <summary>
        /// Returns the matched clause's placeholder value, or the source placeholder's own value
        /// when neither a clause nor a default matched.
        /// </summary>
        protected override object getValue()
        {
            return MatchingCondition.Value;
        }

        /// <summary>
        /// Resolve the Private Member data of the condition, updating MMD Properties from the WD Placeholders and Identifying the Matching Condition and Matching Field Clause
        /// </summary>
        protected virtual void resolveValues()
        {
            try
            {
                // Scoped Place Holder needs to be a placeholder that will be changing on each iteration
                // Aka a condition, repeater, table. it should usually just be a condition that is directly under the repeater or table.

                if (ScopedRepeaterPlaceholderData != null && SourcePlaceholderData != null)
                {
                    // Passes the repeater scope down so the source placeholder yields the value
                    // for the current iteration before it is compared.
                    SourcePlaceholderData.ScopedRepeaterPlaceholderData = ScopedRepeaterPlaceholderData;
                }

                // Default out matching condition
                MatchingCondition = SourcePlaceholderData;

                // Find the Condition that evaluates to True and set the ...'True' Matching Condition
                FieldClause matchFieldClause = Conditions.Values.FirstOrDefault(fc =>
                    string.Equals(fc.ConditionText, SourcePlaceholderData.Value as string, StringComparison.InvariantCultureIgnoreCase));

                // The lookup above ignores case with invariant rules, so a source value "yes"
                // matches a clause whose ConditionText is "YES"; a source value that is not a
                // string is compared as null.
                if (matchFieldClause != null)
                {
                    // Create comments (used for trace logs)
                    if (StringUtils.IsNotNullOrEmpty(MatchingCondition.Value?.ToString()))
                    {
                        // MatchingCondition is still the source placeholder here, so the comment
                        // records the source value, or blank when it is empty.
                        Comments.Add(new DocCompComments(Strings.GetString("STR_DC_Placeholder_Value_Is"), SourcePlaceholderData.Value.ToString()));
                    }
                    else
                    {
                        Comments.Add(new DocCompComments(Strings.GetString("STR_DC_Placeholder_Value_Matches"), Strings.GetString("STR_RC_BLANK")));
                    }
                    // The clause ID must be a key in Placeholders; a missing key throws, which the
                    // catch below logs and rethrows.
                    MatchingCondition = Placeholders[matchFieldClause.FieldClauseID];
                    _matchingFieldClause = matchFieldClause;
                    // For Results and ExcelExpression clauses, adds the clause details and a
                    // "True" evaluation to the trace comments.
                    insertCommentsBasedOnActionConditionType(matchFieldClause, "True");
                }
                // If we didn't match a condition - is there a default, if so then MatchingCondition is the Default Condition
                else if (DefaultCondition != null && DefaultFieldClause != null)
                {
                    // The default is used only when both the default placeholder and its clause
                    // are set; with either missing, the source placeholder stays the match.
                    MatchingCondition = DefaultCondition;
                    _matchingFieldClause = DefaultFieldClause;
                    // Also assigned to the local so the trace log below reports the default clause
                    // instead of no match.
                    matchFieldClause = DefaultFieldClause;
                    Comments.Add(new DocCompComments(Strings.GetString("STR_DC_Matched_Default_Condition")));
                }
                else if (SourcePlaceholderData.Value != null)
                {
                    // With no match and no default, MatchingCondition stays the source
                    // placeholder; this comment is added only when the source has a value.
                    Comments.Add(new DocCompComments(Strings.GetString("STR_DC_Condition_Did_not_Match")));
                }

                // Receives null when nothing matched, which writes a single no-match trace entry.
                writeToTraceLog(matchFieldClause);
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing Placeholders key, is logged as an error and
                // rethrown to whoever read the property.
                Logger.ILogger.LogWithProfile(LogLevel.Error, "Document Composition", ex, null);
                throw;
            }

        }

        /// <summary>
        /// Builds the action text for the trace log. For example, a fragment clause with
        /// Valtemplatenum 0 and Valfieldnum 12, whose fragment is named Intro, gives "insert
        /// Fragment Local.12(Intro)"; Valtemplatenum 5 with Valfieldnum 0 gives "insert Fragment
        /// 5", plus a name only if a fragment with ID 0 exists.
        /// </summary>
        protected string ConditionActionTypeToString(FieldClause fieldClause)
        {
            string result = string.Empty;
            switch (fieldClause.ActionType)
            {
                case ActionType.InsertFragment:
                    ConfigModule configModule = new ConfigModule(Session);
                    // Searches the clause's template when Valtemplatenum is positive, otherwise
                    // this placeholder's own template, and takes the name of the fragment whose ID
                    // equals Valfieldnum; no hit leaves the name null.
                    string fragmentName = configModule
                        .GetFragments(fieldClause.Valtemplatenum > 0
                            ? fieldClause.Valtemplatenum
                            : TemplateID)
                        .FirstOrDefault(f => f.ID == fieldClause.Valfieldnum)?.Name;
                    string fragmentTemplateId = fieldClause.Valtemplatenum > 0
                        ? fieldClause.Valtemplatenum.ToString()
                        : "Local";
                    string fragmentId = fieldClause.Valfieldnum > 0
                        ? "." + fieldClause.Valfieldnum.ToString()
                        : string.Empty;
                    string fragmentName_string = string.IsNullOrEmpty(fragmentName)
                        ? string.Empty
                        : $"({fragmentName})";

                    result = $"insert Fragment {fragmentTemplateId}{fragmentId}{fragmentName_string}";
                    break;
                case ActionType.InsertPlaceholder:
                    if (!Placeholders.TryGetValue(
                            fieldClause.FieldClauseID,
                            out PlaceholderData valPlaceholderData
                            )
                        )
                    {
                        // A clause with no entry in Placeholders is described using the current
                        // match instead.
                        valPlaceholderData = MatchingCondition;
                    }

                    result = "insert " + PlaceholderString(valPlaceholderData);
                    break;
                case ActionType.InsertStaticText:
                    result = "insert String: \"" + fieldClause.StaticClauseText + "\"";
                    break;
                case ActionType.InsertNothing:
                // InsertNothing and any unlisted action type share this text.
                default:
                    result = "insert nothing";
                    break;
            }

            return result;
        }

        /// <summary>
        /// Formats as "&lt;type&gt; TemplateID.PlaceholderID(Name)", for example "Placeholder
        /// 3.17(Amount)" when no type is given; a null placeholder gives an empty string.
        /// </summary>
        protected string PlaceholderString(PlaceholderData placeholderData, string placeholderType = null)
        {
            string result = string.Empty;
            if (placeholderData != null)
            {
                string placeholderType_string = string.IsNullOrEmpty(placeholderType)
                    ? "Placeholder"
                    : placeholderType;

                result = $"{placeholderType_string} {placeholderData.TemplateID}.{placeholderData.PlaceholderID}({placeholderData.Name})";
            }

            return result;
        }

        /// <summary>
        /// Returns "Blank" for a null or empty value and an empty string for a null placeholder.
        /// </summary>
        protected string SourcePlaceholderValueString(PlaceholderData sourcePlaceholderData)
        {
            string result = string.Empty;
            if (sourcePlaceholderData != null)
            {
                result = string.IsNullOrEmpty(sourcePlaceholderData.Value?.ToString())
                    ? "Blank"
                    : sourcePlaceholderData.Value.ToString();
            }

            return result;
        }

        /// <summary>
        /// Example: ID 4, type Results, text "Yes" gives "4(Results.Yes)"; empty text gives
        /// "4(Results)"; a Default clause gives just "4"; a null clause gives an empty string.
        /// </summary>
        protected string FieldClauseString(FieldClause fieldClause)
        {
            string result = string.Empty;
            if (fieldClause != null)
            {
                string conditionText = !string.IsNullOrEmpty(fieldClause.ConditionText)
                    ? "." + fieldClause.ConditionText
                    : string.Empty;

                string conditionString = fieldClause.ConditionType == ConditionType.Default
                    ? string.Empty
                    : $"({fieldClause.ConditionType}{conditionText})";

                result = $"{fieldClause.FieldClauseID}{conditionString}";
            }

            return result;
        }

        /// <summary>
        /// Puts the right comments in the trace for the field Actions
        /// </summary>
        /// <param name="fieldClause"></param>
        /// <param name="trueorfalse"></param>
        private void insertCommentsBasedOnActionConditionType(FieldClause fieldClause, string trueorfalse)
        {
            // Only Results and ExcelExpression clauses add comments; every other condition type
            // adds none.
            switch (fieldClause.ConditionType)
            {
                // Var="xxx"
                case ConditionType.Results:
                    Comments.Add(new DocCompComments(fieldClause.ConditionType.ToString(), fieldClause.ConditionText));
                    Comments.Add(new DocCompComments(Strings.GetString("STR_DC_Condition_EvaluatedTo"), trueorfalse));
                    break;
                case ConditionType.ExcelExpression:
                    Comments.Add(new DocCompComments(Strings.GetString("STR_DC_Condition_EvaluatedTo"), trueorfalse));
                    break;
            }
        }

        private void writeToTraceLog(FieldClause fieldClause)
        {
            if (fieldClause == null)
            {
                Logger.ILogger.LogWithProfile(
                    LogLevel.Trace,
                    "Document Composition",
                    "{PlaceholderString}: no matching Condition found",
                    PlaceholderString(this)
                    );
                return;
            }
            // Labels the clause as the default when it equals DefaultFieldClause, which is what
            // the default branch of resolveValues passes in.
            string defaultCondition = DefaultFieldClause != null && fieldClause == DefaultFieldClause
                ? "Default Condition"
                : "Condition";

            // Two trace entries follow: which clause the source value matched, then what that
            // clause's action will insert.
            Logger.ILogger.LogWithProfile(
                LogLevel.Trace,
                "Document Composition",
                "{PlaceholderString} with value {SourcePlaceholderValueString} matched {DefaultConditionString} {FieldClauseString}",
                PlaceholderString(this),
                SourcePlaceholderValueString(SourcePlaceholderData),
                defaultCondition,
                FieldClauseString(fieldClause)
                );

            Logger.ILogger.LogWithProfile(
                LogLevel.Trace,
                "Document Composition",
                "Condition {FieldClauseId} will {ConditionActionTypeString}",
                fieldClause.FieldClauseID,
                ConditionActionTypeToString(fieldClause)
                );
        }

        /// <summary>
        /// True only for a non-prompt placeholder that has a value; a null placeholder, as set by
        /// Reset, skips the static-text change.
        /// </summary>
        private bool shouldEvaluateNonPromptMatchingCondition()
        {
            return _matchingPlaceholderData != null
                && !_matchingPlaceholderData.IsPrompt()
                && _matchingPlaceholderData.Value != null;
        }

        /// <summary>
        /// Requires a held clause flagged QuotedString with at least one character of static text.
        /// </summary>
        private bool shouldEvaluateStaticText()
        {
            return _matchingFieldClause != null
                && _matchingFieldClause.QuotedString
                && _matchingFieldClause.StaticClauseText.Length > 0;
        }

        #endregion Methods
    }
}
