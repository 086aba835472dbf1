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
    /// Event executor for the <see cref="IWorkViewBeforeSaveObjectScript"/> script.
    /// </summary>
    internal class WorkViewBeforeSaveObjectEventExecutor
        : EventExecutor<IWorkViewBeforeSaveObjectScript>
    {
        #region Public - Properties

        #region Parameters

        /// <summary>
        /// This property supplies the Unity <see cref="Meldanix.Unity.WorkView.Application"/> for the save object event.
        /// </summary>
        public Meldanix.Unity.WorkView.Application WorkViewApplication
        {
            get;
            set;
        }
        
        /// <summary>
        /// This property supplies the m_FSaveObject object of the save object event.
        /// </summary>
        public SaveObject SaveObject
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
		/// The list of attributes that were modified for the object shown.
		/// </summary>
		public AttributeValueList ModifiedAttributeValues
		{
			get;
			private set;
		}

		/// <summary>
		/// The list of attributes that should be cleared for the object shown.
		/// </summary>
		public ElementList ClearedAttributeValues
		{
			get;
			private set;
		}

        /// <summary>
        /// Built only after the inputs are validated. It stays null if BeforeExecuteEvent throws.
        /// </summary>
        private WorkViewBeforeSaveObjectEventArgs EventArgs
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

            Element parameterValue_SaveObject = paramsCollection.GetParameter<Element>("SaveObject");
            // A missing element leaves SaveObject null, and BeforeExecuteEvent rejects it by its
            // parameter name.
            this.SaveObject = parameterValue_SaveObject != null ? 
                new SaveObjectDeserializer(this.Application).Deserialize(parameterValue_SaveObject) : 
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

        	// Modified values are serialized into an ElementList. Each output is written even when
        	// null, so every key is present.
        	ElementList resultValue_ModifiedAttributeValues = this.ModifiedAttributeValues != null ? 
                new AttributeValueSerializer().SerializeList(this.ModifiedAttributeValues) : 
                null;
            results.SetResult("ModifiedAttributeValues", resultValue_ModifiedAttributeValues);

            // This is already an ElementList and is passed through without a serializer.
            results.SetResult("ClearedAttributeValues", this.ClearedAttributeValues);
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

            // Application, SaveObject and SessionPropertyBag are required. The first one missing
            // throws before the script is invoked.
            if (this.WorkViewApplication == null)
            {
                throw new InvalidParameterException("Application");
            }

            if (this.SaveObject == null)
            {
                throw new InvalidParameterException("SaveObject");
            }

            if (this.SessionPropertyBag == null)
            {
                throw new InvalidParameterException("SessionPropertyBag");
            }

            this.EventArgs = new WorkViewBeforeSaveObjectEventArgs(
                this.WorkViewApplication,
                this.SaveObject,
                this.SessionPropertyBag);
        }

        /// <summary>
        /// Execute the event.
        /// </summary>
        protected override void ExecuteEvent()
        {
            base.ExecuteEvent();

        	TypedEvent.OnWorkViewBeforeSaveObject(this.Application, this.EventArgs);
        }

        /// <summary>
        /// Perform post-event execution steps and checks, including updating parameter output values and 
        /// cleaning up necessary objects and data after event execution.
        /// </summary>
        protected override void AfterExecuteEvent()
        {
            base.AfterExecuteEvent();

            // Without EventArgs all three outputs stay null.
            if (this.EventArgs == null)
            {
                return;
            }

        	this.ScriptResult = this.EventArgs.ScriptResult;
            // Modified and cleared values are read from EventArgs.Object after the script has run,
            // so they reflect its changes.
            this.ModifiedAttributeValues = this.EventArgs.Object.ModifiedAttributeValues;
            this.ClearedAttributeValues = this.EventArgs.Object.ClearedAttributeValues;
        }

        #endregion EventExecutor Overrides
    }
}
