/*
 * Picks the skeleton builder for a script interface. The static constructor fills a table that
 * maps each interface's simple type name to a delegate that creates a builder. GetBuilder looks up
 * the Name of the given type and calls the delegate, so every call gets a new builder. If the type
 * is null or not in the table, it falls back to the base CodeSkeletonBuilder, so the result is
 * never null.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using Meldanix.Unity.Common;

namespace Meldanix.Unity.Configuration 
{
    /// <summary>
    /// Factory for dispatching the correct code builder.
    /// </summary>
    public sealed class CodeSkeletonFactory
    {
        /// <summary>
        /// Delegate pointer to construct a ICodeSkeletonBuild object.
        /// </summary>
        private delegate ICodeSkeletonBuilder ConstructICodeSkeletonBuilder();
        /// <summary>
        /// Static collection that knows how to create a certain type of ICodeSkeletonBuilder by script interface name.
        /// </summary>
        private static Dictionary<string, ConstructICodeSkeletonBuilder> _builders;
        /// <summary>
        /// Factory is not instantiable.
        /// </summary>
        private CodeSkeletonFactory() { }

        /// <summary>
        /// Static constructor implementation to set up my builder dictionary.
        /// </summary>
        static CodeSkeletonFactory()
        {
            // Keys are simple type names with no namespace. Dictionary.Add throws on a duplicate
            // key, so two interfaces with the same Name would make this static constructor throw
            // and the factory unusable.
            _builders = new Dictionary<string, ConstructICodeSkeletonBuilder>();

            // AE
            _builders.Add(typeof(Meldanix.Unity.ApplicationEnabler.IApplicationEnablerScrapeEventScript).Name, () => { return new ApplicationEnablerCodeSkeletonBuilder(); });
            // Workflow
            _builders.Add(typeof(IClientWorkflowScript).Name, () => { return new WorkflowCodeSkeletonBuilder(); });
            // Several interfaces can map to the same builder type. Each lambda creates a new
            // instance whenever it is called.
            _builders.Add(typeof(IWorkflowScript).Name, () => { return new WorkflowCodeSkeletonBuilder(); });
            // ECommerce
            _builders.Add(typeof(Meldanix.Unity.ECommerce.IECommerceScript).Name, () => { return new ECommerceSkeletonBuilder(); });
            // EIS
            _builders.Add(typeof(Meldanix.Unity.EnterpriseIntegrationServer.IEISScript).Name, () => { return new EISCodeSkeletonBuilder(); });
            _builders.Add(typeof(Meldanix.Unity.EnterpriseIntegrationServer.IEISMessageBrokerEnrichmentScript).Name, () => { return new EISCodeSkeletonBuilder(); });
            _builders.Add(typeof(Meldanix.Unity.EnterpriseIntegrationServer.IEISMessageBrokerOnMessageFaultScript).Name, () => { return new EISCodeSkeletonBuilder(); });
            _builders.Add(typeof(Meldanix.Unity.EnterpriseIntegrationServer.IEISMessageBrokerResponseHandlerScript).Name, () => { return new EISCodeSkeletonBuilder(); });
            _builders.Add(typeof(Meldanix.Unity.EnterpriseIntegrationServer.IEISMessageItemNormalizationScript).Name, () => { return new EISCodeSkeletonBuilder(); });
            // DocComp.
            _builders.Add(typeof(Meldanix.Unity.DocumentComposition.IDocCompTemplateEventScript).Name, () => { return new DocumentCompositionSkeletonBuilder(); });
            // WorkView
            ConstructICodeSkeletonBuilder wvFunc = () => { return new WorkViewSkeletonBuilder(); };
            // One delegate is shared by all the WorkView keys, but each call to it still creates a
            // separate WorkViewSkeletonBuilder.
            _builders.Add(typeof(Meldanix.Unity.WorkView.IWorkViewBeforeDeleteObjectScript).Name, wvFunc);
            _builders.Add(typeof(Meldanix.Unity.WorkView.IWorkViewBeforeExecuteFilterScript).Name, wvFunc);
            _builders.Add(typeof(Meldanix.Unity.WorkView.IWorkViewAfterExecuteFilterScript).Name, wvFunc);
            _builders.Add(typeof(Meldanix.Unity.WorkView.IWorkViewBeforeOpenObjectScript).Name, wvFunc);
            _builders.Add(typeof(Meldanix.Unity.WorkView.IWorkViewBeforeSaveObjectScript).Name, wvFunc);
            _builders.Add(typeof(Meldanix.Unity.WorkView.IWorkViewCreateObjectScript).Name, wvFunc);
            _builders.Add(typeof(Meldanix.Unity.WorkView.IWorkViewExecuteActionButtonScript).Name, wvFunc);
            _builders.Add(typeof(Meldanix.Unity.WorkView.IWorkViewLoadApplicationGlobalScript).Name, wvFunc);
            _builders.Add(typeof(Meldanix.Unity.WorkView.IWorkViewLoadApplicationSessionScript).Name, wvFunc);
            _builders.Add(typeof(Meldanix.Unity.WorkView.IWorkViewPopulateDocumentFolderScript).Name, wvFunc);
            _builders.Add(typeof(Meldanix.Unity.WorkView.IWorkViewGetExternalClassDataScript).Name, wvFunc);
            _builders.Add(typeof(Meldanix.Unity.WorkView.IWorkViewGetExtendOnCreateClassesScript).Name, wvFunc);
            _builders.Add(typeof(Meldanix.Unity.WorkView.IWorkViewGetTransformClassesScript).Name, wvFunc);
            // UnityForms.
            _builders.Add(typeof(Meldanix.Unity.UnityForm.IUnityFormCustomActionEventScript).Name, () => { return new Meldanix.Unity.Configuration.UnityFormCodeSkeletonBuilder(); });
        }

        /// <summary>
        /// Static method to get a builder by script interface type.
        /// </summary>
        public static ICodeSkeletonBuilder GetBuilder(Type unityInterfaceType)
        {
            ICodeSkeletonBuilder tmpBuilder = null;
            // A null type skips the lookup and goes straight to the default builder.
            if (null != unityInterfaceType)
            {
                ConstructICodeSkeletonBuilder tmpFoo;
                // The lookup uses only Type.Name. For example, typeof(IWorkflowScript) gives the
                // key "IWorkflowScript", which returns a WorkflowCodeSkeletonBuilder.
                if (_builders.TryGetValue(unityInterfaceType.Name, out tmpFoo))
                {
                    tmpBuilder = tmpFoo();
                }
            }

            // Used when the type is null or its name is not registered.
            if (null == tmpBuilder)
            {
                tmpBuilder = new CodeSkeletonBuilder();
            }

            return tmpBuilder;
        }
    }
}
