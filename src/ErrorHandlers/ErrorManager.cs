using System;
using System.Collections.Generic;
using Gartatia.EnterpriseErrorHandler.ConfigurationHandler;
using System.Configuration;

namespace Gartatia.EnterpriseErrorHandler
{
    /// <summary>
    /// 
    /// The class that manages systemwide error handling.
    /// Having installed the errorhandler class using this instance will cause the system wide
    /// errorhandler to take priority - therefore keeping the user muilt messageboxed so to
    /// say
    /// _______________________________________Example Usage___________________________________________________
    /// Example Application can be found in the Errormanagement_Sample project.
    /// Firstly you have to attach the handler. As this causes just one message loop for all potential 
    /// Unhandled exceptions, you only need to do it in the main function.
    /// 
    /// using(ErrorManager.InstallApplicationErrorHandler())
    /// {
    /// 
    ///     //Your Application code here;
    /// 
    /// }
    /// 
    /// This will automatically scan through the config file for policies and store all policies as trigger-worthy
    /// events.
    /// 
    /// Just add another configuration section as follows(pseudo example):
    /// 
    /// 
    /// <errorSubSystem>
    ///       <add Exception="z"> 
    ///         <formatter type="x"></formatter>
    ///         <handler type="y"></handler>
    ///       </add> 
    ///    </errorSubSystem>
    /// 
    ///  i.e conforming to youe configuration section that you have defined in the <configSections> 
    ///  XML element. Ensure that the config file is inthe same directory as the executable otherwise the
    ///  system will not find it. Of course you can write your own configuration handler class too
    /// 
    /// _______________________________________End Example Usage___________________________________________________   
    /// 
    /// 
    /// 
    /// There are two basic types of handlers
    /// 1)Error Handlers - will take an exception and do something with it,
    ///                    e.g. Textual Handler will write to an ASCII file or Event Handler will log to the event
    ///                    viwer
    /// 2)Error Formatters - these will format an exception in a way that is meaningful for the API that they
    /// are writing using i.e the file/eventlog log writer.
    /// 
    /// 
    /// </summary>
    public class ErrorManager : IDisposable
    {
         //global buffer used for formatter output instances.
        internal const int MEMORY_STORE_DEFAULT_SIZE = 4096;
        
        /// <summary>
        /// system wide error configuration
        /// </summary>
        private ErrorSubSystem cfg;

        /// <summary>
        /// List of all memory locations containing attached error handlers
        /// </summary>
        private List<AppDomain> attachedTo;

        /// <summary>
        /// Singleton core program instance
        /// </summary>
        static private ErrorManager Singleton = new ErrorManager();


        /// <summary>
        /// Installs this error handler instance.
        /// </summary>
        public static ErrorManager InstallApplicationErrorHandler()
        {
            // Each call adds another subscription. Installing twice makes every unhandled
            // exception run through the policies twice.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(Singleton.ErrorHandler);
            return Singleton;
        }

        /// <summary>
        /// Uns the install application error handler.
        /// </summary>
        /// <returns></returns>
        public static ErrorManager UnInstallApplicationErrorHandler()
        {
            // Delegate equality compares target and method, so this new delegate removes one
            // matching subscription.
            AppDomain.CurrentDomain.UnhandledException -= new UnhandledExceptionEventHandler(Singleton.ErrorHandler);
            return Singleton;
        }


        /// <summary>
        /// Gets the application error handler.
        /// </summary>
        /// <returns></returns>
        public static ErrorManager GetApplicationErrorHandler()
        {
            // This returns the shared instance without subscribing it.
            return Singleton;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorManager"/> class.
        /// </summary>
        ErrorManager()
        {
            // This constructor runs from the static initializer. Swallowing errors keeps a bad
            // configuration section from surfacing as a TypeInitializationException. cfg is then
            // null and no policy ever runs.
            try
            {
                attachedTo = new List<AppDomain>();

                //load the configuration subsystem
                cfg = ConfigurationManager.GetSection("errorSubSystem") as ErrorSubSystem;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Existing Application's Top-level event handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="arg">The <see cref="System.UnhandledExceptionEventArgs"/> instance containing the event data.</param>
        void ErrorHandler(object sender, UnhandledExceptionEventArgs arg)
        {
        
            //the program may fail gracefully sometimes. 
            try
            {
                // If ExceptionObject is not an Exception, this cast throws and the catch below
                // swallows it.
                Exception Ex = (Exception)arg.ExceptionObject;

                //The aim of this little code flurry is to send the exception upto all the handlers in the
                //thread chain.
                //there is two problems herein. 
                //firstly there is no way for a call-back to influence the thread release protocol in the CLR.
                //Therefore even if this attached handler causes an exit() condition, the CLR will stop the thread.
                //this means that no further callbacks in the list will be invoked
                //there is also nothing we can do about sub-classes ofPlatform invokes - p invokes do not let the clr
                //know that they are about to call managed code.
                //ie wont get to step into the handler
                for (Type current = arg.ExceptionObject.GetType();current != null; current = current.BaseType)
                {
                    // The loop walks from the concrete type up to Object, most derived first. For
                    // an IOException, policies for IOException, SystemException, Exception and
                    // Object are all tried.
                    if (cfg != null)
                    {
                        cfg.invokeRelevantPolicy(current, Ex);
                    }
                }                
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Simulates the error condition.
        /// </summary>
        /// <param name="Ex">The exception.</param>
        public void SimulateErrorCondition(Exception Ex)
        {
            // The false flag marks the simulated exception as non-terminating.
            UnhandledExceptionEventArgs cArgs =new UnhandledExceptionEventArgs(Ex,false);
            // This takes the same path as a real unhandled exception, including the swallowing
            // catch.
            ErrorHandler(this, cArgs);
        }


        #region IDisposable Members

        /// <summary>
        /// This removes a single subscription. The singleton stays usable and can be installed
        /// again.
        /// </summary>
        public void Dispose()
        {
            //on cleanup uninstall error manager (surely just redundant code)
            UnInstallApplicationErrorHandler();
        }

        #endregion
    }
}
