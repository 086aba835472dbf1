using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.DataCapture.Classification
{
    /// <summary>
    /// A set of classifier settings kept under an ID: one row of the classifyglobalsettings table.
    /// </summary>
    public class ClassifyGlobalSettings : CoreDataObjectContainerDataSourceBased<classifyglobalsettings>
    {
        public ClassifyGlobalSettings() { }

        public ClassifyGlobalSettings(long id, string settings)
        {
            ID = id;
            Settings = settings;
        }

        public long ID
        {
            get { return base.dataObject.settingsnum; }
            set { base.dataObject.settingsnum = value; }
        }

        public string Settings
        {
            get { return base.dataObject.settings; }
            set { base.dataObject.settings = value; }
        }
    }
}
