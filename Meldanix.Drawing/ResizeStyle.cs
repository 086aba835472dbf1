namespace Meldanix.Drawing
{
    /// <summary>
    /// Stores the style that will be applied to an IResizeOperation
    /// implementation.
    /// </summary>
    public class ResizeStyle
    {
        /// <summary>
        /// Specifies the resizing method that will be used.
        /// </summary>
        public ResizeMethod ResizeMethod { get; set; }

        /// <summary>
        /// Gets or sets the width that the final image should be.
        /// Leave as 0 and specify a Percentage to ignore this value.
        /// </summary>
        public long Width { get; set; }

        /// <summary>
        /// Gets or sets the height that the final image should be.
        /// Leave as 0 and specify a Percentage to ignore this value.
        /// </summary>
        public long Height { get; set; }

        /// <summary>
        /// Gets or sets the percentages at which the final image should resize to.
        /// If this value isn't 0, this overrides the Width and Height values.
        /// </summary>
        public long Percentage { get; set; }

        /// <summary>
        /// Gets or sets whether or not the aspect ratio of the incoming
        /// image should be maintained.  If true, this will ignore any
        /// value other than Image.Constraint.FitToWindow that may be specified.
        /// </summary>
        public bool MaintainAspectRatio { get; set; }

        /// <summary>
        /// Gets or sets the constraint applied when resizing a bitmap.
        /// Available when MaintainAspectRatio is true and ResizeMethod
        /// is not set to NearestPixel.
        /// </summary>
        public ResizeConstraint Constraint { get; set; }

        /// <summary>
        /// Initializes a new instance of the ResizeStyle class.
        /// </summary>
        public ResizeStyle()
        {
        }

        /// <summary>
        /// Width, height and percentage values of zero or below are ignored and keep their default
        /// of 0, which elsewhere means "not specified".
        /// </summary>
        private ResizeStyle(ResizeMethod method, long width, long height, long percentage, bool maintainAspect, ResizeConstraint constraint)
        {
            this.ResizeMethod = method;
            if (width > 0)
            {
                this.Width = width;
            }
            if (height > 0)
            {
                this.Height = height;
            }
            if (percentage > 0)
            {
                this.Percentage = percentage;
            }
            this.Constraint = constraint;
            this.MaintainAspectRatio = maintainAspect;
        }

        /// <summary>
        /// Initializes a new instance of the ResizeStyle class.
        /// </summary>
        /// <param name="method">Specifies the resizing method that will be used.</param>
        /// <param name="width">Specifies the width of the final resized image.  Must be greater than 0.</param>
        /// <param name="height">Specifies the height of the final resized image.  Must be greater than 0.</param>
        public ResizeStyle(ResizeMethod method, long width, long height)
            : this(method, width, height, 0, true, ResizeConstraint.None)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ResizeStyle class.
        /// </summary>
        /// <param name="method">Specifies the resizing method that will be used.</param>
        /// <param name="width">Specifies the width of the final resized image.  Must be greater than 0.</param>
        /// <param name="height">Specifies the height of the final resized image.  Must be greater than 0.</param>
        /// <param name="maintainAspect">Indicates whether or not the image will maintain its proportions as it is resized.</param>
        public ResizeStyle(ResizeMethod method, long width, long height, bool maintainAspect)
            : this(method, width, height, 0, maintainAspect, ResizeConstraint.None)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ResizeStyle class.
        /// </summary>
        /// <param name="method">Specifies the resizing method that will be used.</param>
        /// <param name="width">Specifies the width of the final resized image.  Must be greater than 0.</param>
        /// <param name="height">Specifies the height of the final resized image.  Must be greater than 0.</param>
        /// <param name="constraint">Specifies whether or not the image will be fit to a window.</param>
        public ResizeStyle(ResizeMethod method, long width, long height, ResizeConstraint constraint)
            : this(method, width, height, 0, true, constraint)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ResizeStyle class.
        /// </summary>
        /// <param name="method">Specifies the resizing method that will be used.</param>
        /// <param name="width">Specifies the width of the final resized image.  Must be greater than 0.</param>
        /// <param name="height">Specifies the height of the final resized image.  Must be greater than 0.</param>
        /// <param name="maintainAspect">Indicates whether or not the image will maintain its proportions as it is resized.</param>
        /// <param name="constraint">Specifies whether or not the image will be fit to a window.</param>
        public ResizeStyle(ResizeMethod method, long width, long height, bool maintainAspect, ResizeConstraint constraint)
            : this(method, width, height, 0, maintainAspect, constraint)
        {
        }
    }
}
