/*
 * Drives TPCFLogicProvider with in-memory implementations of its data access, temp data and logger
 * interfaces to show how a file access plug-in is resolved for a disk group. PluginRecordFor
 * describes this test assembly's own file, so the loader's size, hash and version checks pass, and
 * EchoFileAccessPlugin is the type found in it. The first test follows disk group 7 through to the
 * plug-in's output. The second spoils the checksum or the version and expects the load to throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.ThirdPartyConversionFramework;
using Meldanix.ThirdPartyConversionFramework.Common.Content;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;
using Xunit;

namespace Meldanix.Tests.Canvas
{
    /// <summary>
    /// How the conversion framework finds a plug-in, as the conversion disk group dependencies
    /// (041 F3Dependencies) reach it through TPCFLogicProvider: the disk group's plug-in record
    /// names an assembly file, its size, SHA-512 checksum and version; the loader checks them,
    /// finds the type implementing the plug-in interface, and hands it its configured parameters.
    /// </summary>
    public class ConversionPluginLoadingTests
    {
        [Fact]
        public void TheDiskGroupsFileAccessPluginIsLoadedFromItsCheckedAssemblyAndGetsItsParameters()
        {
            // The record points at the assembly this test is built into, which also holds
            // EchoFileAccessPlugin.
            var dataAccess = new DataAccess(PluginRecordFor(typeof(EchoFileAccessPlugin).Assembly.Location));
            var provider = new TPCFLogicProvider("DS", Path.GetTempPath(), new Dictionary<string, long>(), dataAccess, null, new Logger());

            // GetSourceFile runs through the loaded plug-in, so its result shows both that the
            // plug-in was found and that it was given its parameters.
            ISourceData source = provider.GetLocalFileAccessLogic(7, 42, new TempData(), new Logger()).GetSourceFile("doc-1");

            // The single entry shows the provider asked for the plug-in record once, for disk
            // group 7.
            Assert.Equal(new[] { 7L }, dataAccess.AskedDiskGroups);
            Assert.Equal("doc-1", source.FileIdentifier);
            // The cast expects a MemoryContent, the type TempData.EnsureCleanupOfStream returns.
            // "txt" is the extension the plug-in passes to MakeFromStream.
            Assert.Equal("txt", ((MemoryContent)source.Content).FileExtension);
            // The text joins the identifier to the "share" value, which DataAccess returns only
            // for plug-in number 3, the number the record carries.
            using (var reader = new StreamReader(source.Content.OpenForReading()))
                Assert.Equal("doc-1 via share1", reader.ReadToEnd());
        }

        [Fact]
        public void APluginWhoseChecksumOrVersionDoesNotMatchItsRecordIsRefused()
        {
            string path = typeof(EchoFileAccessPlugin).Assembly.Location;

            IConversionPluginRecord badChecksum = PluginRecordFor(path);
            // Sixty-four bytes is the length of a SHA-512 digest, so the checksum keeps a valid
            // size and differs from the file's hash only in its bytes.
            badChecksum.Checksum = Convert.ToBase64String(new byte[64]);
            // Assert.Throws demands exactly System.Exception, not a subtype.
            var ex = Assert.Throws<Exception>(() => new TPCFLogicProvider("DS", Path.GetTempPath(), new Dictionary<string, long>(), new DataAccess(badChecksum), null, new Logger())
                .GetLocalFileAccessLogic(7, 42, new TempData(), new Logger()));
            Assert.Contains("does not match configured checksum", ex.Message);

            IConversionPluginRecord badVersion = PluginRecordFor(path);
            // This differs from the version AssemblyName reads from the file, and the message must
            // quote the configured version.
            badVersion.Version = "0.0.0.1";
            ex = Assert.Throws<Exception>(() => new TPCFLogicProvider("DS", Path.GetTempPath(), new Dictionary<string, long>(), new DataAccess(badVersion), null, new Logger())
                .GetLocalFileAccessLogic(7, 42, new TempData(), new Logger()));
            Assert.Contains("does not match configured version 0.0.0.1", ex.Message);
        }

        /// <summary>
        /// Computes what the loader compares against the file: its length, the base64 SHA-512 of
        /// its bytes and its manifest version. PluginNum 3 links the record to the parameters
        /// DataAccess returns.
        /// </summary>
        private static IConversionPluginRecord PluginRecordFor(string path)
        {
            using (var sha = SHA512.Create())
            using (var file = File.OpenRead(path))
                return new Record
                {
                    PluginNum = 3,
                    DiskGroupNum = 7,
                    PluginFilePath = path,
                    FileSize = new FileInfo(path).Length,
                    Checksum = Convert.ToBase64String(sha.ComputeHash(file)),
                    Version = AssemblyName.GetAssemblyName(path).Version.ToString(),
                    Type = PluginType.FileAccessPlugin,
                };
        }

        /// <summary>The plug-in the disk group's record names (a customer's file access plug-in).</summary>
        public class EchoFileAccessPlugin : IFileAccessPlugin
        {
            public ISourceData GetSourceFile(string fileIdentifier, IFrameworkFunctionality functionality, PluginParameters pluginParameters, ISourceDataBuilder sourceDataBuilder)
            {
                var stream = new MemoryStream(Encoding.UTF8.GetBytes(fileIdentifier + " via " + pluginParameters.Get("share")));
                return sourceDataBuilder.MakeFromStream(fileIdentifier, stream, "txt");
            }
        }

        /// <summary>
        /// The properties are settable so a test can change Checksum or Version after
        /// PluginRecordFor fills them in.
        /// </summary>
        private sealed class Record : IConversionPluginRecord
        {
            public long PluginNum { get; set; }
            public string PluginFilePath { get; set; }
            public string Version { get; set; }
            public long DiskGroupNum { get; set; }
            public long FileSize { get; set; }
            public long Flags { get; set; }
            public string Checksum { get; set; }
            public PluginType Type { get; set; }
        }

        private sealed class Param : IPluginParam
        {
            public string ParamName { get; set; }
            public string ParamValue { get; set; }
        }

        /// <summary>
        /// Returns the same record for any disk group and logs each group asked for. The conversion
        /// plug-in lookup throws, so the test fails if the provider calls it.
        /// </summary>
        private sealed class DataAccess : ITPCFDataAccess
        {
            private readonly IConversionPluginRecord _record;
            public readonly List<long> AskedDiskGroups = new List<long>();
            public DataAccess(IConversionPluginRecord record) { _record = record; }

            public IConversionPluginRecord GetFileAccessPluginForDiskGroup(long conversionDiskGroupNum)
            {
                AskedDiskGroups.Add(conversionDiskGroupNum);
                return _record;
            }

            public IConversionPluginRecord GetConversionPluginForDiskGroup(long conversionDiskGroupNum) => throw new NotSupportedException();

            public List<IPluginParam> GetPluginParams(long pluginNum) =>
                pluginNum == 3 ? new List<IPluginParam> { new Param { ParamName = "share", ParamValue = "share1" } } : new List<IPluginParam>();

            public void InsertHistoryLogEntry(long diskGroupNum, long itemNum, long action, long extraInfo, string description) { }
        }

        /// <summary>
        /// GetTempFile throws, so a passing test shows that content came back only through
        /// EnsureCleanupOfStream.
        /// </summary>
        private sealed class TempData : ITempDataManager
        {
            public FileContent GetTempFile(string extension) => throw new NotSupportedException();
            public void ManageTempFile(string filepath) { }
            public MemoryContent EnsureCleanupOfStream(Stream stream) => new MemoryContent(stream);
        }

        private sealed class Logger : ITPCFLogger
        {
            public void LogVerbose(string message, params object[] propertyValues) { }
            public void LogDebug(string message, params object[] propertyValues) { }
            public void LogInformation(string message, params object[] propertyValues) { }
            public void LogWarning(string message, params object[] propertyValues) { }
            public void LogError(string message, params object[] propertyValues) { }
            public void LogError(Exception ex) { }
            public void LogFatal(string message, params object[] propertyValues) { }
        }
    }
}
