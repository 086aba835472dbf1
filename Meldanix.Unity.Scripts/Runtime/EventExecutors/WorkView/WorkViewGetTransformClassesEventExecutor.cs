/*
 * Asks a script which classes an object can be transformed into. The application, a filter query
 * object, a class list and the session property bag are deserialized from the parameters and all
 * four are required. They are wrapped in a WorkViewGetTransformClassesEventArgs, with the filter
 * query object passed as ReadOnlyObject. After the script runs, its result and the chosen class
 * IDs are copied off the event args, and GetResults sends the IDs inside the serialized
 * ScriptResult element. The EventArgs property links the steps, so parameters must be set before
 * execution and results read after it.
 */
using System;
using System.Collections.Generic;

using Meldanix.Unity.WorkView;
using Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters;
using Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers;
using Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Serializers;
using Meldanix.Unity.Workflow;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.WorkView
{
    /// <summary>
    /// Class to support executing the
    /// <see cref="IWorkViewGetTransformClassesScript.OnWorkViewGetTransformClasses"/>
    /// event on the script.
    /// </summary>
    internal class WorkViewGetTransformClassesEventExecutor : EventExecutor<IWorkViewGetTransformClassesScript>
    {
        #region Properties

        #region Parameters

        /// <summary>
        /// Gets or sets Application passed to the script.
        /// </summary>
        public Meldanix.Unity.WorkView.Application WorkViewApplication { get; set; }

        /// <summary>
        /// Gets or sets FilterQueryBaseObject passed to the script.
        /// </summary>
        public FilterQueryBaseObject FilterQueryBaseObject { get; set; }

        /// <summary>
        /// Gets or sets ClassList passed to the script.
        /// </summary>
        public ClassList ClassList { get; set; }

        /// <summary>
        /// Gets or sets SessionPropertyBag passed to the script.
        /// </summary>
        public PropertyBag SessionPropertyBag { get; set; }

        #endregion

        #region Results

        /// <summary>
        /// Gets ScriptResult returned from the script.
        /// </summary>
        public ScriptResult ScriptResult { get; private set; }

        /// <summary>
        /// Gets ExtensionClassIDs returned from the script.
        /// </summary>
        public IList<long> ExtensionClassIDs { get; private set; }

        #endregion

        #region Instance

        /// <summary>
        /// Only set once all four parameters pass validation; its null value stops
        /// AfterExecuteEvent from copying results.
        /// </summary>
        private WorkViewGetTransformClassesEventArgs EventArgs { get; set; }

        #endregion

        #endregion

        #region Methods

        /// <inheritdoc />
        public override void SetParameters(ISetParametersCollection parameters)
        {
            base.SetParameters(parameters);

            // A missing parameter leaves its property null here and is reported later by
            // BeforeExecuteEvent.
            var parametersCollection = new DefaultSetParametersCollection(parameters);
            Types.Element applicationElement = parametersCollection.GetParameter<Types.Element>("Application");
            this.WorkViewApplication = applicationElement != null ? new ApplicationDeserializer(this.Application).Deserialize(applicationElement) : null;

            Types.Element filterQueryBaseObjectElement = parametersCollection.GetParameter<Types.Element>("FilterQueryBaseObject");
            // The deserializers get the base executor's Application, not the WorkViewApplication
            // property.
            this.FilterQueryBaseObject = filterQueryBaseObjectElement != null ? new FilterQueryBaseObjectDeserializer(this.Application).Deserialize(filterQueryBaseObjectElement) : null;

            Types.ElementList classesElement = parametersCollection.GetParameter<Types.ElementList>("ClassList");
            // The class list is read with DeserializeList. An empty list is still non-null and
            // passes validation.
            this.ClassList = classesElement != null ? new ClassDeserializer(this.Application).DeserializeList(classesElement) : null;

            IDictionary<string, object> sessionPropertyBag = parametersCollection.GetParameter<IDictionary<string, object>>("SessionPropertyBag");
            this.SessionPropertyBag = sessionPropertyBag != null ? new PropertyBag(sessionPropertyBag) : null;
        }

        /// <inheritdoc />
        public override void GetResults(IGetResultsCollection results)
        {
            base.GetResults(results);

            // ScriptResult is the only result key; the class IDs travel inside it.
            Types.Element scriptResultElement = this.ScriptResult != null ? new ScriptResultSerializer().Serialize(this.ScriptResult) : null;
            // The IDs are set as a property on the ScriptResult element. With the null-conditional
            // call, they are lost whenever the script set no ScriptResult.
            scriptResultElement?.SetProperty("ExtensionClassIDs", this.ExtensionClassIDs);
            results.SetResult("ScriptResult", scriptResultElement);
        }

        /// <inheritdoc />
        protected override void BeforeExecuteEvent()
        {
            base.BeforeExecuteEvent();

            // The checks run in this order, so the first missing parameter names the exception.
            if (this.WorkViewApplication == null)
            {
                throw new InvalidParameterException("Application");
            }

            if (this.FilterQueryBaseObject == null)
            {
                throw new InvalidParameterException("FilterQueryBaseObject");
            }

            if (this.ClassList == null)
            {
                throw new InvalidParameterException("ClassList");
            }

            if (this.SessionPropertyBag == null)
            {
                throw new InvalidParameterException("SessionPropertyBag");
            }

            this.EventArgs = new WorkViewGetTransformClassesEventArgs(
                this.WorkViewApplication,
                (ReadOnlyObject)this.FilterQueryBaseObject,
                this.ClassList,
                this.SessionPropertyBag);
        }

        /// <summary>
        /// Called to invoke the specific script method.
        /// </summary>
        protected override void ExecuteEvent()
        {
            base.ExecuteEvent();

            // The script answers by setting properties on these event args, which
            // AfterExecuteEvent reads.
            TypedEvent.OnWorkViewGetTransformClasses(this.Application, this.EventArgs);
        }

        /// <summary>
        /// Called after invoking the specific script method.
        /// </summary>
        protected override void AfterExecuteEvent()
        {
            base.AfterExecuteEvent();

            // Null when BeforeExecuteEvent threw or never ran, leaving both result properties
            // null.
            if (this.EventArgs == null)
            {
                return;
            }

            this.ScriptResult = this.EventArgs.ScriptResult;
            // The IDs come from ExtensionClassOptionsIDs on the event args and are stored as
            // ExtensionClassIDs.
            this.ExtensionClassIDs = this.EventArgs.ExtensionClassOptionsIDs;
        }
        #endregion
    }
}
