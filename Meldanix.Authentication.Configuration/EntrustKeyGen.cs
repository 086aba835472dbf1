/*
 * Stores and retrieves a private key XML string in the local machine registry, protected with
 * DPAPI at machine scope. SetKeyXMLInRegistry encrypts the text, writes it under every registry
 * path for the process bitness and replaces each key's access list. GetKeyXMLFromRegistry reads
 * the value from the main path only and decrypts it back into the same UTF-8 text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using Microsoft.Win32;

namespace Meldanix.Authentication.Configuration
{
    public static class EntrustKeyGen
    {
        #region constants

        private const string REG_PATH = @"SOFTWARE\Meldanix\OnBaseEntrust";
        private const string REG_PATH_64 = @"SOFTWARE\Wow6432Node\Meldanix\OnBaseEntrust";
        private const string KEY_NAME = "key";

        private static List<String> getAllRegistryPaths()
        {
            List<String> keyPaths = new List<string>();
            keyPaths.Add(REG_PATH);
            // A 64-bit process also writes the Wow6432Node copy, which 32-bit processes see in
            // place of SOFTWARE because of registry redirection.
            if(IntPtr.Size == 8)
            {
                //64bit
                keyPaths.Add(REG_PATH_64);
            }
            return keyPaths;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Null throws ArgumentNullException and an empty string throws ArgumentException.
        /// Whitespace-only strings pass.
        /// </summary>
        internal static void StringIsNotNullOrEmpty(string val, string argumentName)
        {
            if (val == null)
                throw new ArgumentNullException(argumentName);
            else if (val.Length == 0)
                throw new ArgumentException(argumentName + " cannot be an empty string.", argumentName);
        }

        public static string GetKeyXMLFromRegistry()
        {
            byte[] encryptedFromRegistry = null;
            try
            {
                using (RegistryKey subkey = Registry.LocalMachine.OpenSubKey(REG_PATH))
                {
                    // A missing subkey leaves subkey null, and the exception that follows is
                    // rewrapped below together with the registry path.
                    encryptedFromRegistry = (byte[]) subkey.GetValue(KEY_NAME);
                }
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("Registry key " + REG_PATH + " was not found or access was denied. Please run the Config Utility to configure the key.", e);
            }

            // Machine-scope DPAPI lets any account on this machine decrypt the bytes, but they
            // cannot be decrypted on another machine.
            byte[] descryptedPrivateKey = ProtectedData.Unprotect(encryptedFromRegistry, null, DataProtectionScope.LocalMachine);

            return Encoding.UTF8.GetString(descryptedPrivateKey);
        }

        public static void SetKeyXMLInRegistry(string privateKeyXML, string username)
        {
            StringIsNotNullOrEmpty(privateKeyXML, "privateKeyXML");
            StringIsNotNullOrEmpty(username, "username");

            byte[] privateKeyBytes = Encoding.UTF8.GetBytes(privateKeyXML);
            // Encrypted once; the same bytes are written to every path.
            byte[] encryptedKey = ProtectedData.Protect(privateKeyBytes, null, DataProtectionScope.LocalMachine);

            List<String> paths = getAllRegistryPaths();
            foreach(string path in paths )
            {
                RegistryKey key = null;
                try
                {
                    // The key is opened writable, or created when absent. An exception on the
                    // first path ends the loop before the second path is written, though finally
                    // still closes the open key.
                    key = Registry.LocalMachine.OpenSubKey(path, true);
                    if (null == key)
                    {
                        key = Registry.LocalMachine.CreateSubKey(path);
                    }

                    key.SetValue(KEY_NAME, encryptedKey, RegistryValueKind.Binary);

                    // Permissions are replaced after the value is written, through the same
                    // handle.
                    setRegistryPermission(key, username);
                }
                finally
                {
                    if (key != null)
                        key.Close();
                }
            }
        }

        #endregion

        #region private methods

        private static void setRegistryPermission(RegistryKey key, string userName)
        {
            RegistrySecurity sec = new RegistrySecurity();

            // Blocks inherited rules and discards the existing ones, so only the two rules added
            // below apply.
            sec.SetAccessRuleProtection(true, false);

            RegistryAccessRule adminRule = new RegistryAccessRule(
                new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null),
                RegistryRights.FullControl,
                InheritanceFlags.ContainerInherit,
                PropagationFlags.None,
                AccessControlType.Allow);

            sec.AddAccessRule(adminRule);

            // The named user receives ExecuteKey, which grants read access but no write access.
            RegistryAccessRule userRule =
                new RegistryAccessRule(
                    userName,
                    RegistryRights.ExecuteKey,
                    InheritanceFlags.ContainerInherit,
                    PropagationFlags.None,
                    AccessControlType.Allow);

            sec.AddAccessRule(userRule);

            key.SetAccessControl(sec);
        }

        #endregion 
    }
}
