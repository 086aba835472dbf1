using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Configuration;
using System.Xml;

using Meldanix.Logging;
using Meldanix.Common;

namespace Meldanix.Applications.Web.Utilities
{
	public class Utility
	{
		#region Obsolete Methods

		[Obsolete("This property has been deprecated.  You should use IsInteger in its place.", false)]
		public static bool IsNumeric(string inputString)
		{
			// Matches only unsigned ASCII digit runs, so "-5", "+5", " 5" and "" all return false.
			// A string of any length of digits passes, even one too large for any integer type.
			return Regex.IsMatch(inputString, "^[0-9]+$");
		}

		#endregion Obsolete Methods

		public static bool IsInteger(string inputString)
		{
			// Same rule as IsNumeric: one or more ASCII digits only, with no sign and no length
			// limit. A null input throws instead of returning false.
			return Regex.IsMatch(inputString, "^[0-9]+$");
		}

		/// <summary>
		/// Used to find the maximum request length.  Set in web.config.
		/// The size is stored as kilobytes, so we must convert that to bytes.
		/// </summary>
		/// <param name="configFile"></param>
		/// <returns></returns>
		public static long GetMaxRequestLength(string configFile)
		{
			//default to 4MB
			long maxRequestLength = 4194304;

			// Any failure, such as a missing file, a missing httpRuntime node or attribute, or a
			// non-numeric value, is logged and leaves the 4 MB default in place.
			try
			{
				// Clearing the resolver stops the load from fetching external entities or DTDs
				// named in the config file.
				XmlDocument webConfigXml = new()
				{
					XmlResolver = null
				};
				SecureXmlDocument.SecureLoad(webConfigXml, configFile);

				// The config value is in kilobytes. For example, 4096 becomes 4096 * 1024 =
				// 4194304 bytes.
				maxRequestLength = Convert.ToInt64(webConfigXml.SelectSingleNode("/configuration/system.web/httpRuntime").Attributes.GetNamedItem("maxRequestLength").Value) * 1024;
			}
			catch (Exception exception)
			{
				ErrorViewerWriter.Write(exception, true);
			}

			return maxRequestLength;
		}

		/// <summary>
		/// Used to determine the browser for the current request. 
		/// </summary>
		/// <returns></returns>
		public static Browser GetBrowser()
		{
			Browser retVal;

			// Compared in lower case, so the capability name matches these cases whatever its
			// casing.
			switch (HttpContext.Current.Request.Browser.Browser.ToLowerInvariant())
			{
				case "ie":
					retVal = Browser.IE;
					break;
				case "firefox":
					retVal = Browser.Firefox;
					break;
				case "safari":
					retVal = Browser.Safari;
					break;
				case "chrome":
					retVal = Browser.Chrome;
					break;
				default:
					retVal = Browser.Other;
					break;
			}
			return retVal;
		}

		/// <summary>
		/// Indicates if the current user agent has been recognized as mobile device.
		/// </summary>
		public static bool IsMobileDevice
		{
			get
			{
				var request = HttpContext.Current.Request;
				var checkForMobile = false;
				// Trusts the server's browser capabilities first. The user-agent substring check
				// only runs when those did not flag a mobile device.
				if (request.Browser.IsMobileDevice)
				{
					checkForMobile = true;
				}
				else if (StringUtils.IsNotNullOrEmpty(request.UserAgent))
				{
					//long list of known agents that have at best mediocre detection
					var agent = request.UserAgent;
					// A plain substring test, so any agent containing one of these words counts,
					// tablets included.
					checkForMobile = agent.Contains("iemobile", StringComparison.OrdinalIgnoreCase)
						|| agent.Contains("ipad", StringComparison.OrdinalIgnoreCase)
						|| agent.Contains("iphone", StringComparison.OrdinalIgnoreCase)
						|| agent.Contains("ipod", StringComparison.OrdinalIgnoreCase)
						|| agent.Contains("android", StringComparison.OrdinalIgnoreCase)
						|| agent.Contains("blackberry", StringComparison.OrdinalIgnoreCase);
				}

				return checkForMobile;
			}
		}

		/// <summary>
		/// Used to determine the browser platform for the current request. 
		/// </summary>
		/// <returns></returns>
		public static Platform GetPlatform()
		{
			var retVal = Platform.Other;
			string userAgent = HttpContext.Current.Request.UserAgent ?? string.Empty;

			// Windows is tested first, so an agent naming both Windows and Macintosh reports
			// Windows.
			if (userAgent.Contains("windows", StringComparison.OrdinalIgnoreCase))
			{
				retVal = Platform.Windows;
			}
			else if (userAgent.Contains("macintosh", StringComparison.OrdinalIgnoreCase) || userAgent.Contains("Mac_PowerPC", StringComparison.OrdinalIgnoreCase))
			{
				retVal = Platform.Macintosh;
			}
			return retVal;
		}

		public enum StringEscapeType
		{
			/// <summary>
			/// Indicates that the string should not be escaped
			/// </summary>
			None = -1,
			/// <summary>
			/// Indicates that the string should be HTML escaped
			/// </summary>
			HTML = 0,
			/// <summary>
			/// Indicates that the string should be JavaScript escaped
			/// </summary>
			JavaScript = 1,
		}


		/// <summary>
		/// Returns the current version of the browser being used.
		/// </summary>
		/// <remarks>
		/// This is the historical method of determining the browser version.  
		/// </remarks>
		/// <returns></returns>
		public static double GetBrowserVersion()
		{
			HttpRequest request = HttpContext.Current.Request;
			double version = 0;
			string userAgent = request.UserAgent ?? "";
			try
			{
				// Major and minor are added together, since the minor version already holds the
				// fractional part, so the result is the same whatever the server's locale.
				version = request.Browser.MajorVersion + request.Browser.MinorVersion;
				// Trident agents are remapped to an IE version through the table below. Any parse
				// failure is logged and returns whatever version was set before the failure, which
				// is 0 if the first parse failed.
				if (userAgent.Contains("trident", StringComparison.OrdinalIgnoreCase))
				{
					var tridentVersion = Convert.ToDouble(tridentVersionRegex.Match(userAgent).Groups[1].Value, CultureInfo.InvariantCulture);
					if (tridentToIEMap.ContainsKey(tridentVersion))
					{
						version = tridentToIEMap[tridentVersion];
					}
				}
			}
			catch (Exception ex)
			{
				ErrorViewerWriter.Write(ex);
			}

			return version;
		}

		
		/// <summary>
		/// The unescaped dot matches any character between the two digits. Only a single digit is
		/// read before and after it.
		/// </summary>
		static Regex tridentVersionRegex = new Regex(@"trident/(\d.\d)", RegexOptions.IgnoreCase | RegexOptions.Compiled);

		/// <summary>
		/// Keys are Trident engine versions and values are IE versions. Trident versions not in the
		/// table keep the version taken from the browser capabilities.
		/// </summary>
		static readonly Dictionary<double, double> tridentToIEMap = new Dictionary<double, double> {
				{4.0, 8.0 },
				{5.0, 9.0 },
				{6.0, 10.0 },
				{7.0, 11.0 },
				{8.0, 11.0 }
			};


		/// <summary>
		/// Matches "&lt;tag&gt;" or "&lt;/tag&gt;" with word characters only. Exactly one of the
		/// named groups, start or end, is set on each match.
		/// </summary>
		static Regex markupRegex = new Regex(@"<(?'start'\w+)>|</(?'end'\w+)>", RegexOptions.IgnoreCase | RegexOptions.Compiled);
		static Regex encodedMarkupRegex = new Regex(@"&lt;(?'start'\w+)&gt;|&lt;/(?'end'\w+)&gt;", RegexOptions.IgnoreCase | RegexOptions.Compiled);
		/// <summary>
		/// Single-letter tags used as shorthand for the full style names in styleMap.
		/// StringDictionary keys are case-insensitive.
		/// </summary>
		static readonly StringDictionary abbreviationMap = new StringDictionary
		{
			{"r", "red"},
			{"g", "green"},
			{"b", "blue"},
			{"y", "yellow"},
			{"c", "cyan"},
			{"m", "magenta"},
			{"w", "white"},
			{"a", "gray"},
			{"s", "black"},
			{"i", "italic"},
			{"o", "bold"},
			{"k", "strike"},
			{"u", "under"},
		};
		static readonly StringDictionary styleMap = new StringDictionary
		{
			{"red", "color:red;"},
			{"green", "color:green;"},
			{"blue", "color:blue;"},
			{"yellow", "color:yellow;"},
			{"cyan", "color:cyan;"},
			{"magenta", "color:magenta;"},
			{"white", "color:white;"},
			{"gray", "color:gray;"},
			{"black", "color:black;"},
			{"italic", "font-style:italic;"},
			{"bold", "font-weight:bold;"},
			{"cash", "font-weight:normal;"},
			{"strike", "text-decoration:line-through;"},
			{"under", "text-decoration:underline;"}
		};

		/// <summary>
		/// Expands a one-letter tag. Any tag not in the map is returned as it is, so full names
		/// pass straight through.
		/// </summary>
		static string ReplaceAbbreviatedTag(string tag)
		{
			if (abbreviationMap.ContainsKey(tag))
			{
				return abbreviationMap[tag];
			}
			return tag;
		}

		/// <summary>
		/// Method that converts decorated strings into HTML equivalent
		/// </summary>
		/// <param name="decoratedName"></param>
		/// <param name="isHtmlEncoded">True if the decoratedName was HTML encoded</param>
		/// <returns>the html formatted name</returns>
		public static string GetHtmlFormattedDecoratedName(string decoratedName, bool isHtmlEncoded)
		{
			// When the name was HTML encoded, the tags appear as &lt;tag&gt; and the encoded
			// pattern is needed to find them.
			var matches = (isHtmlEncoded ? encodedMarkupRegex : markupRegex).Matches(decoratedName);
			var numOpenings = 0;
			var startTag = string.Empty;
			var endTag = string.Empty;
			var match = string.Empty;

			foreach (Match m in matches)
			{
				startTag = m.Groups["start"].Value;
				endTag = m.Groups["end"].Value;
				match = m.Value;
				// Tags that are not in styleMap are left in the text as they are, and they do not
				// change the open count.
				if (!(string.IsNullOrEmpty(match)))
				{
					if (!(string.IsNullOrEmpty(startTag)))
					{
						startTag = ReplaceAbbreviatedTag(startTag);
						if (styleMap.ContainsKey(startTag))
						{
							// Replace swaps every occurrence of this exact tag text, and the count
							// goes up once per match. For example, "<r>a<r>b" gives two spans and
							// numOpenings 2.
							decoratedName = decoratedName.Replace(match, string.Format("<span style=\"{0}\">", styleMap[startTag]));
							numOpenings = (numOpenings + 1);
						}
					}
					else if (!(string.IsNullOrEmpty(endTag)))
					{
						endTag = ReplaceAbbreviatedTag(endTag);
						if (styleMap.ContainsKey(endTag))
						{
							decoratedName = decoratedName.Replace(match, "</span>");
							numOpenings = (numOpenings - 1);
						}
					}
				}
			}

			// Balances the spans so the result is well-formed. "<b>x" becomes "<span
			// style=...>x</span>", and "x</b>" becomes "<span>x</span>".
			if (numOpenings > 0)
			{
				string closeSpanTag = "</span>";
				for (int i = 0; i < numOpenings; i++)
				{
					decoratedName += closeSpanTag;
				}
			}
			else if (numOpenings < 0)
			{
				string openSpanTag = "<span>";
				for (int i = 0; i > numOpenings; i--)
				{
					decoratedName = openSpanTag + decoratedName;
				}
			}

			return decoratedName;
		}

		static string _appPath = null;

		/// <summary>
		/// This method should be used to determine the application path. If the customer has configured the virtual root on the web server, that value will be used. If not, HttpContext.Current.Request.ApplicationPath will be used. 
		/// </summary>
		/// <returns></returns>
		public static string DetermineApplicationPath()
		{
			// Cached for the life of the process. Later changes to dmsVirtualRoot are not seen
			// until the app restarts.
			if (string.IsNullOrEmpty(_appPath))
			{
				string virtualRoot = WebConfigurationManager.AppSettings["dmsVirtualRoot"];
				if (!string.IsNullOrEmpty(virtualRoot))
				{
					int idx = virtualRoot.IndexOf('/', 8);
					if (idx > -1)
					{
						_appPath = virtualRoot.Substring(idx);
					}
					else
					{
						_appPath = "/";
					}
				}
				else
				{
					_appPath = HttpContext.Current.Request.ApplicationPath;
				}
			}

			return _appPath;
		}

		static bool? isVirtualRootSecure;

		/// <summary>
		/// This property returns a boolean value indicating if the virtual root is secure
		/// </summary>
		public static bool IsVirtualRootSecure
		{
			get
			{
				if (!isVirtualRootSecure.HasValue)
				{
					string virtualRoot = WebConfigurationManager.AppSettings["dmsVirtualRoot"];
					if (virtualRoot != null && virtualRoot.StartsWith("https://"))
					{
						isVirtualRootSecure = true;
					}
					else
					{
						isVirtualRootSecure = false;
					}
				}
				return isVirtualRootSecure.Value;
			}
		}
		static bool? isDarkModeAvailable;
		/// <summary>
		/// This property returns a boolean value indicating if dark mode is available
		/// </summary>
		public static bool IsDarkModeAvailable
		{
			get
			{
				if (!isDarkModeAvailable.HasValue)
				{
					// Defaults to false and is cached. Dark mode needs the stylesheet to be
					// present, no OEM name, and a product name containing "OnBase".
					isDarkModeAvailable = false;
					if (FileAccess.ServerFileExists(WebConfigurationManager.AppSettings.Get("dmsVirtualRoot") + "/styles/css/onbasemain-darkmode.css"))
					{
						string oemName = WebConfigurationManager.AppSettings.Get("dmsOEMName");
						string productName = WebConfigurationManager.AppSettings.Get("dmsOEMProductName");
						if (string.IsNullOrEmpty(oemName) && !string.IsNullOrEmpty(productName) && productName.Contains("OnBase", StringComparison.InvariantCultureIgnoreCase))
						{
							isDarkModeAvailable = true;
						}
					}
				}
				return isDarkModeAvailable.Value;
			}
		}

		/// <summary>
		/// Copies all allowable headers from the request to the web request.
		/// </summary>
		/// <param name="sourceRequest">Source request.</param>
		/// <param name="targetWebRequest">Target web request.</param>
		internal static void CopyHeaders(HttpRequest sourceRequest, HttpWebRequest targetWebRequest)
		{
			foreach (var headerKey in sourceRequest.Headers)
			{
				string key = Convert.ToString(headerKey);
				// Restricted headers cannot be set through Headers.Add, so they are skipped.
				// Authorization is excluded by name as well, and the comparison ignores case.
				if (!WebHeaderCollection.IsRestricted(key) && string.Compare(key, "Authorization", StringComparison.OrdinalIgnoreCase) != 0)
				{
					targetWebRequest.Headers.Add(key, sourceRequest.Headers[key]);
				}
			}
		}

		/// <summary>
		/// Copies the headers from the web response to the HTTP response.
		/// </summary>
		/// <param name="sourceResponse">Source response.</param>
		/// <param name="targetWebResponse">Target web response.</param>
		internal static void CopyHeaders(WebResponse sourceResponse, HttpResponse targetWebResponse)
		{
			foreach (var headerKey in sourceResponse.Headers)
			{
				string key = Convert.ToString(headerKey);

				if (!WebHeaderCollection.IsRestricted(key)
					&& string.Compare(key, "Authorization", StringComparison.Ordinal) != 0
					&& string.Compare(key, "Set-Cookie", StringComparison.Ordinal) != 0)
				{
					targetWebResponse.Headers.Add(key, sourceResponse.Headers[key]);
				}
			}
		}

		/// <summary>
		/// Insert Unicode characters to flip the Mixed RTL + Numbers string to original order
		/// by wrapping RTL string with LRE/PDF and Number with RLE/PDF markers
		/// </summary>
		/// <param name="value">string to be wrapped</param>
		/// <returns></returns>
		public static string ApplyRTL(string value)
		{
			if (StringUtils.IsNotNullOrEmpty(value))
			{
				// Digits are substituted before the RTL markers are added. Null or empty input
				// always returns "".
				value = DateTimeFormatUtility.AddRTLUnicodeMarkers(DateTimeFormatUtility.PerformDigitSubstitution(value), false);
			}
			else
			{
				value = string.Empty;
			}

			return value;
		}
	}
}
