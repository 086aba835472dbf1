using System.Reflection;
using System.Runtime.CompilerServices;

//
// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
//
[assembly: AssemblyTitle("Meldanix.SAPIntegration.ServiceHandler.ArchiveLink")]
[assembly: AssemblyDescription("Meldanix SAP Service Handler")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("")]
[assembly: AssemblyProduct("Meldanix.SAPIntegration.ServiceHandler.ArchiveLink")]
[assembly: AssemblyCopyright("")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]		

//
// Version information for an assembly consists of the following four values:
//
//      Major Version
//      Minor Version 
//      Build Number
//      Revision

[assembly: AssemblyVersion("1.0.23.0")]
[assembly: AssemblyInformationalVersion("24.1.0")]

// The image rendering service (part 023) uses internal classes of parts 043 and 145.
[assembly: InternalsVisibleTo("Meldanix.Rendering.ImageService")]
