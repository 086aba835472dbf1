/*
 * Resolves an action string to the handler that serves one published operation, and adds two
 * XmlSchemaSet extension methods used when building sample documents. GetHandlerBase parses the
 * action and narrows the search from projects published to the application server, to one web
 * service, to one operation. It throws a not-found error at whichever level the search fails. The
 * operation's category selects the handler subclass, which is built with the session, the
 * operation and the project's namespace.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Integrations.Exceptions;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using Meldanix.Integrations.Server;
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;

namespace Meldanix.Integrations.WebServicesPublishing.Core
{
    public static class WSPFactory
    {
        #region Instance Variables

        public const string WebServicesPublishing = "WebServicesPublishing";

        #endregion Instance Variables

        #region public Methods

        /// <summary>
        /// Validates the specified parameters, and create the common response handler.
        /// </summary>
        /// <param name="session">Application server session object</param>
        /// <param name="wspAction">An action of the format: provider/virtualWebServiceName/opType</param>
        public static CategoryHandlerBase GetHandlerBase(Session session, string wspAction)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.StringIsNotNullOrEmpty(wspAction, "wspAction");

            // extraneous quotes were being left in from the SOAP header, so take them out
            wspAction = wspAction.Replace("\"", "");

            // All projects are loaded, but only those published to the application server are
            // searched below.
            DataObjectList<EISGatewayWebProject> projectList = (DataObjectList<EISGatewayWebProject>)EISGatewayWebProject.GetEISWebProjects(session);

            //Get projects that have been published to Application Server.
            DataObjectList<EISGatewayWebProject> publishedToAppServerList = projectList.FindAll(proj => proj.IsPublishedToApplicationServer);
            
            #region initialize
            
            string projectVirtualDirName = string.Empty;
            string svcVirtualDirName = string.Empty;
            string operationName = string.Empty;          
            EISGatewayWebService svc = null;
            EISGatewayOperation selectedOperation = null;
            #endregion

            string[] values = wspAction.Split('/');
            // The action must split into exactly four parts, and the first must equal
            // WebServicesPublishing case-sensitively. For example,
            // "WebServicesPublishing/Claims/Intake/GetDoc" gives project Claims, service Intake
            // and operation GetDoc. A trailing slash yields five parts and is rejected as a bad
            // request.
            if (values != null && values.Length == 4 && string.Equals(values[0], WebServicesPublishing))
            {
                projectVirtualDirName = values[1];
                svcVirtualDirName = values[2];
                operationName = values[3];
            }
            else
            {
                throw new BadRequestException("Invalid Web Services Publishing action ID: '" + wspAction + "'.");
            }

            // This match and the ones below ignore case; when several entries match, the first one
            // wins.
            EISGatewayWebProject project = publishedToAppServerList.FirstOrDefault(prj => string.Compare(prj.VirtualDirectoryName, projectVirtualDirName, StringComparison.OrdinalIgnoreCase) == 0);

            if ((project != null))
            {
                svc = project.WebServices.Find(svc1 => string.Compare(svc1.VirtualDirectoryName, svcVirtualDirName, StringComparison.OrdinalIgnoreCase) == 0);

                if (svc != null)
                {
                    // Operations are matched on their canonical name, the same name the handler
                    // uses for its request root element.
                    selectedOperation = svc.Operations.Find(op => string.Compare(op.CanonicalName, operationName, StringComparison.OrdinalIgnoreCase) == 0);
                    if (selectedOperation == null)
                    {
                        throw new ResourceNotFoundException("Unable to retrieve the operation '" + operationName + "'.");
                    }
                }
                else
                {
                    throw new ResourceNotFoundException("Unable to retrieve the service '" + svcVirtualDirName + "'.");
                }
            }
            else
            {
                throw new ResourceNotFoundException("Unable to retrieve the project '" + projectVirtualDirName + "'. Please verify if the project is published to Application Server.");
            }

            // Reached only when the project, service and operation were all found, so
            // selectedOperation is not null here.
            EISCategory category = selectedOperation.ObjectType;

            switch (category)
            {
                case EISCategory.CustomQuery:
                    return new CustomQueryHandlerBase(session, selectedOperation, project.Namespace);

                case EISCategory.Document:
                    return new DocumentHandlerBase(session, selectedOperation, project.Namespace);

                case EISCategory.Shortcut:
                    return new UnityFormHandlerBase(session, selectedOperation, project.Namespace);

                case EISCategory.Workflow:
                    return new WorkflowHandlerBase(session, selectedOperation, project.Namespace);

                case EISCategory.Autofill:
                    return new AutofillHandlerBase( session, selectedOperation, project.Namespace );

                case EISCategory.UnityScript:
                    return new UnityScriptHandlerBase( session, selectedOperation, project.Namespace );

                case EISCategory.WorkviewQuery:
                    return new WorkviewHandlerBase(session, selectedOperation, project.Namespace);

                case EISCategory.ElectronicForm:
                    return new EformHandlerBase(session, selectedOperation, project.Namespace);

                case EISCategory.WorkflowMessaging:
                    return new WorkflowMessagingHandlerBase(session, selectedOperation, project.Namespace);

                default:
                    // A category with no matching case ends here with a general exception that
                    // names the category.
                    throw new Exception($"Unable to resolve the operation category '{selectedOperation.ObjectType}'");
            }
        }

        #endregion Public Methods

        /// <summary>
        /// Reads one schema text and adds it to the set. The null resolver stops external
        /// references from being fetched, and because no validation handler is given, a malformed
        /// schema throws.
        /// </summary>
        public static void AddSchemaFromString(this XmlSchemaSet schemaSet, string arraySchema)
        {
            using (StringReader stringReader = new StringReader(arraySchema))
            {
                var schema = XmlSchema.Read(XmlReader.Create(stringReader, new XmlReaderSettings { XmlResolver = null }), null);
                schemaSet.Add(schema);
            }
        }

        public static XmlSchemaElement FindElementFromName(this XmlSchemaSet schemaSet, XmlQualifiedName xmlQualifiedName)
        {
            // Searches each schema's compiled Elements table, so the set must already be compiled;
            // the first schema that declares the name is used.
            var matchingSchema = schemaSet.Schemas().Cast<XmlSchema>()
                .FirstOrDefault(schema => schema.Elements[xmlQualifiedName] != null);

            // The match is checked before use, with the qualified name passed along for the
            // message.
            MessagingUtilities.VerifyArgumentNotNull(matchingSchema, "Schema", xmlQualifiedName.ToString());

            return matchingSchema.Elements[xmlQualifiedName] as XmlSchemaElement;
        }
    }

}
