using System;
using System.Windows.Forms;

namespace Gartatia.EnterpriseErrorHandler
{
    /// <summary>
    /// The object to which all message box based output errors can be steered
    /// </summary>
    class ErrorMsgBxWriter : ErrorHandlerBase
    {
        
        /// <summary>
        /// Creates an object to use the message box for output
        /// </summary>
        /// <param name="Args">The object which stores the constructor arguments</param>
        public ErrorMsgBxWriter(ErrorWriterConstructorArgs Args)
            : base(Args)
        {
        }

        #region iErrorHandler Members
        /// <summary>
        /// Attempt to write to the user using a message box
        /// </summary>
        /// <param name="Args">Error Handling Arguments</param>
        public override void doErrorProcessing(ErrorHandlerArgs Args)
        {
            // The base processing runs first; the formatted stream is then read to its end from
            // its current position.
            base.doErrorProcessing(Args);

            String FormattedText = Args.FormattedStream.ReadToEnd();
            // Show blocks until the user closes the box; the test closes it with a timer.
            MessageBox.Show(FormattedText, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        #endregion
    }
}
