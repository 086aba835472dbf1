using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Data;
using FenteLor;
using Meldanix.Unity.Common;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Unity
{
    /// <summary>
    /// Information about a .NET assembly stored in an Application Enabler
    /// Imported Assembly Resources.
    /// </summary>
    public class AssemblyInfo
    {
        internal unityassemblyinfo DataObject;

        /// <summary>
        /// Create a new <see cref="AssemblyInfo"/> object with nothing filled in.
        /// </summary>
        public AssemblyInfo()
        {
            DataObject = new unityassemblyinfo();
        }

        /// <summary>
        /// Create an <see cref="AssemblyInfo"/> object based on database data.
        /// </summary>
        /// <param name="dataObject"><see cref="unityassemblyinfo"/> data from the OnBase database.</param>
        public AssemblyInfo(unityassemblyinfo dataObject)
        {
            DataObject = dataObject ?? throw new ArgumentNullException("dataObject");
        }

        /// <summary>
        /// Create an <see cref="AssemblyInfo"/> object based on database data and
        /// capture the project info that the assembly belongs to.
        /// </summary>
        /// <param name="dataObject"><see cref="unityassemblyinfo"/> data from the OnBase database.</param>
        /// <param name="projectNum">The id of the project the assembly belongs to.</param>
        /// <param name="versionNum">The version of the project the assembly belongs to.</param>
        public AssemblyInfo(unityassemblyinfo dataObject, long projectNum, long versionNum)
        {
            DataObject = dataObject ?? throw new ArgumentNullException("dataObject");
            ProjectID = projectNum;
            ProjectVersion = versionNum;
        }

        internal long ProjectID { get; }
        internal long ProjectVersion { get; }

        /// <summary>
        /// The ID of this assembly in the Application Enabler Imported Assembly Resources.
        /// </summary>
        public long ID
        {
            get => DataObject.unityassemblynum;
            set => DataObject.unityassemblynum = value;
        }

        /// <summary>
        /// The full assembly name given to the assembly by .NET, such as 'Name, Version=1.0.0.0, Culture=neutral, PublicKeyToken=pubkey'
        /// </summary>
        public string AssemblyName
        {
            get => DataObject.assemblyfullname;
            set => DataObject.assemblyfullname = value;
        }

        /// <summary>
        /// The friendly, human readable name given to this assembly.
        /// </summary>
        public string DisplayName
        {
            get => DataObject.assemblydispname;
            set => DataObject.assemblydispname = value;
        }

        /// <summary>
        /// A description of the assembly.
        /// </summary>
        public string Description
        {
            get => DataObject.assemblydesc;
            set => DataObject.assemblydesc = value;
        }

        /// <summary>
        /// The filename of the assembly when extracted.
        /// </summary>
        public string FileName
        {
            get => DataObject.assemblyfilename;
            set => DataObject.assemblyfilename = value;
        }

        /// <summary>
        /// The <see cref="AssemblyType">AssemblyType</see> value representing the type of this assemlby, whether it's
        /// a reference, a handler assembly, or any type of common assembly.
        /// </summary>
        public AssemblyType AssemblyType
        {
            get => (AssemblyType)checked((int)DataObject.assemblytype);
            set => DataObject.assemblytype = (int)value;
        }

        /// <summary>
        /// A hash of the assembly code to determin source differences between versions
        /// </summary>
        public string HashCode
        {
            get => DataObject.hashcode;
            set => DataObject.hashcode = value;
        }

        /// <summary>
        /// The time the file was last modified.
        /// </summary>
        public DateTime LastModified
        {
            get => DataObject.lastmodified;
            set => DataObject.lastmodified = value;
        }

        /// <summary>
        /// The runtime version of the assembly.
        /// </summary>
        public string RuntimeVersion
        {
            get => DataObject.runtimeversion;
            set => DataObject.runtimeversion = value;
        }

        /// <summary>
        /// Status of the assembly.  Ready, For Deletion, Deleted etc.
        /// </summary>
        public AssemblyStatus AssemblyStatus
        {
            get => (AssemblyStatus)checked((int)DataObject.assemblystatus);
            set => DataObject.assemblystatus = (int)value;
        }
        /// <summary>
        /// Retrieve the byte fragments of this assembly's data.
        /// </summary>
        /// <param name="session">The current <see cref="Session"/>.</param>
        /// <param name="dllFragments">The byte fragments of the DLL file before Base64 encoding.</param>
        /// <param name="pdbFragments">The byte fragments of the PDB file before Base64 encoding.</param>
        /// <param name="xmlDocFragments">The byte fragments of the XML documentation file before Base64 encoding.</param>
        public virtual void GetDataBytes(Session session, out List<byte[]> dllFragments, out List<byte[]> pdbFragments,
            out List<byte[]> xmlDocFragments)
        {
            AssemblyDataDataAccess dataAccess = new AssemblyDataDataAccess(session);
            dataAccess.GetAssemblyData(ID, out dllFragments, out pdbFragments, out xmlDocFragments);
        }

        /// <summary>
        /// Get the assembly dll and pdb data.
        /// </summary>
        /// <param name="session">The current <see cref="Session"/>.</param>
        /// <returns>The DLL and PDB data.</returns>
        public IEnumerable<AssemblyData> GetData(Session session)
        {
            AssemblyDataDataAccess dataAccess = new AssemblyDataDataAccess(session);
            return dataAccess.GetAssemblyDataAndXml(ID);
        }

        /// <summary>
        /// Retreive the dependencies that are stored for this assembly.
        /// </summary>
        /// <param name="session">The current <see cref="Session"/>.</param>
        /// <returns>The dependencies, if any.</returns>
        public IEnumerable<AssemblyInfo> GetReferences(Session session)
        {
            AssemblyInfoDataAccess dataAccess = new AssemblyInfoDataAccess(session);
            return dataAccess.GetReferences(this);
        }

        /// <summary>
        /// Get an <see cref="AssemblyInfo"/> from the Application Enabler database matching the ID.
        /// </summary>
        /// <param name="session">The current <see cref="Session"/>.</param>
        /// <param name="id">The ID of the Assembly.</param>
        /// <returns>The loaded <see cref="AssemblyInfo"/> object.</returns>
        public static AssemblyInfo FromID(Session session, long id)
        {
            AssemblyInfoDataAccess dataAccess = new AssemblyInfoDataAccess(session);
            return dataAccess.GetAssemblyInfo(id);
        }

        /// <summary>
        /// Get an <see cref="AssemblyInfo"/> from the Application Enabler database matching the assembly full name.
        /// </summary>
        /// <param name="session">The current <see cref="Session"/>.</param>
        /// <param name="assemblyFullName">The full assembly name directly from the assembly header.</param>
        /// <returns>The loaded <see cref="AssemblyInfo"/> object, null if not found.</returns>
        public static AssemblyInfo FromFullName(Session session, string assemblyFullName)
        {
            return FromFullName(session, assemblyFullName, AssemblyType.CommonAssembly,
                AssemblyType.ExcludeFromProject, AssemblyType.Handler, AssemblyType.Reference);
        }

        /// <summary>
        /// Get an <see cref="AssemblyInfo"/> from the Application Enabler database matching the assembly full name.
        /// </summary>
        /// <param name="session">The current <see cref="Session"/>.</param>
        /// <param name="assemblyFullName">The full assembly name directly from the assembly header.</param>
        /// <param name="assemblyTypes">The types of assemblies to limit to look at.</param>
        /// <returns>The loaded <see cref="AssemblyInfo"/> object, null if not found.</returns>
        public static AssemblyInfo FromFullName(Session session, string assemblyFullName,
            params AssemblyType[] assemblyTypes)
        {
            Guard.VerifyArgumentNotNull(session, "session", null);
            Guard.StringIsNotNullOrEmpty(assemblyFullName, "assemblyFullName");

            if (assemblyTypes == null || assemblyTypes.Length == 0)
            {
                return null;
            }

            AssemblyInfoDataAccess aida = new AssemblyInfoDataAccess(session);
            return aida.GetAssemblyInfo(assemblyFullName, assemblyTypes);
        }

        /// <summary>
        /// Get an <see cref="AssemblyInfo"/> from the Application Enabler database matching the assembly full name and
        /// an exact hash of the assembly.
        /// </summary>
        /// <param name="session">The current <see cref="Session"/>.</param>
        /// <param name="hash">The MD5 hash of an assembly's binary used to validate an assembly.</param>
        /// <param name="assemblyFullName">The full assembly name directly from the assembly header.</param>
        /// <returns>The loaded <see cref="AssemblyInfo"/> object, null if not found.</returns>
        public static AssemblyInfo FromFullNameAndHash(Session session, string hash, string assemblyFullName)
        {
            AssemblyInfoDataAccess aida = new AssemblyInfoDataAccess(session);
            return aida.GetAssemblyInfo(assemblyFullName, hash, AssemblyType.CommonAssembly,
                AssemblyType.ExcludeFromProject, AssemblyType.Handler, AssemblyType.Reference);
        }

        /// <summary>
        /// Get a <see cref="AssemblyInfo"/> from the Application Enabler database matching the assembly full name and
        /// an exact hash of the assembly.
        /// </summary>
        /// <param name="session">The current <see cref="Session"/>.</param>
        /// <param name="assemblyFullName">The full assembly name directly from the assembly header.</param>
        /// <param name="hash">The MD5 hash of an assembly's binary used to validate an assembly.</param>
        /// <param name="filterByType">Filter the assemlies by assembly type.</param>
        /// <returns>The loaded <see cref="AssemblyInfo"/> object, null if not found.</returns>
        public static AssemblyInfo FromFullNameAndHash(Session session, string assemblyFullName, string hash,
            AssemblyType filterByType)
        {
            AssemblyInfoDataAccess aida = new AssemblyInfoDataAccess(session);
            return aida.GetAssemblyInfo(assemblyFullName, hash, new[] { filterByType });
        }

        /// <summary>
        /// Get all <see cref="AssemblyInfo">AssemblyInfos</see> from the Application Enabler database.
        /// </summary>
        /// <param name="session">The current <see cref="Session"/>.</param>
        /// <returns>All loaded <see cref="AssemblyInfo"/> objects.</returns>
        public static IEnumerable<AssemblyInfo> GetImportedAssemblies(Session session)
        {
            AssemblyInfoDataAccess aida = new AssemblyInfoDataAccess(session);
            return aida.GetImportedAssemblies();
        }

        /// <summary>
        /// Get <see cref="AssemblyInfo">AssemblyInfos</see> filtered by status from the Application Enabler database.
        /// </summary>
        /// <param name="session">The current <see cref="Session"/>.</param>
        /// <param name="status">Filter the results by assembly status.</param>
        /// <returns>All loaded <see cref="AssemblyInfo"/> objects.</returns>
        public static IEnumerable<AssemblyInfo> GetImportedAssemblies(Session session, AssemblyStatus status)
        {
            AssemblyInfoDataAccess aida = new AssemblyInfoDataAccess(session);
            return aida.GetImportedAssemblies(status);
        }

        /// <summary>
        /// Store a new assembly in the database.
        /// </summary>
        /// <param name="session">The current <see cref="Session"/>.</param>
        public static void Store(Session session, AssemblyInfo assembly, string base64Dll, string base64Pdb,
            string xmlDoc, IEnumerable<AssemblyInfo> references, Handler handler)
        {
            long assemblyID = KeyGenerator.GenerateLegacyKey(session.DataSourceName, LegacyKeys.EXCUnityAssemblyInfo);
            if (handler != null)
            {
                long handlerID =
                    KeyGenerator.GenerateLegacyKey(session.DataSourceName, LegacyKeys.EXCUnityAssemblyHandler);

                Dictionary<string, HandlerCategory> categories = new Dictionary<string, HandlerCategory>();
                HandlerDataAccess handlerData = new HandlerDataAccess(session);
                foreach (HandlerCategory category in handler.HandlerCategories)
                {
                    category.HandlerID = handlerID;
                    handlerData.InsertHandlerCategory(category);
                    categories.Add(category.InterfaceName, category);
                }

                handler.ID = handlerID;
                handler.AssemblyID = assemblyID;
                handlerData.InsertHandler(handler);
            }

            StoreAssemblyData(session, assemblyID, base64Dll, base64Pdb, xmlDoc);
            if (references != null)
            {
                ProjectReferenceDataAccess projRefAccess = new ProjectReferenceDataAccess(session);

                projRefAccess.SaveReferences(assemblyID, references);
            }

            assembly.ID = assemblyID;
            assembly.LastModified = DateTime.Now;
            AssemblyInfoDataAccess assemblyInfo = new AssemblyInfoDataAccess(session);
            assemblyInfo.InsertAssemblyInfo(assembly);
        }

        private static void StoreAssemblyData(Session session, long assemblyID, string base64Dll,
            string base64Pdb, string xmlDoc)
        {
            AssemblyDataDataAccess dataAccess = new AssemblyDataDataAccess(session);
            List<unityassemblydata> dataRows = new List<unityassemblydata>();
            ConvertToDataRows(session.DataSourceName, dataRows, assemblyID, base64Dll, AssemblyContentType.Dll);
            ConvertToDataRows(session.DataSourceName, dataRows, assemblyID, base64Pdb, AssemblyContentType.Pdb);
            ConvertToDataRows(session.DataSourceName, dataRows, assemblyID, xmlDoc, AssemblyContentType.XmlDoc);
            dataAccess.SaveAssemblyData(dataRows);
        }

        /// <summary>
        /// Store assembly data for an assembly that is already stored.
        /// The database will insert new rows, you should delete old rows only if needed.
        /// </summary>
        /// <param name="session">The current <see cref="Session"/>.</param>
        /// <param name="assembly">The assembly to save the data for</param>
        /// <param name="base64Dll">The base64 encoded DLL data.</param>
        /// <param name="base64Pdb">The base64 encoded PDB data.</param>
        /// <param name="xmlDoc">The xml documentation data.</param>
        public static void StoreAssemblyData(Session session, AssemblyInfo assembly, string base64Dll,
            string base64Pdb, string xmlDoc)
        {
            StoreAssemblyData(session, assembly.ID, base64Dll, base64Pdb, xmlDoc);
        }

        /// <summary>
        /// Delete all Assembly Data rows for a given assembly id
        /// </summary>
        /// <param name="session">The current <see cref="Session"/>.</param>
        /// <param name="assemblyID">The assembly to delete the data for</param>
        public static void DeleteAssemblyData(Session session, long assemblyID)
        {
            AssemblyDataDataAccess dataAccess = new AssemblyDataDataAccess(session);
            dataAccess.DeleteAssemblyData(assemblyID);
        }

        /// <summary>
        /// Update an existing <see cref="AssemblyInfo"/>.
        /// </summary>
        /// <param name="session">The current <see cref="Session"/>.</param>
        /// <param name="assembly">The <see cref="AssemblyInfo"/> to update.</param>
        public static void Update(Session session, AssemblyInfo assembly)
        {
            AssemblyInfoDataAccess aida = new AssemblyInfoDataAccess(session);
            assembly.LastModified = DateTime.Now;

            aida.UpdateAssemblyInfo(assembly);
        }

        private static void ConvertToDataRows(string datasourceName, List<unityassemblydata> dataRows,
            long assemblyID, string data, AssemblyContentType dataType)
        {
            long seq = 0;

            int colWidth = OnBaseUtility
                .CastToInt32(TableDefinitionManager.GetTableDefinition<unityassemblydata>(false)
                    .GetColumnDefinition(unityassemblydata.Columns.ASSEMBLYDATA).ColumnLength);

            foreach (string part in DataUtility.SplitLargeString(datasourceName, data, colWidth))
            {
                dataRows.Add(new unityassemblydata
                {
                    unityassemblynum = assemblyID,
                    assemblydata = part,
                    datalength = part.Length,
                    datatype = (int)dataType,
                    seqnum = checked(seq++)
                });
            }
        }
    }
}
