using Meldanix.Data;
using Meldanix.Types;
using System;
using System.IO;
using System.Reflection;

namespace Meldanix.Entity
{
    /// <summary>
    /// Base for upgrade steps that move a repository from InstalledVersion to NewVersion;
    /// subclasses override the hooks they need.
    /// </summary>
    public abstract class UpdatePackage
    {
        public UpdatePackage(long installedVersion, long newVersion)
        {
            NewVersion = newVersion;
            InstalledVersion = installedVersion;
        }

        /// <summary>
        /// Checks to see if it is OK to run the import.  If this returns false, it can be assumed that the import has been aborted
        /// by the user in some way.
        /// </summary>
        public virtual bool OKToImport()
        {
            return true;
        }

        /// <summary>
        /// Read a repository from an assembly resource string
        /// </summary>
        /// <param name="tr"></param>
        /// <param name="assemblyName">The full path to the binary or the name of the assembly with the binary in the Repository's binaries list</param>
        /// <param name="resourceName">The name of the reosurce where the repository is stored.</param>
        /// <returns></returns>
        public virtual bool ImportResource(TypeRepository tr, string assemblyName, string resourceName)
        {
            // A name without the ".dll" suffix gets one, so "Reports" and "Reports.dll" resolve to
            // the same file.
            if (!assemblyName.ToLower().EndsWith(".dll"))
                assemblyName += ".dll";
            assemblyName = Utility.ResolveBinaryLocation(assemblyName);
            Assembly a = Assembly.LoadFrom(assemblyName);
            // Manifest resources are named with the assembly's simple name as a prefix, so the
            // caller passes only the part after it.
            resourceName = a.GetName(false).Name + "." + resourceName;

            // If no resource has the prefixed name, the stream is null and the StreamReader
            // constructor throws.
            using (StreamReader sr = new StreamReader(a.GetManifestResourceStream(resourceName)))
            {
                tr.LoadFromStream(sr, true, true);
            }

            return true;
        }
        
        public long InstalledVersion { get; set; }
        public long NewVersion { get; set; }

        /// <summary>
        /// Perform any post import operations.  It is recommended that
        /// this method not throw an exception if things cannot be completed,
        /// since the package will be imported, now it is just trying to
        /// do things to make sure things are snappy on the next update.
        ///
        /// Return false to indicate that the import has been halted.
        /// </summary>
        public virtual bool PostImportProcessing()
        {
            return true;
        }
        public TypeRepository Repository { get; internal set; }
    }

    /// <summary>
    /// Concrete package for upgrades that need none of the base hooks overridden.
    /// </summary>
    public class GenericUpdatePackage : UpdatePackage
    {
        public GenericUpdatePackage(long installedVersion, long newVersion)
            : base(installedVersion, newVersion) { }
    }

}
