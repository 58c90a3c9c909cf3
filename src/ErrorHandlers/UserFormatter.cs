/*
 * Writes only the exception message after a fixed prefix, omitting the type, stack trace and other
 * details TextFormatter prints.
 */
using System;

namespace Gartatia.EnterpriseErrorHandler
{
    class UserFormatter : iErrorFormatter
    {
        #region iErrorFormatter Members

        public void FormatException(ErrorFormatterArgs Args)
        {
            //lazy access to the textstream
            System.IO.TextWriter cOutput=Args.OutStream;

            cOutput.WriteLine(string.Format("Error occured {0}",Args.Ex.Message));
        }

        #endregion
    }
}
