using System.Collections.Generic;
using System.Linq;
using System.Xml.XPath;
using Meldanix.Common.Core.DocumentComposition;
using Meldanix.Common.Core.Keywords;
using Meldanix.DocumentComposition.Core.Data;
using Meldanix.DocumentComposition.Shared;
using Meldanix.DocumentComposition.Shared.Composer;
using Meldanix.DocumentComposition.Shared.Data;
using Meldanix.Keywords;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.Services;
using Microsoft.Extensions.Logging;
using Meldanix.DocumentComposition.Composer;

namespace Meldanix.DocumentComposition.Core.Composer
{
    /// <summary>
    /// Models the PlaceholderData needed for Repeating Placeholders.
    /// Could have used an interface rather than just inheriting from Base Class
    /// but there are probably some blocks I would have to duplicate for
    /// no reason at this time.
    /// </summary>
    public class RepeatingPlaceholderData : PlaceholderData, IRepeatingPlaceholderData
    {
        private ConfigDataAccess _dataAccess;
        private Repeater _repeater;
        private readonly XPathNavigator _scopedNavigator;
        private IKeywordRecord _mikgInstance;

        private readonly List<RepeatingPlaceholderData> _expandedPlaceholderDatas;
        private Fragment _localRepeaterFragment;
        private int _currentPos;

        private long _docID;
        private IDocument _sourceDocument;

        /// <summary>
        /// Public constuctor supporting creating the original Repeater.
        /// </summary>
        public RepeatingPlaceholderData(PlaceholderCache cache, TemplateField repeatingField, long sourceDocID = 0)
            : this()
        {
            PlaceholderCache = cache;
            Field = repeatingField;
            _docID = sourceDocID;
        }

        private RepeatingPlaceholderData()
        {
            _expandedPlaceholderDatas = new List<RepeatingPlaceholderData>();
        }

        /// <summary>
        /// Private constructor supporting building child Repeaters from XPath.
        /// </summary>
        private RepeatingPlaceholderData(PlaceholderCache cache, TemplateField repeatingField,
            XPathNavigator scopedNavigator, int currentPos, Repeater repeater, Fragment repeaterFragmentToCompose)
            : this(cache, repeatingField)
        {
            _scopedNavigator = scopedNavigator;

            initializeValues(currentPos, repeater, repeaterFragmentToCompose);
        }

        /// <summary>
        /// Private constructor supporting building child Repeaters from Mikg.
        /// </summary>
        private RepeatingPlaceholderData(PlaceholderCache cache, TemplateField repeatingField, IKeywordRecord mikgInstance, int currentPos, Repeater repeater, Fragment repeaterFragmentToCompose)
            : this(cache, repeatingField)
        {
            _mikgInstance = mikgInstance;

            initializeValues(currentPos, repeater, repeaterFragmentToCompose);
        }

        /// <summary>
        /// We can never MatchDestinationStyle, and always expect an inline Fragment.
        /// </summary>
        public override PlaceholderContents PlaceholderContents => PlaceholderContents.Fragment;

        /// <summary>
        /// Returns a list of this object, with each element being a child RepeatingBuildIteration.
        /// This propert does not mutate and can be called multiple times with the same results.
        /// </summary>
        public List<RepeatingPlaceholderData> ExpandedRepeatingPlaceholderNodes
        {
            get
            {
                // The original repeater re-evaluates its query on every read. Each read builds new
                // child objects, and each child draws a fresh local ID from the cache, so repeated
                // reads give equal content but not the same instances.
                return IsOriginalRepeater ? expand() : _expandedPlaceholderDatas;
            }
        }


        //** The XPath node that the XPath is based on, used for auto generating scoped content
        public override XPathNavigator XPathNavigator => _scopedNavigator ?? base.XPathNavigator;

        // ReSharper disable once MemberCanBePrivate.Global -- not currently used, but could be

        /// <summary>
        /// The MIKG instance of the set of keywords to be used for this repeater instance.
        /// Might be null.  DO NOT CALL IF IsOriginalRepeater (code protects; but other utilization pattern should be careful.)
        /// </summary>
        public IKeywordRecord MIKGInstance => _mikgInstance;

        /// <summary>
        /// Indicates if this is the original repeater rather than one of its scoped instances.
        /// </summary>
        public bool IsOriginalRepeater => _scopedNavigator == null && _mikgInstance == null;

        /// <summary>
        /// Data access used to load the repeater configuration, created on first use.
        /// </summary>
        private ConfigDataAccess dataAccess => _dataAccess ?? (_dataAccess = new ConfigDataAccess(Session.DataSourceName));

        /// <summary>
        /// The repeater definition of this field, loaded on first use.
        /// </summary>
        public Repeater Repeater => _repeater ?? (_repeater = dataAccess.GetRepeater(Field.RepeaterID));

        /// <summary>
        /// Accessor for the original Navigator, used to iterate from if only from a certain id
        /// </summary>
        public XPathNavigator RootNavigator => base.XPathNavigator;

        /// <summary>
        /// The full IDocument object of the optionally designated source data document.
        /// Returns null if no source document was set.
        /// </summary>
        public IDocument SourceDocument => _sourceDocument ?? (_sourceDocument = ItemCacher.GetDocument((Meldanix.Core.Session)Session, _docID));

        /// <summary>
        /// Get Keyword Records to use with MIKG queries
        /// </summary>
        public ICoreObjectList<IKeywordRecord> KeywordRecords
        {
            get
            {
                // A source document ID of zero or less means no source document, so there are no
                // keyword records and no document load is attempted.
                if (_docID <= 0) {
                    return null;
                }
                return ((IKeywordContainer)SourceDocument)?.KeywordRecords;
            }
        }

        /// <summary>
        /// Convenience method that builds a Fragment from the information in the XPath
        /// Nodeset. 
        /// </summary>
        protected override object getValue()
        {
            // The original repeater is never logged here; only the expanded instances report their
            // position.
            if (!IsOriginalRepeater) {
                writeToTraceLog();
            }

            addCommentsForRepeatingPlaceholder();

            return _localRepeaterFragment;
        }

        private void initializeValues(int currentPos, Repeater repeater, Fragment repeaterFragmentToCompose)
        {
            _localRepeaterFragment = repeaterFragmentToCompose;

            if (repeaterFragmentToCompose != null) {
                // Back-reference from the fragment to this instance, which nested repeaters in the
                // fragment read as their enclosing scope.
                _localRepeaterFragment.ScopedRepeaterPlaceholderData = this;
            }

            _currentPos = currentPos;
            _repeater = repeater;
            // Every scoped child takes a new local ID, so several instances of one template field
            // stay distinct in the placeholder cache.
            PlaceholderID = PlaceholderCache.getNewLocalID();
        }

        /// <summary>
        /// Used instead of getValue to build a collection of the child XPaths to process.
        /// </summary>
        private List<RepeatingPlaceholderData> expand()
        {
            var retVal = new List<RepeatingPlaceholderData>();

            if (IsOriginalRepeater) {
                switch (Repeater.RepeaterType) {
                    case RepeaterType.XPathRepeater:
                        expandXPathRepeater(retVal);
                        break;
                    case RepeaterType.MikgRepeater:
                        expandMikgRepeater(retVal);
                        break;
                    default:
                        // Only XPath and keyword repeaters can be expanded. Any other type throws
                        // instead of silently producing nothing.
                        throw new System.ArgumentOutOfRangeException($"Unknown type for Repeating Placeholder ({Repeater.Name}).");
                }
            }

            return retVal;
        }

        private void expandXPathRepeater(List<RepeatingPlaceholderData> retVal)
        {
            // An original repeater with no base navigator has no data to query, so it produces no
            // instances.
            if (XPathNavigator == null) {
                return;
            }

            // An empty query is logged as a warning and yields no instances instead of an
            // evaluation error.
            if (string.IsNullOrEmpty(Repeater.XPathText)) {
                Logger.ILogger.LogWithProfile(LogLevel.Warning, "Document Composition",
                    "Repeating Placeholder's ({RepeaterName}) XPath is empty.", Repeater.Name);
                return;
            }

            try {
                object result
                    = RootNavigator.Evaluate(
                        Meldanix.Common.Core.DocumentComposition.Utility.CreateDefaultNamespaceXPath(Repeater.XPathText, XPathNavigator, NamespaceManager),
                        NamespaceManager);

                if (result is XPathNodeIterator childNodeIt) {
                    // The counter numbers children from 1 and only advances when a child is
                    // actually created. Three usable matches give positions 1, 2, 3 and leave the
                    // counter at 4, so a value of 1 afterwards means nothing was produced.
                    int counter = 1;
                    foreach (XPathNavigator childNav in childNodeIt) {
                        // For a nested repeater the query still runs from the root. Only nodes
                        // under the enclosing instance's node are kept, so one outer instance does
                        // not pick up items that belong to its siblings.
                        if (ScopedRepeaterPlaceholderData == null ||
                            ScopedRepeaterPlaceholderData.XPathNavigator.IsDescendant(childNav)) {
                            RepeatingPlaceholderData phData = createAutoGenRepeaterRef(ref counter, scopedNavigator: childNav);
                            retVal.Add(phData);
                        }
                    }

                    // Matches that were filtered out of scope, or that had no fragment to compose,
                    // also leave the counter at 1. The warning therefore covers all of these
                    // cases.
                    if (counter == 1) {
                        Logger.ILogger.LogWithProfile(LogLevel.Warning, "Document Composition", IsScoped ?
                            $"Interior Repeating Placeholder ({Repeater.Name}) does not have valid XPath in this scope."
                            : $"Nothing was inserted using Repeating Placeholder ({Repeater.Name}).");
                    }
                }
                else {
                    // Queries that return a number, string or boolean end up here. Only node sets
                    // can drive a repeater.
                    Logger.ILogger.LogWithProfile(LogLevel.Warning, "Document Composition",
                        $"The XPath {{XPath}} returned content of type {{Type}} which cannot be used for Repeating Placeholders.",
                        Repeater.XPathText, result.GetType());
                }
            }
            catch (XPathException ex) {
                // An invalid query is logged and swallowed, so expansion yields an empty list
                // instead of stopping the whole composition.
                writeToTraceLog(true);
                Logger.ILogger.LogWithProfile(LogLevel.Error, "Document Composition", "Could not evaluate Repeating Placeholder ({RepeaterName}). Please see Trace Viewer tab output.", Repeater.Name);
                Logger.ILogger.LogWithProfile(LogLevel.Error, "Document Composition", ex);
            }
        }

        private void expandMikgRepeater(List<RepeatingPlaceholderData> retVal)
        {
            try {
                // A group ID of zero means no group is configured, so no keyword instances are
                // looked up.
                if (Repeater.KeywordGroupID != 0) {
                    int counter = 1;
                    // The keyword records are filtered to those whose record type equals the
                    // repeater's keyword group. Records of other types never produce an instance.
                    foreach (KeywordRecord kr in new KeywordRecordList((KeywordRecords as KeywordRecordList)?.Where<KeywordRecord>(kr => kr.KeywordRecordTypeID == Repeater.KeywordGroupID))) { //** really important use of casting and not converting
                        if (kr != null) {
                            RepeatingPlaceholderData phData = createAutoGenRepeaterRef(ref counter, mikgInstance: kr);
                            retVal.Add(phData);
                        }
                    }

                    if (counter == 1) {
                        Logger.ILogger.LogWithProfile(LogLevel.Warning, "Document Composition",
                            IsScoped
                                ? $"Interior Repeating Placeholder ({Repeater.Name}) does not have a keyword group instance."
                                : $"Nothing was inserted using Repeating Placeholder ({Repeater.Name}).");
                    }
                }
                else {
                    Logger.ILogger.LogWithProfile(LogLevel.Warning, "Document Composition",
                        $"The Keyword Repeating does not have a Repeater Group ID, so it cannot be used for Repeating Placeholders.");
                }
            }
            catch (System.Exception ex) {
                writeToTraceLog(true);
                Logger.ILogger.LogWithProfile(LogLevel.Error, "Document Composition",
                    "Could not evaluate Repeating Placeholder ({RepeaterName}). Please see Trace Viewer tab output.",
                    Repeater.Name);
                Logger.ILogger.LogWithProfile(LogLevel.Error, "Document Composition", ex);
            }
        }

        /// <summary>
        /// The base repeater itself is represented by the field, but all the building document placeholders have to be derived
        /// one instance at a time.
        /// </summary>
        private RepeatingPlaceholderData createAutoGenRepeaterRef(ref int counter, XPathNavigator scopedNavigator = null, IKeywordRecord mikgInstance = null)
        {
            RepeatingPlaceholderData phData = null;

            // The fragment-placeholder form is tried before the repeating-placeholder form. Only
            // the original repeater resolves a fragment, so a scoped instance never creates
            // further children here.
            Fragment repeaterFragmentToCompose
                = getLocalFragmentForPlaceholder(ContentControlType.FragmentPlaceholder)
                  ?? getLocalFragmentForPlaceholder(ContentControlType.RepeatingPlaceHolder);

            // Without a template fragment no child is created and the counter does not advance.
            if (repeaterFragmentToCompose != null) {
                if (scopedNavigator != null) {
                    phData = new RepeatingPlaceholderData(PlaceholderCache, Field, scopedNavigator,
                        counter++, Repeater, repeaterFragmentToCompose);
                }
                else if (mikgInstance != null) {
                    phData = new RepeatingPlaceholderData(PlaceholderCache, Field, mikgInstance,
                        counter++, Repeater, repeaterFragmentToCompose);
                }
            }

            if (phData != null) {
                phData.Name = Field.Name;
                phData.Session = Session;
                phData.PlaceholderType = Field.PlaceholderType;
                phData.TemplateID = Field.TemplateID;
                phData.Field = Field;
                phData.PlaceholderCache = PlaceholderCache;

                // We don't need to reset this as the child Fragment will do that itself
                // since we are delegating the buildup of the Fragment to our Repeater Content.
                phData.IsTable = false;
                phData.IsBase64Image = false;
                phData.IsList = false;
                phData.MatchDestinationStyle = false;
            }

            return phData;
        }

        private Fragment getLocalFragmentForPlaceholder(ContentControlType contentControlType)
        {
            // Scoped instances return null so that only the original repeater looks up the
            // template fragment.
            return IsOriginalRepeater
                ? OpenXMLTools.GetFragmentOrRepeater(PlaceholderCache.TemplateDocument, Field.PlaceholderID, PlaceholderCache.PlaceholderDataList,
                    !MatchDestinationStyle, contentControlType, allowInActiveRepeaters: true, exclusiveEdit: Field.TemplateFieldFormat.IsExclusiveEdit)
                : null;
        }

        private void writeToTraceLog(bool error = false)
        {
            //** Note: you may think that the PlaceholderData.Build(...) is a better place to log this, but this
            //**  is rarely valuable, as much of the logging here is specific to the repeating placeholders.
            var sb = new System.Text.StringBuilder();
            // The log line is built from the template ID, then each enclosing repeater from
            // outermost scope inward, then this placeholder. For example, "Building Repeating
            // Placeholder: 12.5(Outer).7(Inner).2".
            sb.Append($"{(error ? "Error while b" : "B")}uilding Repeating Placeholder: {Field.TemplateID}.");

            RepeatingPlaceholderData scopedData = ScopedRepeaterPlaceholderData;
            while (scopedData != null) {
                sb.Append($"{scopedData.Field.PlaceholderID}({scopedData.Repeater.Name}).");
                scopedData = scopedData.ScopedRepeaterPlaceholderData;
            }

            sb.Append($"{Field.PlaceholderID}({Repeater.Name})");
            if (!error) {
                // The instance position is left off for errors, because an error is raised by the
                // unexpanded repeater, which has no position.
                sb.Append($".{_currentPos}");
            }

            Logger.ILogger.LogWithProfile(LogLevel.Trace, "Document Composition", sb.ToString());
        }

        private void addCommentsForRepeatingPlaceholder()
        {
            Comments.Add(new DocCompComments(Strings.GetString("STR_RC_DC_Repeating_Placeholder_Colon"), Repeater.Name));
            // The query text is only recorded for XPath repeaters; keyword repeaters have no query
            // to show.
            if (Repeater.RepeaterType == RepeaterType.XPathRepeater) {
                Comments.Add(new DocCompComments(Strings.GetString("STR_RC_DC_Repeating_XPath_Colon"), Repeater.XPathText));
            }
            // The position recorded here is the 1-based instance number assigned during expansion.
            Comments.Add(new DocCompComments(Strings.GetString("STR_RC_DC_Repeating_Instance_Colon"), _currentPos.ToString()));
        }
    }
}
