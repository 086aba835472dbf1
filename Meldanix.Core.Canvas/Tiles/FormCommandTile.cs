/*
 * Validates a command tile that opens a form template, and sets its icon. The templatetype
 * parameter selects an electronic form or a unity form template, and templateid picks the
 * template. The icon comes from that template's document type. If the template isn't found, can't
 * create documents, or the type is neither value, the tile is marked invalid.
 */
using System.Linq;
using Meldanix.Core;
using Meldanix.Common.Forms;
using Meldanix.Core.Forms;

namespace Meldanix.Core.Canvas.Tiles
{
	public class FormCommandTile : CommandTile
	{
		public FormCommandTile(ITile data)
			: base(data)
		{
		}

		protected override string ClassName
		{
			get { return "Meldanix.Canvas.Tiles.FormCommandTile"; }
		}

		private string TemplateType
		{
			// Both parameters are read again on each access; a missing or empty value throws
			// TileMissingRequiredParameterException.
			get { return GetRequiredValue<string>("templatetype"); }
		}

		private long TemplateId
		{
			get { return GetRequiredValue<long>("templateid"); }
		}

		internal override void Initialize(Session session)
		{
			base.Initialize(session);

			bool isValid = false;
			// The comparison ignores case, so "EForm" matches here too.
			if (string.Compare(TemplateType, "eform", true) == 0)
			{
				ElectronicForm form = ElectronicForm.GetElectronicForms(session).Find(TemplateId);
				if (form != null)
				{
					// Get icon for the eform
					long eformctIconId = DocumentType.GetDocumentTypes(session.DataSourceName).Find(form.DocumentTypeID).IconID;
					TileData.IconId = eformctIconId;
					isValid = true;
				}
			}
			else if (string.Compare(TemplateType, "unity", true) == 0)
			{
				var unityFormTemplates = ((IUnityFormRepository)new FormTemplateRepository(session)).GetAccessibleFormTemplates();
				var form = unityFormTemplates.FirstOrDefault(f => f.ID == TemplateId);
				if (form != null && form.DataSourceType.CanCreateDocuments())
				{
					var docType = DocumentType.FromID(session, form.ObjectTypeID);
					if (docType != null)
					{
						TileData.IconId = docType.IconID;
						isValid = true;
					}
				}
			}

			if (!isValid)
			{
				MarkInvalid("STR_UC_TILE_INVALID_FORM");
			}
		}
	}
}
