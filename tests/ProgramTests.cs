/*
 * Tests that start the real main window with a port saved in Settings, click its buttons and
 * answer its modal port dialog while pumping the message loop on the test thread. Private state
 * such as the controller's current port, action and timer is read through reflection. Tests run
 * one at a time because they share Settings.Default, the registry key and the one thread's message
 * loop.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using PS200ConfigManager;
using Settings = PS200ConfigManager.Properties.Settings;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Drives the program's forms as a user would, on this thread's message loop.</summary>
    public static class Ui
    {
        /// <summary>Runs the message loop until done() or the time is up.</summary>
        public static bool Pump(Func<bool> done, double seconds)
        {
            var watch = Stopwatch.StartNew();
            // done() is checked before each pass, so a condition that already holds returns
            // without pumping.
            while (!done() && watch.Elapsed.TotalSeconds < seconds)
            {
                // WinForms timers, including the Answer timers and the instrument's timer, tick
                // only when messages are processed here.
                Application.DoEvents();
                Thread.Sleep(10);
            }
            // Checks once more so a condition met during the last pass still counts as success.
            return done();
        }

        /// <summary>
        /// Answers each modal dialog of type T as it opens (the timer ticks inside its loop).
        /// </summary>
        public static System.Windows.Forms.Timer Answer<T>(Action<T> answer) where T : Form
        {
            // This Windows Forms timer ticks on the message loop of the thread that created it.
            // ShowDialog runs a nested loop on that same thread, so the timer still ticks while
            // the click that opened the dialog is blocked.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Only a visible dialog is answered, and the answer runs again every 50 ms for as
                // long as that dialog stays open. Disposing the returned timer, as the using
                // blocks do, stops it.
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (dialog != null) answer(dialog);
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// Finds the control by name among the form's direct children. A name that is missing, or a
        /// control that is not a Button, throws.
        /// </summary>
        public static void Click(Form form, string button)
        {
            ((Button)form.Controls[button]).PerformClick();
        }

        public static string Status(Form form)
        {
            return form.Controls["lblStatus"].Text;
        }

        public static object Field(object owner, string name)
        {
            // Only private instance fields declared on the runtime type are searched. A wrong name
            // gives a null FieldInfo, so GetValue throws.
            return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }
    }

    /// <summary>The program started with a saved port; disposing it stops its timer and closes it.</summary>
    public sealed class RunningProgram : IDisposable
    {
        public readonly MainForm Form;
        public readonly object Instrument;   // the form's InstrumentController

        public RunningProgram(string savedPort)
        {
            // The port is saved before MainForm is built, so startup finds it already stored.
            Settings.Default.portNumber = savedPort;
            Settings.Default.Save();
            Form = new MainForm();
            Form.Show();
            // Lets the Load and Shown handlers run before the controller's fields are read.
            Application.DoEvents();
            Instrument = Ui.Field(Ui.Field(Form, "_controller"), "instController");
        }

        public string Status { get { return Ui.Status(Form); } }

        public void Dispose()
        {
            ((System.Windows.Forms.Timer)Ui.Field(Instrument, "aTimer")).Stop();
            Form.Dispose();
        }
    }

    public class ProgramStartTests
    {
        [Fact]
        public void StartShowsWindowMakesSettingsFolderAndReopensSavedPort()
        {
            // Removing the folder first makes the later assertion show that startup creates it.
            if (Directory.Exists(Settings.Default.filePath)) Directory.Delete(Settings.Default.filePath, true);
            using (var program = new RunningProgram("/dev/ttySAVED"))
            {
                Assert.True(program.Form.Visible);
                Assert.Equal("Idle", program.Status);
                Assert.True(Directory.Exists(Settings.Default.filePath));
                Assert.Equal("/dev/ttySAVED", Ui.Field(program.Instrument, "currentPort"));
            }
        }

        [Fact]
        public void PortDialogListsRegistryVcpPortsAndOkSavesWhileCancelKeeps()
        {
            // Writing under HKLM opens or creates the key with write access. The values are added
            // only after the program starts, so only the dialog can pick them up.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"HARDWARE\DEVICEMAP\SERIALCOMM"))
            using (var program = new RunningProgram(""))
            {
                key.SetValue(@"\Device\VCP7", "/dev/ttyT7");
                key.SetValue(@"\Device\Serial7", "/dev/ttyS7");
                try
                {
                    using (var dialog = new SelectPort())
                    {
                        dialog.Show();
                        Assert.Contains("/dev/ttyT7", dialog.cboPorts.Items.Cast<string>());
                        // Only the VCP device entries are offered, and the Serial one is filtered
                        // out.
                        Assert.DoesNotContain("/dev/ttyS7", dialog.cboPorts.Items.Cast<string>());
                        key.SetValue(@"\Device\VCP8", "/dev/ttyT8");
                        // The list is built when the dialog is shown, so a port added afterwards
                        // stays absent until Refresh.
                        Assert.DoesNotContain("/dev/ttyT8", dialog.cboPorts.Items.Cast<string>());
                        Ui.Click(dialog, "btnRefresh");
                        Assert.Contains("/dev/ttyT8", dialog.cboPorts.Items.Cast<string>());
                    }

                    // PerformClick on btnPort blocks in ShowDialog until the timer answers. OK
                    // must save the port and set the controller's action to FIND.
                    using (Ui.Answer<SelectPort>(d => { d.cboPorts.SelectedItem = "/dev/ttyT8"; Ui.Click(d, "btnOK"); }))
                        Ui.Click(program.Form, "btnPort");
                    Assert.Equal("/dev/ttyT8", Settings.Default.portNumber);
                    Assert.Equal("FIND", Ui.Field(program.Instrument, "currentAction").ToString());

                    using (Ui.Answer<SelectPort>(d => { d.cboPorts.SelectedItem = "/dev/ttyT7"; Ui.Click(d, "btnCancel"); }))
                        Ui.Click(program.Form, "btnPort");
                    // Cancel leaves the port saved by the previous OK in place.
                    Assert.Equal("/dev/ttyT8", Settings.Default.portNumber);
                }
                finally
                {
                    // DeleteValue with false does not throw for a missing value, so cleanup works
                    // even if the test failed early.
                    foreach (string name in new[] { @"\Device\VCP7", @"\Device\Serial7", @"\Device\VCP8" })
                        key.DeleteValue(name, false);
                }
            }
        }

        [Fact]
        public void InstrumentLostDuringReadShowsErrorAndEndsTheTransfer()
        {
            var instrument = new StandIn();
            using (var program = new RunningProgram(instrument.Port))
            {
                Ui.Click(program.Form, "btnRead");
                Assert.True(Ui.Pump(() => program.Status == "Reading configuration", 20));
                instrument.Dispose();
                Assert.True(Ui.Pump(() => program.Status == "Error", 20));
                Assert.True(program.Form.Controls["btnRead"].Enabled);
                object tester = Ui.Field(program.Instrument, "testInst");
                // A null InstComplete field means no handler is still attached, so the transfer
                // has been torn down.
                Assert.Null(Ui.Field(tester, "InstComplete"));
            }
        }

        [Fact]
        public void NoInstrumentFailsSixTimesThenAsksForPort()
        {
            using (var program = new RunningProgram("/dev/ttyNOTHING"))
            {
                string statusAtDialog = null;
                var watch = Stopwatch.StartNew();
                TimeSpan atDialog = TimeSpan.Zero;
                // The answer records the status and elapsed time at the moment the dialog appears,
                // then cancels it.
                using (Ui.Answer<SelectPort>(d => { statusAtDialog = program.Status; atDialog = watch.Elapsed; Ui.Click(d, "btnCancel"); }))
                {
                    Ui.Click(program.Form, "btnWrite");
                    // The 40 s limit leaves room above the expected 24 s of retries.
                    Assert.True(Ui.Pump(() => statusAtDialog != null, 40));
                }
                Assert.Equal("Ensure instrument is connected and select action", statusAtDialog);
                // Each try waits 4 s (40 ticks of 100 ms) for a reply: six tries take 24 s.
                Assert.InRange(atDialog.TotalSeconds, 22, 30);
            }
        }
    }
}
