/*
 * Builds Resource objects and stores them through the metadata list data access, and produces file
 * names for resources. CreateBrandNew and CreateFromExisting pass the same arguments to the
 * Resource constructor and differ only in the exists flag, false or true. Both methods insert the
 * resource before returning it.
 */
using Meldanix.WorkView.Solutions;
using Meldanix.WorkView;
using Meldanix.WorkView.Data;
using FenteLor;

namespace Meldanix.WorkView.Core.Services
{
    internal class ResourceService : Meldanix.WorkView.Services.IResourceService
    {
        private readonly IResourceDataAccess _resourceDataAccess;
        private readonly IMetadataListDataAccess _metadataListDataAccess;

        /// <summary>
        /// Neither dependency is null-checked here, so a null shows up only when a Resource or an
        /// Insert call uses it.
        /// </summary>
        public ResourceService(
            IResourceDataAccess resourceDataAccess,
            IMetadataListDataAccess metadataListDataAccess)
        {
            _resourceDataAccess = resourceDataAccess;
            _metadataListDataAccess = metadataListDataAccess;
        }

        public IResource CreateBrandNew(
            string dataSourceName,
            string resourceName,
            string contentType,
            string resourceFileName,
            byte[] resourceData,
            WorkViewFolderOption folderToSaveTo,
            DatabaseEncodingOption encoding,
            StockResource stockResourceType = StockResource.None)
        {
            Resource resource = new Resource(
                dataSourceName,
                _resourceDataAccess,
                _metadataListDataAccess,
                resourceName,
                contentType,
                resourceFileName,
                resourceData,
                (long)stockResourceType,
                folderToSaveTo,
                encoding,
                exists: false);

            // The new resource is written at once, so the caller receives an object that has
            // already been inserted.
            _metadataListDataAccess.Insert(resource);

            return resource;
        }

        public IResource CreateFromExisting(
            string dataSourceName,
            string resourceName,
            string contentType,
            string resourceFileName,
            byte[] resourceData,
            WorkViewFolderOption folderToSaveTo,
            DatabaseEncodingOption encoding,
            StockResource stockResourceType = StockResource.None)
        {
            Resource resource = new Resource(
                dataSourceName,
                _resourceDataAccess,
                _metadataListDataAccess,
                resourceName,
                contentType,
                resourceFileName,
                resourceData,
                (long)stockResourceType,
                folderToSaveTo,
                encoding,
                exists: true);

            // Unlike the brand-new path, this one marks the resource as existing before the same
            // insert.
            _metadataListDataAccess.Insert(resource);

            return resource;
        }

        public string GenerateUniqueFileName(string dataSourceName)
        {
            // The key is requested under the fixed name RESOURCE_FILENAME in place of a table
            // name.
            long id = KeyGenerator.GenerateKey<rmkey>(dataSourceName, "RESOURCE_FILENAME");
            // Formats the key as uppercase hex padded to at least eight digits. For example, 255
            // becomes "000000FF.res", and 4294967296 becomes "100000000.res" because padding never
            // truncates.
            return string.Format("{0:X08}.res", id);
        }
    }
}
