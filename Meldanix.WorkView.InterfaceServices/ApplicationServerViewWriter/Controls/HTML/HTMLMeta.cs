/*
 * Writes a meta tag whose name, http-equiv and charset are kept as typed values and turned into
 * attribute text in PreRenderAttributes. Enum names are translated through a DefaultValue
 * attribute on the matching enum member, a Custom name takes its text from NameCustom, and an
 * Encoding becomes its web name. Content is attribute-encoded on assignment, so the getter returns
 * the encoded text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML
{
    public class HTMLMeta : HTMLElement
    {
        /// <summary>
        ///     default constructor
        /// </summary>
        public HTMLMeta()
            : base("meta")
        {
        }

        #region Properties

        /// <summary>
        ///     The name of the metadata being provided
        /// </summary>
        public HTMLEnumerations.MetaNames? Name
        {
            get => getAttributeValue<HTMLEnumerations.MetaNames?> ("name");
            set => setAttributeValue ("name", value);
        }

        /// <summary>
        /// Kept in a field rather than the attribute collection, so it is never rendered on its
        /// own; it is read only when Name is Custom.
        /// </summary>
        private string _nameCustom;
        /// <summary>
        ///     The custom name of the metadata being provided
        /// </summary>
        public string NameCustom
        {
            get => _nameCustom;
            set => _nameCustom = value;
        }

        /// <summary>
        ///     The value of the metadata being provided
        /// </summary>
        public string Content
        {
            get => getAttributeValue<string> ("content");
            // For example, setting a"b stores a&quot;b.
            set => setAttributeValue ("content", HttpUtility.HtmlAttributeEncode(value));
        }

        /// <summary>
        ///     A property that provides access to a collection of HTTP headers
        /// </summary>
        public HTMLEnumerations.MetaHttpEquiv? HttpEquiv
        {
            get => getAttributeValue<HTMLEnumerations.MetaHttpEquiv?> ("http-equiv");
            set => setAttributeValue ("http-equiv", value);
        }

        /// <summary>
        ///     The character encoding for the document being rendered.  If nothing is provided, the system will attempt to find
        ///     a default character encoding for the browser.
        /// </summary>
        public Encoding Charset
        {
            get => getAttributeValue<Encoding> ("charset");
            set => setAttributeValue ("charset", value);
        }

        /// <summary>
        ///     The value indicating the document compatibility mode of the page.
        /// </summary>
        public string X_UA_Compatible
        {
            get => getAttributeValue<string> ("X-UA-Compatible");
            set => setAttributeValue ("X-UA-Compatible", value);
        }

        #endregion Properties

        #region Methods

        private void updateNameForRendering()
        {
            if (Name != null)
            {
                string translation = null;

                // Custom with an empty NameCustom throws at render time instead of writing a
                // nameless tag.
                if (Name == HTMLEnumerations.MetaNames.Custom)
                {
                    if (NameCustom.IsNotNullOrEmpty ())
                        translation = HttpUtility.HtmlAttributeEncode (NameCustom);
                    else
                        throw new NullReferenceException("When using a custom Meta tag Name you must provide the custom name value.");
                }
                else
                {
                    // Boxing the nullable yields the enum type, GetField finds the member by its
                    // name, and the first DefaultValue on that member supplies the rendered text;
                    // a member marked [DefaultValue("description")] renders name="description".
                    System.ComponentModel.DefaultValueAttribute[] attributes = (System.ComponentModel.DefaultValueAttribute[]) Name.GetType().GetField(Name.ToString()).GetCustomAttributes(typeof(System.ComponentModel.DefaultValueAttribute), false);

                    if (attributes != null && attributes.Length > 0)
                    {
                        translation = attributes[0].Value.ToString();
                    }
                }

                // Add replaces the stored enum with the string. If no DefaultValue was found,
                // translation is null, so the existing entry is removed and no name attribute is
                // written.
                _attributes.Add("name", translation);
            }
            else
            {
                _attributes.Remove("name");
            }
        }

        /// <summary>
        /// Removes an empty content entry so that no bare content attribute is written.
        /// </summary>
        private void updateContentForRendering()
        {
            if (Content.IsNullOrEmpty ())
            {
                _attributes.Remove ("content");
            }
        }

        private void updateHttpEquivForRendering()
        {
            if (HttpEquiv != null)
            {
                string translation = null;
                // This is the same DefaultValue lookup as for Name; a member without one leaves
                // http-equiv off the tag through the same null-value rule in Add.
                System.ComponentModel.DefaultValueAttribute[] attributes = (System.ComponentModel.DefaultValueAttribute[]) HttpEquiv.GetType ().GetField (HttpEquiv.ToString ()).GetCustomAttributes (typeof (System.ComponentModel.DefaultValueAttribute), false);

                if (attributes != null && attributes.Length > 0)
                {
                    translation = attributes [0].Value.ToString ();
                }

                _attributes.Add ("http-equiv", translation);
            }
            else
            {
                _attributes.Remove ("http-equiv");
            }
        }

        private void updateCharsetForRendering()
        {
            if (Charset != null)
            {
                // WebName gives the registered charset name, such as utf-8 for UTF8Encoding,
                // instead of the Encoding type name that ToString would write.
                _attributes.Add("charset", Charset.WebName);                
            }
            else
            {
                _attributes.Remove ("charset");
            }
        }

        private void updateX_UA_CompatibleForRendering()
        {
            if (X_UA_Compatible.IsNullOrEmpty ())
            {
                _attributes.Remove ("X-UA-Compatible");
            }
        }

        public override void PreRenderAttributes()
        {
            base.PreRenderAttributes();

            // These steps run after the base hook, so the typed values are converted just before
            // RenderAttributes writes them.
            updateNameForRendering();
            updateContentForRendering();
            updateCharsetForRendering();
            updateHttpEquivForRendering();
        }

        #endregion Methods
    }

    public class HTMLMetaCollection : List<HTMLMeta>
    {

    }
}
