using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Utility;
using Meldanix.Core.Audit;
using Meldanix.Core.Compression;
using Meldanix.Core.PlatterManagement;
using Meldanix.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.IO.Packaging;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Meldanix.Core
{
	public static class DigitalSignatureUtility
	{
		internal static Stream SerializeDocument(Session session, Rendition rendition, SigningMethod method)
		{
			DocumentSerializeState state = new DocumentSerializeState(session, rendition);
			DisplayType type = state.Rendition.FileType.DisplayType;

			if (type == DisplayType.Image)
			{
				return SerializeImageDocument(state, method);
			}
			else if (type == DisplayType.HTML || type == DisplayType.Web)
			{
				return SerializeHtmlDocument(state, method);
			}
			else if (type == DisplayType.Undefined)
			{
				throw new InvalidOperationException("Undefined is not a valid DislayType to serialize a document.");
			}
			else
			{
				return SerializeStandardDocument(state, method);
			}
		}

		private static Stream SerializeStandardDocument(DocumentSerializeState state, SigningMethod method)
		{
			Stream stream = state.GetPageData(0, method);
			hashDataIfSigningMethodRequires(ref stream, method);
			return stream;
		}

		private static Stream SerializeHtmlDocument(DocumentSerializeState state, SigningMethod method)
		{
			DocumentDataProvider provider = new DocumentDataProvider(state.Session);
			using (PageData htmlData = provider.GetPage(state.Rendition, 0L, new GetPageProperties()))
			{
				StorageProvider storageProvider = new StorageProvider(state.Session);
				FileType htmlType = FileType.FromID(state.Session.DataSourceName, 17L);

				// lock the document, in this case they want to lock it for update so no one else can do it
				DocumentLockStatus lockStatus;
				state.Rendition.Document.TryLock(LockTypes.Update, out lockStatus);
				if (lockStatus.Status != DocumentLock.Locked && lockStatus.Status != DocumentLock.NotLocked)
				{
					throw new InvalidOperationException(
						string.Format("Unable to lock document #{0} for signing. Lock status is '{1}",
							state.Rendition.Document.ID, lockStatus.LockableItems[0].LockStatus.ToString()));
				}

				// switch the filetype on the rendition to HTML and set flags to store it as HTML type
				Revision parentRevision = state.Rendition.Revision;
				parentRevision.Renditions.Remove(state.Rendition);
				state.Rendition.FileType = htmlType;
				parentRevision.Renditions.Add(state.Rendition);

				DocumentStorageProperties properties = new DocumentStorageProperties();
				properties.DocumentProperties.Document = state.Rendition.Document;
				properties.DocumentProperties.DocumentType = state.Rendition.Document.DocumentType;
				properties.SystemProperties.FileType = state.Rendition.FileType;
				properties.DocumentProperties.Rendition = state.Rendition;
				properties.DocumentProperties.StoreAsReadOnlyHTML = true;
				properties.KeywordProperties.ProcessKeywords = false;
				properties.DocumentProperties.Rendition.TextEncoding = StreamUtils.GetEncodingForSystem(state.Session.DataSourceName, htmlData.Stream, DisplayType.Web);
				using (state.Session.Security.OverrideDocumentTypeOverwriteConfiguration())
				{
					using (state.Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.View))
					{
						storageProvider.StoreDocumentOverwrite(htmlData, properties);
					}
				}

				state.Rendition.Document.Unlock(LockTypes.Update);

				Stream stream = new PagedMemoryStream(StreamUtils.CopyStreamToByteArray(htmlData.Stream));
				hashDataIfSigningMethodRequires(ref stream, method);
				return stream;
			}
		}

		private static Stream SerializeImageDocument(DocumentSerializeState state, SigningMethod method)
		{
			PagedMemoryStream temp = null; // stream for compound stream, has pointers to page data
			Stream retStream = null; // Created From Page Data Streams
			CompoundStream streamToDispose = null;

			try
			{
				temp = new PagedMemoryStream(32768);
				long pageCount = (long)state.GetPageCount;
				List<PageInfo> uniquePageInfo = new List<PageInfo>();

				for (int i = 0; i < pageCount; ++i)
				{
					PageInfo info;
					info.DocumentPage = state.Pages[i];

					// this will get the previously added matching
					// page or it will be -1 if there isn't one
					long index = uniquePageInfo.IndexOf(info);

					if (index == -1)
					{
						// we need to add a new data item if we didn't find a match
						index = uniquePageInfo.Count;
						uniquePageInfo.Add(info);
					}

					// write out the pointers to the unique page data
					writeInt(temp, info.DocumentPage.PhysicalPage);
					writeInt(temp, index);
				}

				// reset the pos to the start of the pagedmemorystream
				temp.Seek(0, SeekOrigin.Begin);

				// create a compound stream from the pointer to pagedata array
				streamToDispose = new CompoundStream(temp);
				foreach (PageInfo pageInfo in uniquePageInfo)
				{
					// write out the pagedata
					streamToDispose.Add(state.GetPageData(pageInfo.DocumentPage.Page, method));
				}

				retStream = streamToDispose;
				hashDataIfSigningMethodRequires(ref retStream, method);
			}
			catch
			{
				if (streamToDispose != null)
				{
					// this will also dispose page data and pointers
					streamToDispose.Dispose();
					streamToDispose = null;
				}
				else if(temp != null)
				{
					temp.Dispose();
					temp = null;
				}

				if (retStream != null)
				{
					retStream.Dispose();
					retStream = null;
				}

				throw;
			}

			return retStream;
		}

		private static void writeInt(Stream stream, long val)
		{
			byte[] buf = System.Text.Encoding.ASCII.GetBytes(val.ToString());
			stream.Write(buf, 0, buf.Length);
			stream.WriteByte(0x0);
		}

		private static void hashDataIfSigningMethodRequires(ref Stream stream, SigningMethod method)
		{
			Stream tempStream = stream;

			if (method == SigningMethod.MD5)
			{
				try
				{
					byte[] hash = HashingUtility.HashToMD5(StreamUtils.CopyStreamToByteArray(stream));
					string digest = hash == null ? String.Empty : Converters.ConvertToBase16String(hash);
					stream = new PagedMemoryStream(System.Text.Encoding.ASCII.GetBytes(digest));
				}
				finally
				{
					if (tempStream != null)
					{
						tempStream.Dispose();
					}
				}
			}
			else if (method == SigningMethod.SHA256)
			{
				try
				{
					byte[] hash = null;
					using (HashCryptoProvider provider = new HashCryptoProvider(OneWayAlgorithm.BouncyCastleSHA256))
					{
						hash = provider.Hash(stream);
					}
					string digest = hash == null ? String.Empty : Converters.ConvertToBase16String(hash);
					stream = new PagedMemoryStream(System.Text.Encoding.ASCII.GetBytes(digest));
				}
				finally
				{
					if (tempStream != null)
					{
						tempStream.Dispose();
					}
				}
			}
		}

		 /// <summary>
		 /// This method determines if the rendition has a valid signature.
		 /// </summary>
		 /// <param name="session">The session to be used during verification.</param>
		 /// <param name="rendition">The rendition being verified for a valid signature.</param>
		 /// <returns>Returns an enum value of Valid if the signature is valid. Invalid
		 /// if if verification failed. NoSignature if there are no signatures present
		 /// on the rendition. The value of Invalid indicates a corrupt document which
		 /// has been modified after the signature was applied.</returns>
		 public static SigningResult VerifyDigitalSignature(Session session, Rendition rendition)
		 {
			 SigningMethod method;
			 return VerifyDigitalSignature(session, rendition, true, out method);
		 }

		 /// <summary>
		 /// This method determines if the rendition has a valid signature.
		 /// </summary>
		 /// <param name="session">The session to be used during verification.</param>
		 /// <param name="rendition">The rendition being verified for a valid signature.</param>
		 /// <param name="method">The signing method used in the signature.</param>
		 /// <returns>Returns an enum value of Valid if the signature is valid. Invalid
		 /// if if verification failed. NoSignature if there are no signatures present
		 /// on the rendition. The value of Invalid indicates a corrupt document which
		 /// has been modified after the signature was applied.</returns>
		 public static SigningResult VerifyDigitalSignature(Session session, Rendition rendition, out SigningMethod method)
		 {
			 return VerifyDigitalSignature(session, rendition, true, out method);
		 }

		 /// <summary>
		 /// This method determines if the rendition has a valid signature.
		 /// </summary>
		 /// <param name="session">The session to be used during verification.</param>
		 /// <param name="rendition">The rendition being verified for a valid signature.</param>
		 /// <param name="logResults">If set to true logs to audit database otherwise
		 /// just returns validation.</param>
		 /// <param name="method">The signing method used in the signature.</param>
		 /// <returns>Returns an enum value of Valid if the signature is valid. Invalid
		 /// if if verification failed. NoSignature if there are no signatures present
		 /// on the rendition. The value of Invalid indicates a corrupt document which
		 /// has been modified after the signature was applied.</returns>
		 public static SigningResult VerifyDigitalSignature(Session session, Rendition rendition, bool logResults, out SigningMethod method)
		 {
			Stream serializedDocumentStream = null;

			try
			{
				return verifyDigitalSignature(session, rendition, logResults, out method, out serializedDocumentStream);
			}
			finally
			{
				if (serializedDocumentStream != null)
				{
					serializedDocumentStream.Dispose();
				}
			}
		 }

		/// <summary>
		/// This method determines if the rendition has a valid signature.
		/// </summary>
		/// <param name="session">The session to be used during verification.</param>
		/// <param name="rendition">The rendition being verified for a valid signature.</param>
		/// <param name="logResults">If set to true logs to audit database otherwise
		/// just returns validation.</param>
		/// <param name="method">The signing method used in the signature.</param>
		/// <param name="serializedDocumentStream">The incoming serialized document
		/// stream that was serialized with the correct signing method.</param>
		/// <returns>Returns an enum value of Valid if the signature is valid. Invalid
		/// if if verification failed. NoSignature if there are no signatures present
		/// on the rendition. The value of Invalid indicates a corrupt document which
		/// has been modified after the signature was applied.</returns>
		private static SigningResult verifyDigitalSignature(Session session, Rendition rendition, bool logResults, out SigningMethod method, out Stream serializedDocumentStream)
		{
			SigningResult retVal = SigningResult.Invalid;
			method = SigningMethod.None;
			serializedDocumentStream = null;

			try
			{
				DigitalSignature signature = rendition.GetMostRecentCertificateBasedDigitalSignature();
				if (signature == null)
				{
					return (retVal = SigningResult.NoSignature);
				}

				string encodedToken = signature.EncodedToken;

				// verify with SHA256
				serializedDocumentStream = SerializeDocument(session, rendition, SigningMethod.SHA256);
				if (verifyDigitalSignature(encodedToken, serializedDocumentStream))
				{
					method = SigningMethod.SHA256;
					return (retVal = SigningResult.Valid);
				}

				// We can safely close the stream that failed to verify, since we're overriding
				// the reference below
				serializedDocumentStream.Close();

				// verify with MD5
				serializedDocumentStream = SerializeDocument(session, rendition, SigningMethod.MD5);
				if (verifyDigitalSignature(encodedToken, serializedDocumentStream))
				{
					method = SigningMethod.MD5;
					return (retVal = SigningResult.Valid);
				}

				// safe to close
				serializedDocumentStream.Close();

				// verify with new
				serializedDocumentStream = SerializeDocument(session, rendition, SigningMethod.New);
				if (verifyDigitalSignature(encodedToken, serializedDocumentStream))
				{
					method = SigningMethod.New;
					return (retVal = SigningResult.Valid);
				}

				// safe to close
				serializedDocumentStream.Close();

				// verify with old thick
				serializedDocumentStream = SerializeDocument(session, rendition, SigningMethod.OldThick);
				if (verifyDigitalSignature(encodedToken, serializedDocumentStream))
				{
					method = SigningMethod.OldThick;
					return (retVal = SigningResult.Valid);
				}

				// safe to close
				serializedDocumentStream.Close();

				// verify with old core
				serializedDocumentStream = SerializeDocument(session, rendition, SigningMethod.OldCore);
				if (verifyDigitalSignature(encodedToken, serializedDocumentStream))
				{
					method = SigningMethod.OldCore;
					return (retVal = SigningResult.Valid);
				}
			}
			finally
			{
				if (logResults == true)
				{
					logVerificationResult(session, rendition.Document, retVal);
				}

				// Close the stream as we're ensuring that it's seeked to the
				// appropriate position before handing it out.
				if (retVal != SigningResult.Valid)
				{
					if (serializedDocumentStream != null)
					{
						serializedDocumentStream.Close();
						serializedDocumentStream = null;
					}
				}
				else
				{
					serializedDocumentStream.Seek(0, SeekOrigin.Begin);
				}
			}

			return retVal;
		}

		private static void logVerificationResult(Session session, Document documentVerified, SigningResult result)
		{
			if (result != SigningResult.NoSignature)
			{
				var transaction = AuditEntry.NewEntry<LogTransactionItem.DocumentProcessSignatureVerified>(session);
				transaction.Document = documentVerified;
				transaction.VerificationResult = result;
				transaction.Save();
			}
		}

		private static bool verifyDigitalSignature(string hashString, Stream documentData)
		{
			using (PagedMemoryStream newStream = new PagedMemoryStream(32768))
			{
				byte[] buffer = new byte[4096];
				int bytesRead = 0;

				while ((bytesRead = documentData.Read(buffer, 0, buffer.Length)) > 0)
				{
					newStream.Write(buffer, 0, bytesRead);
				}

				byte[] existingSignature = Convert.FromBase64String(hashString);

				return verify(newStream.ToArray(), existingSignature);
			}
		}

		private static bool verify(byte[] buffer, byte[] signature)
		{
			SignedCms cms = new SignedCms(new ContentInfo(buffer), true);

			cms.Decode(signature);

			try
			{
				cms.CheckSignature(true);
				return true;
			}
			catch
			{
				return false;
			}
		}

		public static string SignDocument(Session session, Rendition rendition, string certThumbprint,  DateTime signTime)
		{
			return sign(session, rendition, certThumbprint, null, 1, signTime);
		}

		public static string CoSignDocument(Session session, Rendition rendition, string certThumbprint, string pkcsEncodedSignature, long sequenceNumber, DateTime signTime)
		{
			return sign(session, rendition, certThumbprint, pkcsEncodedSignature, sequenceNumber, signTime);
		}

		private static X509Certificate2 getCertificate(string thumbprint)
		{
			X509CertificateCollection certs = DigitalSignatureUtility.GetCertificates(StoreLocation.CurrentUser);
			certs.AddRange(DigitalSignatureUtility.GetCertificates(StoreLocation.LocalMachine));

			X509Certificate2 retVal = null;
			foreach (X509Certificate2 cert in certs)
			{
				if (cert.Thumbprint.Equals(thumbprint, StringComparison.OrdinalIgnoreCase))
				{
					retVal = cert;
					break;
				}
			}

			if (retVal == null)
			{
				var message = new StringBuilder(128);
				using (X509Store certStore = getCertificateStore(StoreLocation.CurrentUser))
				{
					message.Append("Certificate Store Name '").Append(certStore.Name).Append("' has ");
					message.Append(certStore.Certificates.Count.ToString()).AppendLine(" certificate(s):");
					foreach (X509Certificate2 tempCert in certStore.Certificates)
					{
						message.AppendLine(tempCert.FriendlyName + ": " + tempCert.Thumbprint);
					}
					certStore.Close();
				}

				using (X509Store certStore = getCertificateStore(StoreLocation.LocalMachine))
				{
					message.Append("Certificate Store Name '").Append(certStore.Name).Append("' has ");
					message.Append(certStore.Certificates.Count.ToString()).AppendLine(" certificate(s):");
					foreach (X509Certificate2 tempCert in certStore.Certificates)
					{

						message.AppendLine(tempCert.FriendlyName + ": " + tempCert.Thumbprint);
					}
					certStore.Close();
				}

				ErrorViewerWriter.Write(0, message.ToString(), Microsoft.Extensions.Logging.LogLevel.Error);
			}

			return retVal;
		}

		public enum SigningMethod : long
		{
			None = -1, // used internally to make decisions
			New = 0, // raw data with known signing order, no header.
			OldThick = (New + 1), // thick client with TIFF doc header, only required type for IV386
			OldCore = (OldThick + 1), // thick client with TIFF doc header and core specific compression
			MD5 = (OldCore + 1), // MD5 Hash
			SHA256 = (MD5 + 1), // SHA256 Hash
		}

		public enum SigningResult : long
		{
			Valid = 0,
			Invalid = 1,
			NoSignature = 2,
			OK = 3,

			// The workflow tasks' names of the results above.
			NotSigned = NoSignature,
			Successful = OK,
		}

		private static string sign(Session session, Rendition rendition, string certThumbprint, string existingSignature, long sequenceNumber, DateTime signTime)
		{
			SigningMethod method = SigningMethod.None;

			// Find the correct serialization method for this document. We can't simply
			// use SigningMethod.New because we could possibly co-sign an older document.
			if (SigningResult.NoSignature == VerifyDigitalSignature(session, rendition, false, out method))
			{
				method = SigningMethod.SHA256;
			}

			using (Stream serializedDocumentStream = SerializeDocument(session, rendition, method))
			{
				return sign(serializedDocumentStream, certThumbprint, existingSignature,
							sequenceNumber, signTime);
			}
		}

		private static string sign(Stream stream, string certThumbprint, string existingSignature, long sequenceNumber, DateTime signTime)
		{
			X509Certificate2 certificate = getCertificate(certThumbprint);

			if (null == certificate)
			{
				throw new InvalidOperationException(String.Format("No Certificate with Thumbprint '{0}' exists in Store.", certThumbprint));
			}

			string effectiveDate = certificate.GetEffectiveDateString();
			string expirationDate = certificate.GetExpirationDateString();

			if (String.IsNullOrEmpty(effectiveDate) || String.IsNullOrEmpty(expirationDate))
			{
				throw new InvalidCertificateException("The Certificate's effective and/or expiration DateTime string was null or empty.");
			}

			DateTime notBefore = DateTime.Parse(effectiveDate, CultureInfo.CurrentCulture);
			DateTime notAfter = DateTime.Parse(expirationDate, CultureInfo.CurrentCulture);

			if (DateTime.Compare(signTime, notBefore) == -1 || DateTime.Compare(signTime, notAfter) != -1)
			{
				StringBuilder message = new StringBuilder();
				message.AppendLine(String.Format("Sign time: '{0}' does not fall between the certificate's effective and expiration dates.",
							signTime.ToString(CultureInfo.CurrentCulture)));
				message.AppendLine(String.Format("Certificate effective date: '{0}'", effectiveDate));
				message.AppendLine(String.Format("Certificate expiration date: '{0}'", expirationDate));
				throw new InvalidCertificateException(message.ToString());
			}

			byte[] totalDocumentData = new byte[stream.Length];
			long count = 0;
			int offset = 0;
			do
			{
				count = stream.Read(totalDocumentData, offset,
									totalDocumentData.Length - offset);
				offset += (int)count;
			} while (count > 0);

			SignedCms cms = new SignedCms(new ContentInfo(totalDocumentData), true);

			if (!String.IsNullOrEmpty(existingSignature))
			{
				byte[] encoded = Convert.FromBase64String(existingSignature);
				cms.Decode(encoded);
				cms.CheckSignature(true);
			}

			CmsSigner cmSigner = new CmsSigner(certificate);
			cmSigner.SignedAttributes.Add(new Pkcs9SigningTime(signTime));
			cmSigner.SignedAttributes.Add(new Pkcs9DocumentDescription(
				sequenceNumber.ToString()));
			cmSigner.IncludeOption = X509IncludeOption.EndCertOnly;

			// 2.16.840.1.101.3.4.2.1 is the OID for SHA256
			cmSigner.DigestAlgorithm = new Oid("2.16.840.1.101.3.4.2.1");

			// Sign the CMS/PKCS #7 message.
			cms.ComputeSignature(cmSigner);

			byte[] signature = cms.Encode();
			string newsig = Convert.ToBase64String(signature);

			return (newsig);
		}

		public static Stream CreateSignedPackage(Session session,
			List<Rendition> renditionList, bool provideDocumentName = false)
		{
			// File streams are utilized since compound streams from tif files do not work within memory streams.
			FileStream ret = new FileStream(TempFileStorage.GetFullTempFileName(ExtensionString.zip), FileMode.Create, FileAccess.ReadWrite, FileShare.None, 32768, FileOptions.DeleteOnClose);

			// SecurePackage gets returned to caller
			using (Package securePackage = Package.Open(ret, FileMode.Create))
			{
				// for now, harded code package version to '1.0.0'
				securePackage.PackageProperties.Version = "1.0.0";

				// get the signing certificate thumbprint from the system settings
				String thumbprint = SystemSettings.GetSystemSettings(session.DataSourceName)
											[SystemSetting.ServerCertificateThumbprint];

				// collect the properties required to Sign the package within this list 
				List<Uri> signUriList = new List<Uri>();

				// use normal compression for all package entries
				CompressionOption compressionOption = CompressionOption.Normal;

				// create the properties.xml file and add it to the package
				Uri propUri = PackUriHelper.CreatePartUri(new Uri(@"\properties.xml", UriKind.Relative));
				using (var xmlStream = securePackage.CreatePart(propUri, "application/octet-stream", compressionOption).GetStream())
				using (System.Xml.XmlWriter xmlWriter = System.Xml.XmlWriter.Create(xmlStream,
					new System.Xml.XmlWriterSettings()
					{
						CloseOutput = true,
						Encoding = Encoding.Unicode,
						Indent = true,
					}))
				{
					// write the properties.xml file
					xmlWriter.WriteStartDocument();
					xmlWriter.WriteStartElement("SecurePackage");
					xmlWriter.WriteAttributeString("Version", securePackage.PackageProperties.Version);

					// get sig and document files for each rendition
					foreach (Rendition rendition in renditionList)
					{
						// write the document handle and, if requested, the auto name.
						xmlWriter.WriteStartElement("Document");
						xmlWriter.WriteAttributeString("Handle", string.Format("{0}.{1}.{2}",
							rendition.DocumentID, rendition.RevisionID, rendition.FileTypeID));
						if (provideDocumentName == true)
						{
							xmlWriter.WriteStartElement("AutoName");
							xmlWriter.WriteString(rendition.Document.NameLocalized);
							xmlWriter.WriteEndElement();
						}
						xmlWriter.WriteEndElement();

						// the uri to the sig and document files
						// composed of the documents directory and the document, revision,
						// and filetype ids, for example: documents\\16.1.65542\\sig
						String uriFileGeneric = @"documents\" + rendition.DocumentID + "." +
							rendition.RevisionID + "." + rendition.FileTypeID;

						// Add the underlying/unsigned/raw document to the secure package.
						// We have to double verify the documents signature because documents
						// can have a known legacy storage method, as discussed in the
						// save immutable signable document rendition methodology.
						Stream signatureStream = null;
						SigningResult verificationResult;
						try
						{
							SigningMethod signingMethod;
							verificationResult = verifyDigitalSignature(session,
								rendition, false, out signingMethod, out signatureStream);
							if (verificationResult != SigningResult.NoSignature)
							{
								Uri rawDataUri = PackUriHelper.CreatePartUri(new Uri(uriFileGeneric +
									@"\rawDocData." + signingMethod.ToString(), UriKind.Relative));

								PackagePart part = securePackage.CreatePart(rawDataUri,
									rendition.FileTypeXExtensionMimeType.MimeType, compressionOption);
								signUriList.Add(rawDataUri);

								using (var byteStream = part.GetStream())
								{
									StreamUtils.CopyStreamToStream(signatureStream, byteStream);
								}
							}
						}
						finally
						{
							if (signatureStream != null)
							{
								signatureStream.Dispose();
							}
						}

						// Add the signature to the package. Add, but do not sign, as we're accomplishing
						// custom verification checks on the underlying raw document.
						DigitalSignature sig = null;
						if (SigningResult.NoSignature != verificationResult)
						{
							sig = rendition.GetMostRecentCertificateBasedDigitalSignature();
							if (sig != null)
							{
								Uri dsUri = PackUriHelper.CreatePartUri(new Uri(uriFileGeneric + @"\sig",
									UriKind.Relative));

								PackagePart part = securePackage.CreatePart(dsUri, "application/octet-stream",
									compressionOption);
								signUriList.Add(dsUri);
								Encoding encoding = null;
								int byteCount = StringUtils.GetByteCountAndEncoding(sig.EncodedToken, ref encoding);
								using (var byteStream = part.GetStream())
								{
									byteStream.Write(encoding.GetBytes(sig.EncodedToken), 0, byteCount);
								}
							}
							else
							{
								throw new InvalidOperationException(string.Format("Could not retrieve signature on doc: {0}", rendition.DocumentID));
							}
						}

						ContentType rendType = ContentType.NativeFormat;
						if (rendition.FileType.DisplayType == DisplayType.Text)
						{
							rendType = ContentType.PlainText;
						}
						else if (rendition.FileType.DisplayType == DisplayType.Image)
						{
							rendType = ContentType.TiffImage;
						}
						else if (rendition.FileType.DisplayType == DisplayType.HTML ||
							rendition.FileType.DisplayType == DisplayType.Web ||
							rendition.FileType.DisplayType == DisplayType.MIME ||
							rendition.FileType.DisplayType == DisplayType.XML)
						{
							rendType = ContentType.TextHtml;
						}

						// Add the actual unencrypted document to the package
						DocumentDataProvider docDataProvider = new DocumentDataProvider(session);
						using (PageData pageData = docDataProvider.GetDocument(rendition, rendType))
						{
							string extension = "." + pageData.GeneralProperties.Extension;
							Uri docUri = PackUriHelper.CreatePartUri(new Uri(uriFileGeneric + @"\document" +
								extension, UriKind.Relative));

							// We are also compressing the actual document unzipped within the package.
							PackagePart part = securePackage.CreatePart(docUri, "application/octet-stream",
								compressionOption);

							signUriList.Add(docUri);

							var docStream = pageData.Stream;
							using (var byteStream = part.GetStream())
							{
								StreamUtils.CopyStreamToStream(docStream, byteStream);
							}
						}
					}

					// finish and flush the properties.xml xmlwriter
					xmlWriter.WriteEndElement();
					xmlWriter.WriteEndDocument();
					xmlWriter.Flush();
					xmlWriter.Dispose();
				}

				// flush parts and relationships
				securePackage.Flush();

				// sign the contents of the package, using DigitalSignature implementation
				if (thumbprint != null && thumbprint.Length > 0)
				{
					X509Certificate2 signingCert = getCertificate(thumbprint);

					PackageDigitalSignatureManager packageSigMgr
						= new PackageDigitalSignatureManager(securePackage);
					packageSigMgr.Sign(signUriList, signingCert);
				}
				else
				{
					throw new InvalidOperationException("Server certificate thumbprint is not present.");
				}
			}

			// seek to the start and return it
			ret.Seek(0, SeekOrigin.Begin);
			return ret;
		}

		public static void SignDocument(Session session, Rendition rendition, string certThumbprint)
		{
			long sequenceNumber;
			string signature;
			SignStyle signStyle;
			SigningResult priorSigningResult;

			using (Stream serializedDocumentStream = GetItemsForSigning(session, rendition, out signStyle, out sequenceNumber, out signature, out priorSigningResult))
			{
				DateTime timestamp = DataSource.GetDataSourceTime(session.DataSourceName);
				signature = DigitalSignatureUtility.sign(serializedDocumentStream, certThumbprint, signature,
					sequenceNumber, timestamp);

				CompleteSignForDocument(session, rendition, signStyle, sequenceNumber, signature, timestamp);
			}
		}

		public enum SignStyle : long
		{
			NewSign = 0,
			ReSign = 1,
			CoSign = 2,

			// The workflow tasks' names of the styles above.
			Cosign = CoSign,
			Sign = NewSign,
		}

		public static SignStyle DetermineSigningStyle(Session session, Rendition rendition, out long sequenceNumber, out string signature, out SigningMethod method, out SigningResult priorSigningResult)
		{
			sequenceNumber = 1;
			signature = null;
			method = SigningMethod.None;
			priorSigningResult = SigningResult.NoSignature;

			DigitalSignatureList dsList = rendition.GetDigitalSignaturesByType(DigitalSignature.SignatureTypes.CertificateBased);
			DigitalSignature currentSignature = null;
			SignStyle signStyle = SignStyle.NewSign;
			// get the most recent signature
			if (dsList.Count > 0)
			{
				// the highest seq # is at pos 0
				currentSignature = dsList[0];
				priorSigningResult = DigitalSignatureUtility.VerifyDigitalSignature(session, rendition, false, out method);

				if (currentSignature.UserID != session.User.ID || dsList.Count != 1)
				{
					// CoSign
					signStyle = SignStyle.CoSign;
				}
				else if(priorSigningResult == SigningResult.Invalid)
				{
					// ReSign case.
					signStyle = SignStyle.ReSign;
				}
				else
				{
					// new signature on already signed document
					signStyle = SignStyle.CoSign;
				}
			}

			if (signStyle == SignStyle.CoSign)
			{
				// get the seq # and sig data for the current signature
				sequenceNumber = currentSignature.SequenceNumber + 1;
				signature = currentSignature.EncodedToken;
			}

			return signStyle;
		}

		public static Stream GetItemsForSigning(Session session, Rendition rendition,
			out SignStyle signStyle, out long sequenceNumber, out string signature, out SigningResult priorSigningResult)
		{
			priorSigningResult = SigningResult.NoSignature;
			SigningMethod method = SigningMethod.None;
			signStyle = DetermineSigningStyle(session, rendition, out sequenceNumber, out signature, out method, out priorSigningResult);

			return DigitalSignatureUtility.SerializeDocument(session, rendition,
				(SigningMethod.None == method || SignStyle.CoSign != signStyle) ? SigningMethod.SHA256 : method);
		}

		public static void CompleteSignForDocument(Session session, Rendition rendition,
			SignStyle signStyle, long sequenceNumber, string signature, DateTime timestamp)
		{
			DigitalSignature sig = new DigitalSignature();
			sig.DocumentID = rendition.Document.ID;
			sig.FileTypeID = rendition.FileType.ID;
			sig.RevisionID = rendition.RevisionID;
			sig.SignatureType = DigitalSignature.SignatureTypes.CertificateBased;
			sig.UserID = session.User.ID;
			DigitalSignature.Operation sigOp = DigitalSignature.Operation.AddNew;
			if (signStyle == SignStyle.ReSign)
			{
				sigOp = DigitalSignature.Operation.UpdateExisting;
			}

			sig.Timestamp = timestamp;
			sig.SequenceNumber = sequenceNumber;
			sig.EncodedToken = signature;

			LockManager lockManager = new LockManager(session);
			LockableItem item = null;

			try
			{
				// lock the signature - this will ensure the lock is okay and cause a refresh
				item = new LockableItem(session, sig);
				lockManager.Lock(item);

				rendition.Document.UpdateDigitalSignature(sig, sigOp);
			}
			finally
			{
				if (item.LockStatus == LockStatus.Locked || item.LockStatus == LockStatus.LockedByYou)
				{
					lockManager.Unlock(item);
				}
			}

			// log audit transaction
			var auditTransaction = AuditEntry.NewEntry<LogTransactionItem.DocumentProcessSignatureAdded>(session);
			auditTransaction.Document = rendition.Document;
			auditTransaction.Save();
		}

		/// <summary>
		/// This method gets all certificates from within the Windows certificate store.
		/// </summary>
		/// <param name="storeLocation">The location of the Certificate Store to be used.
		/// </param>
		/// <returns>An X509Certificate2Collection containing all certificates from
		/// the store.</returns>
		public static X509CertificateCollection GetCertificates(StoreLocation storeLocation = StoreLocation.CurrentUser)
		{
			X509CertificateCollection certificates = null;
			using (X509Store certStore = getCertificateStore(storeLocation))
			{
				certificates = certStore.Certificates;

				if (certificates.Count == 0)
				{
					ErrorViewerWriter.Write(-1, "Certificate Store Name '" +
						certStore.Name + "' with location '" +
						certStore.Location.ToString() + "' has no certificates.", Microsoft.Extensions.Logging.LogLevel.Error);
				}

				certStore.Close();
			}

			return certificates;
		}

		/// <summary>
		/// This method allows for quick filtering of the collection of certificates to
		/// determine which certificates should be displayed to the user. This method
		/// does not prompt the user for the thumbprint.
		/// </summary>
		/// <param name="certificates">The known collection of certificates from the certificate store.</param>
		/// <param name="filters">A list of strings containing root certificate thumbprints which should be used to
		/// filter the original collection of certificates. If the collection is empty then the
		/// certificates collection will be returned immediately.</param>
		/// <returns>The certificates whose chain root matches one of the filters.</returns>
		public static X509CertificateCollection FilterCertificates(
		X509CertificateCollection certificates, List<string> filters)
		{
			if (filters.Count == 0)
			{
				return certificates;
			}

			X509CertificateCollection filteredList = new X509CertificateCollection();
			foreach (X509Certificate cert in certificates)
			{
				X509Certificate2 cert2 = (X509Certificate2)cert;
				X509Chain ch = new X509Chain();
				ch.Build(cert2);

				if (ch.ChainElements.Count > 1)
				{
					X509Certificate2 rootCert = ch.ChainElements[ch.ChainElements.Count - 1].Certificate;
					foreach (string filter in filters)
					{
						if (rootCert.Thumbprint == filter)
						{
							filteredList.Add(cert2);
							break;
						}
					}
				}
			}

			return filteredList;
		}

		private static X509Store getCertificateStore(StoreLocation storeLocation = StoreLocation.CurrentUser)
		{
			X509Store retVal = new X509Store(StoreName.My, storeLocation);
			retVal.Open(OpenFlags.OpenExistingOnly);
			return retVal;
		}

		/// <summary>
		/// This method gets all certificates from within the Windows root certificate store.
		/// </summary>
		/// <returns>An X509Certificate2Collection containing all certificates from
		/// the store.</returns>
		public static X509CertificateCollection GetRootCertificates()
		{
			X509CertificateCollection certificates = null;
			using (X509Store certStore = getRootCertificateStore())
			{
				certificates = certStore.Certificates;

				if (certificates.Count == 0)
				{
					ErrorViewerWriter.Write(-1, "Certificate Store Name '" +
						certStore.Name + "' with location '" +
						certStore.Location.ToString() + "' has no certificates.", Microsoft.Extensions.Logging.LogLevel.Error);
				}

				certStore.Close();
			}

			return certificates;
		}

		private static X509Store getRootCertificateStore()
		{
			X509Store retVal = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
			retVal.Open(OpenFlags.OpenExistingOnly);
			return retVal;
		}

		private class DocumentSerializeState
		{
			Session _session;
			Rendition _rendition;

			internal DocumentSerializeState(Session session, Rendition rendition)
			{
				Guard.VerifyArgumentNotNull(session, "Session");
				Guard.VerifyArgumentNotNull(rendition, "Rendition");

				_session = session;
				_rendition = rendition;
			}

			internal Session Session
			{
				get { return _session; }
			}

			internal Rendition Rendition
			{
				get { return _rendition; }
				set { _rendition = value; }
			}

			internal DocumentPageList Pages
			{
				get { return _rendition.Pages; }
			}

			internal long GetPageCount
			{
				get { return this.Pages.Count; }
			}

			internal Stream GetPageData(long index, SigningMethod method)
			{
				if (index < 0 || index > this.Pages.Count)
				{
					throw new ArgumentOutOfRangeException("Index");
				}

				IRetrieval retrieval = Factory.GetRetrieval(_session);
				DocumentPage docPage = this.Pages[(int)index];
				Stream retStream = retrieval.GetDocStream(docPage);
				if (method == SigningMethod.OldCore)
				{
					retStream = new CompressionStream(retStream, docPage.CompressionMode, System.IO.Compression.CompressionMode.Decompress);
				}

				return retStream;
			}
		}

		/// <summary>
		/// Private structure to hold the uniquely equatable relative path and file offset of
		/// each document page.
		/// </summary>
		private struct PageInfo : IEquatable<PageInfo>
		{
			internal DocumentPage DocumentPage;

			// hash on the rel path & offset
			public override int GetHashCode()
			{
				int retShort = (DocumentPage.RelativePath.GetHashCode() * 29) ^
					DocumentPage.Offset.GetHashCode();

				return retShort;
			}

			// return true if the rel path & offset are the same
			public override bool Equals(Object obj)
			{
				return Equals((PageInfo)obj);
			}

			// return true if the rel path & offset are the same
			public bool Equals(PageInfo other)
			{
				return (DocumentPage.RelativePath.Equals(other.DocumentPage.RelativePath,
															   StringComparison.OrdinalIgnoreCase)) &&
					(DocumentPage.Offset == other.DocumentPage.Offset);
			}
		}
	}
}
