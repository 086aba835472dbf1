namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// One item of a capture configuration option: its type and the action it sets.
    /// </summary>
    public class ICConfigurationItemPackage
    {
        public ICConfigurationItemPackage()
        {
            TypePackage = new ICConfigurationTypePackage();
            ActionPackage = new ICConfigurationActionPackage();
        }

        public ICConfigurationTypePackage TypePackage { get; set; }

        public ICConfigurationActionPackage ActionPackage { get; set; }
    }
}
