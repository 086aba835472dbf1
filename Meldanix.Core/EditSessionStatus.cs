namespace Meldanix.Core
{
    /// <summary>
    /// The states of an edit session (editsession.status, read and written as a number by
    /// EditSession.Status). WopiModule reads 1, 4 and 8 as a session with outstanding changes:
    /// open, closing with a save, and open through WebDAV.
    /// </summary>
    public static class EditSessionStatus
    {
        public const long NEW = 0;
        public const long OPEN = 1;
        public const long EXPIRED = 2;
        public const long CLOSEANDSAVE = 4;
        public const long WEBDAV = 8;
        public const long CLOSEANDSAVENEWTAB = 16;
        public const long CLOSEANDSAVEREFRESH = 32;
        public const long CLOSEANDSAVEREFRESHNEWTAB = 64;
        public const long CLOSEANDSAVEASYNC = 128;
        public const long CLOSEANDSAVENEWTABASYNC = 256;
        public const long ARCHIVE = 512;
    }
}
