using System;
using System.IO;

namespace Gartatia.EnterpriseErrorHandler
{
    /// <summary>
    /// All error handlers must implement this interface
    /// </summary>
    interface iErrorHandler
    {
        /// <summary>
        /// The implentation of this method should take the exception on its own thread
        /// and carry out whatever action it has been designed for.
        /// </summary>
        /// <param name="Args">The Error Handler parameters object</param>
        void doErrorProcessing(ErrorHandlerArgs Args);
    }

    /// <summary>
    /// Stores the constructor arguments to be passed to an error handler
    /// when calling its constructor - to allow customisation of the internals
    /// of the error handler.
    /// </summary>
    public class ErrorWriterConstructorArgs{    
        /// <summary>
        /// With an internal constructor, only this assembly creates instances. Handlers receive an
        /// empty one at construction.
        /// </summary>
        internal ErrorWriterConstructorArgs() { }
    }
    
    /// <summary>
    /// Contains the arguments to be passed to the doErrorProcessing method of an ErrorHandler object
    /// </summary>
    public class ErrorHandlerArgs
    {
        /// <summary>
        /// The StringReader to ready the formatted exception from
        /// </summary>
        public StringReader FormattedStream;

        /// <summary>
        /// The Raw Exception Object to process
        /// </summary>
        public Exception Ex;

        /// <summary>
        /// ErrorPolicy sets both fields before calling doErrorProcessing.
        /// </summary>
        internal ErrorHandlerArgs(){}
    }
}
