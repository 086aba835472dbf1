using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using Meldanix.Common.Core.DocumentComposition;
using Meldanix.DocumentComposition.Composer;

namespace Meldanix.DocumentComposition.Core.Composer
{
    /// <summary>
    /// PlaceholderNode is a "modern" implementation of the IPlaceholder interface
    /// </summary>
    public class PlaceholderNode : IPlaceholderNode
    {
        /// <summary>
        /// Local member used to store the <see cref="ContentControlTag"/> object
        /// </summary>
        private ContentControlTag _tag; // ** Performance Note: Do not call _tag.ID unless required. Otherwise it causes expensive logic to be loaded in memory **

        /// <summary>
        /// Create a placeholder node.
        /// </summary>
        /// <param name="openxmlNode">The OpenXML element that is the placeholder.  Typically a SdtElement or FieldSimple.</param>
        public PlaceholderNode(OpenXmlElement openxmlNode)
        {
            OpenXmlNode = openxmlNode;
            // The tag is parsed once here, so the properties that read it do not parse it again.
            // ID still goes through the tag's costly lookup on each call, so avoid reading it when
            // Key or Type is enough.
            _tag = Utility.CreateContentControlTag(OpenXmlNode);
        }

        /// <summary>
        /// The content control tag, contains the placeholder ids to map out the data being inserted
        /// </summary>
        public OpenXmlElement OpenXmlNode { get; private set; }

        /// <summary>
        /// Gets a list of RunPropeties for this content control node
        /// </summary>
        public RunProperties RunProperties => GetRunStyle();

        /// <summary>
        /// Returns the ID of the content control
        /// <para>
        /// *** NOTE: This can be expensive to call with the current implementation. Use with caution.***
        /// </para>
        /// </summary>
        public long ID => _tag.ID;

        /// <summary>
        /// Gets the key off the content control
        /// </summary>
        public string GetContentControlKey => _tag.Key;

        /// <summary>
        /// Gets the parent of this node
        /// </summary>
        public OpenXmlElement Parent => OpenXmlNode.Parent;

        /// <summary>
        /// Indicates if this is a valid content control
        /// </summary>
        public bool IsOBContentControl => _tag.Type != ContentControlType.UnDefinedContentControl;

        /// <summary>
        /// Indicates if the this is a placeholder at the paragraph level or run style.
        /// </summary>
        public bool IsParagraphLevelControl => GetIsParagraphLevel();

        /// <summary>
        /// Indicates if this is a table cell. Used to determine how we construct breaks in fragments
        /// </summary>
        public bool IsTableCell => GetIsTableCell();

        /// <summary>
        /// Flag used to force a field in MSO to be reinserted as its specific formfield type.
        /// </summary>
        public bool IsInsertAsFormField { get; set; }

        /// <summary>
        /// Gets the inner text of the placeholder node
        /// </summary>
        public string Text => OpenXmlNode.InnerText;

        /// <summary>
        /// Gets placeholder's type.
        /// </summary>
        public ContentControlType ContentControlType => _tag.Type;

        /// <summary>
        /// Puts plain text in the placeholder's place (see <see cref="OpenXMLTools.InsertPlainText"/>).
        /// </summary>
        public void InsertPlainText(string text, bool testing, Comments comments = null) => OpenXMLTools.InsertPlainText(this, text, testing, comments);

        /// <summary>
        /// Removes the placeholder from the document (see <see cref="OpenXMLTools.DeletePlaceholder"/>).
        /// </summary>
        public void DeletePlaceholder() => OpenXMLTools.DeletePlaceholder(this);

        #region Internal Methods

        /// <summary>
        /// Function to get the RunPropeties for this content control node
        /// </summary>
        /// <returns>Returns a list of RunPropeties that is basically the text properties</returns>
        private RunProperties GetRunStyle()
        {
            if (OpenXmlNode == null) {
                return null;
            }

            // Run properties placed directly on the node win. Neighbouring runs are only consulted
            // when there are none, or when the ones found have no children.
            RunProperties rPr = GetContentControlRunStyle();

            //** If we didn't find anything then we go back on the element looking for the previous piece of text to steal the run properities from
            if ((rPr == null) || (rPr.ChildElements.Count == 0)) {
                // The previous sibling is preferred. The next sibling is only searched when there
                // is no previous sibling at all, not when the previous side merely has no usable
                // run.
                if (OpenXmlNode.PreviousSibling() != null) {
                    rPr = GetPreviousSiblingRunStyle();

                    // An empty run property element counts as not found. Callers get null rather
                    // than a style that would apply nothing.
                    if (rPr != null && rPr.ChildElements.Count == 0) {
                        rPr = null;
                    }
                }
                else if (OpenXmlNode.NextSibling() != null) {
                    rPr = GetNextSiblingRunStyle();

                    if (rPr != null && rPr.ChildElements.Count == 0) {
                        rPr = null;
                    }
                }
                else {
                    // A node with no siblings has nowhere else to take a style from. The empty or
                    // missing properties found inside it are discarded.
                    rPr = null; //** Run prop tags with no children are basically pointless...
                }
            }

            return rPr;
        }

        /// <summary>
        /// Function to get the style for the run inside this content control
        /// </summary>
        /// <returns>Returns a list of RunPropeties</returns>
        private RunProperties GetContentControlRunStyle()
        {
            // Only a RunProperties element that is a direct child of the node is matched here, not
            // one nested deeper.
            RunProperties rPr = OpenXmlNode.GetFirstChild<RunProperties>();

            //** If we didn't find anything then we go back on the element looking for the previous piece of text to steal the run properities from.  Or
            //**     we try the SdtContentRun, which is found at the data validation point
            if (rPr != null) {
                return rPr;
            }

            //**Looks for the validation run first since it is found when a placeholder ID is copyied, then looks for the first run otherwise
            foreach (OpenXmlElement elm in OpenXmlNode.ChildElements) {

                // Only the first SDT content child is examined. Once one is found the method
                // returns, even if it holds no run properties, so runs outside it are never tried.
                if (OpenXMLTools.IsSdtContent(elm)) {
                    RunProperties rPrToReturn = null;
                    if (elm.Descendants<RunProperties>().TryGetFirstItem(out var item)) {
                        rPrToReturn = item;
                        // The returned element is the live one inside the node, not a copy.
                        // Stripping the placeholder style changes the template's run as a side
                        // effect of reading RunProperties.
                        RemovePlaceholderTextRunStyle(rPrToReturn);
                    }

                    return rPrToReturn;
                }
            }

            return null;
        }

        /// <summary>
        /// Function to go back looking for a placeholder tall that has run styles
        /// </summary>
        /// <returns>returns a list of RunPropeties</returns>
        private RunProperties GetPreviousSiblingRunStyle()
        {
            OpenXmlElement xmlNode = OpenXmlNode.PreviousSibling();

            //** we want to avoid grabbing run styles for SdtProperties since it can have styles for field codes:
            while (xmlNode != null && xmlNode.GetType() != typeof(Run)) {
                // Only an exact Run type is accepted, so SDT properties and other elements are
                // skipped even if they carry run styles.
                xmlNode = xmlNode.PreviousSibling();
            }

            // Null means no earlier run exists, or the nearest earlier run has no properties. Runs
            // further back are not searched.
            return xmlNode?.GetFirstChild<RunProperties>(); // if it doesnt have a runproperies get the child it will return null
        }

        private RunProperties GetNextSiblingRunStyle()
        {
            OpenXmlElement xmlNode = OpenXmlNode.NextSibling();

            //** we want to avoid grabbing run styles for SdtProperties since it can have styles for field codes:
            while (xmlNode != null && xmlNode.GetType() != typeof(Run)) {
                xmlNode = xmlNode.NextSibling();
            }

            // Same rule as the previous-sibling search: only the nearest following Run is used.
            return xmlNode?.GetFirstChild<RunProperties>(); // if it doesnt have a runproperies get the child it will return null
        }

        private void RemovePlaceholderTextRunStyle(OpenXmlElement rPr)
        {
            RunStyle rStyle = rPr.GetFirstChild<RunStyle>();
            // Only the exact style value "PlaceholderText" is removed. Other run styles stay so
            // the inserted text keeps the template's formatting.
            if (rStyle != null && rStyle.Val.Value == "PlaceholderText") {
                rStyle.Remove();
            }
        }

        /// <summary>
        /// Indicates if this is a table cell.
        /// </summary>
        /// <returns>True is this node is within a table cell.</returns>
        private bool GetIsTableCell() => OpenXmlNode.GetType() == typeof(TableCell);

        /// <summary>
        /// Get if the content is at the paragraph level.
        /// </summary>
        /// <returns>True is the content is paragraph level.</returns>
        private bool GetIsParagraphLevel() => OpenXMLTools.IsParagraphLevel(OpenXmlNode);

        #endregion
    }
}
