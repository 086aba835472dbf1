/*
 * Workflow activities, and a class meant to be called directly, that return an operation's request
 * or response XSD as a string. All of them go through one base method. It creates a schema
 * provider, either a default type loaded from the schema library or a caller-supplied type, and
 * calls its GetRequestXsd through late binding.
 */
using System;
using System.Activities;
using Meldanix.Integrations.LOBBroker;

namespace Meldanix.Integrations.LOBBroker
{
    public abstract class GetOperationXsdActivityBase : CodeActivity<string>
    {
        private const string DefaultSchemaDLLName = "Meldanix.Integrations.LOBBroker.Schemas.dll";
        private const string TypeName = "Meldanix.Integrations.LOBBroker.Schemas.SchemaDictionary";
        public InArgument<string> TextIn { get; set; }

        public InArgument<Type> SchemaLoaderType { get; set; }

        /// <summary>
        /// Uses the default schema type when no loader type is given, and bRequest picks the
        /// request (true) or response (false) schema. Returns an empty string when no instance
        /// could be created. The GetRequestXsd call is resolved at run time, so a provider without
        /// that method fails only when called.
        /// </summary>
        protected string GetRequestXSD(string operationID, bool bRequest, Type schemaLoaderType = null)
        {
            string result = string.Empty;
            dynamic instance = null;

            if(schemaLoaderType == null)
            {
                instance = Utilities.CreateDynamicInstanceFromDLL(DefaultSchemaDLLName, TypeName);
            }
            else
            {
                instance = Utilities.CreateDynamicInstanceFromType(schemaLoaderType);
            }

            if (instance != null)
            {
                result = instance.GetRequestXsd(operationID, bRequest);
            }

            return result;
        }
    }

    public sealed class GetOperationRequestXsdActivity : GetOperationXsdActivityBase
    {
        protected override string Execute(CodeActivityContext context)
        {
            // TextIn carries the operation ID whose schema is returned.
            string operationId = context.GetValue(this.TextIn);
            Type loaderType = context.GetValue(this.SchemaLoaderType);
            return GetRequestXSD(operationId, true, loaderType);
        }
    }

    public sealed class GetOperationResponseXsdActivity : GetOperationXsdActivityBase
    {
        protected override string Execute(CodeActivityContext context)
        {
            string operationId = context.GetValue(this.TextIn);
            Type loaderType = context.GetValue(this.SchemaLoaderType);
            return GetRequestXSD(operationId, false, loaderType);
        }
    }

    /*
     * Extension to be called directly through GetOperationXsd.
     * 
     * Should not be invoked by the workflow host.
     */
    public class GetOperationXsdDotNetExtension : GetOperationXsdActivityBase
    {
        protected override string Execute(CodeActivityContext context)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Gives the same result as the request and response activities, with isRequest choosing
        /// between them, and needs no workflow context.
        /// </summary>
        public string GetOperationXsd(string input, bool isRequest, Type schemaLoaderType = null)
        {
            return GetRequestXSD(input, isRequest, schemaLoaderType);
        }
    }
}
