using Meldanix.Localization;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Hosting;
using System.Windows.Forms;

namespace Meldanix.Web.ManagementConsole.ThemeDesigner
{
    /// <summary>
    /// Builds a static HTML preview of a template page by running it once through a hosted ASP.NET
    /// runtime under the virtual directory, caching the response as a file, and then editing that
    /// HTML as text. Every later style change rewrites the cached string and reloads it into the
    /// browser.
    /// </summary>
    public class PreviewGenerator
    {
        #region Private Members

        private const string CONTROL_TEMPLATE_PAGE = "ControlTemplate.aspx";
        private const string DATASOURCE_TEMPLATE_PAGE = "DatasourceTemplate.aspx";
        private const string CONTROL_TEMPLATE_PREVIEW_FILE = "ControlTemplatePreview.html";
        private const string DATASOURCE_TEMPLATE_PREVIEW_FILE = "DatasourceTemplatePreview.html";
        /// <summary>
        /// Applied by DisplayHighlight to the selected selector's outline; RemoveHighlight sets it
        /// back to "none".
        /// </summary>
        private const string OUTLINE_PROPERY_VALUE = "2px dotted red";

        /// <summary>
        /// Assigned in the constructor and used without a null check by ParseHtmlString and
        /// ReloadWebBrowser.
        /// </summary>
        private System.Windows.Forms.WebBrowser _browser = null;
        /// <summary>
        /// Joined to file names by plain concatenation, so it must end with a backslash, e.g.
        /// "C:\Site\" + "bin\\" gives "C:\Site\bin\".
        /// </summary>
        private string _path = string.Empty;
        private string _htmlPreview = string.Empty;
        private List<ThemePart> _themeParts = null;
        private TemplateType _template = TemplateType.ControlTemplate;

        // Regex instances for parsing the HTML
        private Regex titleSearch = null;
        private Regex stylesheetSearch = null;
        private Regex buttonSearch = null;
        private Regex submitSearch = null;
        private List<Regex> eventRegex = null;

        #endregion

        #region Constructors

        public PreviewGenerator(System.Windows.Forms.WebBrowser browser, string virtualDirectory)
        {
            _browser = browser;
            _path = virtualDirectory;
            // The assembly is copied into the site's bin folder here, before any request is
            // processed, so that the hosted runtime can load the AspProxy type from it.
            CopyExecutingAssembly();

            //Initialize regex instances
            titleSearch = new Regex(@"</title>", RegexOptions.Compiled);
            // Group 1 ends at the opening quote of href, so the replacement "$1" + _path + "$2"
            // puts the site folder in front of the link target. The preview is loaded from a
            // string and has no base address, so relative links would not resolve otherwise.
            stylesheetSearch = new Regex("(<link .*? href=\")(.*?\")", RegexOptions.Compiled);
            buttonSearch = new Regex("(<input .*? type=\"button\")", RegexOptions.Compiled);
            submitSearch = new Regex("(<input .*? type=\"submit\")", RegexOptions.Compiled);

            //Event removal regex rules
            eventRegex = new List<Regex>();
            string[] searchExpressions = new string[]{ "onload", "onunload", "onclick", "onchange", "onsubmit", 
                                "onkeypress", "onkeydown", "onkeyup", "onmousemove", "onmouseover", "onmouseout", "onmousedown"};
            foreach (string searchString in searchExpressions)
            {
                // Each pattern removes an attribute and its double-quoted value, e.g.
                // onclick="go()". Matching is case-sensitive, and single-quoted or unquoted values
                // are left alone.
                Regex regexEntry = new Regex(searchString + "=\".*?\"", RegexOptions.Compiled);
                eventRegex.Add(regexEntry);
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Loads the specified template and set of theme parts within the web browser control
        /// </summary>
        /// <param name="template">Template to preview</param>
        /// <param name="themePartList">List of theme parts to apply to the template</param>
        public void InitializeWebBrowserControl(TemplateType template, List<ThemePart> themePartList)
        {
            string strPageName = string.Empty;
            string strPreviewFile = _path;

            _template = template;
            _themeParts = themePartList;
            if (_template == TemplateType.ControlTemplate)
            {
                strPageName = CONTROL_TEMPLATE_PAGE;
                strPreviewFile += CONTROL_TEMPLATE_PREVIEW_FILE;
            }
            else
            {
                strPageName = DATASOURCE_TEMPLATE_PAGE;
                strPreviewFile += DATASOURCE_TEMPLATE_PREVIEW_FILE;
            }

            // An existing preview file is reused without rendering again. Only CleanupPreviewFiles
            // deletes it, so a new render happens only after cleanup.
            if (File.Exists(strPreviewFile))
            {
                ParseHtmlString(strPreviewFile);
            }
            else
            {
                // An empty return value means the request succeeded and the output file can be
                // parsed.
                string errorMessage = ProcessPageRequest(strPageName, strPreviewFile);
                if (string.IsNullOrEmpty(errorMessage))
                {
                    ParseHtmlString(strPreviewFile);
                }
                else
                {
                    MessageBox.Show(errorMessage, Strings.GetString("STR_RC_ERROR_GENERATING_PREVIEW"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Deletes all temporary files used to render the HTML preview
        /// </summary>
        public void CleanupPreviewFiles()
        {
            string strPreviewFile = _path + CONTROL_TEMPLATE_PREVIEW_FILE;
            if (File.Exists(strPreviewFile))
            {
                try
                {
                    File.Delete(strPreviewFile);
                }
                catch (Exception ex)
                {
                    ErrorViewerWriter.Write(ex, null, LogLevel.Error);
                }
            }

            strPreviewFile = _path + DATASOURCE_TEMPLATE_PREVIEW_FILE;
            if (File.Exists(strPreviewFile))
            {
                try
                {
                    File.Delete(strPreviewFile);
                }
                catch (Exception ex)
                {
                    ErrorViewerWriter.Write(ex, null, LogLevel.Error);
                }
            }

            try
            {
                StringBuilder strBuilder = new StringBuilder();
                strBuilder.Append(_path);
                strBuilder.Append("bin\\");
                // Uses the same file name that CopyExecutingAssembly placed in bin, so this
                // removes that copy.
                string strAssemblyName = Assembly.GetExecutingAssembly().Location;
                strBuilder.Append(Path.GetFileName(strAssemblyName));
                File.Delete(strBuilder.ToString());
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, null, LogLevel.Error);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Copies the current executable and places it within the bin folder of the virtual directory
        /// </summary>
        private void CopyExecutingAssembly()
        {
            // Must be the bin folder under the application root passed to CreateApplicationHost,
            // because the runtime loads the host type from there.
            string strBinFolder = _path + "bin\\";

            try
            {
                if (Directory.Exists(strBinFolder) == false)
                {
                    Directory.CreateDirectory(strBinFolder);
                }

                // Copy existing executable and place into WebApp bin directory
                string strAssemblyName = Assembly.GetExecutingAssembly().Location;
                string strFileName = Path.GetFileName(strAssemblyName);
                string strDestinationPath = strBinFolder + strFileName;
                // Overwrites any earlier copy so the bin folder holds the running build.
                File.Copy(strAssemblyName, strDestinationPath, true);
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, null, LogLevel.Error);
            }
        }

        /// <summary>
        /// Copies all files located within the virtual directory to a temporary directory
        /// </summary>
        private void CopyTempFiles()
        {
            try
            {
                // Create Temp directory struction and place in the Executable Folder
                Assembly executingAssembly = Assembly.GetExecutingAssembly();
                string strAssemblyName = executingAssembly.GetName().Name + ".exe";
                // Swaps the executable's file name for "Temp" in its full path, e.g.
                // "C:\Tools\Console.exe" becomes "C:\Tools\Temp". If the name appears earlier in
                // the path, that occurrence is replaced as well.
                string tempDirectory = executingAssembly.Location.Replace(strAssemblyName, "Temp");
                if (Directory.Exists(tempDirectory) == false)
                {
                    Directory.CreateDirectory(tempDirectory);
                }

                // Add terminating backslash
                tempDirectory += "\\";

                // Copy files
                string[] fileList = Directory.GetFiles(_path, "*", SearchOption.AllDirectories);
                foreach (string sourceFile in fileList)
                {
                    // Maps each file to the same relative location under the temp folder, e.g.
                    // "C:\Site\css\a.css" becomes "<temp>\css\a.css".
                    string destinationFile = sourceFile.Replace(_path, tempDirectory);
                    // Create directory structure if it does not exist
                    string subPath = sourceFile.Replace(_path, String.Empty);
                    string[] paths = subPath.Split('\\');
                    // The last segment is the file name, so only the directory segments before it
                    // are created.
                    int pathCount = paths.Length - 1;
                    string scratchPad = tempDirectory;
                    for (int i = 0; i < pathCount; ++i)
                    {
                        // Add terminating backslash
                        if (!scratchPad.EndsWith("\\"))
                        {
                            scratchPad += "\\";
                        }
                        scratchPad += paths[i];
                        // Create the directory if it does not exist
                        if (Directory.Exists(scratchPad) == false)
                        {
                            Directory.CreateDirectory(scratchPad);
                        }
                    }
                    // Don't copy the file if it already exists
                    if (File.Exists(destinationFile) == false)
                    {
                        File.Copy(sourceFile, destinationFile);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, null, LogLevel.Error);
            }
        }

        /// <summary>
        /// Removes the temporary directory
        /// </summary>
        private void RemoveTempFiles()
        {
            try
            {
                Assembly executingAssembly = Assembly.GetExecutingAssembly();
                string strAssemblyName = executingAssembly.GetName().Name + ".exe";
                string tempDirectory = executingAssembly.Location.Replace(strAssemblyName, "Temp");
                // Deletes the whole temp folder recursively. It runs from the finally block in
                // ProcessPageRequest, so it also runs when rendering fails.
                Directory.Delete(tempDirectory, true);
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, null, LogLevel.Error);
            }
        }

        /// <summary>
        /// Processes the specified request using the ASP.NET Pipeline
        /// </summary>
        /// <param name="page">Page to process</param>
        /// <param name="outputFile">File that captures the HTTP response</param>
        /// <returns>Returns the exception message if any</returns>
        private string ProcessPageRequest(string page, string outputFile)
        {
            string exceptionMessage = String.Empty;
            try
            {
                //Copy File structure to a temporary location
                CopyTempFiles();

                // The application root is the virtual directory itself. The returned proxy lives
                // in a new AppDomain that the hosted runtime creates for it.
                AspProxy host = ApplicationHost.CreateApplicationHost(typeof(AspProxy), "\\", _path) as AspProxy;
                if (host != null)
                {
                    host.CaptureAppDomain();

                    // Process the request
                    exceptionMessage = host.ProcessRequest(page, "DemoMode=true", outputFile);

                    // Unload the hosted runtime and its application domain
                    host.UnloadRuntime();
                    AppDomain.Unload(host.AppDomain);
                    host = null;
                }
            }
            catch (Exception ex)
            {
                // Only the message is returned; it is shown to the user by
                // InitializeWebBrowserControl.
                exceptionMessage = ex.Message;
                ErrorViewerWriter.Write(ex, null, LogLevel.Error);
            }
            finally
            {
                RemoveTempFiles();
            }
            return exceptionMessage;
        }

        /// <summary>
        /// Parses the specified file
        /// </summary>
        /// <param name="previewFileName">File name for the HTML document to parse</param>
        private void ParseHtmlString(string previewFileName)
        {
            StringBuilder builder = new StringBuilder();
            try
            {
                using (StreamReader reader = new StreamReader(previewFileName))
                {
                    bool processedInlineScriptsBlock = false;
                    while (!reader.EndOfStream)
                    {
                        // Lines are trimmed and blank lines are dropped, so the output has one
                        // non-empty line per line of input.
                        string line = reader.ReadLine().Trim();

                        if (!String.IsNullOrEmpty(line))
                        {
                            // Check to see if we are at an in-line scripts block
                            if (line.Contains("<script"))
                            {
                                // Script removal works on whole lines. Every line from the one
                                // containing "<script" through the one containing "</script>" is
                                // dropped, including any markup on those lines. A script that
                                // opens and closes on one line drops only that line, because the
                                // flag is cleared in the else branch straight away.
                                processedInlineScriptsBlock = true;
                            }

                            // Check to see if we are not at an in-line scripts block
                            if (processedInlineScriptsBlock == false)
                            {
                                // Add the compatibility meta tag after the title
                                if (line.Contains("</title>"))
                                {
                                    // The meta tag is placed straight after the title so that the
                                    // embedded browser renders in its newest document mode instead
                                    // of a legacy one.
                                    line = titleSearch.Replace(line, @"</title><meta http-equiv=""X-UA-Compatible"" content=""IE=edge"" />");
                                }

                                if (line.Contains("<link"))
                                {
                                    line = stylesheetSearch.Replace(line, "$1" + _path + "$2");
                                }

                                // Event attributes are removed before the onclick="return false;"
                                // below is added; in the reverse order the added handler would be
                                // stripped as well.
                                foreach (Regex regexEntry in eventRegex)
                                {
                                    line = regexEntry.Replace(line, String.Empty);
                                }

                                if (line.Contains("<input"))
                                {
                                    line = buttonSearch.Replace(line, "$1 onclick=\"return false;\"");
                                    line = submitSearch.Replace(line, "$1 onclick=\"return false;\"");
                                }

                                // Adjust the "Loading..." control's style to a "Loaded" state
                                line = line.Replace("<div class=\"loading\" id=\"results-side\">", "<div class=\"loaded\" id=\"results-side\">");

                                // Append the new line and carriage return
                                builder.AppendLine(line);
                            }
                            else
                            {
                                // Check to see if we are at the end of an in-line scripts block
                                if (line.Contains("</script>"))
                                {
                                    processedInlineScriptsBlock = false;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, null, LogLevel.Error);
                // A failed read leaves the preview empty, so the browser is not updated.
                builder.Clear();
            }

            _htmlPreview = builder.ToString();
            if (!String.IsNullOrEmpty(_htmlPreview))
            {
                // Add style snippets for the preview of the HTML
                InsertPreviewStyles();

                // Loads the resulting preview file via the WebBrowser
                _browser.DocumentText = _htmlPreview;
            }
        }

        /// <summary>
        /// Converts a theme part's CSS Property to a string value
        /// </summary>
        /// <param name="themePart">themePart to convert</param>
        /// <returns>Returns a string that represents a CSS Property Name</returns>
        private string GetCSSPropertyName(ThemePart themePart)
        {
            // Enum names are lower-cased, e.g. Color gives "color". Multi-word names need a
            // mapping like the one below, because BackgroundColor would otherwise give
            // "backgroundcolor".
            string strCssProperty = themePart.CSS_Property.ToString().ToLowerInvariant();
            if (themePart.CSS_Property == CSSPropertyName.BackgroundColor)
            {
                //Needs to be formatted properly
                strCssProperty = "background-color";
            }

            return strCssProperty;
        }

        /// <summary>
        /// Inserts inline styles into the HTML preview
        /// </summary>
        private void InsertPreviewStyles()
        {
            StringBuilder builder = new StringBuilder();

            // Insert the demo mode stylesheet link
            builder.Append(@"<link rel=""Stylesheet"" type=""text/css"" href=""");
            builder.Append(_path);
            if (_template == TemplateType.ControlTemplate)
            {
                builder.AppendLine(@"Resources/ControlTemplate_DemoMode.css"" />");
            }
            else
            {
                builder.AppendLine(@"Resources/DatasourceTemplate_DemoMode.css"" />");
            }
            builder.AppendLine("<style type='text/css'>");

            if (_themeParts != null)
            {
                // Build collection of all theme part styles
                Dictionary<string, StringBuilder> styleList = new Dictionary<string, StringBuilder>();
                // Parts are grouped by selector so that each selector gets one rule block. A
                // property repeated for the same selector is emitted twice, and the later
                // declaration wins in CSS.
                foreach (ThemePart themePart in _themeParts)
                {
                    StringBuilder entryBuilder = new StringBuilder();
                    entryBuilder.Append(GetCSSPropertyName(themePart));
                    entryBuilder.Append(": ");
                    entryBuilder.Append(themePart.StyleValue);
                    entryBuilder.AppendLine(";");

                    if (styleList.ContainsKey(themePart.CSS_Selector))
                    {
                        styleList[themePart.CSS_Selector].Append(entryBuilder.ToString());
                    }
                    else
                    {
                        styleList.Add(themePart.CSS_Selector, entryBuilder);
                    }
                }

                // Iterate each style selector collected and add it to the new style snippet
                foreach (string key in styleList.Keys)
                {
                    builder.AppendLine(key);
                    builder.AppendLine("{");
                    // Each declaration sits on its own line directly after "{". UpdateStyle's
                    // pattern depends on this exact layout of selector, newline, "{", newline,
                    // "property:".
                    builder.AppendLine(styleList[key].ToString().Trim());
                    // Turns off the outline that marks the selected element in the preview
                    builder.AppendLine("outline: none;");
                    builder.AppendLine("}");
                }
            }

            builder.AppendLine("</style>");

            // Insert the styles before the end of the head element
            int index = _htmlPreview.IndexOf("</head>");
            if (index > -1)
            {
                _htmlPreview = _htmlPreview.Insert(index, builder.ToString());
            }
        }

        /// <summary>
        /// Updates a specific CSS property and value combination within the HTML preview
        /// </summary>
        /// <param name="cssSelector">CSS Selector to update</param>
        /// <param name="cssProperty">CSS Property to set</param>
        /// <param name="cssValue">Value to assign to the CSS Property</param>
        private void UpdateStyle(string cssSelector, string cssProperty, string cssValue)
        {
            try
            {
                StringBuilder searchBuilder = new StringBuilder();
                // The selector is inserted into the pattern as regex text, not as a literal. With
                // Singleline, ".*" can run across lines, and "{.*?" reaches the first matching
                // property anywhere after that brace.
                searchBuilder.Append(@"(<style type='text/css'>.*");
                searchBuilder.Append(cssSelector);
                searchBuilder.Append(@")");
                searchBuilder.Append(Environment.NewLine);
                searchBuilder.Append(@"({.*?");
                searchBuilder.Append(Environment.NewLine);
                searchBuilder.Append(cssProperty);
                searchBuilder.Append(@":).*?;");
                string regexValue = Regex.Replace(_htmlPreview, searchBuilder.ToString(),
                    "$1" + Environment.NewLine + "$2 " + cssValue + ";", RegexOptions.Singleline);
                _htmlPreview = regexValue;
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, null, LogLevel.Error);
            }
        }

        /// <summary>
        /// Handles the refreshing of styles within the preview pane
        /// </summary>
        /// <param name="updatedPart">The theme part that has been updated</param>
        public void UpdatePreviewStyles(ThemePart updatedPart)
        {
            UpdateStyle(updatedPart.CSS_Selector, GetCSSPropertyName(updatedPart), updatedPart.StyleValue);
            ReloadWebBrowser();
        }

        /// <summary>
        /// Handles the highlighting of a specific selector in the HTML preview
        /// </summary>
        /// <param name="selectedPart">The theme part to highlight</param>
        public void DisplayHighlight(ThemePart selectedPart)
        {
            UpdateStyle(selectedPart.CSS_Selector, "outline", OUTLINE_PROPERY_VALUE);
            ReloadWebBrowser();
        }

        /// <summary>
        /// Handles removing highlights from a specific selector
        /// </summary>
        /// <param name="selectedPart">The theme part to remove the highlight from</param>
        public void RemoveHighlight(ThemePart selectedPart)
        {
            UpdateStyle(selectedPart.CSS_Selector, "outline", "none");
            ReloadWebBrowser();
        }

        /// <summary>
        /// Reloads the content in the WebBrowser control
        /// </summary>
        private void ReloadWebBrowser()
        {
            try
            {
                // The browser is reset to a blank document before the new text is assigned.
                _browser.Navigate("about:blank");
                _browser.Document.Write(String.Empty);
                _browser.DocumentText = _htmlPreview;
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, null, LogLevel.Error);
            }
        }
        #endregion
    }
}
