using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Meldanix.Unity.Configuration
{
    /// <summary>
    /// Class representing a code writing template and all it's options.
    /// Will be serialized to xml upon save.
    /// </summary>
    [Serializable]
    public sealed class CodeTemplate
    {
        /// <summary>
        /// Template id 1 is reserved for the master template.
        /// </summary>
        public const long MASTER_TEMPLATE_ID = 1;
        public const string MASTER_TEMPLATE_NAME = "Master Template";

        private long _id;
        private string _name;
        private DateTime _lastModified;

        private bool _isModified;

        private CodeGenerationOptions.Template _template;

        #region Public properties
        /// <summary>
        /// The unique id of the template.
        /// </summary>
        public long Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// The unique name of the template.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                modified();
            }
        }

        /// <summary>
        /// The last time this template was saved or the last time it was modified.
        /// </summary>
        public DateTime LastModification
        {
            get { return _lastModified; }
            set { _lastModified = value; }
        }

        /// <summary>
        /// The string representation of the internal template.  Will be
        /// saved in the configuration in this manner.
        /// </summary>
        public string Data
        {
            // Serialization failure returns an empty string rather than throwing.
            get
            {
                string templateSettings;

                try
                {
                    XmlSerializer x = new XmlSerializer(typeof(CodeGenerationOptions.Template));

                    using (StringWriter sw = new StringWriter())
                    {
                        using (XmlWriter tw = new XmlTextWriter(sw))
                        {
                            ((XmlTextWriter)tw).Indentation = 0;
                            x.Serialize(tw, _template);
                            templateSettings = sw.ToString();
                        }
                    }
                }
                catch (InvalidOperationException)
                {
                    templateSettings = String.Empty;
                }

                return templateSettings;
            }
            set
            {
                try
                {
                    XmlSerializer x = new XmlSerializer(typeof(CodeGenerationOptions.Template));
                    // The string is encoded as UTF-16 to match the UTF-16 declaration written by
                    // the StringWriter.
                    using (MemoryStream stm = new MemoryStream(System.Text.Encoding.Unicode.GetBytes(value)))
                    {
                        System.Xml.XmlReaderSettings xmlReaderSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore };
                        using (XmlReader reader = XmlReader.Create(stm, xmlReaderSettings))
                        {
                            _template = x.Deserialize(reader) as CodeGenerationOptions.Template;
                        }
                    }
                }
                catch (InvalidOperationException)
                {
                    // Unreadable data falls back to the default template instead of throwing.
                    _template = CodeGenerationOptions.Template.Default;
                }
                finally
                {
                    // Even a failed load marks the template modified and sets the timestamp to
                    // now.
                    modified();
                }
            }
        }

        /// <summary>
        /// Whether or not this template has been modified but
        /// not yet saved.
        /// </summary>
        public bool IsModified
        {
            get { return _isModified; }
        }

        /// <summary>
        /// The internal template options.
        /// </summary>
        public CodeGenerationOptions.Template Template
        {
            get { return _template; }
            set
            {
                _template = value;
                modified();
            }
        }

        #endregion

        /// <summary>
        /// Argument-less constructor.
        /// </summary>
        public CodeTemplate()
        {
        }

        /// <summary>
        /// Convenient constructor to pass in data read from the database.
        /// </summary>
        /// <param name="id">Unique database id.</param>
        /// <param name="name">Unique name.</param>
        /// <param name="lastModification">Last time saved.</param>
        /// <param name="data">String data to be deserialized.</param>
        public CodeTemplate(long id, string name, DateTime lastModification, string data) 
        {
            // Name and Data set the modified flag and timestamp, so LastModification is assigned
            // after them and _isModified cleared last; reordering would keep the load time
            // instead.
            Id = id;
            Name = name;
            Data = data;
            LastModification = lastModification;
            _isModified = false;
        }

        /// <summary>
        /// Automatically turn on the isModified property and update the last modified timestamp.
        /// </summary>
        private void modified()
        {
            // Local time, not UTC.
            _lastModified = DateTime.Now;
            _isModified = true;
        }
    }
}
