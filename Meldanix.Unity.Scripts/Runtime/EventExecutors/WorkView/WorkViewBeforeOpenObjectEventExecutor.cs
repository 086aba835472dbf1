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
    /// Event executor for the <see cref="IWorkViewBeforeOpenObjectScript"/> script.
    /// </summary>
    internal class WorkViewBeforeOpenObjectEventExecutor
        : EventExecutor<IWorkViewBeforeOpenObjectScript>
    {
        #region Public - Properties

        #region Parameters

        /// <summary>
        /// This property supplies the Unity <see cref="Meldanix.Unity.WorkView.Application"/> for the opening object event.
        /// </summary>
        public Meldanix.Unity.WorkView.Application WorkViewApplication
        {
            get;
            set;
        }
        
        /// <summary>
        /// This property supplies the m_FOpenObject object of the Open Object event.
        /// </summary>
        public OpenObject OpenObject
        {
            get;
            set;
        }

        /// <summary>
        /// This property supplies the List of Object Views represented when opening the object.
        /// </summary>
        public ViewList Views
        {
            get;
            set;
        }
	
        /// <summary>
        /// This property supplies the Web Session PropertyBag object created at login.
        /// </summary>
        public PropertyBag SessionPropertyBag
        {
            get;
            set;
        }

        #endregion

        #region Results

        /// <summary>
		/// This property supplies the script to cancel the event if necessary.
		/// </summary>
		public ScriptResult ScriptResult
        {
            get;
            private set;
        }

        /// <summary>
        /// Built only after all four inputs are validated. It stays null if BeforeExecuteEvent
        /// throws.
        /// </summary>
        private WorkViewBeforeOpenObjectEventArgs EventArgs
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
            this.WorkViewApplication = parameterValue_WorkViewApplication != null ? 
                new ApplicationDeserializer(this.Application).Deserialize(parameterValue_WorkViewApplication) : 
                null;

            Element parameterValue_OpenObject = paramsCollection.GetParameter<Element>("OpenObject");
            this.OpenObject = parameterValue_OpenObject != null ? 
                new OpenObjectDeserializer(this.Application).Deserialize(parameterValue_OpenObject) : 
                null;

            // Views is both an input and an output. It is read here and written back in
            // GetResults.
            ElementList parameterValue_Views = paramsCollection.GetParameter<ElementList>("Views");
            this.Views = parameterValue_Views != null ? 
                new ViewDeserializer(this.Application).DeserializeList(parameterValue_Views) : 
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

        	Element resultValue_ScriptResult = this.ScriptResult != null ? 
                new ScriptResultSerializer().Serialize(this.ScriptResult) : 
                null;
            results.SetResult("ScriptResult", resultValue_ScriptResult);
        	
            // This sends back the view list as it stands after AfterExecuteEvent. If the script
            // did not run, it is the list received as input.
            ElementList resultValue_Views = this.Views != null ? 
                new ViewSerializer().SerializeList(this.Views) : 
                null;
            results.SetResult("Views", resultValue_Views);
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

            // All four inputs, including Views, are required. The first one missing stops the
            // event before the script runs.
            if (this.WorkViewApplication == null)
            {
                throw new InvalidParameterException("Application");
            }

            if (this.OpenObject == null)
            {
                throw new InvalidParameterException("OpenObject");
            }

            if (this.Views == null)
            {
                throw new InvalidParameterException("Views");
            }

            if (this.SessionPropertyBag == null)
            {
                throw new InvalidParameterException("SessionPropertyBag");
            }

            this.EventArgs = new WorkViewBeforeOpenObjectEventArgs(
                this.WorkViewApplication,
                this.OpenObject,
                this.Views,
                this.SessionPropertyBag);
        }

        /// <summary>
        /// Execute the event.
        /// </summary>
        protected override void ExecuteEvent()
        {
            base.ExecuteEvent();

        	TypedEvent.OnWorkViewBeforeOpenObject(this.Application, this.EventArgs);
        }

        /// <summary>
        /// Perform post-event execution steps and checks, including updating parameter output values and 
        /// cleaning up necessary objects and data after event execution.
        /// </summary>
        protected override void AfterExecuteEvent()
        {
            base.AfterExecuteEvent();

            // Without EventArgs, ScriptResult stays null and Views keeps the input list.
            if (this.EventArgs == null)
            {
                return;
            }

        	this.ScriptResult = this.EventArgs.ScriptResult;
            // The script may change the view list, so the version from EventArgs replaces the
            // input list.
            this.Views = this.EventArgs.Views;
        }

        #endregion EventExecutor Overrides
    }
}
