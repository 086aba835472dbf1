/*
 * Passes an autofill keyset's ID and a primary keyword value to an external autofill keyset
 * script, then turns the script's answer into keyword lists. SetResults reads "KeywordSetResults"
 * as a list of ElementList and deserializes each entry against the session with UnitySerializer.
 */
using System.Collections.Generic;
using Meldanix.Core;
using Meldanix.Core.Unity;
using Meldanix.Types;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.Core;

namespace Meldanix.Unity.Scripts.Engine.Core.Core
{
    // The core's keyset and keyword list, not the Unity API's of the same names in Meldanix.Unity.
    using Keyset = Meldanix.Core.Keyset;
    using KeywordList = Meldanix.Common.Core.Keywords.KeywordList;

    public class ExternalAutofillKeysetScriptDescriptor : CoreScriptDescriptor
    {
        public Keyset AutofillKeywordSet { get; set; }
        public string PrimaryKeyword { get; set; }

        /// <summary>
        /// Represents a list of <see cref="KeywordList"/> objects which contains the possible Keywords and values used for the autofill.
        /// </summary>
        public List<KeywordList> KeywordSetResults { get; private set; }

        public override string EventExecutorName
        {
            get { return EventExecutorNames.IExternalAutofillKeysetScript; }
        }

        public ExternalAutofillKeysetScriptDescriptor(Session session)
            : base(session)
        {
        }

        #region Base Class Overrides

        public override void GetParameters(CoreScriptDescriptor.IGetParametersCollection parameters)
        {
            base.GetParameters(parameters);
            // A missing keyset is sent as ID 0 rather than left out.
            parameters.SetParameter<long>("AutofillKeywordSetID", AutofillKeywordSet != null ? AutofillKeywordSet.ID : 0);
            parameters.SetParameter<string>("PrimaryKeywordValue", PrimaryKeyword);
        }

        public override void SetResults(CoreScriptDescriptor.ISetResultsCollection results)
        {
            List<ElementList> resultList;
            results.TryGetResult("KeywordSetResults", out resultList);
            // KeywordSetResults is never null after this, because a missing result gives an empty
            // list. The base class's SetResults runs only after this property is set.
            KeywordSetResults = resultList != null
                                    ? CreateKeywordSetResults(resultList)
                                    : new List<KeywordList>();

            base.SetResults(results);
        }

        public override string GetIdentityString()
        {
            // A null keyset shows as "Null". For example, keyset 12 with primary value "A1" gives
            // "AutofillKeysetID: 12\nPrimary Keyword: A1".
            return string.Format("AutofillKeysetID: {0}\nPrimary Keyword: {1}",
                AutofillKeywordSet != null ? AutofillKeywordSet.ID.ToString() : "Null",
                PrimaryKeyword);
        }

        #endregion

        #region Private API

        /// <summary>
        /// Keeps the script's order, producing one KeywordList per ElementList, each deserialized
        /// against this descriptor's Session. The list is presized to the input count.
        /// </summary>
        private List<KeywordList> CreateKeywordSetResults(ICollection<ElementList> resultElements)
        {
            var results = new List<KeywordList>(resultElements.Count);
            foreach (var item in resultElements)
            {
                results.Add(UnitySerializer.DeserializeKeywordList(item, Session));
            }

            return results;
        }

        #endregion
    }
}
