namespace Meldanix.Workflow.Providers {
    /// <summary>
    /// Provides forms.
    /// </summary>
    public interface IUserFormProvider {
        /// <summary>
        /// Retrieves the form properties for a specified ID.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <param name="id">The id of the form to retrieve.</param>
        /// <returns>The requested form.</returns>
        IUserForm GetUserForm(string dataSourceName, long id);

        /// <summary>
        /// Retrieves all of the forms.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <returns>All of the forms.</returns>
        ICoreObjectList<IUserForm> GetUserForms(string dataSourceName);
    }
}
