
/*
 * Contract for reading composition categories and templates: one template by ID and name, or a
 * list filtered by category and TemplateType.
 */
namespace Meldanix.Unity.DocumentComposition.Services
{
	internal interface IConfigServiceAccess
	{
		CategoryList GetCategories();
		DocumentTemplate GetTemplate(long templateID, string templateName);
		DocumentTemplateList GetTemplates(long categoryID, TemplateType templateType);
	}
}
