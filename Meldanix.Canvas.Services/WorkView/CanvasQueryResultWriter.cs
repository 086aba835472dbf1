/*
 * Writes the filter, class and display-column details of a WorkView query result into the shared
 * ResultElement, in the shape the Canvas client reads. The public WriteFilterClassInformation
 * loads the filter by ID and passes it to the protected overload, which sets the filter and class
 * properties and works out AllowCreate and IsExternal. WriteStartDisplayColumns has to run before
 * WriteDisplayColumn, because WriteDisplayColumn casts ResultElement["DisplayColumns"] to
 * DisplayColumnList and appends to it. Each column also records its attribute type in
 * TypesByFilterViewAttributeID, keyed by the display column ID.
 */
using System;
using Meldanix.Types;
using Meldanix.WorkView;
using Meldanix.WorkView.InterfaceServices.QueryResultWriters;
using Meldanix.ServiceModel;
using Meldanix.Core;
using Meldanix.Common;
using Meldanix.Core.WorkView;
using Meldanix.Common.Core;
using Meldanix.Configuration;
using Meldanix.Types.Serialization;
using Meldanix.WorkView.Providers;
using Meldanix.Common.Canvas;

namespace Meldanix.Canvas.Services.WorkView
{
    /// <summary>
    /// Canvas Query result sets to ElementLists.
    /// </summary>
    public class CanvasQueryResultWriter : ElementListQueryResultWriter
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CanvasQueryResultWriter"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="resultElement">The result element.</param>
        public CanvasQueryResultWriter(Core.Session session, Element resultElement)
            : base(session, resultElement)
        {
        }
        #endregion // Constructor

        /// <summary>
        /// Writes the filter class information.
        /// </summary>
        /// <param name="f">The f.</param>
        /// <param name="classID">The class ID.</param>
        /// <param name="className">Name of the class.</param>
        protected void WriteFilterClassInformation(IFilter f, long classID, string className)
        {
            // Every value goes straight onto ResultElement, so calling this again overwrites the
            // earlier filter and class values.
            ResultElement.SetPropertyDirect("FilterID", f.ID);
            ResultElement.SetPropertyDirect("ClassID", f.ClassID);
            ResultElement.SetPropertyDirect("FilterName", f.NameLocalized);
            ResultElement.SetPropertyDirect("ClassName", f.Class.Name);
            ResultElement.SetPropertyDirect("DisplayName", f.Class.DisplayNameLocalized);
            // Abstract classes are judged by their extension classes and concrete classes by the
            // session's direct-create right. See ShouldUserBeAllowedToCreateObjectsOfClass.
            ResultElement.SetPropertyDirect("AllowCreate", ShouldUserBeAllowedToCreateObjectsOfClass(f.Class));
            // True when the class carries at least one of four flags: OnBase document, SharePoint
            // document, OnBase folder or SharePoint folder.
            ResultElement.SetPropertyDirect("IsExternal",
                f.Class.IsAnyFlagSet(ClassFlags.OnBaseDocument) ||
                f.Class.IsAnyFlagSet(ClassFlags.SharePointDocument) ||
                f.Class.IsAnyFlagSet(ClassFlags.OnBaseFolder) ||
                f.Class.IsAnyFlagSet(ClassFlags.SharePointFolder));
            ResultElement.SetPropertyDirect("IsAbstract", f.Class.IsAbstract);
            ResultElement.SetPropertyDirect("ExtendableOnCreate", f.Class.IsExtendableOnCreate);
            
            // ClassID is set from the classID argument, while the "ClassID" element property above
            // comes from the filter.
            ClassID = classID;
        }

        /// <summary>
        /// Writes the name of the filter class.
        /// </summary>
        /// <param name="filterID">The filter ID.</param>
        /// <param name="classID">The class ID.</param>
        /// <param name="className">Name of the class.</param>
        public override void WriteFilterClassInformation(long filterID, long classID, string className)
        {
            // This method only reads from the filter.
            var filter = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IFilterProvider>().FromID(Session, filterID);
            // The filter is loaded once here and then reused for every property the overload
            // writes.
            WriteFilterClassInformation(filter, classID, className);
        }


        /// <summary>
        /// Writes the display column.
        /// </summary>
        /// <param name="displayColumn">The display column.</param>
        public override void WriteDisplayColumn(Meldanix.WorkView.IFilterDisplayColumn displayColumn)
        {

            // The column key is an underscore followed by the display column ID. For example, ID
            // 42 gives "_42".
            var column = new DisplayColumn("_" + displayColumn.ID.ToString(), displayColumn.Heading, displayColumn.Width);
            AttributeType type = displayColumn.AttributeType;
            // Each type flag is true only for its own AttributeType, so a column has at most one
            // of IsDate, IsDateTime, IsInteger, IsFloat, IsDecimal, IsCurrency and IsBool set.
            column.IsDate = type == AttributeType.Date;
            column.IsDateTime = type == AttributeType.DateTime;
            column.TextWrapping = (type == AttributeType.ItemTextData ||
                                   type == AttributeType.PlainTextData);
            column.IsInteger = type == AttributeType.Integer;
            column.IsFloat = type == AttributeType.Float;
            column.IsDecimal = type == AttributeType.Decimal;
            column.IsCurrency = type == AttributeType.Currency;
            column.IsBool = type == AttributeType.Boolean;
            column.TextWrapping = displayColumn.TextWrapping;
            column.ContentHorizontalAlignment = displayColumn.HorizontalAlignment;
            column.SetPropertyDirect("FilterViewAttributeID", displayColumn.FilterViewAttribute.ID);
            column.SetPropertyDirect("Sort", displayColumn.Sort);
            column.SetPropertyDirect("Group", displayColumn.Group);
            column.SetPropertyDirect("Visible", displayColumn.Visible);
            column.SetPropertyDirect("DataAddress", displayColumn.FilterViewAttribute.DataAddress);
            // AttributeType uses SetProperty, while the other values here use SetPropertyDirect.
            column.SetProperty("AttributeType", type);
            // Flags is stored as a long number, not as the enum.
            column.SetPropertyDirect("flags", (long)displayColumn.Flags);
            column.SetPropertyDirect("isImageThumbnail", ShouldDocumentAttributeBeDisplayedAsThumbnail(displayColumn));

            ((DisplayColumnList)ResultElement["DisplayColumns"]).Add(column);
            // Records each column's type under its display column ID, so later code can look up
            // the type by that ID.
            TypesByFilterViewAttributeID.Add(displayColumn.ID, type);
        }

        /// <summary>
        /// Writes the start display columns.
        /// </summary>
        public override void WriteStartDisplayColumns()
        {
            // Creates the list only when it is absent, so a second call keeps any columns already
            // added.
            if (!ResultElement.ContainsProperty("DisplayColumns"))
            {
                ResultElement.SetPropertyDirect("DisplayColumns", new DisplayColumnList());
            }
        }

        private bool ShouldUserBeAllowedToCreateObjectsOfClass(IClass cls)
        {
            // An abstract class cannot be created directly, so it allows creation when at least
            // one extension class has the UserDirectiveToCreateObject flag. It returns false if
            // none has it or there are no extensions.
            if (cls.IsAbstract)
            {
                foreach (var extensionClass in cls.GetExtensionClasses(Session))
                {
                    if (extensionClass.IsAnyFlagSet(ClassFlags.UserDirectiveToCreateObject))
                    {
                        return true;
                    }
                }

                return false;
            }
            else
            {
                return cls.GetCanUserDirectCreate(Session);
            }
        }

        private bool ShouldDocumentAttributeBeDisplayedAsThumbnail(Meldanix.WorkView.IFilterDisplayColumn displayColumn)
        {
            // The column is shown as a thumbnail only when its attribute type is
            // DocumentByParentObjectId and its filter view attribute has a filter.
            return displayColumn.AttributeType == AttributeType.DocumentByParentObjectId && displayColumn.FilterViewAttribute.Filter != null;
        }
    }
}
