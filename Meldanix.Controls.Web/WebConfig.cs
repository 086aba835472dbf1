/*
 * Loads viewer options from appSettings into a single lazily built instance. The private
 * constructor walks the class's properties by reflection. For each property marked with the nested
 * WebConfigSetting attribute, it reads the named key, converts the value to the property's type,
 * and falls back to the attribute's default when the key is absent, empty or fails to convert.
 * Callers reach the values only through Instance, so this reading happens once, on first access.
 * IsDocPopConfigured differs: it reads its own configuration section on first use and caches the
 * answer.
 */
using System;
using System.Reflection;
using System.Web.Configuration;

using Meldanix.Logging;
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.ConfigSections;

namespace Meldanix.Controls.Web
{
    /// <summary>
    /// Process-wide viewer settings read once from appSettings. Values are fixed for the life of
    /// the instance.
    /// </summary>
    internal class WebConfig
    {
        #region 'nested attribute class'

        /// <summary>
        /// Marks a property as settable from appSettings. It is read only by the WebConfig
        /// constructor.
        /// </summary>
        [AttributeUsage(AttributeTargets.Property)]
        private class WebConfigSetting : Attribute
        {
            /// <summary>
            /// The appSettings key to read. It need not match the property name, as
            /// AutoDisplayNotePanelPdfOffice shows.
            /// </summary>
            public string Name
            {
                get;
                set;
            }

            /// <summary>
            /// Converted with Convert.ChangeType to the property's underlying type, so for example
            /// the int 0 or bool true must be convertible to it. A null default is applied as is.
            /// </summary>
            public object DefaultValue
            {
                get;
                set;
            }

            public WebConfigSetting(string Name)
            {
                this.Name = Name;
            }
        }

        #endregion

        #region 'private variables'
        /// <summary>
        /// Settings are read on the first Instance access. An exception thrown there surfaces from
        /// that access.
        /// </summary>
        private static readonly Lazy<WebConfig> _lazy = new Lazy<WebConfig>(() => new WebConfig(), isThreadSafe: true);

        /// <summary>
        /// Null means not computed yet. After the first IsDocPopConfigured read it holds the cached
        /// answer.
        /// </summary>
        private bool? _isDocPopConfigured;


        #endregion

        #region 'public properties'

        /// <summary>
        /// An empty default converts to an empty string, so zoomLevelOR is never null after
        /// construction.
        /// </summary>
        [WebConfigSetting("zoomLevelOR", DefaultValue = "")]
        public string zoomLevelOR
        {
            get;
            private set;
        }

        /// <summary>
        /// A null default leaves the value null when the setting is absent or blank.
        /// </summary>
        [WebConfigSetting("overlayOR", DefaultValue = null)]
        public bool? overlayOR
        {
            get;
            private set;
        }

        /// <summary>
        /// This and the rect values default to 0 when the key is absent, empty or not a valid int.
        /// </summary>
        [WebConfigSetting("gotoPageOR", DefaultValue = 0)]
        public int gotoPageOR
        {
            get;
            private set;
        }

        [WebConfigSetting("rectLeftOR", DefaultValue = 0)]
        public int rectLeftOR
        {
            get;
            private set;
        }

        [WebConfigSetting("rectRightOR", DefaultValue = 0)]
        public int rectRightOR
        {
            get;
            private set;
        }

        [WebConfigSetting("rectTopOR", DefaultValue = 0)]
        public int rectTopOR
        {
            get;
            private set;
        }

        [WebConfigSetting("rectBottomOR", DefaultValue = 0)]
        public int rectBottomOR
        {
            get;
            private set;
        }

        /// <summary>
        /// The menu and toolbar switches default to true, so each one is on unless its key converts
        /// to false.
        /// </summary>
        [WebConfigSetting("keywordsMenu", DefaultValue = true)]
        public bool keywordsMenu
        {
            get;
            private set;
        }

        [WebConfigSetting("documentPropertiesMenu", DefaultValue = true)]
        public bool documentPropertiesMenu
        {
            get;
            private set;
        }

        [WebConfigSetting("historyMenu", DefaultValue = true)]
        public bool historyMenu
        {
            get;
            private set;
        }

        [WebConfigSetting("reindexMenu", DefaultValue = true)]
        public bool reindexMenu
        {
            get;
            private set;
        }

        [WebConfigSetting("sendToPrintQueueMenu", DefaultValue = true)]
        public bool sendToPrintQueueMenu
        {
            get;
            private set;
        }

        [WebConfigSetting("workflowMenu", DefaultValue = true)]
        public bool workflowMenu
        {
            get;
            private set;
        }

        [WebConfigSetting("printMenu", DefaultValue = true)]
        public bool printMenu
        {
            get;
            private set;
        }

        [WebConfigSetting("clipBoardMenu", DefaultValue = true)]
        public bool clipBoardMenu
        {
            get;
            private set;
        }

        [WebConfigSetting("createDocumentMenu", DefaultValue = true)]
        public bool createDocumentMenu
        {
            get;
            private set;
        }

        [WebConfigSetting("fileMenu", DefaultValue = true)]
        public bool fileMenu
        {
            get;
            private set;
        }

        [WebConfigSetting("addNoteMenu", DefaultValue = true)]
        public bool addNoteMenu
        {
            get;
            private set;
        }

        [WebConfigSetting("enableViewerControlToolbar", DefaultValue = true)]
        public bool enableViewerControlToolbar
        {
            get;
            private set;
        }

        [WebConfigSetting("enableThumbnailPages", DefaultValue = true)]
        public bool enableThumbnailPages
        {
            get;
            private set;
        }
        
        [WebConfigSetting("enableAnnotationToolbar", DefaultValue = true)]
        public bool enableAnnotationToolbar
        {
            get;
            private set;
        }

        [WebConfigSetting("enableRedactionToolbar", DefaultValue = true)]
        public bool enableRedactionToolbar
        {
            get;
            private set;
        }

        [WebConfigSetting("enableNoteToolbar", DefaultValue = true)]
        public bool enableNoteToolbar
        {
            get;
            private set;
        }

        /// <summary>
        /// Unlike the menu switches, this and DisableContextMenu default to false.
        /// </summary>
        [WebConfigSetting("RetrieveTransaction", DefaultValue = false)]
        public bool RetrieveTransaction
        {
            get;
            private set;
        }

        /// <summary>
        /// The handler paths default to root-relative values when not configured.
        /// </summary>
        [WebConfigSetting("PathFormProc", DefaultValue = "/FormProc.ashx")]
        public String PathFormProc
        {
            get;
            private set;
        }

        [WebConfigSetting("PathPrint", DefaultValue = "/PrintHandler.ashx")]
        public String PathPrint
        {
            get;
            private set;
        }

        [WebConfigSetting("DisableContextMenu", DefaultValue = false)]
        public bool DisableContextMenu
        {
            get;
            private set;
        }

        /// <summary>
        /// Computed on first read and then cached. The value is true only when the section exists
        /// and names a data source.
        /// </summary>
        public bool IsDocPopConfigured
        {
            get
            {
                if (!_isDocPopConfigured.HasValue)
                {
                    DocPopConfigSection docPopSettings = DocPopConfigSection.GetDocPopSettings();
                    // A section without a DataSource value, or with an empty one, counts as not
                    // configured.
                    _isDocPopConfigured = docPopSettings != null && !string.IsNullOrEmpty(docPopSettings.DataSource.Value);
                }
                return _isDocPopConfigured.Value;
            }
        }

        /// <summary>
        /// Defaults to 5. A non-numeric value is logged and replaced by that default.
        /// </summary>
        [WebConfigSetting("MaxImportQueueSize", DefaultValue = 5)]
        public int MaxImportQueueSize
        {
            get;
            private set;
        }

        [WebConfigSetting("autoDisplayNotePanelPDFOffice", DefaultValue = true)]
        public bool AutoDisplayNotePanelPdfOffice
        {
            get;
            private set;
        }
        #endregion

        #region 'public methods'

        /// <summary>
        /// Lazy runs the constructor only once, even under concurrent first access. If the
        /// constructor throws, Lazy keeps that exception and rethrows it on every later access.
        /// </summary>
        public static WebConfig Instance { get { return _lazy.Value; } }
        
        #endregion

        #region 'private methods'

        /// <summary>
        /// Fills each attributed property from appSettings with the key given in its
        /// WebConfigSetting. Properties without the attribute are skipped.
        /// </summary>
        private WebConfig()
        {
            // GetProperties returns the public properties, including the static Instance and
            // IsDocPopConfigured. Those two carry no attributes, so the inner loop skips them.
            PropertyInfo[] properties = typeof(WebConfig).GetProperties();

            foreach (PropertyInfo property in properties)
            {
                // get custom Attribute
                foreach (var attribute in property.GetCustomAttributes(false))
                {
                    // Unwraps Nullable so that, for example, "true" converts to bool and can then
                    // be stored in bool?.
                    Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;

                    // get the name of setting (if retrievable)
                    WebConfigSetting setting = attribute as WebConfigSetting;

                    object value;
                    // A present key is converted to the property type. For example,
                    // rectLeftOR="12" gives 12, and a blank value gives the default.
                    if (WebConfigurationManager.AppSettings[setting.Name] != null)
                    {
                        value = WebConfigurationManager.AppSettings[setting.Name];

                        try
                        {
                            string resultString = WebConfigurationManager.AppSettings[setting.Name];
                            // A non-empty string replaces value with the same raw text. An empty
                            // one leaves value as that empty text, so the default branch is taken.
                            if (!StringUtils.IsNullOrEmpty(resultString))
                            {
                                if (type == typeof(Enum))
                                {
                                    value = Enum.Parse(type, resultString.ToString(), true);
                                }
                                else
                                {
                                     value = resultString;
                                }
                            }

                            // is null or empty string
                            if (StringUtils.IsNotNullOrEmpty(value.ToString()))
                            {
                                // Converts the text to the underlying type: "12" becomes 12 for an
                                // int property, and "false" or "True" becomes a bool. Text that
                                // cannot convert, such as "abc" for gotoPageOR, throws
                                // FormatException, and a number too large for int throws
                                // OverflowException. Both land in the catch.
                                value = Convert.ChangeType(value, type);
                            }
                            else
                            {
                                // An empty overlayOR gives null because its default is null, while
                                // an empty keywordsMenu gives true.
                                value = setting.DefaultValue == null ? null : Convert.ChangeType(setting.DefaultValue, type);
                            }

                            // PropertyInfo.SetValue can call the private set accessors, so the
                            // values stay read-only to other code.
                            property.SetValue(this, value, null);
                        }
                        catch (Exception ex) when (ex is FormatException || ex is OverflowException)
                        {
                            // Logs the key name with code -1 at error level, then stores the
                            // default. Other exception types are not caught and leave the
                            // constructor.
                            ErrorViewerWriter.Write(-1,
                                                    String.Format("Invalid appSetting {0}, default value used", setting.Name),
                                                    Microsoft.Extensions.Logging.LogLevel.Error);

                            value = setting.DefaultValue == null ? null : Convert.ChangeType(setting.DefaultValue, type);

                            property.SetValue(this, value, null);
                        }

                        // Stops after the first attribute once a configured value has been
                        // applied.
                        break;
                    }
                    else
                    {
                        // An absent key always uses the attribute default, converted to the
                        // property type.
                        value = setting.DefaultValue == null ? null : Convert.ChangeType(setting.DefaultValue, type);

                        // For a nullable property with a null default, such as overlayOR, this
                        // stores null.
                        property.SetValue(this, value, null);
                    }
                }
            }
        }
        #endregion
    }
}
