using System;
using System.Drawing;
using System.Globalization;
using Meldanix.Core;
using Meldanix.Drawing;
using Meldanix.Types;

namespace Meldanix.Services
{
	/// <summary>
	/// The web client's "Markups" requests of its image viewer.
	/// </summary>
	[ServiceClass(typeof(ClientServiceProvider), "Markups")]
	public class ClientMarkupsService : ServiceClassBase
	{
		/// <summary>
		/// Burns the viewer's markups (page index, flavor, pixel bounds, color "#RRGGBB", line
		/// weight and text) into a new revision of the document, with the comment.
		/// </summary>
		[ServiceMethod("SaveMarkups")]
		[ServiceParameter("documentID", true, ServiceParameterDirection.In)]
		[ServiceParameter("revisionID", true, ServiceParameterDirection.In)]
		[ServiceParameter("fileTypeID", true, ServiceParameterDirection.In)]
		[ServiceParameter("comment", false, ServiceParameterDirection.In)]
		[ServiceParameter("markups", true, ServiceParameterDirection.In)]
		private void SaveMarkups()
		{
			DocumentStorageProperties properties = GetStorageProperties(Session, GetRequestProperty("documentID", 0L), GetRequestProperty("revisionID", 0L),
				GetRequestProperty("fileTypeID", 0L), GetRequestProperty("comment", string.Empty), (ElementList)SoaRequest.Parameters.AccessList("markups"));
			using (var pages = new PageDataList())
			{
				new StorageProvider(Session).StoreMarkups(pages, properties);
			}
		}

		/// <summary>
		/// The storage properties of the document's rendition (the file type of the revision, or its
		/// default), the comment and the image modifications of the viewer's shapes.
		/// </summary>
		internal static DocumentStorageProperties GetStorageProperties(Session session, long documentId, long revisionId,
			long fileTypeId, string comment, ElementList shapes)
		{
			Document document = ClientContextMenuActionsService.FindDocument(session, documentId);
			Revision revision = document.Revisions[revisionId];
			if (revision == null)
			{
				throw new InvalidOperationException("Revision not found: " + revisionId);
			}
			var properties = new DocumentStorageProperties();
			properties.DocumentProperties.Document = document;
			properties.DocumentProperties.Rendition = revision.Renditions[fileTypeId] ?? revision.DefaultRendition;
			properties.DocumentProperties.Comment = comment;
			foreach (Element shape in shapes)
			{
				IImageModification modification = ImageModification.GetModification();
				ImageModificationProperties shapeProperties = modification.Properties;
				shapeProperties.Page = Convert.ToInt64(shape["pageID"]);
				shapeProperties.Flavor = (RedactionFlavor)Convert.ToInt32(shape["flavor"]);
				shapeProperties.Metric = RedactionMetric.Pixels;
				shapeProperties.IsOpaque = true;
				shapeProperties.Location = new Rectangle(Convert.ToInt32(shape["left"]), Convert.ToInt32(shape["top"]),
					Convert.ToInt32(shape["width"]), Convert.ToInt32(shape["height"]));
				string color = Convert.ToString(shape["color"]);
				if (!string.IsNullOrEmpty(color) && color.StartsWith("#") && color.Length == 7)
				{
					// The viewer's "#RRGGBB" as the red, green and blue bytes from the low end.
					long rgb = long.Parse(color.Substring(1), NumberStyles.HexNumber);
					shapeProperties.MarkupColor = (rgb >> 16) | (rgb & 0xFF00) | ((rgb & 0xFF) << 16);
				}
				shapeProperties.PenWidth = Convert.ToInt32(shape["lineweight"] ?? 0);
				shapeProperties.MarkupText = Convert.ToString(shape["text"]);
				shapeProperties.MarkupTextFontName = Convert.ToString(shape["fontFamily"]);
				properties.DocumentProperties.ImageModifications.Add(modification);
			}
			return properties;
		}
	}
}
