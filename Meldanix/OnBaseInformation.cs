using System.Reflection;

namespace Meldanix
{
    /// <summary>
    /// This class provides access to information about the OnBase product.
    /// </summary>
    public static class OnBaseInformation
    {
        /// <summary>
        /// Returns copyright information about the product.
        /// </summary>
        /// <returns>Copyright information.</returns>
        public static string GetCopyrightInformation()
        {
            // Get the version information
            AssemblyCopyrightAttribute copyrightFileAttribute =
                Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false)[0]
                    as AssemblyCopyrightAttribute;
            // The executing assembly must carry an AssemblyCopyrightAttribute, or the [0] index
            // above throws before this line.
            return copyrightFileAttribute.Copyright;
        }

        /// <summary>
        /// Returns the version text about the assembly.
        /// </summary>
        /// <returns>Product version.</returns>
        public static string GetAssemblyVersion()
        {
            return GetVersion().ToString();
        }

        /// <summary>
        /// Returns the version information about the assembly (major,minor,revision,build).
        /// </summary>
        /// <returns>Product version.</returns>
        public static System.Version GetVersion()
        {
            // GetExecutingAssembly is this library's assembly, not the host executable, so the
            // version reported here is the library's own.
            var assemblyName = Assembly.GetExecutingAssembly().GetName();
            return assemblyName.Version;
        }
    }
}
