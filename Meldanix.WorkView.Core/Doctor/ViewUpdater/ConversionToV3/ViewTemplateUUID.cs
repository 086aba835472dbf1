/*
 * Fixed pair of a view UUID and a template UUID, stored per long key in the builder's
 * view-to-template dictionary.
 */
namespace Meldanix.WorkView.Core.Doctor.ViewUpdater.ConversionToV3
{
    class ViewTemplateUUID
    {
        internal ViewTemplateUUID(string viewUUID, string templateUUID)
        {
            _viewUUID = viewUUID;
            _templateUUID = templateUUID;
        }

        private string _viewUUID;
        private string _templateUUID;

        internal string ViewUUID { get { return _viewUUID; } }
        internal string TemplateUUID { get { return _templateUUID; } }
    }
}
