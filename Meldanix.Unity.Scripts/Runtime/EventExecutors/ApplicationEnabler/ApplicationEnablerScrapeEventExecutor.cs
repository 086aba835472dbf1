/*
 * Runs a scrape event script. SetParameters parses the incoming XML into an initial ScrapeEvent,
 * and BeforeExecuteEvent wraps that event in event args. ExecuteEvent passes the args and the
 * Application to the script. AfterExecuteEvent keeps the modified event and the script result, and
 * GetResults writes them back as XML text and an execution status.
 */
using System;
using System.Xml;
using Meldanix.Unity.ApplicationEnabler;
using Meldanix.Unity.Scripts.Runtime.EventExecutors;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.ApplicationEnabler
{
    internal class ApplicationEnablerScrapeEventExecutor : EventExecutor<IApplicationEnablerScrapeEventScript>
    {
        #region Properties

        public ScrapeEvent? InitialScrapeEvent { get; set; }

        public ScrapeEvent? ModifiedScrapeEvent { get; set; }

        public ApplicationEnablerScrapeScriptResults? ScriptResult { get; set; }

        private ApplicationEnablerScrapeEventArgs? EventArgs { get; set; }

        #endregion

        #region Public Methods

        public override void SetParameters(ISetParametersCollection parameters)
        {
            base.SetParameters(parameters);

            var collection = new DefaultSetParametersCollection(parameters);

            const string parameterName = ParameterNames.IApplicationEnablerScrapeEventScript.ScrapeEventXml;
            var scrapeEventXml = collection.GetStringParameter(parameterName);

            var doc = new XmlDocument();
            // A null or empty XML string leaves the document empty, but InitialScrapeEvent is
            // still set, so the null check in BeforeExecuteEvent fails only when SetParameters was
            // never called.
            if (!string.IsNullOrEmpty(scrapeEventXml))
            {
                SecureXmlUtility.LoadXmlWithoutDtd(doc, scrapeEventXml);
            }

            InitialScrapeEvent = new ScrapeEvent(doc);
        }

        public override void GetResults(IGetResultsCollection results)
        {
            base.GetResults(results);

            // Until AfterExecuteEvent has stored a modified event and a result, this writes an
            // empty string and the default status value.
            var outerXml = ModifiedScrapeEvent?.XmlDocument?.OuterXml ?? string.Empty;
            results.SetResult(ResultNames.IApplicationEnablerScrapeEventScript.ScrapeEventXml, outerXml);
            results.SetResult(ResultNames.IApplicationEnablerScrapeEventScript.ScriptResult, ScriptResult?.ExecutionStatus ?? default);
        }

        #endregion

        #region Protected Methods

        protected override void BeforeExecuteEvent()
        {
            base.BeforeExecuteEvent();

            if (InitialScrapeEvent == null)
            {
                throw new InvalidParameterException(ParameterNames.IApplicationEnablerScrapeEventScript.ScrapeEventXml);
            }

            EventArgs = new ApplicationEnablerScrapeEventArgs(InitialScrapeEvent);
        }

        protected override void ExecuteEvent()
        {
            base.ExecuteEvent();

            TypedEvent.OnExecute(Application, EventArgs);
        }

        protected override void AfterExecuteEvent()
        {
            base.AfterExecuteEvent();

            // EventArgs is null only when BeforeExecuteEvent did not complete; in that case the
            // previous outputs are left as they were.
            if (EventArgs == null)
            {
                return;
            }

            ModifiedScrapeEvent = EventArgs.Results.ScrapeEvent;
            ScriptResult = EventArgs.ScriptResults;
        }

        #endregion
    }
}
