using Meldanix.Common;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Components
{
    /// <summary>
    /// An html representation of an IToolbar component.
    /// </summary>
    internal class ToolbarComponent : HTMLElement
    {
        #region Fields

        /// <summary>
        /// An IToolbar component.
        /// </summary>
        private readonly IToolbar _toolbarComponent;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Constructor for the class.
        /// </summary>
        /// <param name="toolbarComponent">An IToolbar component.</param>
        public ToolbarComponent(
            IToolbar toolbarComponent)
            :
        base("div")
        {
            // A null toolbar is rejected here, although only the role is written in PreRender.
            Guard.VerifyArgumentNotNull(
                toolbarComponent,
                nameof(toolbarComponent));

            _toolbarComponent = toolbarComponent;
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Renders the component with CSS classes and styles.
        /// </summary>
        public override void PreRender()
        {
            base.PreRender();
            // The data role marks this div as an action panel; the other toolbar settings are not
            // used when rendering.
            _data.Add(
                "role",
                "actionPanel");
        }

        #endregion Public Methods
    }
}
