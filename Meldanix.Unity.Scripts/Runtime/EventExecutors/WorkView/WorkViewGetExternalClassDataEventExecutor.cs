/*
 * Runs the two script events that supply data for an external class. The abstract base reads and
 * requires the WorkView application and the class, and each subclass calls it before handling its
 * own inputs. One subclass builds a filter query from a query element plus separate
 * view-attribute, constraint and sort lists, requires the query and a session bag, and returns the
 * script's result and the external objects it found. The other takes an external object ID and
 * returns the single object the script supplied. In both, the EventArgs property created before
 * execution is the state that carries inputs to the script and outputs back.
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
    /// Base class to support executing the
    /// <see cref="IWorkViewGetExternalClassDataScript"/>
    /// events on the script.
    /// </summary>
    internal abstract class WorkViewGetExternalClassDataEventExecutor: EventExecutor<IWorkViewGetExternalClassDataScript>
    {
        #region Properties

        #region Parameters

        /// <summary>
        /// Gets or sets Application passed to the script.
        /// </summary>
        public Meldanix.Unity.WorkView.Application WorkViewApplication { get; set; }
        
        /// <summary>
        /// Gets or sets Class passed to the script.
        /// </summary>
        public Class Class { get; set; }

        #endregion

        #endregion

        #region Methods

        /// <inheritdoc />
        public override void SetParameters(ISetParametersCollection parameters)
        {
            // Subclasses call this first, so Application and Class are already deserialized before
            // they read their own parameters.
            base.SetParameters(parameters);

            var parametersCollection = new DefaultSetParametersCollection(parameters);
            Types.Element applicationElement = parametersCollection.GetParameter<Types.Element>("Application");
            // Deserializers are given the base executor's Application; a missing element leaves
            // the property null rather than failing here.
            this.WorkViewApplication = applicationElement != null ? new ApplicationDeserializer(this.Application).Deserialize(applicationElement) : null;
            Types.Element classElement = parametersCollection.GetParameter<Types.Element>("Class");
            // Class is read with the single-element Deserialize, unlike class lists elsewhere that
            // use DeserializeList.
            this.Class = classElement != null ? new ClassDeserializer(this.Application).Deserialize(classElement) : null;
        }
        
        /// <inheritdoc />
        protected override void BeforeExecuteEvent()
        {
            // Both subclasses call this before their own work, so a missing Application or Class
            // is reported ahead of any subclass-specific parameter.
            base.BeforeExecuteEvent();

            // Application is checked before Class, so it is named first when both are missing.
            if (this.WorkViewApplication == null)
            {
                throw new InvalidParameterException("Application");
            }

            if (this.Class == null)
            {
                throw new InvalidParameterException("Class");
            }
        }
        #endregion
    }

    /// <summary>
    /// Class to support executing the
    /// <see cref="IWorkViewGetExternalClassDataScript.OnWorkViewPopulateExternalFilterResults"/>
    /// event on the script.
    /// </summary>
    internal class WorkViewPopulateExternalFilterResultsEventExecutor : WorkViewGetExternalClassDataEventExecutor
    {
        #region Properties

        #region Parameters

        /// <summary>
        /// Gets or sets PopulateExternalClassFilterQuery passed to the script.
        /// </summary>
        public PopulateExternalClassFilterQuery PopulateExternalClassFilterQuery { get; set; }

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
        /// Gets ExternalObjectList returned from the script.
        /// </summary>
        public ExternalObjectList ExternalObjects { get; private set; }

        #endregion

        #region Instance

        /// <summary>
        /// Assigned at the end of BeforeExecuteEvent only after every check passes;
        /// AfterExecuteEvent uses a null value to skip copying results.
        /// </summary>
        private WorkViewPopulateExternalFilterResultsEventArgs EventArgs { get; set; }

        #endregion

        #endregion

        #region Methods

        /// <inheritdoc />
        public override void SetParameters(ISetParametersCollection parameters)
        {
            base.SetParameters(parameters);

            // The query's view attributes, constraints and sorts arrive as separate list
            // parameters and are attached to the query after it is deserialized.
            var parametersCollection = new DefaultSetParametersCollection(parameters);

            // Deserialize PopulateExternalClassFilterQuery
            Types.Element popuExtFilterQueryElement = parametersCollection.GetParameter<Types.Element>("PopulateExternalClassFilterQuery");
            Types.ElementList viewAttributesElement = parametersCollection.GetParameter<Types.ElementList>("FilterViewAttributes");
            Types.ElementList constraintElement = parametersCollection.GetParameter<Types.ElementList>("Constraints");
            Types.ElementList sortElement = parametersCollection.GetParameter<Types.ElementList>("Sorts");

            var popuExtFilterQuery = 
                popuExtFilterQueryElement != null
                ? new PopulateExternalClassFilterQueryDeserializer(this.Application).Deserialize(popuExtFilterQueryElement)
                : null;

            // Without a query element the three lists are ignored and the property stays null,
            // which BeforeExecuteEvent then rejects.
            if (popuExtFilterQuery != null)
            {
                var viewAttributes =
                    viewAttributesElement != null
                    ? new FilterViewAttributeDeserializer(this.Application).DeserializeList(viewAttributesElement)
                    : null;
                // Each missing list is replaced by an empty list, so a query that exists never
                // carries a null ViewAttributes, Constraints or Sorts.
                popuExtFilterQuery.ViewAttributes = viewAttributes ?? new FilterViewAttributeList();

                var constraints =
                    constraintElement != null
                    ? new FilterConstraintDeserializer(this.Application).DeserializeList(constraintElement)
                    : null;
                popuExtFilterQuery.Constraints = constraints ?? new FilterConstraintList();

                var sorts =
                    sortElement != null
                    ? new FilterSortDeserializer(this.Application).DeserializeList(sortElement)
                    : null;
                popuExtFilterQuery.Sorts = sorts ?? new FilterSortList();
            }

            // Assigned after the lists are attached, so the property never holds a query that is
            // only partly filled in.
            this.PopulateExternalClassFilterQuery = popuExtFilterQuery;

            IDictionary<string, object> sessionPropertyBag = parametersCollection.GetParameter<IDictionary<string, object>>("SessionPropertyBag");
            // The session dictionary is wrapped in a PropertyBag; a missing one leaves the
            // property null.
            this.SessionPropertyBag = sessionPropertyBag != null ? new PropertyBag(sessionPropertyBag) : null;
        }

        /// <inheritdoc />
        public override void GetResults(IGetResultsCollection results)
        {
            base.GetResults(results);

            // SetResult is called with null rather than skipped when the script set no
            // ScriptResult.
            Types.Element scriptResultElement = this.ScriptResult != null ? new ScriptResultSerializer().Serialize(this.ScriptResult) : null;
            results.SetResult("ScriptResult", scriptResultElement);

            // The external objects are written as a list element, or as null if the script left
            // none.
            Types.ElementList extObjectsElement =
                this.ExternalObjects != null
                    ? new ExternalObjectSerializer().SerializeList(this.ExternalObjects)
                    : null;
            results.SetResult("ExternalObjects", extObjectsElement);
        }

        /// <inheritdoc />
        protected override void BeforeExecuteEvent()
        {
            // The base call throws first for a missing Application or Class, before this method
            // checks the query and then the session bag.
            base.BeforeExecuteEvent();

            if (this.PopulateExternalClassFilterQuery == null)
            {
                throw new InvalidParameterException("PopulateExternalClassFilterQuery");
            }

            if (this.SessionPropertyBag == null)
            {
                throw new InvalidParameterException("SessionPropertyBag");
            }

            // Unlike the single-object event, these event args receive the WorkView application,
            // the class, the query and the session bag.
            this.EventArgs = new WorkViewPopulateExternalFilterResultsEventArgs(
                this.WorkViewApplication,
                this.Class,
                this.PopulateExternalClassFilterQuery,
                this.SessionPropertyBag);
        }

        /// <summary>
        /// Called to invoke the specific script method.
        /// </summary>
        protected override void ExecuteEvent()
        {
            base.ExecuteEvent();

            // The script fills in the results on these event args, and AfterExecuteEvent reads
            // them back.
            TypedEvent.OnWorkViewPopulateExternalFilterResults(this.Application, this.EventArgs);
        }

        /// <summary>
        /// Called after invoking the specific script method.
        /// </summary>
        protected override void AfterExecuteEvent()
        {
            base.AfterExecuteEvent();

            // Null when validation threw, leaving ScriptResult and ExternalObjects null.
            if (this.EventArgs == null)
            {
                return;
            }

            this.ScriptResult = this.EventArgs.ScriptResult;
            // The event args expose the found objects as Results, and they are stored here as
            // ExternalObjects.
            this.ExternalObjects = this.EventArgs.Results;
        }
        #endregion
    }

    /// <summary>
    /// Class to support executing the
    /// <see cref="IWorkViewGetExternalClassDataScript.OnWorkViewGetExternalObject"/>
    /// event on the script.
    /// </summary>
    internal class WorkViewGetExternalObjectEventExecutor : WorkViewGetExternalClassDataEventExecutor
    {
        #region Properties

        #region Parameters

        /// <summary>
        /// Gets or sets ExternalObjectID passed to the script.
        /// </summary>
        public Meldanix.Unity.Scripts.Utilities.LongID ExternalObjectID { get; set; }

        #endregion

        #region Results

        /// <summary>
        /// Gets ExternalObject returned from the script.
        /// </summary>
        public ExternalObject ExternalObject { get; private set; }

        #endregion

        #region Instance

        /// <summary>
        /// Created in BeforeExecuteEvent from the class and the ID; AfterExecuteEvent copies the
        /// object back only when this is set.
        /// </summary>
        private WorkViewGetExternalObjectEventArgs EventArgs { get; set; }

        #endregion

        #endregion

        #region Methods

        /// <inheritdoc />
        public override void SetParameters(ISetParametersCollection parameters)
        {
            base.SetParameters(parameters);

            // Only the ID is read here; Application and Class were already read by the base call
            // above.
            var unityParameters = new DefaultSetParametersCollection(parameters);
            long parameter = unityParameters.GetLongParameter("ExternalObjectID");
            // The sign is dropped before the ID is wrapped, so an incoming value of -42 is stored
            // as 42.
            this.ExternalObjectID = new Meldanix.Unity.Scripts.Utilities.LongID(Math.Abs(parameter));
        }

        /// <inheritdoc />
        public override void GetResults(IGetResultsCollection results)
        {
            base.GetResults(results);

            // The object is serialized as a single element, or written as null if the script
            // supplied none.
            Types.Element extObjectElement = this.ExternalObject != null ? new ExternalObjectSerializer().Serialize(this.ExternalObject) : null;
            results.SetResult("ExternalObject", extObjectElement);
        }

        /// <inheritdoc />
        protected override void BeforeExecuteEvent()
        {
            // No checks of its own: the base validates Application and Class, and the ID is always
            // set by SetParameters.
            base.BeforeExecuteEvent();
            // These event args get only the class and the ID, cast back from LongID to long; the
            // validated WorkView application is not passed to them.
            this.EventArgs = new WorkViewGetExternalObjectEventArgs(
                this.Class,
                (long)this.ExternalObjectID);
        }

        /// <summary>
        /// Called to invoke the specific script method.
        /// </summary>
        protected override void ExecuteEvent()
        {
            base.ExecuteEvent();

            // The script sets the found object on the event args rather than returning it.
            TypedEvent.OnWorkViewGetExternalObject(this.Application, this.EventArgs);
        }

        /// <summary>
        /// Called after invoking the specific script method.
        /// </summary>
        protected override void AfterExecuteEvent()
        {
            base.AfterExecuteEvent();

            // Null when the base validation threw, in which case ExternalObject stays null.
            if (this.EventArgs == null)
            {
                return;
            }

            this.ExternalObject = this.EventArgs.ExternalObject;
        }
        #endregion
    }
}
