/*
 * Feeds a keyword type, a search value and related keyword records to an external keyword data set
 * script, then collects the candidate values it returns. The related records are serialized with
 * UnitySerializer into an ElementList before being passed. The answer comes back as a plain list
 * of strings under "KeywordDataSetResults".
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Core.Unity;
using Meldanix.Types;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.Core;

namespace Meldanix.Unity.Scripts.Engine.Core.Core
{
    // The core's keyword types, not the Unity API's of the same names in Meldanix.Unity.
    using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;
    using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;
    using KeywordRecordList = Meldanix.Common.Core.Keywords.KeywordRecordList;

    public class ExternalKeywordDataSetScriptDescriptor : CoreScriptDescriptor
    {
        public KeywordType KeywordType { get; set; }

        public string SearchValue { get; set; }

        public KeywordRecordList RelatedKeywordRecords { get; set; }

        /// <summary>
        /// Represents the collection of possible values for the Keyword being processed.
        /// </summary>
        public List<string> KeywordDataSetResults { get; private set; }

        public override string EventExecutorName
        {
            get { return EventExecutorNames.IExternalKeywordDataSetScript; }
        }

        public ExternalKeywordDataSetScriptDescriptor(Session session)
            : base(session)
        {
        }

        #region Base Class Overrides

        public override void GetParameters(CoreScriptDescriptor.IGetParametersCollection parameters)
        {
            base.GetParameters(parameters);

            // A null keyword type is sent as ID 0.
            parameters.SetParameter<long>("KeywordTypeID",
                KeywordType != null ? KeywordType.ID : 0);

            parameters.SetParameter<string>("SearchValue", SearchValue);

            // The cast selects the Serialize overload that takes a sequence of records. When there
            // are no related records, null is passed rather than an empty list.
            var relatedKeywordRecords = RelatedKeywordRecords != null
                                            ? UnitySerializer.Serialize((IEnumerable<KeywordRecord>)RelatedKeywordRecords, Session) : null;

            parameters.SetParameter<ElementList>("RelatedKeywordRecords", relatedKeywordRecords);

        }

        public override void SetResults(CoreScriptDescriptor.ISetResultsCollection results)
        {
            List<string> resultsList;
            results.TryGetResult("KeywordDataSetResults", out resultsList);
            // A missing result becomes an empty list, so KeywordDataSetResults is never null after
            // this.
            KeywordDataSetResults = resultsList ?? new List<string>();

            base.SetResults(results);
        }

        public override string GetIdentityString()
        {
            // Shows the keyword type's name rather than its ID, and "Null" when no type is set.
            return string.Format("KeywordType: {0}\nSearch Value: {1}",
                KeywordType != null ? KeywordType.Name : "Null",
                SearchValue);
        }
        #endregion
    }
}
