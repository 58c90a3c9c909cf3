using System;

namespace Gartatia.EnterpriseErrorHandler
{
    /// <summary>
    /// All Error manager custom error formatters must implement this interface
    /// </summary>
    public interface iErrorFormatter
    {
        /// <summary>
        /// This method formats an exception for use by ErrorHandler objects
        /// </summary>
        /// <param name="Args">The exception to format</param>
        void FormatException(ErrorFormatterArgs Args);
    }

    /// <summary>
    /// An object to hold parameters for the FormatException Method
    /// </summary>
    public class ErrorFormatterArgs
    {
        /// <summary>
        /// The output stream to output the formatted exception information to
        /// </summary>
        public System.IO.StringWriter OutStream;

        /// <summary>
        /// The Exception object to output information about.
        /// </summary>
        public Exception Ex;

        /// <summary>
        /// With an internal constructor, only this assembly creates instances. ErrorPolicy reads
        /// the buffer behind OutStream after FormatException returns.
        /// </summary>
        internal ErrorFormatterArgs() { }
    }
}
