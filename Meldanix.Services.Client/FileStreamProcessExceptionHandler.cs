namespace Meldanix.Services.Client
{
    /// <summary>
    /// Called when a file stream process fails; setting <see cref="FileStreamExceptionArgs.Handled"/>
    /// keeps the exception from being thrown.
    /// </summary>
    public delegate void FileStreamProcessExceptionHandler(object sender, FileStreamExceptionArgs args);
}
