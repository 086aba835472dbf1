namespace Meldanix.Unity.Common
{
    /// <summary>
    /// An enum for project assemblies types.
    /// </summary>
    public enum AssemblyType
    {
        /// <summary>
        /// Reserved is zero, so it is the default value.
        /// </summary>
        Reserved = 0,
        Scriplet = 1,
        ImportedAssembly = 2,
        AppServerGacOrBin = 3,
        ReferenceOnly = 4,
        AppletSupplement = 5,
        FromReferenceAssembly = 6,
        PlatformAssembly = 7,
        CommonAssembly = 8,
        ExcludeFromProject = 9,
        Handler = 10,
        Reference = 11,
        /// <summary>A script library built from a project (the same code as Scriplet).</summary>
        Library = Scriplet,
        /// <summary>An assembly imported into the database (the same code as ImportedAssembly).</summary>
        External = ImportedAssembly,
        /// <summary>A GAC or bin assembly of the local machine (the same code as AppServerGacOrBin).</summary>
        Local = AppServerGacOrBin,
        Gac = AppServerGacOrBin,
        ReferenceAssembly = AppServerGacOrBin,
        AppServer = 12,
        DWS = 13,
        WorkflowAssembly = 14,
        /// <summary>A GAC or bin assembly, as the client script service names it.</summary>
        GlobalAssemblyCache = AppServerGacOrBin,
        /// <summary>A script library built from a project's source (the same code as Scriplet).</summary>
        ProjectSource = Scriplet,
        /// <summary>A binary imported into the database (the same code as ImportedAssembly).</summary>
        Binary = ImportedAssembly,
        /// <summary>An imported binary that overrides a service's assembly.</summary>
        BinarySoaOverride = 15,
        /// <summary>A referenced dll stored with the project (the same code as ImportedAssembly).</summary>
        Dll = ImportedAssembly,
        Imported = ImportedAssembly,
        Project = ProjectSource,
        // A code snippet imported as an assembly, which may be patched in place; no file gives its
        // number, so it takes the next unused one.
        Snippet = 16,
    }
}
