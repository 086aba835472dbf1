using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Core
{
    /// <summary>
    /// Runs an external keyword data set script: finds the keyword type the host names, hands it,
    /// the search text and the related keyword records to the script, and returns the values the
    /// script added.
    /// </summary>
    internal class ExternalKeywordDataSetEventExecutor : EventExecutor<IExternalKeywordDataSetScript>
    {
        public KeywordType KeywordType { get; set; }

        public string SearchValue { get; set; }

        public KeywordRecordList RelatedKeywordRecords { get; set; }

        private ExternalKeywordDataSetEventArgs EventArgs { get; set; }

        public override void SetParameters(EventExecutor.ISetParametersCollection parameters)
        {
            // The base call binds Application, which the lookups below need.
            base.SetParameters(parameters);

            var collection = new DefaultSetParametersCollection(parameters);

            long keywordTypeID = collection.GetLongParameter(ParameterNames.IExternalKeywordDataSetScript.KeywordTypeID);
            KeywordType = keywordTypeID > 0 ? Application.Core.KeywordTypes.Find(keywordTypeID) : null;
            SearchValue = collection.GetStringParameter(ParameterNames.IExternalKeywordDataSetScript.SearchValue);

            // The host sends no records for a keyword without a parent relationship.
            var relatedRecords = collection.GetParameter<ElementList>(ParameterNames.IExternalKeywordDataSetScript.RelatedKeywordRecords);
            RelatedKeywordRecords = relatedRecords != null
                ? new KeywordRecordDeserializer(Application).DeserializeList(relatedRecords)
                : null;
        }

        protected override void BeforeExecuteEvent()
        {
            base.BeforeExecuteEvent();

            if (KeywordType == null)
            {
                throw new EventExecutor.InvalidParameterException(ParameterNames.IExternalKeywordDataSetScript.KeywordTypeID);
            }

            EventArgs = new ExternalKeywordDataSetEventArgs(KeywordType, SearchValue, RelatedKeywordRecords);
        }

        protected override void ExecuteEvent()
        {
            base.ExecuteEvent();
            TypedEvent.OnExternalKeywordDataSetScriptExecute(Application, EventArgs);
        }

        public override void GetResults(EventExecutor.IGetResultsCollection results)
        {
            base.GetResults(results);

            if (EventArgs != null)
            {
                results.SetResult(ResultNames.IExternalKeywordDataSetScript.KeywordDataSetResults, new List<string>(EventArgs.KeywordDataSetResults));
            }
        }
    }
}
