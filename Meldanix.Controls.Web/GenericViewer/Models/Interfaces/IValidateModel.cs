namespace Meldanix.Controls.Web.GenericViewer.Models.Interfaces
{
    /// <summary>
    /// Used in the generic viewer and sibling controls to validate UI inputs from users when performing actions.
    /// For example, in redaction when a user modifies/adds various redaction elements that have
    /// levels assigned to them, we need make sure they are not adding levels on top of one and other that don't exist.
    /// </summary>
    /// <typeparam name="T">Type of model to validate against.</typeparam>
    public interface IValidateModel<T>
    {
        /// <summary>
        /// Validates the model.
        /// </summary>
        /// <param name="modelState">the current model state.</param>
        /// <param name="model">model.</param>
        /// <returns>the updated model state.</returns>
        ModelState ValidateModel(ModelState modelState, T model);
    }
}
