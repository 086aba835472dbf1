/*
 * A data source parameter whose value is a fixed string kept in view state, so it survives
 * postbacks; evaluating it returns that string.
 */
namespace Meldanix.Controls.Web.DataSources
{
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public class StaticParameter : Parameter
    {
        #region Constructors (3) 

        public StaticParameter()
        {
        }

        public StaticParameter(string name, string value) : base(name)
        {
            this.Value = value;
        }

        public StaticParameter(string name, TypeCode type, string value) : base(name, type)
        {
            this.Value = value;
        }

        /// <summary>
        /// Used by Clone, so a copy keeps the name and type from the base and the value from the
        /// original.
        /// </summary>
        protected StaticParameter(StaticParameter original) : base(original)
        {
            this.Value = original.Value;
        }

        #endregion Constructors 

        #region Properties (1) 

        /// <summary>
        /// Gets or sets the value for the static parameter.
        /// </summary>
        /// <value>The value.</value>
        public string Value
        {
            // An unset value reads as an empty string, never null.
            get { return ViewState["Value"] as string ?? string.Empty; }
            set
            {
                ViewState["Value"] = value;
                // Signals the change, so a data source using this parameter can know its selection
                // parameters changed.
                OnParameterChanged();
            }
        }

        #endregion Properties 

        #region Methods (2) 

        protected override Parameter Clone()
        {
            return new StaticParameter(this);
        }

        protected override object Evaluate(HttpContext context, Control control)
        {
            // Returns null when the context has no request; otherwise it returns the stored
            // string, ignoring the control.
            if (context.Request == null)
                return null;
            return Value;
        }

        #endregion Methods 
    }
}
