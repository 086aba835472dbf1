/*
 * Asks a script which extension classes apply when an object is created. The application, a filter
 * query object, a class list and the session property bag are deserialized from the parameters,
 * all four are required, and they are wrapped in a WorkViewGetExtendOnCreateClassesEventArgs for
 * the script. After the script runs, its ScriptResult and the extension class IDs are copied off
 * those event args. GetResults sends the IDs inside the serialized ScriptResult element rather
 * than under a key of their own. The EventArgs property ties the steps together, so SetParameters
 * must come first and GetResults last.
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
    /// <see cref="IWorkViewGetExtendOnCreateClassesScript.OnWorkViewGetExtendOnCreateClasses"/>
    /// event on the script.
    /// </summary>
    internal class WorkViewGetExtendOnCreateClassesEventExecutor : EventExecutor<IWorkViewGetExtendOnCreateClassesScript>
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
        /// Set only after BeforeExecuteEvent validates all four parameters; AfterExecuteEvent skips
        /// copying results while it is null.
        /// </summary>
        private WorkViewGetExtendOnCreateClassesEventArgs EventArgs { get; set; }

        #endregion

        #endregion

        #region Methods

        /// <inheritdoc />
        public override void SetParameters(ISetParametersCollection parameters)
        {
            base.SetParameters(parameters);

            // Absent parameters become null properties here and are rejected later by
            // BeforeExecuteEvent.
            var parametersCollection = new DefaultSetParametersCollection(parameters);
            Types.Element applicationElement = parametersCollection.GetParameter<Types.Element>("Application");
            this.WorkViewApplication = applicationElement != null ? new ApplicationDeserializer(this.Application).Deserialize(applicationElement) : null;

            Types.Element filterQueryBaseObjectElement = parametersCollection.GetParameter<Types.Element>("FilterQueryBaseObject");
            // Every deserializer receives the base executor's Application, not the
            // WorkViewApplication property.
            this.FilterQueryBaseObject = filterQueryBaseObjectElement != null ? new FilterQueryBaseObjectDeserializer(this.Application).Deserialize(filterQueryBaseObjectElement) : null;

            Types.ElementList classesElement = parametersCollection.GetParameter<Types.ElementList>("ClassList");
            // ClassList arrives as an ElementList and is read with DeserializeList. A list that is
            // present but empty is not null, so it passes validation.
            this.ClassList = classesElement != null ? new ClassDeserializer(this.Application).DeserializeList(classesElement) : null;

            IDictionary<string, object> sessionPropertyBag = parametersCollection.GetParameter<IDictionary<string, object>>("SessionPropertyBag");
            this.SessionPropertyBag = sessionPropertyBag != null ? new PropertyBag(sessionPropertyBag) : null;
        }

        /// <inheritdoc />
        public override void GetResults(IGetResultsCollection results)
        {
            base.GetResults(results);

            // The only result key written is ScriptResult; the extension IDs have no key of their
            // own.
            Types.Element scriptResultElement = this.ScriptResult != null ? new ScriptResultSerializer().Serialize(this.ScriptResult) : null;
            // The IDs are attached as a property of the ScriptResult element. Because of the
            // null-conditional call, they are dropped whenever the script set no ScriptResult.
            scriptResultElement?.SetProperty("ExtensionClassIDs", this.ExtensionClassIDs);
            results.SetResult("ScriptResult", scriptResultElement);
        }

        /// <inheritdoc />
        protected override void BeforeExecuteEvent()
        {
            base.BeforeExecuteEvent();

            // The order of the checks decides which parameter name the exception reports when
            // several are missing.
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

            this.EventArgs = new WorkViewGetExtendOnCreateClassesEventArgs(
                this.WorkViewApplication,
                this.FilterQueryBaseObject,
                this.ClassList,
                this.SessionPropertyBag);
        }

        /// <summary>
        /// Called to invoke the specific script method.
        /// </summary>
        protected override void ExecuteEvent()
        {
            base.ExecuteEvent();

            // The script reports back through the same event args, which AfterExecuteEvent reads.
            TypedEvent.OnWorkViewGetExtendOnCreateClasses(this.Application, this.EventArgs);
        }

        /// <summary>
        /// Called after invoking the specific script method.
        /// </summary>
        protected override void AfterExecuteEvent()
        {
            base.AfterExecuteEvent();

            // Null means BeforeExecuteEvent did not finish, so both result properties stay null.
            if (this.EventArgs == null)
            {
                return;
            }

            this.ScriptResult = this.EventArgs.ScriptResult;
            // The event args expose the IDs as ExtensionClassOptionsIDs, and they are stored here
            // as ExtensionClassIDs.
            this.ExtensionClassIDs = this.EventArgs.ExtensionClassOptionsIDs;
        }
        #endregion
    }
}
