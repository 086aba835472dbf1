/*
 * Limits serialization of credential data to two types, SensitiveData and the AuthType enum, by
 * fixing the names written and checking the names read. When writing, the serialization binder
 * maps each of the two types to a fixed assembly and type name pair. Both binders map such a pair
 * back to a type and throw ApplicationException for any other pair. The deserialization binder
 * also maps the old assembly name to the current SensitiveData type. A shared base holds the name
 * constants and shortens overlong type names before they appear in an error message.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Meldanix.Core.AdvancedAdmin
{
    /// <summary>
    /// Restricts serialization to SensitiveData and AuthType by exact assembly and type names. Any
    /// other type throws.
    /// </summary>
    abstract class SensitiveDataBinder: SerializationBinder
    {
        /// <summary>
        /// A 600-character type name becomes its first 512 characters plus "...", 515 characters in
        /// all.
        /// </summary>
        protected const int AllowedMaxiumNameLength = 512;
        /// <summary>
        /// Each of these constants serves both as an assembly simple name and as the namespace
        /// prefix of the type names built and compared below.
        /// </summary>
        protected const string OldSensitiveDataAssemblyAndNamespace = "Meldanix.Deployer.Common";
        protected const string CurrentSensitiveDataAssemblyAndNamespace = "Meldanix.Core.AdvancedAdmin";
        protected const string AuthTypeAssemblyAndNamespace = "Meldanix.Services.Client";
    
        protected string SanitizeName(string typename)
        {
            // Caps a type name at 512 characters plus "..." before it goes into an exception
            // message. Null passes through.
            return (typename?.Length > AllowedMaxiumNameLength) ? typename.Substring(0, AllowedMaxiumNameLength) + "..." : typename;
        }
    }

    sealed class SensitiveDataSerializationBinder : SensitiveDataBinder
    {
        /// <summary>
        /// Writes SensitiveData and AuthType under the assembly and type names that
        /// SensitiveDataDeserializationBinder reads, whichever assembly holds them.
        /// </summary>
        public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
        {
            // Both outputs start as null, so any type other than the two below leaves them null.
            assemblyName = null;
            typeName = null;
            if (serializedType == typeof(SensitiveData))
            {
                assemblyName = CurrentSensitiveDataAssemblyAndNamespace;
                // The two names written here are exactly the strings that both BindToType methods
                // accept.
                typeName = CurrentSensitiveDataAssemblyAndNamespace + ".SensitiveData";
            }
            else if (serializedType == typeof(Meldanix.Services.Client.ServiceLoginInformation.AuthType))
            {
                assemblyName = AuthTypeAssemblyAndNamespace;
                // The written type name leaves out the enclosing ServiceLoginInformation class,
                // and both binders accept that shortened name.
                typeName = AuthTypeAssemblyAndNamespace + ".AuthType";
            }
        }

        /// <summary>
        /// Writing allows only the current assembly name for SensitiveData.
        /// </summary>
        public override Type BindToType(string assemblyfullname, string typefullname)
        {
            // This parse is not guarded, so an unparseable assembly name throws here.
            AssemblyName assemblyName = new AssemblyName(assemblyfullname);
            Type returntype = null;

            if (assemblyName != null)
            {
                string assemblyname = assemblyName.Name;
                bool possiblevalidanme = false;

                // The ordinal suffix test picks the branch, and the exact compare then decides.
                // For "Meldanix.Core.AdvancedAdmin, Version=…" with
                // "Meldanix.Core.AdvancedAdmin.SensitiveData", Name matches the constant, so
                // SensitiveData is returned; the same type name under any other assembly throws.
                if (typefullname.EndsWith("SensitiveData", StringComparison.Ordinal))
                {
                    if (string.Equals(assemblyname, CurrentSensitiveDataAssemblyAndNamespace, StringComparison.Ordinal))
                        possiblevalidanme = string.Equals(typefullname, "Meldanix.Core.AdvancedAdmin.SensitiveData", StringComparison.Ordinal);

                    if (possiblevalidanme) returntype = typeof(SensitiveData);
                }
                else if (typefullname.EndsWith("AuthType", StringComparison.Ordinal))
                {
                    if (string.Equals(assemblyname, AuthTypeAssemblyAndNamespace, StringComparison.Ordinal))
                        possiblevalidanme = string.Equals(typefullname, "Meldanix.Services.Client.AuthType", StringComparison.Ordinal);

                    if (possiblevalidanme) returntype = typeof(Meldanix.Services.Client.ServiceLoginInformation.AuthType);
                }
            }

            // Every path that does not set returntype ends in this throw, so the method never
            // returns null.
            return returntype ?? throw new ApplicationException("'" + SanitizeName(typefullname) + "' is not a valid type for Serialization");
        }
    }


    sealed class SensitiveDataDeserializationBinder : SensitiveDataBinder
    {
        /// <summary>
        /// Reading also accepts the old assembly name for SensitiveData. Both names map to the
        /// current type, so older stored data still deserializes.
        /// </summary>
        public override Type BindToType(string assemblyfullname, string typefullname)
        {
            // Stays null if parsing throws an IOException, which selects the old assembly name
            // below.
            AssemblyName assemblyName = null;
            
            try
            {
                assemblyName = new AssemblyName(assemblyfullname);
            }
            catch(System.IO.IOException)
            {; }

            // An assembly name that cannot be parsed is treated as the old assembly.
            string assemblyname = assemblyName == null ? OldSensitiveDataAssemblyAndNamespace : assemblyName.Name;
            bool possiblevalidanme = false;
            Type returntype = null;

            if (typefullname.EndsWith("SensitiveData", StringComparison.Ordinal))
            {
                // A SensitiveData type under either assembly name binds only with the namespace
                // that matches that assembly; a mixed pair such as the old assembly with the
                // current namespace throws.
                if(string.Equals(assemblyname, OldSensitiveDataAssemblyAndNamespace, StringComparison.Ordinal))
                    possiblevalidanme = string.Equals(typefullname, "Meldanix.Deployer.Common.SensitiveData", StringComparison.Ordinal);
                else if( string.Equals(assemblyname, CurrentSensitiveDataAssemblyAndNamespace, StringComparison.Ordinal))
                    possiblevalidanme = string.Equals(typefullname, "Meldanix.Core.AdvancedAdmin.SensitiveData", StringComparison.Ordinal);

                if (possiblevalidanme) returntype = typeof(SensitiveData); 
            }
            else if (typefullname.EndsWith("AuthType", StringComparison.Ordinal))
            {
                if (string.Equals(assemblyname, AuthTypeAssemblyAndNamespace, StringComparison.Ordinal))
                    possiblevalidanme = string.Equals(typefullname, "Meldanix.Services.Client.AuthType", StringComparison.Ordinal);

                if (possiblevalidanme) returntype = typeof(Meldanix.Services.Client.ServiceLoginInformation.AuthType);
            }

            // Uses the same trimmed error message as the serialization binder.
            return returntype ?? throw new ApplicationException("'" + SanitizeName(typefullname) + "' is not a valid type for Deserialization");
        }
    }
}
