/*
 * XmlStyleSheet holds a stylesheet record whose properties map to named element fields, and it
 * lazily builds two compiled XSLT transforms from it, one for viewing and one for printing. Each
 * compiled-transform property checks its field, takes a shared lock, and calls compileTransform
 * when the field is still empty. compileTransform loads the stylesheet from an embedded license
 * resource, an http(s) URL, or a local file. It then compiles the stylesheet, runs it once on a
 * dummy document, and only after that stores the result in the matching field.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Xml;
using System.IO;
using System.Web;
using System.Xml.Xsl;

namespace Meldanix.Core
{
	[Meldanix.Types.Emit.ElementClass(Meldanix.Types.Emit.ElementSerialization.Element)]
	public class XmlStyleSheet : Meldanix.IXmlStyleSheet
	{
		#region private variables
		private long _docTypeID;
		private long _xmlStyleNum;
		private long _iTRevNum;
		private long _institution;
		private long _seqnum;
		private string _stylename;
		private string _stylepath;
		private string _backupstylepath;
		private long _flags;
		private string _printstylepath;
		private string _printbkstylepath;
		private long _keytypenum;
		private string _keyvaluechar;
		private bool _licenseCertificate;
		private XslCompiledTransform _xctView;
		private XslCompiledTransform _xctPrint;
		/// <summary>
		/// One lock object guards both transforms, so a view compile and a print compile never run
		/// at the same time.
		/// </summary>
		private readonly Object _syncObj = new object();
		#endregion
		#region properties
		[Meldanix.Types.Emit.ElementField("itemtypenum")]
		public long DocumentTypeID
		{
			get { return _docTypeID; }
			set { _docTypeID = value; }
		}

		[Meldanix.Types.Emit.ElementField("xmlstylenum")]
		public long ID
		{
			get { return _xmlStyleNum; }
			set { _xmlStyleNum = value; }
		}

		[Meldanix.Types.Emit.ElementField("itrevnum")]
		public long RevisionID
		{
			get { return _iTRevNum; }
			set { _iTRevNum = value; }
		}

		[Meldanix.Types.Emit.ElementField("institution")]
		public long Institution
		{
			get { return _institution; }
			set { _institution = value; }
		}

		[Meldanix.Types.Emit.ElementField("seqnum")]
		public long SequenceID
		{ 
			get { return _seqnum; }
			set { _seqnum = value; }
		}
		[Meldanix.Types.Emit.ElementField("stylename")]
		public string StyleName
		{
			get { return _stylename; }
			set { _stylename = value; }
		}

		[Meldanix.Types.Emit.ElementField("stylepath")]
		public string StylePath
		{
			get { return _stylepath; }
			set { _stylepath = value; }
		}

		[Meldanix.Types.Emit.ElementField("backupstylepath")]
		public string BackupStylePath
		{
			get { return _backupstylepath; }
			set { _backupstylepath = value; }
		}

		[Meldanix.Types.Emit.ElementField("flags")]
		public long Flags
		{
			get { return _flags; }
			set { _flags = value; }
		}

		[Meldanix.Types.Emit.ElementField("printstylepath")]
		public string PrintStylePath
		{
			get { return _printstylepath; }
			set { _printstylepath = value; }
		}

		[Meldanix.Types.Emit.ElementField("printbkstylepath")]
		public string PrintBkStylePath
		{
			get { return _printbkstylepath; }
			set { _printbkstylepath = value; }
		}

		[Meldanix.Types.Emit.ElementField("keytypenum")]
		public long KeywordTypeID
		{
			get { return _keytypenum; }
			set { _keytypenum = value; }
		}

		[Meldanix.Types.Emit.ElementField("keyvaluechar")]
		public string KeywordValue
		{
			get { return _keyvaluechar; }
			set { _keyvaluechar = value; }
		}

		internal bool LicenseCertificate
		{
			// The getter is private, so only compileTransform reads it; when set, view and print
			// both compile the embedded license stylesheet and ignore every path property.
			private get { return _licenseCertificate; }
			set { _licenseCertificate = value; }
		}

		internal XslCompiledTransform CompiledViewTransform
		{
			get
			{
				// The outer check skips the lock once compiled. The inner check stops a thread
				// that waited on the lock from compiling a second time.
				if (_xctView == null)
				{
					lock (_syncObj)
					{
						if (_xctView == null)
						{
							compileTransform(false);
						}
					}
				}
				return _xctView;
			}
		}

		internal XslCompiledTransform CompiledPrintTransform
		{
			get
			{
				if (_xctPrint == null)
				{
					lock (_syncObj)
					{
						if (_xctPrint == null)
						{
							compileTransform(true);
						}
					}
				}
				return _xctPrint;
			}
		}

		#endregion

		#region methods
		private void compileTransform(bool print)
		{
			string sourceBasePath = null;
			Stream transformStream = null;
			// A license stylesheet gets no base path, so relative references in it have nothing to
			// resolve against.
			if (LicenseCertificate)
			{
				transformStream = new MemoryStream(Encoding.Unicode.GetBytes(Properties.Resources.license_certificate));
			}
			else
			{
				string stylePathToUse = null;
				if (!print)
				{
					stylePathToUse = StylePath;
				}
				else
				{
					stylePathToUse = PrintStylePath;
				}

				if (stylePathToUse.StartsWith("http", StringComparison.InvariantCultureIgnoreCase))
				{
					XmlDocument xmlDoc = new XmlDocument();
					SecureXmlDocument.SecureLoad(xmlDoc, stylePathToUse);
					transformStream = new MemoryStream();
					xmlDoc.Save(transformStream);
					transformStream.Position = 0;

					// base URI is folder where this stylesheet is located
					Uri styleUri = new Uri(stylePathToUse);
					sourceBasePath = styleUri.AbsoluteUri.Remove(styleUri.AbsoluteUri.Length - styleUri.Segments[styleUri.Segments.Length - 1].Length);
				}
				else
				{
					FileInfo fi = new FileInfo(stylePathToUse);
					if (fi.Exists)
					{
						// For local files the base path is the full file path itself, which the
						// reader uses as the document URI for resolving relative references.
						sourceBasePath = Path.GetFullPath(stylePathToUse);
						transformStream = new FileStream(stylePathToUse, FileMode.Open, FileAccess.Read);
					}
					else
					{
						throw new Exception(string.Format(
							"Failed to find XML Style Sheet at \"{0}\" for Document Type ID: {1}. " +
							"Verify file exists and that the application server has permission to access.",
							stylePathToUse, DocumentTypeID));
					}
				}
			}

			if (transformStream != null)
			{
				XslCompiledTransform xctTemp = new XslCompiledTransform();
				using (transformStream)
				{
					XmlReaderSettings xmlStyleReaderSetings = new XmlReaderSettings();
					// The stylesheet may contain a DTD, which is parsed here. The dummy input
					// below has its DTD ignored and no resolver.
					xmlStyleReaderSetings.DtdProcessing = DtdProcessing.Parse;
					using (XmlReader xmlStyleReader = XmlReader.Create(transformStream, xmlStyleReaderSetings, sourceBasePath))
					{
						// The first flag enables the document() function; the second disables
						// embedded script.
						XsltSettings trustedXslt = new XsltSettings(true, false);
						CoreUtility.SecureLoadXsl(xctTemp, xmlStyleReader, trustedXslt);

						// Run the transform once against a dummy document
						var inputXmlReaderSettings = new XmlReaderSettings();
						inputXmlReaderSettings.DtdProcessing = DtdProcessing.Ignore;
						inputXmlReaderSettings.XmlResolver = null;
						// Running the new transform once makes runtime errors surface here. If
						// Transform throws, the field stays null and the next property read tries
						// to compile again. The output is discarded.
						TextReader sr = new StringReader("<root></root>");
						using (XmlReader xr = XmlReader.Create(sr, inputXmlReaderSettings))
						{
							XsltArgumentList xslArgs = new XsltArgumentList();

							using (Stream ms = new MemoryStream())
							{
								// Use our custom XmlHtmlWriter so that < and > characters in
								// attributes come out the way we want them.
								using (HTML.XmlHtmlWriter writer = new HTML.XmlHtmlWriter(ms, xctTemp.OutputSettings.Encoding))
								{
									xctTemp.Transform(xr, xslArgs, writer);
								}
							}	// Done with MS
						}
					}
				}				// Done with transformStream
				if (!print)
				{
					// The field is assigned only after compiling and the trial run succeed, so a
					// reader outside the lock sees either null or a finished transform.
					Interlocked.Exchange(ref _xctView, xctTemp);
				}
				else
				{
					Interlocked.Exchange(ref _xctPrint, xctTemp);
				}
			}
		}

		#endregion
	}
}
