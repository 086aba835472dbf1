namespace SPSearch
{
    class Strings
    {
        /// <summary>
        /// Expected Input ["title"]: string
        /// </summary>
        public const string TITLE = "title";

        /// <summary>
        /// Expected Input ["textTypeProps"]: ElementList filterProp{guid, valueType, val, (lpwstr|pid)}
        /// </summary>
        public const string TEXTTYPEPROPS = "textTypeProps";

        /// <summary>
        /// Expected Input ["valueTypeProps"]: ElementList filterProp{guid, valueType, val, (lpwstr|pid)}
        /// </summary>
        public const string VALUETYPEPROPS = "valueTypeProps";

        /// <summary>
        /// Expected Input: ["id"]: int id == , , ,ItemID, DocTypeID, PackageID, FolderID
        /// </summary>
        public const string ID = "id";

        /// <summary>
        /// Expected Input ["lastModified"]: [datetime] System.DateTime.ToString()
        /// </summary>
        public const string LASTMODIFIED = "lastModified";

        
        /// <summary>
        /// Expected Input ["CSLID"]: string
        /// </summary>
        public const string CSLID = "CSLID";
        
        /// <summary>
        /// Expected Input ["filename"]: filename or null
        /// </summary>
        public const string FILENAME = "filename";

        /// <summary>
        /// Expected Input ["bytes"]: byte[]
        /// </summary>
        public const string BYTES = "bytes";

        /// <summary>
        /// Expected Input ["launchUrl"]: Url {LinkToHyperlink}
        /// </summary>
        public const string LAUNCHURL = "launchUrl";

        /// <summary>
        /// Expected Input ["mimeType"]: string {MimeType}
        /// </summary>
        public const string MIMETYPE = "mimeType";
    }
}
