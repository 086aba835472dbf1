/*
 * Declares the document composition config lookups that ConfigServiceAccess implements.
 */
namespace Meldanix.Unity.DocumentComposition.Services.MeldanixServices
{
	internal interface IConfigServiceAccess
	{
		CategoryList GetCategories();

		DocumentTemplate GetTemplate(long templateID, string templateName);

		DocumentTemplateList GetTemplates(long categoryID, TemplateType templateType);
	}
}
