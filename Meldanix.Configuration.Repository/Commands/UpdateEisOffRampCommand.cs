/*
 * Serializes an EisOffRamp update as client command properties and blobs taken from the offramp's
 * pending state. Authentication is sent as new credentials when modified, as a clear flag when
 * cleared, and not at all otherwise. The contract is sent as a blob only when the offramp reports
 * it as updated.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using static Meldanix.Configuration.Repository.Items.EisOffRamp;

namespace Meldanix.Configuration.Repository.Commands
{
    /// <summary>
    /// The internal update command that allows mutation of the EisOffRamp data object.  This class is not
    /// publicly consumable.
    /// </summary>
    internal class UpdateEisOffRampCommand : UpdateCommandBase<EisOffRamp>
    {
        /// <summary>
        /// These are the property and blob names written into the client command data.
        /// </summary>
        private const string UsernamePropName = "_username";
        private const string PasswordPropName = "_password";
        private const string ClearAuthPropName = "_clearAuthentication";
        private const string ConfigurationBufferPropName = "_newConfigurationData";
        private const string ContractBufferPropName = "_newContractData";

        public UpdateEisOffRampCommand(EisOffRamp offramp) 
            : base(RepositoryCommandType.UpdateEisOffRamp, offramp, true)
        {
        }

        protected override Task SerializeOverrideAsync(RepositoryCommandData command, EisOffRamp repositoryItem, CancellationToken cancelation)
        {
            var clientData = command as ClientRepositoryCommandData;
            
            // Update the authentication state
            if (repositoryItem.AuthenticationState == OffRampAuthenticationState.Modified)
            {
                clientData.SetProperty(UsernamePropName, repositoryItem.PendingUsername);
                
                // The SecureString is copied to an unmanaged BSTR to get a managed string for the
                // property.
                IntPtr unmanagedBuf = Marshal.SecureStringToBSTR(repositoryItem.PendingPassword);
                try 
                {
                    clientData.SetProperty(PasswordPropName, Marshal.PtrToStringBSTR(unmanagedBuf));
                }
                finally 
                {
                    // Runs even if SetProperty throws, and zeroes the unmanaged copy before
                    // freeing it.
                    Marshal.ZeroFreeBSTR(unmanagedBuf);
                }
            }
            else if (repositoryItem.AuthenticationState == OffRampAuthenticationState.Cleared)
            { 
                // Only the flag is sent, with no username or password properties alongside it.
                clientData.SetProperty(ClearAuthPropName, true);
            }

            // We only update the contract if it has been updated
            if (repositoryItem.HasUpdatedContract)
            {
                // Unlike AddEisOffRampCommand, there is no emptiness check here, so
                // HasUpdatedContract alone decides.
                using (Stream stream = Utility.StreamFromString(repositoryItem.PendingContractData))
                {
                    clientData.AddBlob(ContractBufferPropName, stream);
                }
            }

            // No await occurs, so a completed task is returned.
            return Task.CompletedTask;
        }
    }
}
