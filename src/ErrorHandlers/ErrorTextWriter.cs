using System;
using System.IO;

namespace Gartatia.EnterpriseErrorHandler
{
    /// <summary>
    /// Writes the exception to a text file
    /// </summary>
    class ErrorTextWriter : ErrorHandlerBase
    {
        
        /// <summary>
        /// The name of the output file
        /// </summary>
        private string cFilename;
                
        /// <summary>
        /// Creates an object to write text-based trace information to a log File
        /// </summary>
        /// <param name="Args">The object which stores the constructor arguments</param>
        public ErrorTextWriter(ErrorWriterConstructorArgs Args) : base(Args)
        {
            
        }


        /// <summary>
        /// Gets or sets the filename.
        /// </summary>
        /// <value>The filename.</value>
        public string Filename
        {
            get { return cFilename; }
            // string.ToString returns the same string. A null value throws here.
            set { cFilename = value.ToString(); }
        }

        
        #region iErrorHandler Members
        /// <summary>
        /// Attempt to write to the system log file.
        /// </summary>
        /// <param name="Args">Error Handling Arguments</param>
        public override void doErrorProcessing(ErrorHandlerArgs Args)
        {
            // The base implementation does nothing.
            base.doErrorProcessing(Args);

            //Wrap Stream writer around file system
            FileStream     cFileStream =new System.IO.FileStream(cFilename,System.IO.FileMode.Append);
            // FileMode.Append creates the file when missing and writes at its end, so entries
            // accumulate across calls.
            StreamWriter cStreamWriter =new System.IO.StreamWriter(cFileStream);
                    
            // Closing the StreamWriter flushes it and also closes the FileStream beneath it.
            try
            {
                String FormattedText = Args.FormattedStream.ReadToEnd();
                    cStreamWriter.WriteLine(FormattedText);
            }
            finally
            {
                //Close the file.
                cStreamWriter.Close();
            }
        }

        #endregion
    }
}
