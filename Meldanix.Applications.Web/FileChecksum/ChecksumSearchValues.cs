/*
 * Holds the inputs for one checksum search: the root folder, its last path segment (used to
 * shorten result paths), whether to recurse, and the filter patterns. The shorter constructors
 * supply the current working directory and the *.* filter, then delegate to the full constructor.
 */
using System;
using System.IO;

namespace Meldanix.Applications.Web.FileChecksum
{
    public class ChecksumSearchValues
    {
        private String folderName = "";
        private String assemblyName = "";
        private Boolean searchSubdirectories;
        private const String defaultFilterList = "*.*";

        private String[] FiltersArr;

        public ChecksumSearchValues(String folder, Boolean subDir, String filters)
        {
            folderName = folder;
            assemblyName = FindAssemblyName(folderName);
            searchSubdirectories = subDir;
            // Entries are split on commas and not trimmed, so "*.cs, *.js" yields a second filter
            // that begins with a space.
            FiltersArr = filters.Split(new Char[] { ',' });
        }

        public ChecksumSearchValues(Boolean subDir, String filters)
          : this(Directory.GetCurrentDirectory(), subDir, filters)
        {
        }

        public ChecksumSearchValues(String folder, Boolean subDir)
          : this(folder, subDir, defaultFilterList)
        {
        }

        public ChecksumSearchValues(Boolean subDir)
          : this(Directory.GetCurrentDirectory(), subDir, defaultFilterList)
        {
        }

        private String FindAssemblyName(String directoryName)
        {
          return Path.GetFileName(directoryName);
        }

        public String FolderName
        {
            get { return folderName; }
            // Setting the folder does not recompute AssemblyName, which keeps the name taken from
            // the folder given at construction.
            set { folderName = value; }
        }

        public String[] Filters
        {
            get { return FiltersArr; }
        }

        public Boolean SearchSubdirectories
        {
            get { return searchSubdirectories; }
        }

        public String AssemblyName
        {
            get { return assemblyName; }
        }

    }
}
