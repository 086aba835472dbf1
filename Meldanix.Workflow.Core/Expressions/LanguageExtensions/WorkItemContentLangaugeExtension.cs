/*
 * Exposes work-item metadata to workflow expressions. The base extension is subclassed so that
 * AddToLanguageDefinition registers one variable pattern, given by the inherited RegEx, resolved
 * by GetMetadataValue. CreateContext wraps a work item in a ContextImpl. When a matching variable
 * is evaluated, the resolver takes that context back from the evaluate context, strips the first
 * two characters of the variable name and asks the work item for the metadata value under the
 * rest. The single instance is created through the private constructor.
 */
using Meldanix.Expressions;
using Meldanix.Workflow.Core.Exceptions;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.Expressions.LanguageExtensions
{
    internal class WorkItemContentLangaugeExtension: Meldanix.Expressions.Extensions.Workflow.WorkItemContentLangaugeExtension
    {
        public static readonly WorkItemContentLangaugeExtension Instance = new WorkItemContentLangaugeExtension();

        private WorkItemContentLangaugeExtension()
        {
        }

        #region public members
        /// <summary>
        /// Called to add the language extension's module to the language definition
        /// </summary>
        /// <param name="langDef"></param>
        public override void AddToLanguageDefinition( ILanguageDefinition langDef )
        {
            Guard.DoNotVerify( langDef );
            // Any variable name matching the inherited RegEx pattern is resolved by
            // GetMetadataValue when the expression is evaluated.
            langDef.AddVariable( RegEx, GetMetadataValue );
        }

        /// <summary>
        /// Create context for the module
        /// </summary>
        /// <param name="workItem">The work item on which base rules should be applied </param>
        /// <returns>created module context</returns>
        public IModuleEvaluateContext CreateContext( IWorkItem workItem )
        {
            Guard.DoNotVerify(workItem);
            return new ContextImpl( workItem );
        }
        #endregion

        #region private members
        private static object GetMetadataValue( IEvaluateContext context, string variableName )
        {
            Guard.DoNotVerify(context);
            Guard.DoNotVerify(variableName);

            // Evaluation requires a ContextImpl from CreateContext; without one, this throws.
            ContextImpl contextImpl = context.GetContext<ContextImpl>() ?? throw new System.Exception("Work item context was not specified");
         
            // The first two characters are dropped, so a variable named xxStatus reads metadata
            // Status. A name shorter than two characters makes Substring throw
            // ArgumentOutOfRangeException.
            return contextImpl.GetMetaDataValue( variableName.Substring( 2 ) );
        }

        /// <summary>
        /// This nested ContextImpl is a separate type from the one in WFFunctionsLanguageExtension,
        /// so GetContext&lt;ContextImpl&gt; selects this extension's context only.
        /// </summary>
        class ContextImpl: IModuleEvaluateContext
        {
            private readonly IWorkItem _workItem;

            public ContextImpl( IWorkItem workItem )
            {
                Guard.DoNotVerify(workItem);
                _workItem = workItem;
            }

            public object GetMetaDataValue( string name )
            {
                Guard.DoNotVerify(name);
                return _workItem.GetMetadataValue( name );
            }
        }
        #endregion
    }
}
