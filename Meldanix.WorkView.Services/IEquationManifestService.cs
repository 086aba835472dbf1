namespace Meldanix.WorkView.Services
{
    /// <summary>
    /// Checks an equation and reports what is wrong with it.
    /// </summary>
    public interface IEquationManifestService
    {
        string ValidateEquation(string equation);
    }
}
