/*
 * Adds nothing to the default model, so it gets only the inherited startup and locking bindings.
 */
using Meldanix.Applications.Web.Controls.GenericViewer.Models;
using Meldanix.Public;
using Meldanix.Types;

namespace Meldanix.Controls.Web.GenericViewer.Models.DataModels
{
	internal sealed class MediaStreamViewerDataModel : DefaultViewerDataModel
	{
	}
}
