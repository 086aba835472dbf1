/*
 * Evaluates an advanced-condition placeholder by walking a chain of field clauses that starts at
 * Root. Each source-placeholder clause tests another placeholder's value and jumps to its true or
 * false target in Conditions, until a clause with another action type names the placeholder whose
 * contents become this one's. resolveValues runs the walk for composition, writing comments and
 * tracking whether a value was inserted. resolvePrompts runs the same branching silently to find
 * an unanswered prompt or a fragment that must be handled first. Both modes share Placeholders,
 * Conditions, CurrentUserPrompt and _isValueInserted.
 */
using Meldanix.Common.Core.DocumentComposition;
using Meldanix.DocumentComposition.Core.Modules;
using Meldanix.DocumentComposition.Shared;
using Meldanix.DocumentComposition.Shared.Composer;
using Meldanix.DocumentComposition.Shared.Data;
using Meldanix.Localization;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using Meldanix.DocumentComposition.Composer;

namespace Meldanix.DocumentComposition.Core.Composer
{
    /// <summary>
    /// PlaceholderContents comes from MatchingCondition, which only the composition walk sets, so
    /// it is empty until that walk reaches a terminal clause.
    /// </summary>
    internal class ExpressionTreePlaceholderData : ConditionPlaceholderData, IExpressionTreePlaceholderData
    {
        private const string ADVANCED_CONDITION = "Advanced Condition";
        private const string SOURCE_PLACEHOLDER = "Source Placeholder";
        /// <summary>
        /// Set by insertValueBasedOnTheActionType for a true branch or the default clause. Fragment
        /// clauses overwrite it with whether their template number is positive, and the other
        /// handled actions only set it to true. When it is true, the walk stops at the next
        /// terminal clause without writing default-condition comments.
        /// </summary>
        private bool _isValueInserted = false;

        public ExpressionTreePlaceholderData(ISession session) : base(session) { }

        #region Properties
        /// <summary>
        /// First clause of the chain; resolveValues rejects a null value.
        /// </summary>
        public FieldClause Root { get; set; }
        /// <summary>
        /// Set in both modes when the walk meets a UserInput or ConditionalPrompt source that has
        /// no value yet; the walk returns that placeholder instead of comparing it.
        /// </summary>
        public PlaceholderData CurrentUserPrompt { get; set; }
        public override PlaceholderContents PlaceholderContents
        {
            get
            {
                if (MatchingCondition != null)
                {
                    return MatchingCondition.PlaceholderContents;
                }
                return PlaceholderContents.Empty;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Composition entry point that runs the full walk with comments and insertion; a missing
        /// Root is treated as a configuration error rather than an empty result.
        /// </summary>
        protected override void resolveValues()
        {
            if (Root != null)
            {
                resolveExpression(Root);
            }
            else
            {
                throw new Meldanix.Core.InvalidConfigurationException("Root should not be null.");
            }
        }

        /// <summary>
        /// Runs the walk without comments or insertion and returns what the caller must handle
        /// before composing: an unanswered prompt, the placeholder of a Fragment clause, or null
        /// when the walk ends on another action. With a null Root the loop never runs, so null is
        /// returned.
        /// </summary>
        internal PlaceholderData resolvePrompts()
        {
            return resolveExpression(Root, true);
        }

        /// <summary>
        /// clause is advanced in place: compareValues replaces it with the true or false target, so
        /// each iteration handles one node. foundClause keeps the latest branch target so the
        /// default path can tell whether any source clause was evaluated.
        /// </summary>
        private PlaceholderData resolveExpression(FieldClause clause, bool checkForPrompts = false)
        {
            try
            {
                PlaceholderData sourcePlaceholderData = null;
                FieldClause foundClause = null;
                while (clause != null)
                {
                    if (clause.ActionType == ActionType.SourcePlaceholder)
                    {
                        if (!Placeholders.TryGetValue(clause.FieldClauseID, out sourcePlaceholderData))
                        {
                            throw new ArgumentOutOfRangeException(string.Format("Source placeholder ({0}) can't be found in the {1} placeholder", clause.FieldClauseID, Name));
                        }

                        // A prompt without a value cannot be compared yet, so it is remembered and
                        // returned; the caller answers it and resolves again.
                        if (sourcePlaceholderData.PlaceholderType is PlaceholderType.UserInput or PlaceholderType.ConditionalPrompt
                            && !sourcePlaceholderData.HasValue)
                        {
                            return CurrentUserPrompt = sourcePlaceholderData;
                        }
                        // Evaluates the clause against the source value and moves clause to the
                        // chosen target, which is also kept for the default path.
                        foundClause = compareValues(ref clause, sourcePlaceholderData, checkForPrompts);
                    }
                    else if (checkForPrompts)
                    {
                        // In prompt mode a terminal Fragment clause hands back its placeholder for
                        // the caller to process; any other terminal action ends the walk with
                        // null.
                        if (clause.ActionType == ActionType.Fragment)
                        {
                            if (!Placeholders.TryGetValue(clause.FieldClauseID, out sourcePlaceholderData))
                            {
                                throw new ArgumentOutOfRangeException(string.Format("Fragment ({0}) can't be found in the {1}", clause.FieldClauseID, Name));
                            }
                            return sourcePlaceholderData;
                        }
                        clause = null;
                    }
                    else
                    {
                        // Any non-source action ends the composition walk: the clause and the
                        // placeholder it names become the match read by PlaceholderContents.
                        MatchingFieldClause = clause;
                        if (!Placeholders.TryGetValue(clause.FieldClauseID, out sourcePlaceholderData))
                        {
                            throw new ArgumentOutOfRangeException(string.Format("Matching placeholder ({0}) can't be found in the {1} placeholder", clause.FieldClauseID, Name));
                        }

                        MatchingCondition = sourcePlaceholderData;

                        // A true branch already recorded an insertion, so the default-condition
                        // comments are skipped. MatchingCondition is still set above.
                        if (_isValueInserted)
                        {
                            break;
                        }

                        Logger.ILogger.LogWithProfile(LogLevel.Trace, "Document Composition", "{PlaceholderString} matched the Default Condition", PlaceholderString(this, ADVANCED_CONDITION));

                        // foundClause stays null when Root itself is terminal, in which case no
                        // source was tested and no default comments are written.
                        if (foundClause != null)
                        {
                            Comments.Add(new DocCompComments(Strings.GetString("STR_DC_SourcePlaceholder"), sourcePlaceholderData.Name));
                            Comments.Add(new DocCompComments(Strings.GetString("STR_DC_Advanced_Condition_EvaluatedTo"), Boolean.FalseString));
                            Comments.Add(new DocCompComments(Strings.GetString("STR_DC_Matched_Default_Condition")));
                            insertValueBasedOnTheActionType(foundClause);
                            Logger.ILogger.LogWithProfile(LogLevel.Trace, "Document Composition", "Advanced Condition will {ConditionActionTypeString}", ConditionActionTypeToString(foundClause));
                        }

                        break;
                    }
                }
            }
            catch (Exception exception)
            {
                // Every failure, including the lookups above, is logged at Error and rethrown, so
                // an unknown clause ID stops this placeholder's resolution.
                Logger.ILogger.LogWithProfile(LogLevel.Error, "Document Composition", exception, (string)null);
                throw;
            }
            // Reached after a composition walk, or when a prompt-mode walk ends on a non-fragment
            // action.
            return null;
        }

        private FieldClause compareValues(ref FieldClause clause, PlaceholderData sourcePlaceholderData, bool checkforPrompts)
        {
            var value = string.Empty;
            if (sourcePlaceholderData != null && !string.IsNullOrEmpty(sourcePlaceholderData.Value as string))
            {
                value = sourcePlaceholderData.Value as string;
            }

            // compare also writes the match comments when not checking for prompts.
            var clauseIsValid = compare(clause, sourcePlaceholderData, checkforPrompts);
            FieldClause foundClause;
            if (clauseIsValid)
            {
                // A branch ID missing from Conditions throws, and resolveExpression logs and
                // rethrows the exception.
                if (!Conditions.TryGetValue(clause.TrueFieldClauseID, out foundClause))
                {
                    throw new ArgumentOutOfRangeException(string.Format("True Condition ({0}) was not found in the Database", clause.TrueFieldClauseID));
                }

                // Comments and insertion happen only on the true branch and only in composition
                // mode. The false branch just moves on, so its outcome is reported by the default
                // path if the chain ends on a terminal clause.
                if (!checkforPrompts)
                {
                    Comments.AddRange(sourcePlaceholderData.Comments);
                    Comments.Add(new DocCompComments(Strings.GetString("STR_DC_Advanced_Condition_EvaluatedTo"), Boolean.TrueString));
                    insertValueBasedOnTheActionType(foundClause);
                }
                clause = foundClause;
            }
            else
            {
                if (!Conditions.TryGetValue(clause.FalseFieldClauseID, out foundClause))
                {
                    throw new ArgumentOutOfRangeException(string.Format("False Condition ({0}) was not found in the Database", clause.FalseFieldClauseID));
                }
                clause = foundClause;
            }

            return foundClause;
        }

        /// <summary>
        /// Records what the chosen clause will insert and updates _isValueInserted; it only writes
        /// comments and log entries. Any exception is logged as a warning and swallowed, so the
        /// walk continues.
        /// </summary>
        private void insertValueBasedOnTheActionType(FieldClause foundClause)
        {
            try
            {
                var actionType = foundClause.ActionType;
                // Action types not listed leave _isValueInserted unchanged.
                switch (actionType)
                {
                    case ActionType.StaticText:
                        if (foundClause.StaticClauseText != null)
                        {
                            Comments.Add(new DocCompComments(Strings.GetString("STR_DC_Inserted_Text")));
                            _isValueInserted = true;
                        }
                        break;
                    case ActionType.Placeholder:
                        if (Placeholders.TryGetValue(foundClause.FieldClauseID, out PlaceholderData ph))
                        {
                            Comments.Add(new DocCompComments(Strings.GetString("STR_DC_Inserted_Placeholder"), ph.Name));
                            _isValueInserted = true;
                        }
                        break;
                    case ActionType.Fragment:
                        // A positive template number counts as inserted even when the template or
                        // fragment lookups below find nothing.
                        _isValueInserted = foundClause.Valtemplatenum > 0;
                        var configModule = new ConfigModule(Session);
                        // The fragment is matched by Valfieldnum among the fragments of template
                        // Valtemplatenum; a null result selects the template-only comment.
                        var fragment = configModule.GetFragments(foundClause.Valtemplatenum).FirstOrDefault(m => m.ID == foundClause.Valfieldnum);
                        var template = configModule.GetTemplate(foundClause.Valtemplatenum);
                        var fragmentName = fragment?.Name;
                        var templateName = template?.Name;

                        // Without a template name no fragment comments are written. The break
                        // leaves only the switch, so the trace entry after it still runs.
                        if (string.IsNullOrEmpty(templateName))
                        {
                            Logger.ILogger.LogWithProfile(LogLevel.Warning, "Document Composition", "Template {TemplateId} could not be found.", foundClause.Valtemplatenum);
                            break;
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(fragmentName))
                            {
                                Comments.Add(new DocCompComments(Strings.GetString("STR_DC_Inserted_Fragment"), fragmentName));
                                Comments.Add(new DocCompComments(Strings.GetString("STR_DC_FromTemplate"), templateName));
                            }
                            else
                            {
                                Comments.Add(new DocCompComments(Strings.GetString("STR_DC_Fragment_Inserted_FromTemplate"), templateName));
                            }
                        }
                        break;
                    // Inserting nothing still counts as a value, which keeps the default-condition
                    // comments from being added.
                    case ActionType.NullContents:
                        _isValueInserted = true;
                        break;
                }
                if (foundClause != null)
                {
                    Logger.ILogger.LogWithProfile(LogLevel.Trace, "Document Composition", "Advanced Condition will {ConditionActionTypeString}", ConditionActionTypeToString(foundClause));
                }
            }
            catch (Exception)
            {
                Logger.ILogger.LogWithProfile(LogLevel.Warning, "Document Composition", "Failed to create comments and logging for condition {FoundClauseId}", foundClause.FieldClauseID);
            }
        }

        /// <summary>
        /// ConditionText holds alternatives separated by ';', tested in order and stopping at the
        /// first that makes the test true, so Equal on "A;B" matches "a" or "b". Because each
        /// alternative is tested alone, NotEqual on "A;B" with source "A" is false for "A" and then
        /// true for "B", so the result is true.
        /// </summary>
        private bool compare(FieldClause clause, PlaceholderData sourcePlaceholderData, bool checkforPrompts = true)
        {
            var isConditionTrue = false;
            // A null placeholder, or a value that is empty or not a string, is compared as the
            // empty string.
            var sourceValue = string.Empty;
            if (sourcePlaceholderData != null && !string.IsNullOrEmpty(sourcePlaceholderData.Value as string))
            {
                sourceValue = sourcePlaceholderData.Value as string;
            }

            // Without condition text only IsEmpty is evaluated; any other type stays false and
            // takes the false branch.
            if (validateConditionText(clause))
            {
                var strSplit = clause.ConditionText.Split(';');
                try
                {
                    // Comparisons run only when Placeholders holds a key equal to Root's
                    // TrueFieldClauseID; otherwise the clause evaluates false.
                    if (Placeholders.TryGetValue(Root.TrueFieldClauseID, out var _))
                    {
                        foreach (var condition in strSplit)
                        {
                            switch (clause.ConditionType)
                            {
                                case ConditionType.Equal:
                                    // Text tests ignore case under the invariant culture.
                                    isConditionTrue = string.Equals(sourceValue, condition, StringComparison.InvariantCultureIgnoreCase);
                                    break;
                                case ConditionType.NotEqual:
                                    isConditionTrue = !string.Equals(sourceValue, condition, StringComparison.InvariantCultureIgnoreCase);
                                    break;
                                case ConditionType.IsGreaterThan:
                                case ConditionType.IsGreaterThanOrEqualTo:
                                case ConditionType.IsLessThan:
                                case ConditionType.IsLessThanOrEqualTo:
                                    // Both sides must parse as doubles: with IsGreaterThan, "12.5"
                                    // against "10" is true, but "abc" against "10" is false.
                                    isConditionTrue = parseAndCompare(sourceValue, condition, clause.ConditionType);
                                    break;
                                case ConditionType.IsEmpty:
                                    isConditionTrue = string.IsNullOrEmpty(sourceValue);
                                    break;
                                case ConditionType.StartsWith:
                                    isConditionTrue = sourceValue.StartsWith(condition, StringComparison.InvariantCultureIgnoreCase);
                                    break;
                                case ConditionType.EndsWith:
                                    isConditionTrue = sourceValue.EndsWith(condition, StringComparison.InvariantCultureIgnoreCase);
                                    break;
                                case ConditionType.Contains:
                                    isConditionTrue = sourceValue.Contains(condition, StringComparison.InvariantCultureIgnoreCase);
                                    break;
                                // Default never matches, so a Default clause always follows its
                                // false branch.
                                case ConditionType.Default:
                                    break;
                                // An unknown condition type throws; the catch below logs and
                                // rethrows it.
                                default:
                                    throw new InvalidOperationException("Unrecognized conditionType");
                            }

                            // Only a match writes comments, recording which alternative matched.
                            if(isConditionTrue)
                            {
                                addCommentsForAdvancedConditionsConditionType(clause, sourcePlaceholderData, checkforPrompts, condition);
                                break;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.ILogger.LogWithProfile(LogLevel.Error, "Document Composition", e, (string)null);
                    throw e;
                }
            }
            return isConditionTrue;
        }

        /// <summary>
        /// In composition mode, records the condition type with the matching alternative and writes
        /// a trace entry; in prompt mode nothing is recorded.
        /// </summary>
        private void addCommentsForAdvancedConditionsConditionType(FieldClause clause, PlaceholderData sourcePlaceholderData, bool checkforPrompts, string condition)
        {
            if (!checkforPrompts)
            {
                Comments.Add(new DocCompComments(Strings.GetString("STR_DC_SourcePlaceholder"), SourcePlaceholderData.Name));
                Comments.Add(new DocCompComments(clause.ConditionType.ToString(), condition));
                Logger.ILogger.LogWithProfile(LogLevel.Trace, "Document Composition", "{AdvancedConditionPlaceholderString} {SourcePlaceholderString} with value {SourcePlaceholderValueString} matched {FieldClauseString}", PlaceholderString(this, ADVANCED_CONDITION), PlaceholderString(sourcePlaceholderData, SOURCE_PLACEHOLDER), SourcePlaceholderValueString(sourcePlaceholderData), FieldClauseString(clause));
            }
        }

        /// <summary>
        /// IsEmpty may have empty ConditionText because it compares against nothing.
        /// </summary>
        private bool validateConditionText(FieldClause clause)
        {
            return (!string.IsNullOrEmpty(clause.ConditionText) || ConditionType.IsEmpty == clause.ConditionType) ? true : false;
        }

        /// <summary>
        /// Both TryParse calls use the current culture, so the accepted decimal and group
        /// separators depend on it.
        /// </summary>
        private static bool parseAndCompare(string sourceValue, string condition, ConditionType type)
        {
            var dSource = 0.0;
            var dCondition = 0.0;

            return Double.TryParse(sourceValue, out dSource)
                && Double.TryParse(condition, out dCondition)
                && compareDoubles(dSource, dCondition, type);
        }

        /// <summary>
        /// Callers pass only the four ordering types; any other type yields false.
        /// </summary>
        private static bool compareDoubles(double dSource, double dCondition, ConditionType type)
        {
            switch (type)
            {
                case ConditionType.IsGreaterThan:
                    return dSource > dCondition;
                case ConditionType.IsGreaterThanOrEqualTo:
                    return dSource >= dCondition;
                case ConditionType.IsLessThan:
                    return dSource < dCondition;
                case ConditionType.IsLessThanOrEqualTo:
                    return dSource <= dCondition;
                default:
                    return false;
            }
        }
        #endregion
    }
}
