/*
 * Wraps a native platter-management module behind managed calls. The constructor reads licence
 * flags and the install id, asks the module for its version, rejects versions below
 * DllMinVersionSupported, builds an XML configuration string and passes it to the module's
 * initializer, keeping the returned handle in _pPlatterManagement. Most instance methods pass that
 * handle to an IOCalls function, usually with a pinned output buffer the native side fills with
 * error text, and turn the native result into a bool, a value, a stream or a
 * PlatterManagementException, logging through the session logger. Licence flags captured at
 * construction decide which XML sections are written and whether DDS and foreign-device calls
 * reach the native module at all. Dispose or the finalizer destroys the handle once.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.PlatterManagement.Core.Streams;
using Meldanix.PlatterManagement.Core.StorageImpl;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.PlatterManagement.Dependencies;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using AesCng = Security.Cryptography.AesCng;

namespace Meldanix.PlatterManagement.Core
{
    /// <summary>
    /// Owns one native platter-management handle for its lifetime. The constructor either leaves a
    /// non-zero handle or throws, so a constructed instance always starts with a live handle.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class FileAccessImpl : IDisposable, IFileAccessImpl
    {
        /// <summary>
        /// Lowest native module version accepted. CheckVersion compares the fields in order from
        /// major down to sub-build, and a later field only matters when all earlier fields are
        /// equal.
        /// </summary>
        internal enum DllMinVersionSupported : int
        {
            eMajor 			= 18,
            eMinor 			= 1,
            eIncrement 		= 0,
            eBuild 			= 27,
            eSubBuild 		= 1,
        }

        /// <summary>
        /// Licence flags and the install id must be captured before GetXMLParams runs, because that
        /// method reads _installId and the licence fields to decide which sections to write. The
        /// context supplies the factory for settings and data access, the logger, and the data
        /// source name handed to the native initializer.
        /// </summary>
        internal unsafe FileAccessImpl(IPMSessionContext context)
        {
            ISystemPropertiesPM systemProperties = context.Factory.GetSystemProperties();
            _installId = systemProperties.InstallId;

            ILicenseManager licenseManager = context.Factory.GetLicenseManager();
            _isDDSLicensed = licenseManager.IsDDSLicensed;
            _isCenteraLicensed = licenseManager.IsCenteraLicensed;
            _isTivoliLicensed = licenseManager.IsTivoliLicensed;
            _isFileNetLicensed = licenseManager.IsFileNetLicensed;
            _is3rdPartyECMLicensed = licenseManager.Is3rdPartyECMLicensed;
            _isIxosLicensed = licenseManager.IsIxosLicensed;
            _isDiskgroupEncryptionLicensed = licenseManager.IsDiskgroupEncryptionLicensed;

            try
            {
                int[] dllVersion = new int[ 5 ];
                // The native version query writes five ints through pointers into stack memory.
                // versionInt is already the address of element 0, and elements 1 to 4 are passed
                // as their addresses. The values are copied into the managed dllVersion array
                // afterwards because GetXMLParams takes an int array and stackalloc memory lives
                // only for this call.
                int* versionInt = stackalloc int[ 5 ];
                IOCalls.GetDLLVersion(
                    versionInt,
                    &versionInt[1],
                    &versionInt[2],
                    &versionInt[3],
                    &versionInt[4]
                    );

                // Runs before any XML is built or the module is initialised, so an old module
                // fails with a version message rather than an initialisation error.
                CheckVersion(context, versionInt[ 0 ], versionInt[ 1 ], versionInt[ 2 ], versionInt[ 3 ], versionInt[ 4 ]);

                for (int i = 0; i < 5; i++)
                {
                    dllVersion[ i ] = versionInt[ i ];
                }

                // The version numbers are passed in because GetXMLParams uses them to derive the
                // key for the DGAccessInfo section.
                string xmlParams = GetXMLParams( context, dllVersion );

                string errorMessage = "unknown";
                unsafe
                {
                    // A fresh string of 2048 NUL characters is pinned and used as a writable
                    // native buffer. new String(char*) later reads up to the first NUL, so the
                    // message is whatever the module wrote and is empty if it wrote nothing. The
                    // same pattern recurs in most methods below.
                    fixed(char* errorBuffer = new String( '\0', errorBufferLength )) 
                    {
                        // A zero handle means failure. The buffer is read inside the fixed block
                        // while it is still pinned.
                        _pPlatterManagement = IOCalls.InitializePlatterManagement_OB(context.DataSourceName, xmlParams, errorBuffer, errorBufferLength);
                        if(IntPtr.Zero == _pPlatterManagement)
                        {
                            errorMessage = new String(errorBuffer);
                        }
                    }
                }

                if(IntPtr.Zero == _pPlatterManagement)
                {
                    throw new PlatterManagementException("Error connecting to File IO module (OBCorePlatMgmt.dll): " + errorMessage);
                }
            }
            catch(Exception ex)
            {
                // Clearing the handle before rethrowing means the finalizer, which still runs for
                // this partly built object, finds IntPtr.Zero and skips DestroyPlatterManagement.
                _pPlatterManagement = IntPtr.Zero;					
                throw ex;
            }
        }

        /// <summary>
        /// Dispose of objects
        /// </summary>
        public void Dispose()
        {
            // SuppressFinalize after Dispose stops the finalizer from running a second release.
            // _isDisposed would make that second run a no-op anyway.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the native handle at most once, guarded by _isDisposed. The same steps run
        /// whether it is called from Dispose or from the finalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if(_pPlatterManagement != IntPtr.Zero)
                {
                    // Any exception from the native destroy call is swallowed, so neither Dispose
                    // nor the finalizer throws; an exception escaping a finalizer would end the
                    // process. The finally block clears the handle even when destroy throws.
                    try
                    {
                        IOCalls.DestroyPlatterManagement(_pPlatterManagement);
                    }
                    catch(Exception)
                    {
                    }
                    finally
                    {
                        _pPlatterManagement = IntPtr.Zero;
                    }
                }
                _isDisposed = true;
            }
        }

        /// <summary>
        /// Backstop for instances that are never disposed. It runs on the finalizer thread and only
        /// touches the native handle.
        /// </summary>
        ~FileAccessImpl()
        {
            Dispose(false);
        }

        /// <summary>
        /// Forwards offset 0 and length -1 to the overload below.
        /// </summary>
        public Stream OpenFileReadStream(IPMSessionContext context, string filepath)
        {
            return OpenFileReadStream(context, filepath, 0, -1);
        }

        /// <summary>
        /// Forwards with bWantEntireFile and bDecrypt both false, which leaves the plain mode rb.
        /// </summary>
        public Stream OpenFileReadStream(IPMSessionContext context, string filepath, long offset, long length)
        {
            return OpenFileReadStream(context, filepath, offset, length, false, false);
        }

        public Stream OpenFileReadStream(IPMSessionContext context, string filepath, long offset, long length, bool bWantEntireFile, bool bDecrypt)
        {
            // The mode starts as rb and gains # for bWantEntireFile and ^ for bDecrypt, always in
            // that order. Both true gives rb#^, entire-file only gives rb#, decrypt only gives
            // rb^, and neither leaves rb. The non-short-circuit & gives the same results as &&
            // here because both operands are plain bools.
            string mode = "rb";
            if (bWantEntireFile & bDecrypt)
                mode += "#^";
            else if (bWantEntireFile && !bDecrypt)
                mode += "#";
            else if (!bWantEntireFile & bDecrypt)
                mode += "^";

            // OpenFile throws PlatterManagementException with the native text when the open fails,
            // so failures surface from there.
            IntPtr pFile = OpenFile(context, filepath, mode);

            if (IntPtr.Zero != pFile)
                return new FileAccessReadStream(context.Logger, filepath, pFile);

            throw new PlatterManagementException(String.Format("Could not open read stream on file '{0}'", filepath));
        }
        
        public Stream OpenFileWriteStream(IPMSessionContext context, string filepath, bool bEncrypt)
        {
            // Write mode is wb, with ^ appended when bEncrypt is true. This matches the suffix
            // that read streams use for decryption.
            string mode = "wb";
            if (bEncrypt)
                mode += "^";
            IntPtr pFile = OpenFile(context, filepath, mode);
            if(IntPtr.Zero != pFile)
            {
                return new FileAccessWriteStream(context.Logger, filepath, pFile);
            }
            throw new PlatterManagementException(String.Format("Could not open write stream on file '{0}'", filepath));
        }

        public Stream OpenDocFileReadStream(IPMSessionContext context, PMUrl url, bool bWantEntireFile, bool bDecrypt)
        {
            string mode = "rb";
            // Builds the flag word for PM_OpenDocFile_OB. 1 and 32 are always set, 4 is added for
            // bWantEntireFile and 8 for bDecrypt. Both true gives 1|32|4|8 = 45, and both false
            // gives 33.
            long flags = 1L;
            flags |= 32L;

            // OpenDocFile doesn't allow "seeking" streams, so we need to know upfront whether we want the entire file.
            if (bWantEntireFile)
                flags |= 4L;

            if (bDecrypt)
                flags |= 8L;

            IntPtr pFile = OpenDocFile(context, url, mode, flags);
            if(IntPtr.Zero != pFile)
            {
                // The URL's unique path is passed as the stream's path, the same value used in the
                // error message below.
                return new FileAccessReadStream(context.Logger, url.GetUniquePath(), pFile);
            }
            throw new PlatterManagementException(String.Format("Could not open doc read stream on file '{0}'", url.GetUniquePath() ) );
        }

        public Stream OpenEncryptingStream(IPMSessionContext context, Stream sourceStream, long diskgroupnum, long filenum, String relativeFilePath)
        {
            // The StreamWrapper exposes sourceStream to the native module through its callback
            // table. The module then builds a core stream over those callbacks, using the
            // diskgroup, the file number and the relative path. The wrapper, the callbacks and the
            // native pointer all go to OBCoreStream, which reports the source stream's Length as
            // its length.
            StreamWrapper streamWrapper = new StreamWrapper(sourceStream);
            CoreStreamFunctions callbacks = streamWrapper.GetCoreStreamFunctions();


            IntPtr pCoreStream = IntPtr.Zero;
            string errorMessage;

            unsafe
            {
                fixed (char* errorBuffer = new String('\0', errorBufferLength))
                {
                    // The error text is copied whether or not the call succeeded, but it is only
                    // used when the returned pointer is zero.
                    pCoreStream = IOCalls.PM_OpenEncryptingStream(_pPlatterManagement, callbacks, diskgroupnum, filenum, relativeFilePath, errorBuffer, errorBufferLength);
                    errorMessage = new String(errorBuffer);
                }
            }

            // A zero core stream is logged and thrown with the same message.
            if (pCoreStream == IntPtr.Zero)
            {
                string sError = string.Format("ERROR opening Encrypting Stream: {0}", errorMessage);
                context.Logger.LogError(sError);

                throw new PlatterManagementException(sError);
            }

            return new OBCoreStream(streamWrapper, callbacks, context.Logger, "Core", pCoreStream, sourceStream.Length);
        }

        public Stream OpenDecryptingStream(IPMSessionContext context, Stream sourceStream, long diskgroupnum, long filenum, String relativeFilePath, long offset)
        {
            // Upper bound handed to both the native decryptor and OBCoreStream. A seekable source
            // uses its Length. Otherwise the bound is long.MaxValue, meaning no known end. The
            // offset argument is passed to the native side unchanged.
            long decryptMaxPosition = long.MaxValue;
            if (sourceStream.CanSeek)
            {
                decryptMaxPosition = sourceStream.Length;
            }

            StreamWrapper streamWrapper = new StreamWrapper(sourceStream);
            CoreStreamFunctions callbacks = streamWrapper.GetCoreStreamFunctions();

            IntPtr pCoreStream = IntPtr.Zero;
            string errorMessage;

            unsafe
            {
                fixed (char* errorBuffer = new String('\0', errorBufferLength))
                {
                    pCoreStream = IOCalls.PM_OpenDecryptingStream2(_pPlatterManagement, callbacks, diskgroupnum, filenum, relativeFilePath, offset, decryptMaxPosition, errorBuffer, errorBufferLength);
                    errorMessage = new String(errorBuffer);
                }
            }

            if (pCoreStream == IntPtr.Zero)
            {
                string sError = string.Format("ERROR opening Decrypting Stream: {0}", errorMessage);
                context.Logger.LogError(sError);

                throw new PlatterManagementException(sError);
            }

            return new OBCoreStream(streamWrapper, callbacks, context.Logger, "Core", pCoreStream, decryptMaxPosition);
        }

        // Throw an exception if the DLL is older than the minimum supported version.
        private void CheckVersion(IPMSessionContext context, int major, int minor, int incr, int build, int subBuild)
        {
            // bBad is set only at the first field that is below the minimum while all earlier
            // fields are equal. A higher field at any level ends the comparison as acceptable.
            // With the minimum 18.1.0.27.1, version 18.1.0.26.9 fails at build (26 < 27),
            // 18.2.0.0.0 passes because minor 2 > 1, and 18.1.0.27.1 itself passes.
            bool bBad = false;

            if (major < (int)DllMinVersionSupported.eMajor)
            {
                bBad = true;
            }
            else if (major == (int)DllMinVersionSupported.eMajor)
            {
                if (minor < (int)DllMinVersionSupported.eMinor)
                {
                    bBad = true;
                }
                else if (minor == (int)DllMinVersionSupported.eMinor)
                {
                    if (incr < (int)DllMinVersionSupported.eIncrement)
                    {
                        bBad = true;
                    }
                    else if (incr == (int)DllMinVersionSupported.eIncrement)
                    {
                        if (build < (int)DllMinVersionSupported.eBuild)
                        {
                            bBad = true;
                        }
                        else if (build == (int)DllMinVersionSupported.eBuild)
                        {
                            if (subBuild < (int)DllMinVersionSupported.eSubBuild)
                            {
                                bBad = true;
                            }
                        }
                    }
                }
            }

            if (bBad)
            {
                string errMsg = String.Format("OBCorePlatMgmt.dll version mis-match {0}.{1}.{2}.{3}.{4} < {5}.{6}.{7}.{8}.{9}",
                                              major, minor, incr, build, subBuild,
                                              (int)DllMinVersionSupported.eMajor, (int)DllMinVersionSupported.eMinor, (int)DllMinVersionSupported.eIncrement, (int)DllMinVersionSupported.eBuild,
                                              (int)DllMinVersionSupported.eSubBuild);
                // The mismatch is logged with code -1 before the throw, so it is recorded even if
                // the caller swallows the exception.
                context.Logger.LogError(-1, errMsg);
                throw new PlatterManagementException(errMsg);
            }
        }

        /// <summary>
        /// Adds each ASCII byte of s to a 32-bit accumulator, then rotates the accumulator right by
        /// one bit: the low bit is shifted out and put back as the high bit. For s = AB: 0 + 65 =
        /// 65 is odd, so the shift gives 32 with the high bit set, 0x80000020. Adding 66 gives
        /// 0x80000062, which is even, so the shift gives 0x40000031. Non-ASCII characters become
        /// the ASCII replacement byte 63 before summing. An empty string yields 0.
        /// </summary>
        private static uint CalcCacheSize(string s)
        {
            UInt32 cacheSize = 0;

            foreach (byte b in Encoding.ASCII.GetBytes(s))
            {
                cacheSize = cacheSize + (UInt32)b;
                int lowBitSet;
                if ((cacheSize & 0x00000001) == 0)
                {
                    lowBitSet = 0;
                }
                else
                {
                    lowBitSet = 1;
                }
                cacheSize = cacheSize >> 1;				//	Shift right + logical
                if (lowBitSet != 0)
                {
                    cacheSize = cacheSize | 0x80000000;	//	Set high bit to  1
                }
                else
                {
                    cacheSize = cacheSize & 0x7FFFFFFF;	//	Set high bit to  0
                }

            }
            return cacheSize;
        }

        /// <summary>
        /// Serialises the configuration for the native initializer as one PlatterManagement element
        /// with optional children. Each child is written only when its setting is present or
        /// enabled, so the shape of the XML varies with the settings and licences. No XML
        /// declaration is emitted, because WriteStartDocument is never called.
        /// </summary>
        private string GetXMLParams(IPMSessionContext context, int[] dllVersion)
        {
            var systemSettings = context.Factory.GetSystemSettings().GetSystemSettings();
            var systemProperties = context.Factory.GetSystemProperties();
            
            // 12288 is only the initial capacity. The builder grows if the XML is longer.
            StringBuilder sb = new StringBuilder(12288);

            // Both writers are disposed before sb.ToString at the end, which flushes any buffered
            // output into sb. Reading sb inside these using blocks could miss text.
            using (StringWriter stringWriter = new StringWriter(sb))
            {
                using (XmlTextWriter xmlWriter = new XmlTextWriter(stringWriter))
                {
                    xmlWriter.WriteStartElement("PlatterManagement");

                    xmlWriter.WriteStartElement("InstallID");
                    xmlWriter.WriteString(_installId);
                    xmlWriter.WriteEndElement();

                    // The sense is inverted: NoReadOnlyIdFile TRUE is written when
                    // PlatMgmtReadOnlyIdFile is false, and nothing is written when it is true.
                    if (!systemProperties.PlatMgmtReadOnlyIdFile)
                    {
                        xmlWriter.WriteStartElement("NoReadOnlyIdFile");
                        xmlWriter.WriteString("TRUE");
                        xmlWriter.WriteEndElement();
                    }

                    if(systemProperties.PlatMgmtLogDeletes)
                    {
                        xmlWriter.WriteStartElement("LogDeletes");
                        xmlWriter.WriteString("TRUE");
                        xmlWriter.WriteEndElement();
                    }

                    if (systemProperties.UseUnicode)
                    {
                        xmlWriter.WriteStartElement("UnicodeDB");
                        xmlWriter.WriteString("TRUE");
                        xmlWriter.WriteEndElement();
                    }

                    // The code page comes from IDFileEncoding. It falls back to
                    // DefaultTextEncoding only when IDFileEncoding is null or reports 0. If both
                    // give 0, the DefaultCodePage element is left out.
                    int codePage = 0;
                    if (systemProperties.IDFileEncoding != null)
                        codePage = systemProperties.IDFileEncoding.CodePage;
                    if (codePage == 0 && systemProperties.DefaultTextEncoding != null)
                        codePage = systemProperties.DefaultTextEncoding.CodePage;

                    if (codePage != 0)
                    {
                        xmlWriter.WriteStartElement("DefaultCodePage");
                        xmlWriter.WriteValue(codePage);
                        xmlWriter.WriteEndElement();
                    }

                    // Only the Fips encryption suite adds FIPSMode. Any other suite writes nothing
                    // here.
                    if (systemProperties.CryptoConfigEncryptionSuite == EncryptionSuite.Fips)
                    {
                        xmlWriter.WriteStartElement("FIPSMode");
                        xmlWriter.WriteValue("TRUE");
                        xmlWriter.WriteEndElement();
                    }

					// DGAccessInfo is written only for a non-empty keyword key. The key text is
					// encrypted with AES in CFB mode, using a key derived from the module version
					// and a fresh random IV. It is emitted as base64 attributes, together with the
					// CalcCacheSize value of the original text and the original length times 1024.
					string strKeywordEncryptionKey = systemProperties.KeywordEncryptionKey;
                    if(! string.IsNullOrEmpty(strKeywordEncryptionKey))
                    {
                        uint cacheSize = CalcCacheSize(strKeywordEncryptionKey);
                        // The derived key text holds the five version fields, then major times
                        // build, then a fixed suffix. With major 18 and build 27 the sixth field
                        // is 486. Only the first 16 characters are kept below, so the suffix is
                        // dropped whenever the formatted prefix already reaches 16 characters.
                        string cacheRndKey = string.Format("{0}.{1}.{2}.{3}-{4}-N{5}_KEY_SUFFIX_PLACEHOLDER"
                            , dllVersion[ 0 ]                          // major
                            , dllVersion[ 1 ]                          // minor
                            , dllVersion[ 2 ]                          // increment
                            , dllVersion[ 3 ]                          // build
                            , dllVersion[ 4 ]                          // subbuild
                            , dllVersion[ 0 ] * dllVersion[ 3 ]        // major * build 
                            );

                        // Truncating to 16 characters yields exactly 16 ASCII bytes, which is a
                        // valid 128-bit AES key size for the Key assignment below.
                        if (cacheRndKey.Length > 16)
                        {
                            cacheRndKey = cacheRndKey.Substring(0, 16);
                        }
                        // The block size is taken from the key length before the eight-space
                        // padding below is appended. A 10-character key gives CacheBlockSize 10 *
                        // 1024 = 10240.
                        long cacheBlockSize = strKeywordEncryptionKey.Length;
                        string cacheCipherText;
                        string cacheChecksum;
                        using (MemoryStream mem = new MemoryStream())
                        {
                            using (AesCng aesCng = new AesCng())
                            {
                                // A new random 16-byte IV on each call means the cipher text
                                // differs between runs even for the same key. The IV is emitted as
                                // the CacheChecksum attribute, so it travels with the cipher text.
                                byte[] cacheIV = new byte[16];
                                using (RandomNumberGenerator rngCsp = new RNGCryptoServiceProvider())
                                {
                                    rngCsp.GetBytes(cacheIV);
                                }

                                cacheChecksum = Convert.ToBase64String(cacheIV);

                                aesCng.Key = Encoding.ASCII.GetBytes(cacheRndKey);
                                aesCng.IV = cacheIV;
                                aesCng.Mode = CipherMode.CFB;

                                // Eight spaces are appended before encryption, and the byte count
                                // passed to Write is the padded string's length, so a 10-character
                                // key encrypts 18 bytes. ASCII encoding gives one byte per
                                // character, so that count matches the byte array.
                                strKeywordEncryptionKey += "        ";

                                using (ICryptoTransform encryptor = aesCng.CreateEncryptor())
                                {
                                    // Disposing the CryptoStream at the end of this using block
                                    // flushes the final block into mem before mem.ToArray is read
                                    // below.
                                    using (CryptoStream cryptoStream = new CryptoStream(mem, encryptor, CryptoStreamMode.Write))
                                    {
                                        cryptoStream.Write(Encoding.ASCII.GetBytes(strKeywordEncryptionKey), 0, strKeywordEncryptionKey.Length);
                                    }
                                }
                            }
                            cacheCipherText = Convert.ToBase64String(mem.ToArray());
                        }


                        xmlWriter.WriteStartElement("DGAccessInfo");
                        xmlWriter.WriteAttributeString("CacheInfo", cacheCipherText);
                        xmlWriter.WriteAttributeString("CacheSize", string.Format("{0}", cacheSize));
                        xmlWriter.WriteAttributeString("CacheBlockSize", string.Format("{0}", cacheBlockSize * 1024));

                        // A fixed value that is passed through unchanged and not derived from any
                        // input.
                        int cacheParameters = 161;
                        xmlWriter.WriteAttributeString("CacheParameters", string.Format("{0}", cacheParameters));

                        xmlWriter.WriteAttributeString("CacheChecksum", cacheChecksum);
                        xmlWriter.WriteEndElement();
                    }

                    // This whole section is skipped when no configuration settings object is
                    // available. Each numeric setting is written only when it is greater than
                    // zero, and the cache location only when it is non-empty. PmFileAccess is
                    // additionally gated on the DDS licence.
                    var configSettings = context.Factory.GetConfigurationSettings();
                    if (configSettings != null)
                    {
                        if (configSettings.EmcThreshold > 0)
                        {
                            xmlWriter.WriteStartElement("EmcThreshold");
                            xmlWriter.WriteValue(configSettings.EmcThreshold);
                            xmlWriter.WriteEndElement();
                        }
                        if(configSettings.PmCacheLocation.Length > 0)
                        {
                            xmlWriter.WriteStartElement("PmCacheLocation");
                            xmlWriter.WriteString(configSettings.PmCacheLocation);
                            xmlWriter.WriteEndElement();
                        }
                        if (configSettings.PmCacheSize > 0)
                        {
                            xmlWriter.WriteStartElement("PmCacheSize");
                            xmlWriter.WriteValue(configSettings.PmCacheSize);
                            xmlWriter.WriteEndElement();
                        }
                        if (configSettings.PmCacheTimeout > 0)
                        {
                            xmlWriter.WriteStartElement("PmCacheTimeout");
                            xmlWriter.WriteValue(configSettings.PmCacheTimeout);
                            xmlWriter.WriteEndElement();
                        }
                        if(_isDDSLicensed)
                        {
                            xmlWriter.WriteStartElement("PmFileAccess");
                            xmlWriter.WriteValue(configSettings.PmFileAccess);
                            xmlWriter.WriteEndElement();
                        }
                    }

                    // SystemSettings is always written, even when it has no children. Each setting
                    // with a non-empty second item becomes an element named S followed by its
                    // first item, holding the value as text that XmlTextWriter escapes.
                    xmlWriter.WriteStartElement("SystemSettings");
                    foreach(var s in systemSettings)
                    {
                        if (!string.IsNullOrEmpty(s.Item2))
                        {
                            xmlWriter.WriteStartElement("S" + s.Item1.ToString());
                            xmlWriter.WriteString(s.Item2);
                            xmlWriter.WriteEndElement();
                        }
                    }
                    xmlWriter.WriteEndElement();

                    // The DDS server and settings sections appear only with the DDS licence. Each
                    // server becomes a DDSServer element whose attributes are the server's fields
                    // as text. DDSSettings is omitted when the data access returns null.
                    if (_isDDSLicensed)
                    {
                        FileServiceServerList fileServiceServerDAList = context.Factory.GetFileServiceServerDataAccess().GetFileServiceServers();

                        xmlWriter.WriteStartElement("DDSServers");

                        foreach (FileServiceServer dds in fileServiceServerDAList)
                        {
                            xmlWriter.WriteStartElement("DDSServer");
                            xmlWriter.WriteAttributeString("servernum", dds.ServerNum.ToString());
                            xmlWriter.WriteAttributeString("serveraddress", dds.ServerAddress);
                            xmlWriter.WriteAttributeString("serverport", dds.ServerPort.ToString());
                            xmlWriter.WriteAttributeString("prettyservername", dds.PrettyServerName);
                            xmlWriter.WriteAttributeString("flags", dds.Flags.ToString());
                            xmlWriter.WriteAttributeString("encryptkeydata", dds.EncryptKeyData);
                            xmlWriter.WriteEndElement();
                        }

                        xmlWriter.WriteEndElement();

                        DDSSettings ddssettings = context.Factory.GetDDSSettingsDataAccess().GetDDSSettings();

                        if (ddssettings != null)
                        {
                            xmlWriter.WriteStartElement("DDSSettings");
                            xmlWriter.WriteAttributeString("discoverytimeout", ddssettings.Object.discoverytimeout.ToString());
                            xmlWriter.WriteAttributeString("discoveryretries", ddssettings.Object.discoveryretries.ToString());
                            xmlWriter.WriteAttributeString("discoverymethod", ddssettings.Object.discoverymethod.ToString());
                            xmlWriter.WriteAttributeString("nonpersistentconn", ddssettings.Object.nonpersistentconn.ToString());
                            xmlWriter.WriteAttributeString("encryptkeydata", ddssettings.Object.encryptkeydata);
                            xmlWriter.WriteEndElement();
                        }

                    }

                    // Foreign-device servers are listed when any foreign storage licence is held.
                    // Each server becomes one OAServer element with its connection fields as
                    // attributes, including the user name and password.
                    if(IsAnyForeignStorageDeviceLicensed)
                    {
                        OaServerList oaServerDAList = context.Factory.GetOaServerDataAccess().GetServers();

                        xmlWriter.WriteStartElement("OAServers");

                        foreach (OaServer oa in oaServerDAList)
                        {
                            xmlWriter.WriteStartElement("OAServer");
                            xmlWriter.WriteAttributeString("oaservernum", oa.ID.ToString());
                            xmlWriter.WriteAttributeString("oboaservername", oa.ObOaServerName);
                            xmlWriter.WriteAttributeString("oaservername", oa.OaServerName);
                            xmlWriter.WriteAttributeString("oavolumelistname", oa.OaVolumeListName);
                            xmlWriter.WriteAttributeString("oaport", oa.OaPort.ToString());
                            xmlWriter.WriteAttributeString("oausername", oa.OaUserName);
                            xmlWriter.WriteAttributeString("oapassword", oa.OaPassword);
                            xmlWriter.WriteAttributeString("diskgroupnum", oa.DiskgroupId.ToString());
                            xmlWriter.WriteAttributeString("physicalplatternum", oa.PhysicalPlatterId.ToString());
                            xmlWriter.WriteAttributeString("idletimeout", oa.IdleTimeout.ToString());
                            xmlWriter.WriteAttributeString("flags", oa.AllFlags.ToString());
                            xmlWriter.WriteEndElement();
                        }

                        xmlWriter.WriteEndElement();
                    }

                    // With the third-party ECM licence, each external event URL config is written
                    // with the number, URL and flags from its dictionary key tuple. It also gets
                    // one DocType child for each item type number in its value list.
                    if (_is3rdPartyECMLicensed)
                    {
                        var extEventData = context.Factory.GetExternalEventData();

                        xmlWriter.WriteStartElement("ExtEventURLConfigs");

                        var extevent3rdPartyECMInfo = extEventData.LegacyGetUrlXDocTypesMappingsForThirdPartyECM();

                        foreach (var config in extevent3rdPartyECMInfo)
                        {
                            xmlWriter.WriteStartElement("ExtEventURLConfig");
                            xmlWriter.WriteAttributeString("exteventurlnum", config.Key.Item1.ToString());
                            xmlWriter.WriteAttributeString("exteventurl", config.Key.Item2);
                            xmlWriter.WriteAttributeString("flags", config.Key.Item3.ToString());

                            foreach (long docTypeNum in config.Value)
                            {
                                xmlWriter.WriteStartElement("DocType");
                                xmlWriter.WriteAttributeString("itemtypenum", docTypeNum.ToString());
                                xmlWriter.WriteEndElement();
                            }

                            xmlWriter.WriteEndElement();
                        }

                        xmlWriter.WriteEndElement();

                        var diskgroupData = context.Factory.GetDiskgroupDataAccess();

                        // Only platter templates flagged
                        // ForeignDeviceRequiresUniversalContentAdapter are listed, so this element
                        // may end up empty.
                        xmlWriter.WriteStartElement("PlatterTemplates");

                        PhysicalPlatterTmplList physicalPlatterTmplList = diskgroupData.GetAllPhysicalPlatterTmpls();
                        foreach (PhysicalPlatterTmpl platTmpl in physicalPlatterTmplList)
                        {
                            if (platTmpl.IsFlaggedWith(PlatterAttribute.ForeignDeviceRequiresUniversalContentAdapter))
                            {
                                xmlWriter.WriteStartElement("PlatterTemplate");
                                xmlWriter.WriteAttributeString("diskgroupnum", platTmpl.DiskgroupID.ToString());
                                xmlWriter.WriteAttributeString("physicalplatternum", platTmpl.PhysicalPlatterID.ToString());
                                xmlWriter.WriteAttributeString("plattertype", platTmpl.FullPlatterType.ToString());
                                xmlWriter.WriteEndElement();
                            }
                        }

                        xmlWriter.WriteEndElement();
                    }

                    // Closes the root PlatterManagement element opened at the start.
                    xmlWriter.WriteEndElement();
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns the value captured from the licence manager in the constructor. Later licence
        /// changes are not seen by this instance.
        /// </summary>
        public bool IsDDSLicensed
        {
            get
            {
                return _isDDSLicensed;
            }
        }

        /// <summary>
        /// True when any of the five foreign storage licence flags is set. The DDS and diskgroup
        /// encryption flags are not part of this check.
        /// </summary>
        public bool IsAnyForeignStorageDeviceLicensed
        {
            get
            {
                return _isCenteraLicensed || _isTivoliLicensed || _isFileNetLicensed || _isIxosLicensed || _is3rdPartyECMLicensed;
            }
        }

        /// <summary>
        /// Asks the native module to create a data encryption key for a diskgroup and logical
        /// platter, and both ids must be non-zero. On success dek receives the text the module
        /// wrote into a 2048-character buffer and the method returns true. On failure the error is
        /// logged with the ids as context, dek is null, and the method returns false.
        /// </summary>
        public bool CreateDEK( IPMLogger logger, long diskgroupnum, long logicalplatternum, long flags, long encryptiontype, out string dek )
        {
            Guard.VerifyArgumentNotZero( diskgroupnum, "diskgroupnum" );
            Guard.VerifyArgumentNotZero( logicalplatternum, "logicalplatternum" );

            try
            {
                string errorMessage = null;
                unsafe
                {
                    // Two separate pinned buffers are used, one for the error text and one for the
                    // encrypted key, both sized errorBufferLength.
                    fixed(char *errorBuffer = new String('\0', errorBufferLength))
                    fixed(char *encryptedDek = new String('\0', errorBufferLength))
                    {
                        // Only a native result of exactly 1 counts as success. Any other value,
                        // including 0 or a negative code, is a failure.
                        if( 1 == IOCalls.PM_CreateDEK_OB(_pPlatterManagement, diskgroupnum, logicalplatternum, flags, encryptedDek, errorBufferLength, encryptiontype, errorBuffer, errorBufferLength) )
                        {
                            dek = new String(encryptedDek);
                            return true;
                        }
                        else
                        {
                            errorMessage = new String(errorBuffer);
                        }
                    }
                }
                // Before the error is written, the logger context is set to the diskgroup and
                // logical platter, with an empty path and physical platter 0.
                logger.SetData( "", diskgroupnum, logicalplatternum, 0 );
                logger.LogError("Create key error: {0}", errorMessage );
            }
            catch(Exception ex)
            {
                throw ex;
            }

            dek = null;
            return false;
        }

        /// <summary>
        /// Marks a diskgroup as encrypted in the native module. The id must be greater than zero,
        /// which is stricter than the non-zero checks elsewhere. The state argument is always 1, so
        /// this method only ever sets the state. It returns true for a native result of 1 and
        /// otherwise logs the native text.
        /// </summary>
        public bool SetDiskgroupEncrypted( IPMLogger logger, long diskgroupnum )
        {
            Guard.VerifyArgumentGreaterThanZero( diskgroupnum, "diskgroupnum" );

            try
            {
                string errorMessage = null;
                unsafe
                {
                    fixed(char *errorBuffer = new String('\0', errorBufferLength))
                    {
                        int iTrue = 1;
                        if (1 == IOCalls.PM_SetDiskgroupEncrypted_OB(_pPlatterManagement, diskgroupnum, iTrue, errorBuffer, errorBufferLength))
                        {
                            return true;
                        }
                        else
                        {
                            errorMessage = new String(errorBuffer);
                        }
                    }
                }
                logger.LogError("Create key error: {0}", errorMessage );
            }
            catch(Exception ex)
            {
                throw ex;
            }

            return false;
        }

        /// <summary>
        /// Loads an existing encrypted key into the native module for the item named by datatype
        /// and the two identifiers. dataidentifier1 must be non-zero for every type,
        /// dataidentifier2 only for the two direct-stored diskgroup types, and dek must be
        /// non-empty. The enum value is cast to long for the native call. The method returns true
        /// when the module returns 1, and otherwise logs the native text and returns false.
        /// </summary>
        public bool SetDEK( IPMLogger logger, EncryptDataType datatype, long dataidentifier1, long dataidentifier2, long flags, long encryptiontype, String dek )
        {
            Guard.VerifyArgumentNotZero( dataidentifier1, "dataidentifier1" );
            if (datatype == EncryptDataType.DG_TO_DIRECT_STORED_ITEMS || datatype == EncryptDataType.DG_TO_DIRECT_STORED_FILES)
            {
                Guard.VerifyArgumentNotZero( dataidentifier2, "dataidentifier2" );
            }
            Guard.StringIsNotNullOrEmpty( dek, "dek" );

            try
            {
                string errorMessage = null;
                unsafe
                {
                    fixed(char *errorBuffer = new String('\0', errorBufferLength))
                    {
                        if( 1 == IOCalls.PM_SetDEK2_OB(_pPlatterManagement, (long)datatype, dataidentifier1, dataidentifier2, flags, dek, encryptiontype, errorBuffer, errorBufferLength) )
                        {
                            return true;
                        }
                        else
                        {
                            errorMessage = new String(errorBuffer);
                        }
                    }
                }
                logger.LogError("Create key error: {0}", errorMessage );
            }
            catch(Exception ex)
            {
                throw ex;
            }

            dek = null;
            return false;
        }

        /// <summary>
        /// Asks the native module whether the ID file at idFilePath matches the platter's
        /// diskgroup, logical and physical ids, optionally using overrideSearchString. A failure is
        /// logged twice: first with the return code and the path as processed by PMLogging, then
        /// again after SetData attaches the platter context. The method returns true only for a
        /// native result of 1.
        /// </summary>
        public bool FindInIdFile( IPMSessionContext context, string idFilePath, PhysicalPlatter platter, string overrideSearchString )
        {
            bool bSuccess = false;

            Guard.VerifyArgumentNotNull( idFilePath, "idFilePath" );

            int rc = 0;

            try
            {
                unsafe
                {
                    string errorMessage = null;
                    fixed(char *errorBuffer = new String('\0', errorBufferLength))
                    {
                        rc = IOCalls.PM_FindInIdFile_OB(_pPlatterManagement, idFilePath, platter.DiskgroupId, platter.LogicalPlatterId, platter.ID, overrideSearchString, errorBuffer, errorBufferLength);
                        if (1!=rc)
                        {
                            errorMessage = new String(errorBuffer);
                            context.Logger.LogError(rc, "FindInIdFile error: {0} : [{1}]", PMLogging.ObfuscatePath(idFilePath), errorMessage);
                        }
                    }

                    context.Logger.SetData( idFilePath, platter.DiskgroupId, platter.LogicalPlatterId, platter.ID );

                    if (1 == rc)
                    {
                        context.Logger.LogMessage( "FindInIdFile succeeded" );
                    }
                    else
                    {
                        context.Logger.LogError( "FindInIdFile error: {0}", errorMessage );
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            bSuccess = ((1==rc)?true:false);

            return bSuccess;
        }

        /// <summary>
        /// Records the platter in the ID file and passes its removable state as 1 or 0. Logging and
        /// the return value follow the FindInIdFile pattern, except that the raw path goes into the
        /// first error entry.
        /// </summary>
        public bool AddToIdFile( IPMSessionContext context, string idFilePath, PhysicalPlatter platter )
        {
            bool bSuccess = false;

            Guard.VerifyArgumentNotNull( idFilePath, "idFilePath" );

            int rc = 0;

            try
            {
                unsafe
                {
                    string errorMessage = null;
                    fixed(char *errorBuffer = new String('\0', errorBufferLength))
                    {
                        int bIsRemovable = (platter.IsRemovable ? 1 : 0);
                        rc = IOCalls.PM_AddToIdFile_OB(_pPlatterManagement, idFilePath, platter.DiskgroupId, platter.LogicalPlatterId, platter.ID, bIsRemovable, errorBuffer, errorBufferLength);
                        if (1!=rc)
                        {
                            errorMessage = new String(errorBuffer);
                            context.Logger.LogError( rc, "AddToIdFile error: {0}", errorMessage );
                        }
                    }

                    context.Logger.SetData( idFilePath, platter.DiskgroupId, platter.LogicalPlatterId, platter.ID );

                    if (1 == rc)
                    {
                        context.Logger.LogMessage( "AddToIdFile succeeded" );
                    }
                    else
                    {
                        context.Logger.LogError( "AddToIdFile error: {0}", errorMessage );
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            bSuccess = ((1==rc)?true:false);

            return bSuccess;
        }

        /// <summary>
        /// Removes the platter from the ID file and hands newStatus to the native call as its last
        /// argument, after the buffer length. The result and logging follow the AddToIdFile
        /// pattern, using the supplied logger rather than a session context.
        /// </summary>
        public bool RemoveFromIdFileNewStatus( IPMLogger logger, string idFilePath, PhysicalPlatter platter, string newStatus )
        {
            bool bSuccess = false;

            Guard.VerifyArgumentNotNull( idFilePath, "idFilePath" );
            Guard.VerifyArgumentNotNull( idFilePath, "newStatus" );

            int rc = 0;

            try
            {
                unsafe
                {
                    string errorMessage = null;
                    fixed(char *errorBuffer = new String('\0', errorBufferLength))
                    {
                        rc = IOCalls.PM_RemoveFromIdFileNewStatus_OB(_pPlatterManagement, idFilePath, platter.DiskgroupId, platter.LogicalPlatterId, platter.ID, errorBuffer, errorBufferLength, newStatus );
                        if (1!=rc)
                        {
                            errorMessage = new String(errorBuffer);
                            logger.LogError( rc, "RemoveFromIdFileNewStatus error: {0}", errorMessage );
                        }
                    }

                    logger.SetData( idFilePath, platter.DiskgroupId, platter.LogicalPlatterId, platter.ID );

                    if (1 == rc)
                    {
                        logger.LogMessage( "RemoveFromIdFileNewStatus succeeded" );
                    }
                    else
                    {
                        logger.LogError( "RemoveFromIdFileNewStatus error: {0}", errorMessage );
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }

            bSuccess = ((1==rc)?true:false);

            return bSuccess;
        }

        /// <summary>
        /// Returns true only when the native check returns 1. A false result is logged only when
        /// logFailures is set and the module wrote error text, so an absent file without a message
        /// produces no log entry. When alias is given, the log context reads path [alias].
        /// </summary>
        public bool Exists( IPMLogger logger, string filePath, String alias = null, bool logFailures = true )
        {
            bool bExists = false;

            Guard.VerifyArgumentNotNull( filePath, "filePath" );

            try
            {
                unsafe
                {
                    fixed(char *errorBuffer = new String('\0', errorBufferLength))
                    {
                        int foundIt = IOCalls.PM_Exists_OB(_pPlatterManagement, filePath, alias, errorBuffer, errorBufferLength);

                        bExists = (1 == foundIt);

                        if ((!bExists) && logFailures)
                        {
                            string errorMessage = new String(errorBuffer);
                            if (errorMessage.Length > 0)
                            {
                                if (alias != null)
                                    logger.SetData(string.Format("{0} [{1}]", filePath, alias));
                                else
                                    logger.SetData(filePath);
                                logger.LogError("Exists error: {0}", errorMessage);
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                throw ex;
            }

            return bExists;
        }

        /// <summary>
        /// Returns the native size unchanged, including 0 or negative values, so callers must treat
        /// values at or below zero as empty or failed. An error is logged only when such a value
        /// comes with native text, so a zero-length file with no message is silent.
        /// </summary>
        public long GetFileSize( IPMLogger logger, string filePath )
        {
            Guard.VerifyArgumentNotNull( filePath, "filePath" );

            try
            {
                unsafe
                {
                    fixed(char *errorBuffer = new String('\0', errorBufferLength))
                    {
                        long size = IOCalls.PM_FileSize_OB(_pPlatterManagement, filePath, errorBuffer, errorBufferLength);

                        if (size <= 0)
                        {
                            string errorMessage = new String(errorBuffer);
                            if (errorMessage.Length > 0)
                            {
                                logger.SetData( filePath );
                                logger.LogError( "GetFileSize error: {0}", errorMessage );
                            }
                        }

                        return size;
                    }
                }
            }
            catch(Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Sets read and write permission on the file through the native module, passing each bool
        /// as 1 or 0. The informational Y/N line is written on every call after any error entry, so
        /// a failed change shows both entries.
        /// </summary>
        public bool ChangeFileMode( IPMLogger logger, string filePath, bool bReadable, bool bWritable )
        {
            Guard.VerifyArgumentNotNull( filePath, "filePath" );

            try
            {
                bool bSuccess = false;

                unsafe
                {
                    fixed(char *errorBuffer = new String('\0', errorBufferLength))
                    {
                        bSuccess = 1 == IOCalls.PM_ChangeMode_OB(_pPlatterManagement, filePath, bReadable ? 1 : 0, bWritable ? 1 : 0, errorBuffer, errorBufferLength);

                        if (!bSuccess )
                        {
                            string errorMessage = new String(errorBuffer);
                            if (errorMessage.Length > 0)
                            {
                                logger.SetData( filePath, true );
                                logger.LogError( "ChangeFileMode error: {0}", errorMessage );
                            }
                        }
                        logger.SetData( filePath, true );
                        logger.LogMessage( "ChangeFileMode: read {0}, write {1}", bReadable ? 'Y' : 'N', bWritable ? 'Y' : 'N' );
                    }
                }

                return bSuccess;
            }
            catch(Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Shared by the read and write stream openers. It never returns IntPtr.Zero: a zero
        /// pointer is logged together with the mode and turned into a PlatterManagementException
        /// carrying the native text.
        /// </summary>
        private IntPtr OpenFile(IPMSessionContext context, string filePath, string mode)
        {
            Guard.VerifyArgumentNotNull( filePath, "filePath" );
            Guard.VerifyArgumentNotNull( mode, "mode" );

            try
            {
                IntPtr pFile = IntPtr.Zero;

                unsafe
                {
                    fixed(char *errorBuffer = new String('\0', errorBufferLength))
                    {
                        pFile = IOCalls.PM_OpenFile_OB(_pPlatterManagement, filePath, mode, errorBuffer, errorBufferLength);

                        if( IntPtr.Zero == pFile )
                        {
                            string errorMessage = new String(errorBuffer);
                            context.Logger.SetData( filePath, true );
                            context.Logger.LogError( "Opened File FAILED: {0} [mode:{1}]", errorMessage, mode );

                            throw new PlatterManagementException("OpenFile error: " + errorMessage );
                        }
                        else
                        {
                            context.Logger.SetData( filePath, true );
                            context.Logger.LogMessage( "Opened File in mode {0}", mode );
                        }
                    }
                }

                return pFile;
            }
            catch(Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Unpacks a PMUrl into the explicit arguments of the overload below, using the unique path
        /// as the full path.
        /// </summary>
        private IntPtr OpenDocFile(IPMSessionContext context, PMUrl url, string mode, long flags)
        {
            return OpenDocFile( context, mode, flags, url.GetUniquePath(), url.GetRelativePath(), url.diskgroupnum, url.logicalplatternum, url.physicalplatternum, url.GetItemNum(), url.GetDocOffset(), url.GetDocSize(), url.GetFileTypeNum() );
        }

        /// <summary>
        /// Passes the location ids, document offset, size, file type, mode and flags straight to
        /// PM_OpenDocFile_OB. Like OpenFile, it throws rather than returning IntPtr.Zero, and it
        /// logs against fullPath.
        /// </summary>
        private IntPtr OpenDocFile(IPMSessionContext context, string mode, long flags, string fullPath, string relativePath, long diskgroupnum, long logicalplatternum, long physicalplatternum, long itemnum, long offset, long docSize, long filetypenum)
        {
            try
            {
                IntPtr pFile = IntPtr.Zero;

                unsafe
                {
                    fixed(char *errorBuffer = new String('\0', errorBufferLength))
                    {
                        pFile = IOCalls.PM_OpenDocFile_OB(_pPlatterManagement, fullPath, relativePath, diskgroupnum, logicalplatternum, physicalplatternum,
                            itemnum, offset, docSize, filetypenum, mode, flags, errorBuffer, errorBufferLength);

                        if( IntPtr.Zero == pFile )
                        {
                            string errorMessage = new String(errorBuffer);
                            context.Logger.SetData( fullPath, true );
                            context.Logger.LogError( "Opened Doc File FAILED: {0} [mode:{1}]", errorMessage, mode );

                            throw new PlatterManagementException("OpenDocFile error: " + errorMessage );
                        }
                        else
                        {
                            context.Logger.SetData( fullPath, true );
                            context.Logger.LogMessage( "Opened Doc File in mode {0}", mode );
                        }
                    }
                }

                return pFile;
            }
            catch(Exception e)
            {
                throw e;
            }
        }

        public Stream OpenTempCacheFile(IPMSessionContext context, long tempCacheNum, long keyIdentifier, string fullFilePath, bool forWriting, bool encrypted)
        {
            // Encrypted temp cache files need their key loaded in the native module before
            // opening. The first time a (tempCacheNum, keyIdentifier) pair is seen, its encrypted
            // key is fetched, loaded with SetDEK, and the pair is remembered. Tuple equality
            // compares values, so later calls with the same numbers skip the lookup. A missing key
            // or a failed SetDEK throws before the pair is recorded, so the next call retries.
            if (encrypted && !_tempCacheDeksLoaded.Contains(new Tuple<long, long>(tempCacheNum, keyIdentifier)))
            {
                IDiskgroupDataAccess diDA = context.Factory.GetDiskgroupDataAccess();
                long encryptiontype = 0;
                long flags = 0;
                // The lookup also supplies the encryption type and flags that SetDEK needs, so
                // both come from stored data rather than from the caller.
                string dek = diDA.GetEncryptedDEK(EncryptDataType.TEMP_CACHE_FILE, tempCacheNum, keyIdentifier, out encryptiontype, out flags);
                if (dek == null)
                {
                    throw new PlatterManagementException(string.Format("Error finding DEK for Temp Cache {0} {1}", tempCacheNum, keyIdentifier));
                }
                if (!SetDEK(context.Logger, EncryptDataType.TEMP_CACHE_FILE, tempCacheNum, keyIdentifier, flags, encryptiontype, dek))
                {
                    throw new PlatterManagementException(string.Format("SetDEK failed for Temp Cache {0} {1}", tempCacheNum, keyIdentifier));
                }
                _tempCacheDeksLoaded.Add(new Tuple<long, long>(tempCacheNum, keyIdentifier));
            }

            IntPtr pFile = IntPtr.Zero;
            string sErrorMessage;
            unsafe
            {
                fixed (char* errorBufferPtr = new string('\0', errorBufferLength))
                {
                    pFile = IOCalls.PM_OpenTempCacheFile2_OB(_pPlatterManagement, tempCacheNum, keyIdentifier, fullFilePath, forWriting, encrypted, errorBufferPtr, errorBufferLength);
                    sErrorMessage = new string(errorBufferPtr);
                }
            }
            // A failure is logged and thrown with the same message, which includes both numbers
            // and whether the file was opened for reading or writing.
            if (IntPtr.Zero == pFile)
            {
                string sError = string.Format("ERROR opening Temp Cache file ({0}, {1}, mode:{2}): {3}",
                    tempCacheNum,
                    keyIdentifier,
                    forWriting ? "write" : "read",
                    sErrorMessage);

                context.Logger.SetData(fullFilePath, true);
                context.Logger.LogError(sError);
                throw new PlatterManagementException(sError);
            }

            context.Logger.SetData(fullFilePath, true);
            context.Logger.LogMessage("Opened Temp Cache File for {0}", forWriting ? "writing" : "reading");

            // The native handle is wrapped as a write stream or a read stream according to
            // forWriting.
            if (forWriting)
            {
                return new FileAccessWriteStream(context.Logger, fullFilePath, pFile);
            }
            else
            {
                return new FileAccessReadStream(context.Logger, fullFilePath, pFile);
            }
        }

        /// <summary>
        /// Removes the file through the native secure-removal call and passes whether the file name
        /// should also be overwritten. Unlike most calls here, a return of 0 means success. A
        /// failure can be logged twice, once with the native text if there is any and once with the
        /// path and code.
        /// </summary>
        private bool DeleteFile(IPMLogger logger, string filePath, bool bOverwriteFilename)
        {
            Guard.VerifyArgumentNotNull( filePath, "filePath" );

            try
            {
                int ret = 0;

                unsafe
                {
                    fixed(char *errorBuffer = new String('\0', errorBufferLength))
                    {
                        ret = IOCalls.PM_FileRemoveSecurely_OB(_pPlatterManagement, filePath, bOverwriteFilename ? 1 : 0, errorBuffer, errorBufferLength);
                        if (ret != 0)
                        {
                            string errorMessage = new String(errorBuffer);
                            if (errorMessage.Length > 0)
                            {
                                logger.SetData( filePath );
                                logger.LogError( ret, "DeleteFile error: {0}", errorMessage );
                            }
                        }
                    }
                }

                if ( ret != 0 )
                {
                    logger.SetData( filePath );
                    logger.LogError( ret, "DeleteFile {0}failed: {1}", bOverwriteFilename ? "overwrite filename " : String.Empty, filePath );
                }
                else
                {
                    logger.SetData( filePath );
                    logger.LogMessage( "DeleteFile {0}", bOverwriteFilename ? "overwrite filename" : String.Empty );
                }

                return ret == 0;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Forwards offset 0 and length -1 to the overload below.
        /// </summary>
        public bool ScrubFile( IPMSessionContext context, string filePath)
        {
            return ScrubFile(context, filePath, 0, -1);
        }

        /// <summary>
        /// Scrubs the given range through a native call that takes no error buffer. A return of 0
        /// means success, and any other value is logged as the error code.
        /// </summary>
        public bool ScrubFile( IPMSessionContext context, string filePath, long offset, long length )
        {
            Guard.VerifyArgumentNotNull( filePath, "filePath" );

            try
            {
                int ret = IOCalls.PM_ScrubFile_Windows_OB(_pPlatterManagement, filePath, offset, length);
                if (ret != 0)
                {
                    context.Logger.SetData( filePath );
                    context.Logger.LogError( ret, "ScrubFile: scrub failed {0}", filePath );
                }
                else
                {
                    context.Logger.SetData( filePath );
                    context.Logger.LogMessage( "ScrubFile Offset: {0} Length: {1}", offset, length );
                }
                return ret == 0;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Optionally scrubs the file, then always deletes it, even when the scrub failed. The
        /// result is true only if both steps succeeded, and when bScrubFile is false the scrub
        /// counts as successful. For example, a failed scrub with a successful delete returns false
        /// even though the file is gone.
        /// </summary>
        public bool RemoveFile( IPMSessionContext context, string filePath,  bool bScrubFile, bool bOverwriteFilename)
        {
            bool bScrubOK = true;
            if (bScrubFile)
            {
                bScrubOK = ScrubFile( context, filePath );
            }

            bool bDeleteOK = DeleteFile( context.Logger, filePath, bOverwriteFilename );

            return bScrubOK & bDeleteOK;
        }

        /// <summary>
        /// Static check for the \\fs: prefix that ignores case. A null path throws, because
        /// StartsWith is called on it.
        /// </summary>
        public static bool IsFileServicePath( string filePath )
        {
            return filePath.StartsWith( @"\\fs:", StringComparison.InvariantCultureIgnoreCase );
        }

        /// <summary>
        /// Returns false without calling the native module for a null or empty name, or whenever
        /// DDS is unlicensed. Otherwise it returns true only for a native result of 1.
        /// </summary>
        public bool IsForcedDDSServer( string serverName )
        {
            if(string.IsNullOrEmpty(serverName))
            {
                return false;
            }

            Guard.VerifyArgumentNotNull( serverName, "serverName" );

            if (_isDDSLicensed)
            {
                try
                {
                    return 1 == IOCalls.PM_IsForcedDDSServer_OB(_pPlatterManagement, serverName);
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Unlike IsForcedDDSServer, a null argument throws from the guard, and an empty string
        /// reaches the native call when DDS is licensed. The method returns false without a native
        /// call when DDS is unlicensed.
        /// </summary>
        public bool IsDDSServerOnLine( string serverNameOrPath )
        {
            Guard.VerifyArgumentNotNull( serverNameOrPath, "serverNameOrPath" );

            if (_isDDSLicensed)
            {
                try
                {
                    return 1 == IOCalls.PM_IsDDSServerOnLine_OB(_pPlatterManagement, serverNameOrPath);
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// On a native result of 1, the mapped path is read from the pinned 2048-character buffer.
        /// When DDS is unlicensed or the native call returns any other value, mappedPath is null
        /// and the result is false. bCachedOnly is passed as 1 or 0.
        /// </summary>
        public bool MapDDSPath( string inPath, out string mappedPath, bool bCachedOnly )
        {
            Guard.VerifyArgumentNotNull( inPath, "inPath" );

            if (_isDDSLicensed)
            {
                try
                {
                    unsafe
                    {
                        fixed(char *mappedPathBuffer = new String('\0', errorBufferLength))
                        {
                            int success = IOCalls.PM_MapDDSPath_OB(_pPlatterManagement, inPath, bCachedOnly ? 1 : 0, mappedPathBuffer, errorBufferLength);

                            if (1 == success)
                            {
                                mappedPath = new string(mappedPathBuffer);
                                return true;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
            }

            mappedPath = null;
            return false;
        }

        public bool ForeignDevice_IsManagedPlatter( IPMLogger logger, long diskgroupId, long logicalPlatterID, long platterID, bool bCheckConnection )
        {
            // Without any foreign storage licence this returns false with no native call and no
            // log. Otherwise it asks the module whether the platter is managed, optionally testing
            // the connection, and logs any native error text. It then always logs a Yes/No result,
            // noting whether the connection was tested, with the logical platter recorded as 0.
            if( IsAnyForeignStorageDeviceLicensed )
            {
                try
                {
                    bool iSuccess = false;
                    unsafe
                    {
                        fixed (char* errorBuffer = new String('\0', errorBufferLength))
                        {
                            iSuccess = 1 == IOCalls.PM_FD_IsManagedPlatter_OB( _pPlatterManagement, diskgroupId, logicalPlatterID, platterID, bCheckConnection==true?1:0, errorBuffer, errorBufferLength );
                            if (!iSuccess)
                            {
                                string errorMessage = new string(errorBuffer);
                                if (errorMessage.Length > 0)
                                {
                                    logger.SetData( String.Empty, diskgroupId, 0L, platterID );
                                    logger.LogError( "ForeignDevice_IsManagedPlatter error: {0}", errorMessage );
                                }
                            }
                        }
                    }

                    logger.SetData( !bCheckConnection ? "Connection not tested" : "Connection tested", diskgroupId, 0L, platterID );
                    logger.LogMessage( "ForeignDevice_IsManagedPlatter: {0}", iSuccess ? "Yes" : "No" );

                    return iSuccess;
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            return false;
        }

        /// <summary>
        /// Throws when no foreign storage licence is held, rather than returning null. Otherwise
        /// the native call fills a URL buffer and an error buffer. A result of 1 returns the URL
        /// text, and any other result logs the error text and returns null. Several native
        /// arguments are fixed at 0, and documentTypeID defaults to 0.
        /// </summary>
        public string ForeignDevice_ResolveItem(IPMSessionContext context, DGFileInfo fileInfo, long platterID, String alias, string mountPath, long documentTypeID = 0)
        {
            Guard.VerifyArgumentNotNull( fileInfo, "fileInfo" );

            if( !IsAnyForeignStorageDeviceLicensed )
            {
                throw new PlatterManagementException("Internal error, ForeignDevice support not licensed");
            }

            try
            {
                unsafe
                {
                    fixed(char *stackBuffer = new string('\0', errorBufferLength))
                    fixed(char *urlBuffer = new string('\0', errorBufferLength))
                    {
                        int isFound = IOCalls.PM_FD_ResolveItem_OB(_pPlatterManagement, 0, documentTypeID, fileInfo.DiskGroupNum, fileInfo.LogicalPlatterNum, platterID, fileInfo.Offset, 0, 0, fileInfo.Size, fileInfo.FilePath, alias, mountPath, urlBuffer, errorBufferLength, stackBuffer, errorBufferLength);

                        if ( 1 == isFound )
                        {
                            context.Logger.SetData( mountPath, fileInfo.DiskGroupNum, fileInfo.LogicalPlatterNum, platterID );
                            context.Logger.LogMessage( "ForeignDevice_ResolveItem");

                            // The URL is the buffer text up to its first NUL.
                            return new string(urlBuffer);
                        }
                        else
                        {
                            string errString = new string(stackBuffer);
                            context.Logger.SetData( mountPath, fileInfo.DiskGroupNum, fileInfo.LogicalPlatterNum, platterID );
                            context.Logger.LogError( "ForeignDevice_ResolveItem - not found: {0}", errString );
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }

            return null;
        }


        /// <summary>
        /// Archives a file to a foreign device and obtains the storage alias for that file.
        /// </summary>
        /// <param name="context">the session context</param>
        /// <param name="platter">an OB platter being used on by a FD</param>
        /// <param name="itemnum">the itemnum associated with the file</param>
        /// <param name="partialFilename">the filename without path information</param>
        /// <param name="sourceFilepath">the fully-resolved path of the file to be archived</param>
        /// <param name="alias">Returns value, receives storage Id for that file</param>
        /// <returns>true if successful</returns>
        public bool ForeignDevice_ArchiveItem( IPMSessionContext context, PhysicalPlatter platter, long itemnum, string partialFilename, string sourceFilepath, out string alias )
        {
            Guard.VerifyArgumentNotNull( platter, "platter" );

            if( !IsAnyForeignStorageDeviceLicensed )
            {
                throw new PlatterManagementException("Internal error, ForeignDevice support not licensed");
            }

            try
            {
                const int OB_FD_ADF_FLAGS_NONE = 0x00000000;
                unsafe
                {
                    fixed(char *stackBuffer = new string('\0', errorBufferLength))
                    fixed(char *aliasBuffer = new string('\0', errorBufferLength))
                    {
                        if (1 == IOCalls.PM_FD_ArchiveItem_OB(_pPlatterManagement, itemnum, platter.DiskgroupId, platter.LogicalPlatterId, platter.ID, platter.FullPlatterType, platter.LastUsedDrive, OB_FD_ADF_FLAGS_NONE, partialFilename, sourceFilepath, aliasBuffer, errorBufferLength, stackBuffer, errorBufferLength))
                        {
                            // The success line is logged only when file logging is active, while
                            // failures are logged regardless.
                            if (context.Logger.IsFileLoggingActive)
                            {
                                context.Logger.SetData( sourceFilepath, platter.DiskgroupId, platter.LogicalPlatterId, platter.ID );
                                context.Logger.LogMessage( "ForeignDevice_ArchiveItem" );
                            }

                            alias = new string(aliasBuffer);

                            return true;
                        }
                        else
                        {
                            string errString = new string(stackBuffer);
                            context.Logger.SetData( sourceFilepath, platter.DiskgroupId, platter.LogicalPlatterId, platter.ID );
                            context.Logger.LogError( "ForeignDevice_ArchiveItem - archive error: {0}", errString );
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }

            // On failure alias is an empty string, whereas MapDDSPath and CreateDEK set their
            // output to null.
            alias = string.Empty;
            return false;
        }

        /// <summary>
        /// Returns true or throws: a native result other than 1 raises PlatterManagementException
        /// with the native text, so false never comes back. Both log entries depend on
        /// IsFileLoggingActive, but the exception does not.
        /// </summary>
        public unsafe bool CopyFile( IPMSessionContext context, String sourceFilepath, String destFilepath, bool bForceOverwrite )
        {
            Guard.VerifyArgumentNotNull( sourceFilepath, "sourceFilepath" );
            Guard.VerifyArgumentNotNull( destFilepath, "destFilepath" );

            try
            {
                string errorMessage = String.Empty;
                unsafe
                {
                    fixed(char *errorBuffer = new String('\0', errorBufferLength))
                    {
                        int foundIt = IOCalls.PM_CopyFile_OB(_pPlatterManagement, sourceFilepath, destFilepath, bForceOverwrite ? 1 : 0, errorBuffer, errorBufferLength);
                        if( 1 != foundIt )
                        {
                            errorMessage = new String(errorBuffer);
                        }

                        if (1 != foundIt)
                        {
                            if (context.Logger.IsFileLoggingActive)
                            {
                                context.Logger.SetData( sourceFilepath, true );
                                context.Logger.LogError( "CopyFile FAILED: {0} [to:{1}]", errorMessage, PMLogging.ObfuscatePath(destFilepath));
                            }

                            throw new PlatterManagementException("CopyFile error: " + errorMessage );
                        }
                        else
                        {
                            if (context.Logger.IsFileLoggingActive)
                            {
                                context.Logger.SetData( sourceFilepath, true );
                                context.Logger.LogMessage( "CopyFile to {0}", PMLogging.ObfuscatePath(destFilepath) );
                            }
                        }
                    }
                }

                return true;
            }
            catch(Exception e)
            {
                throw e;
            }
        }

        public bool CopyFileToDiskgroup(IPMSessionContext context, String sourceFilepath, String destFilepath, Diskgroup diskgroup, long logicalPlatterId, long fileSize, String relativePath)
        {
            Guard.VerifyArgumentNotNull(sourceFilepath, "sourceFilepath");
            Guard.VerifyArgumentNotNull(destFilepath, "destFilepath");
            Guard.VerifyArgumentNotNull(relativePath, "relativePath");
            Guard.VerifyArgumentNotNull(diskgroup, "Diskgroup");
            Guard.VerifyArgumentNotZero(logicalPlatterId, "logicalPlatterId");
            Guard.VerifyArgumentNotZero(fileSize, "fileSize");

            // Flags start as 2|32 = 34 and gain 16 for an encrypted diskgroup, giving 50. The
            // arguments are checked first: the paths and diskgroup must be non-null, and the
            // logical platter id and file size non-zero. Like CopyFile, this method returns true
            // or throws.
            long flags = 2L | 32L;

            if (diskgroup.IsEncrypted())
                flags |= 16L;


            try
            {
                string errorMessage = String.Empty;
                unsafe
                {
                    fixed(char *errorBuffer = new String('\0', errorBufferLength))
                    {
                        int foundIt = IOCalls.PM_CopyFileToDiskgroup_OB(_pPlatterManagement, flags, sourceFilepath, destFilepath, diskgroup.ID, logicalPlatterId, fileSize, relativePath, errorBuffer, errorBufferLength);
                        if (1 != foundIt)
                        {
                            errorMessage = new String(errorBuffer);
                        }
                    
                        if (1 != foundIt)
                        {
                            if (context.Logger.IsFileLoggingActive)
                            {
                                context.Logger.SetData(sourceFilepath, true);
                                context.Logger.LogError("CopyFileToDiskgroup FAILED: {0} [to:{1}]", errorMessage, PMLogging.ObfuscatePath(destFilepath));
                            }

                            throw new PlatterManagementException("CopyFileToDiskgroup error: " + errorMessage );
                        }
                        else
                        {
                            if (context.Logger.IsFileLoggingActive)
                            {
                                context.Logger.SetData(sourceFilepath, true);
                                context.Logger.LogMessage("CopyFileToDiskgroup to {0}", PMLogging.ObfuscatePath(destFilepath));
                            }
                        }
                    }
                }

                return true;
            }
            catch(Exception e)
            {
                throw e;
            }
        }

        public void CopyStreamToDiskgroup(IPMSessionContext context, Stream sourceStream, String destFilepath, Diskgroup diskgroup, long logicalplatternum, long fileSize, String relativePath)
        {
            Guard.VerifyArgumentNotNull(sourceStream, "sourceStream");
            Guard.VerifyArgumentNotNull(destFilepath, "destFilepath");
            Guard.VerifyArgumentNotNull(relativePath, "relativePath");
            Guard.VerifyArgumentNotNull(diskgroup, "diskgroup");
            Guard.VerifyArgumentNotZero(logicalplatternum, "logicalplatternum");
            Guard.VerifyArgumentNotZero(fileSize, "fileSize");

            // Uses the same flag values as CopyFileToDiskgroup, 34, or 50 for an encrypted
            // diskgroup. The native document file is opened in wb mode with physical platter 1,
            // item 0, offset 0 and file type 0 fixed, and OpenDocFile throws if the open fails.
            long flags = 2L | 32L;

            if (diskgroup.IsEncrypted())
                flags |= 16L;

            IntPtr pFile = OpenDocFile( context
                , mode: "wb"
                , flags: flags
                , fullPath: destFilepath
                , relativePath: relativePath
                , diskgroupnum: diskgroup.ID
                , logicalplatternum: logicalplatternum
                , physicalplatternum: 1
                , itemnum: 0
                , offset: 0
                , docSize: fileSize
                , filetypenum: 0
                );

            if (IntPtr.Zero == pFile)
            {
                throw new PlatterManagementException(String.Format("Could not open doc write stream on file '{0}'", destFilepath ) );
            }

            using (FileAccessWriteStream writeStream = new FileAccessWriteStream(context.Logger, destFilepath, pFile))
            {
                // Copies in 131072-byte chunks (0x10000 * 2) from the source's current position to
                // its end, then restores that position so the caller's read position is unchanged.
                // Reading and setting Position requires a source stream that supports seeking.
                byte[] buffer = new byte[0x10000 * 2];
                long pos = sourceStream.Position;
                int read = 0;
                while ((read = sourceStream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    writeStream.Write(buffer, 0, read);
                }
                sourceStream.Position = pos;
            }
        }

        /// <summary>
        /// Install id from the system properties, written as the InstallID element of the
        /// initialization XML.
        /// </summary>
        private string _installId;
        /// <summary>
        /// Licence flags are captured once in the constructor. They gate XML sections and decide
        /// whether the DDS and foreign-device methods call the native module.
        /// </summary>
        private bool _isDDSLicensed;
        private bool _isCenteraLicensed;
        private bool _isTivoliLicensed;
        private bool _isFileNetLicensed;
        private bool _is3rdPartyECMLicensed;
        private bool _isIxosLicensed;
        private bool _isDiskgroupEncryptionLicensed;


        /// <summary>
        /// Native handle returned by the initializer. It is non-zero from successful construction
        /// until Dispose or the finalizer resets it to IntPtr.Zero.
        /// </summary>
        private IntPtr _pPlatterManagement = IntPtr.Zero;
        private bool _isDisposed;
        /// <summary>
        /// Character count of every pinned output buffer. It is used both as the allocation size
        /// and as the length passed to the native side, for error text as well as keys, URLs,
        /// aliases and mapped paths.
        /// </summary>
        private const int errorBufferLength = 2048;

        /// <summary>
        /// Temp cache (number, key identifier) pairs whose keys have been loaded with SetDEK during
        /// this instance's life. Entries are only added, never removed.
        /// </summary>
        private HashSet<Tuple<long, long>> _tempCacheDeksLoaded = new HashSet<Tuple<long, long>>();
    }
}
