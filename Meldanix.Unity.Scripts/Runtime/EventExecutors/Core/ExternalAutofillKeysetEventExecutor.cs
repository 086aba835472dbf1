using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Core
{
    /// <summary>
    /// Runs an external autofill keyset script: finds the keyset the host names, hands it and the
    /// primary keyword value to the script, and returns the keyword lists the script added.
    /// </summary>
    internal class ExternalAutofillKeysetEventExecutor : EventExecutor<IExternalAutofillKeysetScript>
    {
        public Keyset AutofillKeywordSet { get; set; }

        public string PrimaryKeywordValue { get; set; }

        private ExternalAutofillKeysetEventArgs EventArgs { get; set; }

        public override void SetParameters(EventExecutor.ISetParametersCollection parameters)
        {
            // The base call binds Application, which the keyset lookup below needs.
            base.SetParameters(parameters);

            var collection = new DefaultSetParametersCollection(parameters);

            long keysetID = collection.GetLongParameter(ParameterNames.IExternalAutofillKeysetScript.AutofillKeywordSetID);
            // The host sends 0 when it has no keyset; Find then gives null and BeforeExecuteEvent
            // rejects it.
            AutofillKeywordSet = keysetID > 0 ? Application.Core.AutoFillKeywordSets.Find(keysetID) : null;
            PrimaryKeywordValue = collection.GetStringParameter(ParameterNames.IExternalAutofillKeysetScript.PrimaryKeywordValue);
        }

        protected override void BeforeExecuteEvent()
        {
            base.BeforeExecuteEvent();

            if (AutofillKeywordSet == null)
            {
                throw new EventExecutor.InvalidParameterException(ParameterNames.IExternalAutofillKeysetScript.AutofillKeywordSetID);
            }

            EventArgs = new ExternalAutofillKeysetEventArgs(AutofillKeywordSet, PrimaryKeywordValue);
        }

        protected override void ExecuteEvent()
        {
            base.ExecuteEvent();
            TypedEvent.OnExternalAutofillKeysetScriptExecute(Application, EventArgs);
        }

        public override void GetResults(EventExecutor.IGetResultsCollection results)
        {
            base.GetResults(results);

            if (EventArgs != null)
            {
                // One element list of keywords for each keyword list the script added, in its order.
                var keywordSetResults = new List<ElementList>(EventArgs.KeywordSetResults.Count);
                var serializer = new KeywordSerializer();
                foreach (KeywordList keywords in EventArgs.KeywordSetResults)
                {
                    if (keywords != null)
                    {
                        keywordSetResults.Add(serializer.SerializeList(keywords));
                    }
                }
                results.SetResult(ResultNames.IExternalAutofillKeysetScript.KeywordSetResults, keywordSetResults);
            }
        }
    }
}
