/*
 * Describes one script event for filling external filter results. Its settable properties carry
 * the application, class, query parts, session bag, cancel flag, return message and external
 * objects. Gathering parameters and applying results each run the base step first. Each then
 * passes this descriptor and the collection to the legacy WorkView object.
 */
using Meldanix.Unity.Scripts.Engine.Core;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.WorkView;
using Meldanix.Workflow.Unity;
using System;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core.Unity.ScriptDescriptors
{
    public class OnWorkViewPopulateExternalFilterResultsScriptDescriptor : CoreScriptDescriptor
    {
        /// <summary>
        /// Set only in the constructor and used by both GetParameters and SetResults.
        /// </summary>
        private readonly ILegacyWorkView _legacyWorkView;

        public IApplication Application { get; set; }

        public IClass Class { get; set; }

        public IFilterQuery FilterQuery { get; set; }

        public ICoreObjectList<IFilterViewAttribute> ViewAttributes { get; set; }

        public ICoreObjectList<IFilterConstraint> Constraints { get; set; }

        public ICoreObjectList<IFilterSort> Sorts { get; set; }

        public UnityScriptPropertyBag SessionPropertyBag { get; set; }

        public bool CancelAction { get; set; }

        public String ReturnMessage { get; set; }

        public IEnumerable<ExternalObject> ExternalObjects { get; set; }

        public override string EventExecutorName { get { return EventExecutorNames.IWorkViewGetExternalClassDataScript_OnWorkViewPopulateExternalFilterResults; } }

        /// <summary>
        /// The session must be an Meldanix.Core.Session, or the cast throws.
        /// </summary>
        public OnWorkViewPopulateExternalFilterResultsScriptDescriptor(Meldanix.ISession session, ILegacyWorkView legacyWorkView) : base((Meldanix.Core.Session)session)
        {
            this._legacyWorkView = legacyWorkView;
        }

        public override void GetParameters(IGetParametersCollection parameters)
        {
            // The base parameters are added first, so the legacy step runs after them.
            base.GetParameters(parameters);
            _legacyWorkView.OnWorkViewPopulateExternalFilterResultsScriptDescriptor_GetParameters(this, parameters);
        }

        public override void SetResults(ISetResultsCollection results)
        {
            base.SetResults(results);
            this._legacyWorkView.OnWorkViewPopulateExternalFilterResultsScriptDescriptor_SetResults(this, results);
        }

        public override string GetIdentityString()
        {
            // With no application, both parts read Unknown, giving "Application: Unknown
            // (Unknown)"; otherwise the result is like "Application: Sales (42)".
            string applicationName = this.Application != null ? this.Application.Name : "Unknown";
            string applicationId = this.Application != null ? this.Application.ID.ToString() : "Unknown";
            return string.Format("Application: {0} ({1})", applicationName, applicationId);
        }
    }
}
