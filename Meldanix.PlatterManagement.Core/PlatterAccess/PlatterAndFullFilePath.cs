namespace Meldanix.PlatterManagement.Core.PlatterAccess
{
    /// <summary>
    /// One copy of a file: the platter that holds it and the file's full path on that platter.
    /// </summary>
    internal class PlatterAndFullFilePath
    {
        public PlatterAndFullFilePath(IDGPlatterAccess platter, string fullFilePath)
        {
            Platter = platter;
            FullFilePath = fullFilePath;
        }

        public IDGPlatterAccess Platter { get; }

        public string FullFilePath { get; }
    }
}
