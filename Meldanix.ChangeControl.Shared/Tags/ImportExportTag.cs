/*
 * Tags naming how import and export treat data, such as references, links, file paths, documents,
 * unique names, revisions, or data not to migrate.
 */
namespace Meldanix.ChangeControl.Shared.Tags
{
    public enum ImportExportTag
    {
        NoTag,
        Reference,
        MapOnlyReference,
        Link,
        MapOnlyLink,
        DoNotMigrate,
        MaxNumKey,
        AutoName,
        FilePath,
        Document,
        UniqueName,
        RevisionRoot,
        RevisionChild,
        BlobReference
    }
}
