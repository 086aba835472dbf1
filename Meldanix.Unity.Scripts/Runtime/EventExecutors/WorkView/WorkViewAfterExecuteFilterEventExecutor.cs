using System;
using System.Collections.Generic;

using Meldanix.Types;

using Meldanix.Unity.WorkView;
using Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers;
using Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Serializers;
using Meldanix.Unity.Workflow;
using PropertyBag = Meldanix.Unity.Workflow.PropertyBag;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.WorkView
{
    /// <summary>
    /// Event executor for the <see cref="IWorkViewAfterExecuteFilterScript"/> script.
    /// </summary>
    internal class WorkViewAfterExecuteFilterEventExecutor
        : EventExecutor<IWorkViewAfterExecuteFilterScript>
    {
        #region Public - Properties

        #region Parameters

        /// <summary>
        /// This property supplies the Application that executed the filter.
        /// </summary>
        public Meldanix.Unity.WorkView.Application WorkViewApplication
        {
            get;
            set;
        }

        /// <summary>
        /// This property supplies ClienFilterQueryResultItemList that was
        /// returned from executing the filter, plus any filter results added
        /// by the external class data scripts. The host iterates through this 
        /// ClientFilterQueryResultItemList faster than it would
        /// from a FilterQueryResult. The script can modify this list. All modifications
        /// will be reflected in the results shown to the end user.
        /// </summary>
        public ClientFilterQueryResultItemList ClientFilterQueryResultItems
        {
            get;
            set;
        }

        /// <summary>
        /// This property supplies the Web Session PropertyBag object that is created at login.
        /// </summary>
        public PropertyBag SessionPropertyBag
        {
            get;
            set;
        }

        #endregion

        #region Results

        /// <summary>
        /// Built only in BeforeExecuteEvent, after every input has passed validation. It stays null
        /// if validation throws.
        /// </summary>
        private WorkViewAfterExecuteFilterEventArgs EventArgs
        {
            get;
            set;
        }

        #endregion

        #endregion Public - Properties

        #region Public - Methods

        /// <summary>
        /// Set the parameter input values for the event executor from a collection of parameters.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        public override void SetParameters(EventExecutor.ISetParametersCollection parameters)
        {
            base.SetParameters(parameters);
            DefaultSetParametersCollection paramsCollection = new DefaultSetParametersCollection(parameters);

            // The application is read first because the result-list deserializer below takes it as
            // an argument.
            Element parameterValue_WorkViewApplication = paramsCollection.GetParameter<Element>("Application");
            // A missing element leaves the property null. BeforeExecuteEvent then rejects it with
            // InvalidParameterException.
            this.WorkViewApplication = parameterValue_WorkViewApplication != null ? 
                new ApplicationDeserializer(this.Application).Deserialize(parameterValue_WorkViewApplication) : 
                null;

            Element parameterValue_ClientFilterQueryResultItems = paramsCollection.GetParameter<Element>("ClientFilterQueryResultItems");
            this.ClientFilterQueryResultItems = parameterValue_ClientFilterQueryResultItems != null ? 
                new ClientFilterQueryResultItemListDeserializer(this.Application, this.WorkViewApplication).Deserialize(parameterValue_ClientFilterQueryResultItems) : 
                null;

            IDictionary<string, object> parameterValue_SessionPropertyBag = paramsCollection.GetParameter<IDictionary<string, object>>("SessionPropertyBag");
            this.SessionPropertyBag = parameterValue_SessionPropertyBag != null ? 
                new PropertyBag(parameterValue_SessionPropertyBag) : 
                null;
        }

        /// <summary>
        /// Set the result output values for the event executor in a collection.
        /// </summary>
        /// <param name="results">The result collector.</param>
        public override void GetResults(EventExecutor.IGetResultsCollection results)
        {
            base.GetResults(results);

        	// A null list is still written under its key, so the result collection always contains
        	// the entry.
        	Element resultValue_ClientFilterQueryResultItems = this.ClientFilterQueryResultItems != null ? 
                new ClientFilterQueryResultItemListSerializer().Serialize(this.ClientFilterQueryResultItems) : 
                null;
            results.SetResult("ClientFilterQueryResultItems", resultValue_ClientFilterQueryResultItems);
        }

        #endregion Public - Methods

        #region EventExecutor Overrides

        /// <summary>
        /// Perform pre-event execution steps and checks, including validating input parameters 
        /// and preparing necessary objects and data for event execution.
        /// </summary>
        protected override void BeforeExecuteEvent()
        {
            base.BeforeExecuteEvent();

            // All three inputs are required. The first missing one aborts the event before the
            // script is invoked.
            if (this.WorkViewApplication == null)
            {
                throw new InvalidParameterException("Application");
            }

            if (this.ClientFilterQueryResultItems == null)
            {
                throw new InvalidParameterException("ClientFilterQueryResultItems");
            }

            if (this.SessionPropertyBag == null)
            {
                throw new InvalidParameterException("SessionPropertyBag");
            }

            this.EventArgs = new WorkViewAfterExecuteFilterEventArgs(
                this.WorkViewApplication,
                this.ClientFilterQueryResultItems,
                this.SessionPropertyBag);
        }

        /// <summary>
        /// Execute the event.
        /// </summary>
        protected override void ExecuteEvent()
        {
            base.ExecuteEvent();

            TypedEvent.OnWorkViewAfterExecuteFilter(this.Application, this.EventArgs);
        }

        /// <summary>
        /// Perform post-event execution steps and checks, including updating parameter output values and 
        /// cleaning up necessary objects and data after event execution.
        /// </summary>
        protected override void AfterExecuteEvent()
        {
            base.AfterExecuteEvent();

            // EventArgs is null when BeforeExecuteEvent did not complete. The outputs then keep
            // their current values.
            if (this.EventArgs == null)
            {
                return;
            }

            // The script may replace or edit the list, so it is read back from EventArgs and the
            // script's version is what GetResults serializes.
            this.ClientFilterQueryResultItems = this.EventArgs.QueryResults;
        }

        #endregion EventExecutor Overrides
    }
}
