using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace Meldanix.DocumentComposition.Core.Composer
{
    /// <summary>
    /// The CompositeNode class is a grouping of elements that represent a node element
    /// in a Word document (body element, table element, etc.), as well as the fragment-level
    /// elements that support it.  
    ///  
    /// Note that this class only supports OOXML (OpenXml.Wordprocessing) fragments.
    /// </summary>
    public class CompositeNode
    {
        #region Member Variables

        /// <summary>
        /// The main node.
        /// </summary>
        private OpenXmlElement _documentNode;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeNode"/> class.
        /// </summary>
        public CompositeNode()
        {
            // A bare node has no document node, so it has no referenced styles or numbering until
            // DocumentNode is set.
            IsLineBreak = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeNode"/> class.
        /// </summary>
        /// <param name="isLineBreak">Whether this node is a line break element.</param>
        public CompositeNode(bool isLineBreak)
        {
            IsLineBreak = isLineBreak;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeNode"/> class. This does not
        /// include any information about the relationships between this node and other parts.
        /// </summary>
        /// <param name="documentNode">The document node.</param>
        /// <param name="stylePartNodes">The style part nodes.</param>
        /// <param name="numberingPartNodes">The numbering part nodes.</param>
        /// <param name="paragraphIndentNode">The paragraph indent node.</param>
        /// <param name="paragraphProperties">The paragraph properties.</param>
        public CompositeNode(OpenXmlElement documentNode, Styles stylePartNodes, Numbering numberingPartNodes, Indentation paragraphIndentNode, ParagraphProperties paragraphProperties)
        {
            // StylePartNodes and NumberingPartNodes are assigned before DocumentNode because the
            // DocumentNode setter uses them to build the referenced lists. If that order is
            // reversed, both lists stay null.
            this.IsLineBreak = false;
            this.StylePartNodes = stylePartNodes;
            this.NumberingPartNodes = numberingPartNodes;
            this.DocumentNode = documentNode;
            this.ParagraphIndentNode = paragraphIndentNode;
            this.ParagraphProperties = paragraphProperties;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeNode"/> class. This includes a
        /// relationship object which is used if the node goes into an external part such as header
        /// or footer.
        /// </summary>
        /// <param name="documentNode">The document node.</param>
        /// <param name="stylePartNodes">The style part nodes.</param>
        /// <param name="numberingPartNodes">The numbering part nodes.</param>
        /// <param name="paragraphIndentNode">The paragraph indent node.</param>
        /// <param name="paragraphProperties">The paragraph properties.</param>
        /// <param name="relationship">The relationship.</param>
        public CompositeNode(OpenXmlElement documentNode, Styles stylePartNodes, Numbering numberingPartNodes, Indentation paragraphIndentNode, ParagraphProperties paragraphProperties, HyperlinkRelationship relationship)
        {
            this.IsLineBreak = false;
            this.StylePartNodes = stylePartNodes;
            this.NumberingPartNodes = numberingPartNodes;
            this.DocumentNode = documentNode;
            this.ParagraphIndentNode = paragraphIndentNode;
            this.ParagraphProperties = paragraphProperties;
            this.Relationship = relationship;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets if this CompositeNode is a line break element.
        /// </summary>
        /// <value>Is line break.</value>
        public bool IsLineBreak { get; private set; } 

        /// <summary>
        /// Gets or sets the paragraph properties.
        /// </summary>
        /// <value>The paragraph properties.</value>
        public ParagraphProperties ParagraphProperties { get; set; }

        /// <summary>
        /// Gets or sets the relationship.
        /// </summary>
        /// <value>The relationship.</value>
        public HyperlinkRelationship Relationship { get; set; }

        /// <summary>
        /// Gets or sets the paragraph indent node.
        /// </summary>
        /// <value>The paragraph indent node.</value>
        public Indentation ParagraphIndentNode { get; set; }

        /// <summary>
        /// Gets or sets the document node.
        /// </summary>
        /// <value>The document node.</value>
        public OpenXmlElement DocumentNode 
        {            
            get
            { 
                return this._documentNode; 
            }

            set
            { 
                // Each assignment recomputes the referenced styles and numbering from the full
                // style and numbering roots. Setting the node to null leaves the old referenced
                // lists as they were.
                this._documentNode = value;

                // when we update the document, we must update the referenced styles.
                if (this.StylePartNodes != null)
                {
                    this.CreateStyleList();
                }

                if (this.NumberingPartNodes != null)
                {
                    this.CreateNumberingList();
                }
            }
        }

        /// <summary>
        /// Gets the elements in the styles.xml part of this document.
        /// </summary>
        /// <value>The style part nodes.</value>
        public Styles StylePartNodes { get; private set; }
        
        /// <summary>
        /// Gets the style nodes that are referenced by this document (parsed from styles.xml).
        /// </summary>
        /// <value>The referenced styles list.</value>
        public Styles ReferencedStyleNodes { get; private set; }

        /// <summary>
        /// Gets the referenced Style nodes.
        /// </summary>
        /// <value>The referenced style list.</value>
        public Style ReferencedStyleNode
        {
            get
            {
                // This returns only the first style, even when the node references several.
                if (this.ReferencedStyleNodes != null && this.ReferencedStyleNodes.ChildElements.Count > 0)
                {
                    return this.ReferencedStyleNodes.GetFirstChild<Style>();
                }

                return null;
            }

            set
            {
                // The setter replaces the whole referenced list with a single style. Setting null
                // gives an empty Styles, so the getter returns null again.
                this.ReferencedStyleNodes = new Styles();
                ReferencedStyleNodes.Append(value);
            }
        }
        
        /// <summary>
        /// Gets the elements in the numbering.xml part of this document.
        /// </summary>
        /// <value>The numbering part nodes.</value>
        public Numbering NumberingPartNodes { get; private set; }
        
        /// <summary>
        /// Gets the numbering nodes that are referenced by this document (parsed from numbering.xml).
        /// </summary>
        /// <value>The referenced numbering list.</value>
        public Numbering ReferencedNumberingNodes { get; set; }

        #endregion Properties

        #region Members

        /// <summary>
        /// Creates the style list.
        /// </summary>
        private void CreateStyleList()
        {
            if (this.DocumentNode == null || this.StylePartNodes == null)
            {
                return;
            }

            // Only styles that DocumentNode actually uses are kept, so a fragment brings along
            // just the definitions it needs.
            this.ReferencedStyleNodes = OpenXMLTools.GetReferencedStyles(this.DocumentNode, this.StylePartNodes);
        }

        /// <summary>
        /// Creates the numbering list.
        /// </summary>
        private void CreateNumberingList()
        {
            if (this.DocumentNode == null || this.NumberingPartNodes == null)
            {
                return;
            }

            // Numbering is filtered the same way as styles, keeping only the definitions that
            // DocumentNode refers to.
            this.ReferencedNumberingNodes = OpenXMLTools.GetReferencedNumberingStyles(this.DocumentNode, this.NumberingPartNodes);
        }

        #endregion Members
    }
}
