/*
 * Reads document composition configuration, meaning categories and templates, from the
 * "UnityDocComp" service's Config commands. Each method builds a request, executes it, takes one
 * named list or element from the response parameters and hands it to a deserializer.
 * DocumentCompositionServiceAccess creates this object on first use, passing in its own
 * Application and service client.
 */
using Meldanix.Unity.DocumentComposition.Services.MeldanixServices.Formatters.Deserializers;
using Meldanix.Unity.Services.MeldanixServices;
using Meldanix.Types;

namespace Meldanix.Unity.DocumentComposition.Services.MeldanixServices
{
    internal class ConfigServiceAccess : ServiceAccessBase, Services.IConfigServiceAccess
    {
        #region Constructors

        internal ConfigServiceAccess(Application Application, UnityServiceClient serviceClient)
            : base(Application, serviceClient)
        {
        }

        #endregion

        #region Web Service Commands

        CategoryList Services.IConfigServiceAccess.GetCategories()
        {
            Request request = ServiceClient.CreateRequest("UnityDocComp", "Config\\GetCategories");
            // The "categories" entry is cast with as, so a value that is not an ElementList
            // reaches DeserializeList as null.
            var elements = ServiceClient.Execute(request).Parameters.AccessList("categories") as ElementList;
            CategoryList response =
                new CategoryDeserializer(Application).DeserializeList(elements);
            return response;
        }

        DocumentTemplate Services.IConfigServiceAccess.GetTemplate(long templateID, string templateName)
        {
            Request request = ServiceClient.CreateRequest("UnityDocComp", "Config\\GetTemplate");
            // A non-negative ID selects the template by ID and the name is never sent, so ID 0
            // still selects by ID. Any negative ID, such as -1, sends only templateName.
            if (templateID >= 0)
            {
                request.AddParameter("templateID", templateID);
            }
            else
            {
                request.AddParameter("templateName", templateName);
            }

            // A single "template" element is read, not a list, and becomes one DocumentTemplate.
            var element = ServiceClient.Execute(request).Parameters.AccessElement("template") as Element;
            DocumentTemplate response =
                new DocumentTemplateDeserializer(Application).Deserialize(element);
            return response;
        }

        DocumentTemplateList Services.IConfigServiceAccess.GetTemplates(long categoryID, TemplateType templateType)
        {
            Request request = ServiceClient.CreateRequest("UnityDocComp", "Config\\GetTemplates");
            request.AddParameter("categoryID", categoryID);
            request.AddParameter("templateType", templateType);
            var elements = ServiceClient.Execute(request).Parameters.AccessList("templates") as ElementList;
            DocumentTemplateList response =
                new DocumentTemplateDeserializer(Application).DeserializeList(elements);
            return response;
        }
        #endregion
    }
}
