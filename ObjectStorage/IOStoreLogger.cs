namespace ObjectStorage
{
    /// <summary> 
    /// A generic logger to be used to write diagnostic messages 
    /// </summary>
    public interface IOStoreLogger
    {
        /// <summary> Write an error message. </summary>
        void WriteError(string message, params object[] formatValues);

        /// <summary> Write a message that will only be logged if the logger is verbose. </summary>
        void WriteMessage(string message, params object[] formatValues);
    }
}
