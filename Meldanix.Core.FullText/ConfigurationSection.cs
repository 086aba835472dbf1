/*
 * Reads the full-text configuration section and exposes a search timeout in seconds and a search
 * log file path. DeserializeElement walks every element in the section and keeps values from two
 * of them, SearchTimeout and SearchLog. Anything missing or invalid leaves the field initializers
 * in place: a timeout of 30 and an empty log path.
 */
using System;
using System.Configuration;
using System.Xml;
using System.Globalization;
using Meldanix.Logging;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace Meldanix.Core.FullText
{
	public class ConfigurationSection : System.Configuration.ConfigurationSection
	{
			public int SearchTimeout
			{
				get { return _searchTimeout; }
			}

			public string SearchLogPath
			{
				get { return _searchLogPath; }
			}

				protected override void DeserializeElement(XmlReader reader, bool serializeCollectionKey)
			{
				// Reads to the end of the reader, so any depth of nesting is scanned, and only
				// element nodes are examined.
				while (reader.Read())
				{
					if (reader.NodeType != XmlNodeType.Element)
						continue;

					// Element names are matched case-insensitively, so searchtimeout and
					// SEARCHTIMEOUT are both accepted.
					if (string.Compare(reader.Name, "SearchTimeout", true, CultureInfo.InvariantCulture) == 0)
					{
						if (reader.MoveToAttribute("value"))
						{
							string valueString = reader.Value;
							// An empty value only logs an error; _searchTimeout keeps its
							// initializer of 30.
							if (String.IsNullOrEmpty(valueString))
							{
								string message = "No 'SearchTimeout' was specied in the Meldanix.Core.FullText configuration section of the web.config, defaulting to '30' seconds.";
                                ErrorViewerWriter.Write(0, message, LogLevel.Error);
							}
							else							
							{
								bool somethingWrong = false;
								int timeout = 0;

								if (!int.TryParse(valueString, out timeout))
									somethingWrong = true;

								// A non-numeric value such as "abc", or a value of zero or less
								// such as "-5", is replaced by 30. A value of "45" is stored as
								// 45.
								if (somethingWrong || (timeout <= 0))
								{
									string message = "The 'SearchTimeout' specified in the Meldanix.Core.FullText configuration section of the web.config is invalid, defaulting to '30' seconds.";
                                    ErrorViewerWriter.Write(0, message, LogLevel.Error);

									// default the value
									timeout = 30;
								}

								_searchTimeout = timeout;
							}
						}
					}
					else if (string.Compare(reader.Name, "SearchLog", true, CultureInfo.InvariantCulture) == 0)
					{
						if (reader.MoveToAttribute("enableSearchlog"))
						{
							string	enableSearchLogValue = reader.Value;

							// Debug logging specified
							bool	enableSearchLog = false;			// default
							// An unparsable flag such as "yes", or a value of "false", leaves the
							// log path empty, which disables the search log.
							if (bool.TryParse(enableSearchLogValue, out enableSearchLog))
							{
								if (enableSearchLog)
								{
									// Log path
									if (reader.MoveToAttribute("path"))
									{
										// The path attribute is treated as a directory. A path of
										// C:\Logs becomes C:\Logs\searchlog.txt.
										_searchLogPath = reader.Value;
										_searchLogPath += "\\searchlog.txt";

										// Make sure we have permissions
										System.IO.FileStream	logFile = null;
										try
										{
											// Opening with OpenOrCreate creates the file if it is
											// missing and confirms the process can reach it. The
											// handle is closed at once in the finally block.
											logFile = System.IO.File.Open(_searchLogPath, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Read, System.IO.FileShare.Read);
										}
										catch(System.IO.IOException)
										{
										    ErrorViewerWriter.Write(0,
                                                string.Format("Full text search log path:{0} is invalid.", _searchLogPath),
                                                LogLevel.Error);

											// On any failure the path is cleared, so callers see
											// an empty path rather than one they cannot use.
											_searchLogPath = string.Empty;
										}
										catch(Exception ex)
										{
                                            ErrorViewerWriter.Write(0, ex.Message, LogLevel.Error);

											_searchLogPath = string.Empty;
										}
										finally
										{
											if (logFile != null)
												logFile.Close();
										}
									}
								}
							}
						}
					}
				}
			}

		private int _searchTimeout = 30;
		private string _searchLogPath = string.Empty;
	}
}
