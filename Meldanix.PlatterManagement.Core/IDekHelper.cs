using Meldanix.PlatterManagement.DataObjects;
using Meldanix.PlatterManagement.Dependencies;

namespace Meldanix.PlatterManagement.Core
{
    internal interface IDekHelper
    {
        /// <summary> Decrypts a value from diskgrouppasswords using the password and salt stored in the database.</summary>
        /// <param name="diskgroup">Diskgroup information object.</param>
        /// <param name="volumenum">[in] Volume number, only applicable for encrypting passwords. </param>
        /// <param name="bCreateMissingDEK">Make a DEK if there is not one already.</param>
        /// <returns>Decrypted password, if generatedekifmissing is true then a password will be generated no matter what. </returns>
        string GetDEK(Diskgroup diskgroup, long volumenum, bool bCreateMissingDEK = true);

        // XML encrypt functions
        string GetAndCacheDEK(Diskgroup diskgroup, long volumenum, IDiskGroupLock dgLock);

        /// <summary>
        /// Produces a key tied to one file number; GetFileDEK is the read counterpart for the same
        /// diskgroup and file.
        /// </summary>
        string CreateFileDEK(Diskgroup diskgroup, long filenum);

        string GetFileDEK(Diskgroup diskgroup, long filenum);
    }
}
