/*
 * Writes a multi-line text report of one exception to the output writer: type name and message,
 * help link, source, whether an inner exception exists, target site, each Data entry, the stack
 * trace, and the inner exception's full text when present. As a configured formatter it is built
 * through its parameterless constructor and writes into a StringWriter whose text is then handed
 * to the handler.
 */
using System;
using System.IO;
using System.Collections;

namespace Gartatia.EnterpriseErrorHandler
{
    class TextFormatter : iErrorFormatter
    {
        #region iErrorFormatter Members

        public void FormatException(ErrorFormatterArgs Args)
        {
            //lazy access to the textstream
            TextWriter cOutput=Args.OutStream;
            
            cOutput.WriteLine(string.Format("Error Thrown {0}\r\n Msg:{1}", Args.Ex.GetType().Name, Args.Ex.Message));
            // Null values such as a missing HelpLink print as empty text through these format
            // arguments.
            cOutput.Write(" Help: {0}\r\n", Args.Ex.HelpLink);
            cOutput.Write(" Source: {0}\r\n", Args.Ex.Source);
            cOutput.Write(" HasInnerException: {0}\r\n", (Args.Ex.InnerException!=null).ToString());
            cOutput.Write(" TargetSite: {0}\r\n", Args.Ex.TargetSite);

            //any custom data the programmer may deem fit to send
            foreach (DictionaryEntry DataObject in Args.Ex.Data)
            {
                cOutput.WriteLine(string.Format("    Key=Value:{0}={1}|", DataObject.Key.ToString(), DataObject.Value.ToString()));
            }

            cOutput.WriteLine("\r\nStackTrace:");
            cOutput.WriteLine(Args.Ex.StackTrace);
            if (Args.Ex.InnerException != null)
            {
                cOutput.WriteLine("\r\nInnerException ---");
                cOutput.WriteLine(Args.Ex.InnerException.ToString());
            }
            // The trailing blank lines keep reports apart when appended to one log file.
            cOutput.WriteLine("\r\n\r\n");
        }

        #endregion
    }
}
