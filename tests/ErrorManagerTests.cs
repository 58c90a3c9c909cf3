/*
 * Hands exceptions to the shared ErrorManager through SimulateErrorCondition and checks what the
 * configured policies leave behind: log files, a local event log, a message box's text or a static
 * field on the application's own handler. Most tests first delete the log file they assert on, so
 * a file that is missing or holds text can only come from the current simulated exception. Tests
 * run the real sample executable under mono to see an exception that is truly unhandled.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Gartatia.EnterpriseErrorHandler.Tests
{
    /// <summary>
    /// The tests raise exception types that the policies in App.config name, each writing to its own log file.
    /// The tests share the ErrorManager singleton and the log files, so they run one at a time in this class.
    /// </summary>
    public class ErrorManagerTests
    {
        #region Helpers
        /// <summary>
        /// Hands the exception to the installed error manager, as an application does.
        /// </summary>
        static void Simulate(Exception Ex)
        {
            ErrorManager.GetApplicationErrorHandler().SimulateErrorCondition(Ex);
        }

        /// <summary>
        /// Deletes a log file left by an earlier run and returns its name.
        /// </summary>
        static string Fresh(string Filename)
        {
            // File.Delete does not throw when the file is absent, so a first run with no old log
            // works the same.
            File.Delete(Filename);
            return Filename;
        }
        #endregion

        [Fact]
        public void InstalledHandlerWritesTheUnhandledExceptionOfTheSample()
        {
            string Folder = AppDomain.CurrentDomain.BaseDirectory;
            string Log = Fresh(Path.Combine(Folder, "Errormanagement_Sample.log"));
            // The sample joins its arguments with spaces, so these two arguments become the
            // exception message "left unhandled".
            ProcessStartInfo Start = new ProcessStartInfo("mono", "Errormanagement_Sample.exe left unhandled");
            Start.WorkingDirectory = Folder;
            Start.UseShellExecute = false;
            Start.RedirectStandardError = true;
            // Gives the child process a local event log store in the test folder rather than the
            // system one.
            Start.EnvironmentVariables["MONO_EVENTLOG_TYPE"] = "local:" + Path.Combine(Folder, "sample-eventlog");

            using (Process Sample = Process.Start(Start))
            {
                // Draining standard error before WaitForExit keeps the child from blocking on a
                // full pipe.
                Sample.StandardError.ReadToEnd();
                Sample.WaitForExit();
                // The handler records the exception, but the exception still ends the process with
                // a failing exit code.
                Assert.NotEqual(0, Sample.ExitCode);
            }
            // The "Msg:" prefix is the text formatter's label for the message, as the full report
            // test also checks.
            Assert.Contains("Msg:left unhandled", File.ReadAllText(Log));
        }

        [Fact]
        public void PoliciesOfTheTypeAndItsBaseTypesRunAndNoOther()
        {
            // sibling.log is deleted too, so its absence below shows that its policy did not run
            // for this type.
            Fresh("leaf.log");
            Fresh("base.log");
            Fresh("sibling.log");

            //the policy before them whose Exception type does not resolve is passed over
            Simulate(new ArgumentOutOfRangeException("p", "dispatched"));

            Assert.Contains("dispatched", File.ReadAllText("leaf.log"));
            Assert.Contains("dispatched", File.ReadAllText("base.log"));
            Assert.False(File.Exists("sibling.log"));
        }

        [Fact]
        public void ClearDropsThePoliciesAddedBeforeIt()
        {
            Fresh("cleared.log");

            Simulate(new FormatException("cleared"));

            // A FormatException policy exists in the config, but a clear entry after it drops it,
            // so no file is written.
            Assert.False(File.Exists("cleared.log"));
        }

        [Fact]
        public void RemoveDropsThePoliciesOfItsExceptionAddedBeforeIt()
        {
            Fresh("removed.log");
            Fresh("base.log");

            Simulate(new ArgumentNullException("x", "sim message"));

            // removed.log is not written because that policy was dropped, yet base.log still gets
            // the entry through a base type's policy.
            Assert.False(File.Exists("removed.log"));
            Assert.Contains("sim message", File.ReadAllText("base.log"));
        }

        [Fact]
        public void PolicyWrittenWithEndTagsKeepsItsHandler()
        {
            Fresh("endtag.log");

            Simulate(new IndexOutOfRangeException("end tags"));

            Assert.Contains("Error occured end tags", File.ReadAllText("endtag.log"));
        }

        [Fact]
        public void TextFormatterWritesTheFullReport()
        {
            Fresh("text.log");
            Exception Thrown = null;
            // Throwing and catching gives the exception a stack trace naming this method, which
            // the report check on the method name depends on.
            try
            {
                Exception Ex = new InvalidCastException("outer message", new FormatException("inner message"));
                Ex.Data["answer"] = 42;
                throw Ex;
            }
            catch (InvalidCastException Caught)
            {
                Thrown = Caught;
            }

            Simulate(Thrown);

            string Report = File.ReadAllText("text.log");
            Assert.Contains("Error Thrown InvalidCastException", Report);
            Assert.Contains("Msg:outer message", Report);
            Assert.Contains("HasInnerException: True", Report);
            // Each Data entry is written as key=value followed by a bar, so answer with 42 gives
            // "answer=42|".
            Assert.Contains("Key=Value:answer=42|", Report);
            Assert.Contains("StackTrace:", Report);
            Assert.Contains("TextFormatterWritesTheFullReport", Report);
            Assert.Contains("InnerException ---", Report);
            Assert.Contains("System.FormatException: inner message", Report);
        }

        [Fact]
        public void UserFormatterWritesTheMessage()
        {
            Fresh("user.log");

            Simulate(new NotImplementedException("for the user"));

            // Trim drops the line break the writer adds after the formatted text.
            Assert.Equal("Error occured for the user", File.ReadAllText("user.log").Trim());
        }

        [Fact]
        public void TextWriterAppendsToItsFile()
        {
            File.WriteAllText("user.log", "earlier entry" + Environment.NewLine);

            Simulate(new NotImplementedException("later entry"));

            string[] Lines = File.ReadAllLines("user.log");
            // The earlier line is still first, so the writer appends to the file and does not
            // overwrite it.
            Assert.Equal("earlier entry", Lines[0]);
            Assert.Equal("Error occured later entry", Lines[1]);
        }

        [Fact]
        public void EventWriterWritesTheEntryToTheEventLog()
        {
            // A new folder for each run makes the event log start empty, which Assert.Single
            // relies on.
            string Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Folder);
            try
            {
                Simulate(new TimeoutException("to the event log"));

                EventLogEntryCollection Entries = new EventLog("EnterpriseErrorTests").Entries;
                Assert.Single(Entries);
                Assert.Equal("Error occured to the event log", Entries[0].Message.Trim());
                Assert.Equal(EventLogEntryType.Warning, Entries[0].EntryType);
            }
            finally
            {
                // Runs even when an assertion fails, so later tests do not inherit this event log
                // store or its folder.
                Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", null);
                Directory.Delete(Folder, true);
            }
        }

        [Fact]
        public void MessageBoxWriterShowsTheTextTitledError()
        {
            string Title = null;
            string Text = null;
            // A Windows Forms timer ticks through the message loop that the modal message box
            // runs, so it fires while Simulate is still blocked.
            Timer Closer = new Timer();
            Closer.Interval = 200;
            Closer.Tick += delegate
            {
                foreach (Form Box in Application.OpenForms)
                {
                    Title = Box.Text;
                    //Mono's message box keeps its text in this field
                    Text = (string)Box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Box);
                    // Stopping before Close keeps a later tick from reading a form that is being
                    // closed.
                    Closer.Stop();
                    Box.Close();
                    return;
                }
            };
            Closer.Start();

            Simulate(new DivideByZeroException("in a box"));

            Closer.Dispose();
            Assert.Equal("Error", Title);
            Assert.Equal("Error occured in a box", Text.Trim());
        }

        [Fact]
        public void ApplicationsOwnFormatterAndHandlerAreCreatedAndCalled()
        {
            // Received is static and survives between tests, so it is reset before this one.
            RecordingHandler.Received = null;

            Simulate(new NotSupportedException("own types"));

            // App.config sets Channel to "config" and Prefix to "own:", so the handler records
            // "config" + "|" + "own:" + "own types".
            Assert.Equal("config|own:own types", RecordingHandler.Received);
        }

        [Fact]
        public void PolicyWithAFormatterThatIsNoFormatterEndsInsideTheManager()
        {
            Fresh("invalid.log");

            //"Invalid Error Policy Settings" is thrown before the handler and caught by ErrorManager
            Simulate(new KeyNotFoundException("bad policy"));

            // No file shows that the handler never ran once the policy's formatter could not be
            // used.
            Assert.False(File.Exists("invalid.log"));
        }
    }
}
