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
    /// Event executor for the <see cref="IWorkViewBeforeDeleteObjectScript"/> script.
    /// </summary>
    internal class WorkViewBeforeDeleteObjectEventExecutor
        : EventExecutor<IWorkViewBeforeDeleteObjectScript>
    {
        #region Public - Properties

        #region Parameters

        /// <summary>
        /// This property supplies the Unity <see cref="Meldanix.Unity.WorkView.Application"/> for the delete object event.
        /// </summary>
        public Meldanix.Unity.WorkView.Application WorkViewApplication
        {
            get;
            set;
        }
        
        /// <summary>
        /// This property supplies the m_FDeleteObject object of the delete object event.
        /// </summary>
        public DeleteObject DeleteObject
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
        /// Built only in BeforeExecuteEvent, after the inputs are validated. It stays null if
        /// validation throws.
        /// </summary>
        private WorkViewBeforeDeleteObjectEventArgs EventArgs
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
            // A missing element leaves the property null, and BeforeExecuteEvent reports it by its
            // parameter name.
            this.WorkViewApplication = parameterValue_WorkViewApplication != null ? 
                new ApplicationDeserializer(this.Application).Deserialize(parameterValue_WorkViewApplication) : 
                null;

            Element parameterValue_DeleteObject = paramsCollection.GetParameter<Element>("DeleteObject");
            this.DeleteObject = parameterValue_DeleteObject != null ? 
                new DeleteObjectDeserializer(this.Application).Deserialize(parameterValue_DeleteObject) : 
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

        	// ScriptResult stays null unless AfterExecuteEvent ran with EventArgs set. A null is
        	// still written so the key is always present.
        	Element resultValue_ScriptResult = this.ScriptResult != null ? 
                new ScriptResultSerializer().Serialize(this.ScriptResult) : 
                null;
            results.SetResult("ScriptResult", resultValue_ScriptResult);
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

            // Application, DeleteObject and SessionPropertyBag are all required. The first one
            // missing throws before the script runs.
            if (this.WorkViewApplication == null)
            {
                throw new InvalidParameterException("Application");
            }

            if (this.DeleteObject == null)
            {
                throw new InvalidParameterException("DeleteObject");
            }

            if (this.SessionPropertyBag == null)
            {
                throw new InvalidParameterException("SessionPropertyBag");
            }

            this.EventArgs = new WorkViewBeforeDeleteObjectEventArgs(
                this.WorkViewApplication,
                this.DeleteObject,
                this.SessionPropertyBag);
        }

        /// <summary>
        /// Execute the event.
        /// </summary>
        protected override void ExecuteEvent()
        {
            base.ExecuteEvent();

        	TypedEvent.OnWorkViewBeforeDeleteObject(this.Application, this.EventArgs);
        }

        /// <summary>
        /// Perform post-event execution steps and checks, including updating parameter output values and 
        /// cleaning up necessary objects and data after event execution.
        /// </summary>
        protected override void AfterExecuteEvent()
        {
            base.AfterExecuteEvent();

            // Without EventArgs the script was never given its arguments, so there is no result to
            // copy.
            if (this.EventArgs == null)
            {
                return;
            }

        	// The script's answer, such as a cancel, is copied here so GetResults can serialize
        	// it.
        	this.ScriptResult = this.EventArgs.ScriptResult;
        }

        #endregion EventExecutor Overrides
    }
}
