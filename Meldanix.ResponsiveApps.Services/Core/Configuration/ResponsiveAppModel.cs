/*
 * Plain settable holder of an app's name, URL and icon; the copy constructor takes those three
 * values from any IResponsiveAppModel, such as a ResponsiveAppElement.
 */
namespace Meldanix.ResponsiveApps.Services.Core.Configuration
{
    /// <summary>
    ///     This class represents ResponsiveApp data.
    /// </summary>
    public class ResponsiveAppModel : IResponsiveAppModel
    {
        public string Name { get; set; }
        public string Url { get; set; }
        public string Icon { get; set; }

        public ResponsiveAppModel() { }

        public ResponsiveAppModel(IResponsiveAppModel appModel)
        {
            Name = appModel.Name;
            Url = appModel.Url;
            Icon = appModel.Icon;
        }
    }
}
