namespace Gartatia.EnterpriseErrorHandler
{
    /// <summary>
    /// The Base class used by all error handlers
    /// </summary>
    public abstract class ErrorHandlerBase : iErrorHandler
    {
        /// <summary>
        /// 'Sub'classes will have their own specific constructor arguments 
        /// </summary>
        /// <param name="Args"></param>
        public ErrorHandlerBase(ErrorWriterConstructorArgs Args) 
        {
            
        }

        
        #region iErrorHandler Members
        /// <summary>
        /// The implentation of this method should take the exception on its own thread
        /// and carry out whatever action it has been designed for.
        /// </summary>
        /// <param name="Args">The Error Handler parameters object</param>
        public virtual void doErrorProcessing(ErrorHandlerArgs Args)
        {
        }

        #endregion
    }
}
