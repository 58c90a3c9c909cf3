using System;

namespace Gartatia.EnterpriseErrorHandler.Tests
{
    /// <summary>
    /// An application's own formatter, named in App.config, that writes its Prefix before the message
    /// </summary>
    public class PrefixFormatter : iErrorFormatter
    {
        private string cPrefix;

        public string Prefix
        {
            get { return cPrefix; }
            set { cPrefix = value; }
        }

        public void FormatException(ErrorFormatterArgs Args)
        {
            // No newline is written, so the text is exactly the prefix plus the message.
            Args.OutStream.Write(cPrefix + Args.Ex.Message);
        }
    }

    /// <summary>
    /// An application's own handler, named in App.config, that keeps its Channel and the formatted text
    /// </summary>
    public class RecordingHandler : ErrorHandlerBase
    {
        /// <summary>
        /// Static so the test can read what the configured instance received; all tests share it.
        /// </summary>
        public static string Received;

        private string cChannel;

        public RecordingHandler(ErrorWriterConstructorArgs Args) : base(Args)
        {
        }

        public string Channel
        {
            get { return cChannel; }
            set { cChannel = value; }
        }

        public override void doErrorProcessing(ErrorHandlerArgs Args)
        {
            // Unlike ErrorMsgBxWriter, this does not call the base processing.
            Received = cChannel + "|" + Args.FormattedStream.ReadToEnd();
        }
    }
}
