using System;
using Gartatia.EnterpriseErrorHandler;

namespace Errormanagement_Sample
{
    /// <summary>
    /// Example application: installs the error manager and leaves an exception unhandled,
    /// so that the policies in App.config handle it.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            // The exception leaves this block unhandled; the sample's test expects a non-zero exit
            // code and the message in the sample's log.
            using (ErrorManager.InstallApplicationErrorHandler())
            {
                //Your Application code here;
                throw new ApplicationException(string.Join(" ", args));
            }
        }
    }
}
