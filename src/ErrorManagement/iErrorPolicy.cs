using System;

namespace Gartatia.EnterpriseErrorHandler
{
    /// <summary>
    /// All policy objects must implement this interface
    /// </summary>
    interface iErrorPolicy
    {
        /// <summary>
        /// Gets the type of the trigger exception.
        /// </summary>
        /// <returns></returns>
        Type GetTriggerExceptionType();

        /// <summary>
        /// Invokes the specific formatter and handler objects to handle this specific exception
        /// </summary>
        void ApplyInternalHandlerTo(Exception Error);
    }
}
