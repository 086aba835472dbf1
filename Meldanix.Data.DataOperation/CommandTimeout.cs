/*
 * Holds a command timeout in seconds that never drops below 300.
 */
namespace Meldanix.Data.DataOperation
{
    internal class CommandTimeout
    {
        internal const int DEFAULT_COMMAND_TIMEOUT = 300;
        private int _timeout = DEFAULT_COMMAND_TIMEOUT;

        public int Timeout
        {
            get
            {
                return _timeout;
            }
            set
            {
                // Any value at or below the default is replaced by it: setting 60 stores 300, and
                // setting 600 stores 600.
                if (value <= DEFAULT_COMMAND_TIMEOUT)
                {
                    _timeout = DEFAULT_COMMAND_TIMEOUT;
                }
                else
                {
                    _timeout = value;
                }
            }
        }
    }
}
