/*
 * Fills a list tile with one link item per electronic form in the session, then one per form
 * template that the unity form repository reports as accessible. Each item carries a localized
 * name, an ID and a type tag of "eform" or "unity".
 */
using Meldanix.Core;
using Meldanix.Types;
using System.Collections.Specialized;
using Meldanix.Common.Forms;
using Meldanix.Core.Forms;

namespace Meldanix.Core.Canvas.Tiles
{
	public class FormListTile : ListTile
	{
		public FormListTile(ITile data)
			: base(data)
		{
		}

		protected override string ClassName
		{
			get { return "Meldanix.Canvas.Tiles.FormListTile"; }
		}

		internal override void Initialize(Session session)
		{
			base.Initialize(session);

			// Add ElectronicForms
			foreach (ElectronicForm form in ElectronicForm.GetElectronicForms(session))
			{
				NameValueCollection parameters = new NameValueCollection();
				parameters["Name"] = form.NameLocalized;
				// Electronic form items are identified by their document type ID, while the unity
				// items below use the template ID.
				parameters["EformId"] = form.DocumentTypeID.ToString();
				parameters["EformType"] = "eform";
				AddItem("Meldanix.Canvas.Tiles.FormListTileLinkItem", parameters);
			}

			// Add UnityForms
			var unityFormTemplates = ((IUnityFormRepository)new FormTemplateRepository(session)).GetAccessibleFormTemplates();
			foreach (var unityFormTemplate in unityFormTemplates)
			{
				NameValueCollection parameters = new NameValueCollection();
				parameters["Name"] = unityFormTemplate.TitleLocalized;
				parameters["eformid"] = unityFormTemplate.ID.ToString();
				parameters["eformtype"] = "unity";
				AddItem("Meldanix.Canvas.Tiles.FormListTileLinkItem", parameters);
			}
		}
	}
}
