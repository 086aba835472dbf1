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
    /// Event executor for the <see cref="IWorkViewBeforeExecuteFilterScript"/> script.
    /// </summary>
    internal class WorkViewBeforeExecuteFilterEventExecutor
        : EventExecutor<IWorkViewBeforeExecuteFilterScript>
    {
        #region Public - Properties

        #region Parameters

        /// <summary>
        /// This property supplies the Application object to be used when executing any methods on objects in this script.
        /// </summary>
        public Meldanix.Unity.WorkView.Application WorkViewApplication
        {
            get;
            set;
        }

        /// <summary>
        /// This property supplies the client filter query that is being used
        /// to execute the filter.
        /// </summary>
        public ClientFilterQuery ClientFilterQuery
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
        /// This property supplies the return property. Setting this property allows the 
        /// Script Editor to control whether or not the filter will be executed.
        /// </summary>
        public ScriptResult ScriptResult
        {
            get;
            private set;
        }

        /// <summary>
        /// The filter constraints that should be added to the filter
        /// </summary>
        public FilterConstraintList AddedFilterContstraints
        {
            get;
            private set;
        }

        /// <summary>
        /// The filter sorts that should be added to the filter
        /// </summary>
        public FilterSortList AddedFilterSorts
        {
            get;
            private set;
        }

        /// <summary>
        /// Whether or not the dynamic filter constraints were cleared.
        /// </summary>
        public bool DynamicConstraintsCleared
        {
            get;
            private set;
        }

        /// <summary>
        /// Built only after all inputs are validated. It stays null if BeforeExecuteEvent throws.
        /// </summary>
        private WorkViewBeforeExecuteFilterEventArgs EventArgs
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

            Element parameterValue_WorkViewApplication = paramsCollection.GetParameter<Element>("Application");
            // The application is deserialized before the filter query so that it is in place
            // before later steps use it.
            this.WorkViewApplication = parameterValue_WorkViewApplication != null ? 
                new ApplicationDeserializer(this.Application).Deserialize(parameterValue_WorkViewApplication) : 
                null;

            Element parameterValue_ClientFilterQuery = paramsCollection.GetParameter<Element>("ClientFilterQuery");
            this.ClientFilterQuery = parameterValue_ClientFilterQuery != null ? 
                new ClientFilterQueryDeserializer(this.Application).Deserialize(parameterValue_ClientFilterQuery) : 
                null;

        	// Dynamic constraints are optional. When absent, null is passed to SetFilter.
        	ElementList parameterValue_DynamicConstraints = paramsCollection.GetParameter<ElementList>("DynamicConstraints");
            FilterConstraintList constraints = parameterValue_DynamicConstraints != null ? 
                new FilterConstraintDeserializer(this.Application).DeserializeList(parameterValue_DynamicConstraints) : 
                null;

            // This runs during SetParameters, before the null check on ClientFilterQuery in
            // BeforeExecuteEvent.
            if (this.ClientFilterQuery != null)
            {
                this.ClientFilterQuery.SetFilter(constraints);
            }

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
            
            WorkViewSerializer workViewSerializer = new WorkViewSerializer(this.Application);

        	// Each output is written even when null, so the receiver always finds every key.
        	Element resultValue_ScriptResult = this.ScriptResult != null ? 
                new ScriptResultSerializer().Serialize(this.ScriptResult) : 
                null;
            results.SetResult("ScriptResult", resultValue_ScriptResult);

        	ElementList resultValue_AddedFilterConstraints = this.AddedFilterContstraints != null ? 
                new FilterConstraintSerializer().SerializeList(this.AddedFilterContstraints) : 
                null;
            // The added constraints go out under the key "FilterConstraints", which differs from
            // the property name.
            results.SetResult("FilterConstraints", resultValue_AddedFilterConstraints);

        	ElementList resultValue_AddedFilterSorts = this.AddedFilterSorts != null ? 
                new FilterSortSerializer().SerializeList(this.AddedFilterSorts) : 
                null;
            results.SetResult("FilterSorts", resultValue_AddedFilterSorts);
            
            // This is a plain bool, so it is written as false when the script did not run.
            results.SetResult("DynamicConstraintsCleared", this.DynamicConstraintsCleared); 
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

            // Application, ClientFilterQuery and SessionPropertyBag are required. The first one
            // missing throws InvalidParameterException.
            if (this.WorkViewApplication == null)
            {
                throw new InvalidParameterException("Application");
            }

            if (this.ClientFilterQuery == null)
            {
                throw new InvalidParameterException("ClientFilterQuery");
            }
            
            if (this.SessionPropertyBag == null)
            {
                throw new InvalidParameterException("SessionPropertyBag");
            }

            this.EventArgs = new WorkViewBeforeExecuteFilterEventArgs(
                this.WorkViewApplication,
                this.ClientFilterQuery,
                this.SessionPropertyBag);
        }

        /// <summary>
        /// Execute the event.
        /// </summary>
        protected override void ExecuteEvent()
        {
            base.ExecuteEvent();

            TypedEvent.OnWorkViewBeforeExecuteFilter(this.Application, this.EventArgs);
        }

        /// <summary>
        /// Perform post-event execution steps and checks, including updating parameter output values and 
        /// cleaning up necessary objects and data after event execution.
        /// </summary>
        protected override void AfterExecuteEvent()
        {
            base.AfterExecuteEvent();

            // Without EventArgs the outputs keep their defaults: null lists and false.
            if (this.EventArgs == null)
            {
                return;
            }

            this.ScriptResult = this.EventArgs.ScriptResult;
            // The additions and the cleared flag come from the query as the script left it, not
            // from the original ClientFilterQuery property.
            this.AddedFilterContstraints = this.EventArgs.FilterQuery.AddedConstraints;
            this.AddedFilterSorts = this.EventArgs.FilterQuery.AddedSorts;
            this.DynamicConstraintsCleared = this.EventArgs.FilterQuery.DynamicConstraintsCleared;
        }

        #endregion EventExecutor Overrides
    }
}
