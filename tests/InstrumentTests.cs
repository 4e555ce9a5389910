using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;
using EncodedFileLib;
using IPortOperationLib;
using PortOpsInstrumentLib;
using TestPS200CMLib;

namespace Tests
{
    /// <summary>
    /// The instrument's stand-in (stubs/Instrument) behind a socat pseudo-terminal. The test
    /// process opens that with Mono's SerialPort, so it runs with stubs/ptyshim.so preloaded.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        public static readonly string Root = FindRoot();
        public readonly string Port = "/tmp/ps200-test-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        readonly string held = Path.GetTempFileName();
        readonly Process socat;

        static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "PS200ConfigManager.sln"))) dir = Path.GetDirectoryName(dir);
            return dir;
        }

        public StandIn(string values = null)
        {
            string stub = Path.Combine(Root, "stubs", "Instrument");
            socat = Process.Start(new ProcessStartInfo("socat", string.Format(
                "PTY,link={0},raw,echo=0 \"EXEC:mono {1}/bin/Debug/Instrument.exe {2}\"",
                Port, stub, values ?? Path.Combine(stub, "instrument.txt"))) { UseShellExecute = false, EnvironmentVariables = { { "PS200_HELD", held } } });
            Assert.True(SpinWait.SpinUntil(() => File.Exists(Port), 10000), "socat made no pseudo-terminal");
        }

        /// <summary>The value the stand-in holds for a test (and sensor) after its last write.</summary>
        public string Held(string test, int sensor = 1)
        {
            string name = test + (Regex.IsMatch(File.ReadAllText(held), "^" + test + " @", RegexOptions.Multiline) ? " @ " + sensor : "") + " = ";
            return File.ReadAllLines(held).Single(l => l.StartsWith(name)).Substring(name.Length);
        }

        public void Dispose()
        {
            if (!socat.HasExited) socat.Kill();
            socat.WaitForExit();
        }
    }

    /// <summary>
    /// TestPS200CM on PortOpsInstrument and the stand-in, joined as InstrumentController joins
    /// them; Step runs one request and the tester's timer until InstComplete or InstFail.
    /// </summary>
    public sealed class InstrumentRun : IDisposable
    {
        public readonly StandIn Instrument;
        public readonly TestPS200CM Tester = new TestPS200CM();
        public int Completes, Fails;

        public InstrumentRun(string values = null)
        {
            Instrument = new StandIn(values);
            IPortOperations portOps = new PortOpsInstrument();
            portOps.OpenPort(Instrument.Port);
            Tester.SetPortOps(ref portOps);
            Tester.Initialise(true);
            Tester.InstComplete += (s, e) => Completes++;
            Tester.InstFail += (s, e) => Fails++;
        }

        /// <summary>Runs the tester's timer, every 50 ms, until done() or the time is up.</summary>
        public bool Until(Func<bool> done, double seconds = 15)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.Elapsed.TotalSeconds < seconds)
            {
                Tester.OnTimer(null, EventArgs.Empty);
                Thread.Sleep(50);
            }
            return done();
        }

        /// <summary>True when the request ended in InstComplete.</summary>
        public bool Step(Action request)
        {
            int completes = Completes, fails = Fails;
            request();
            Until(() => Completes != completes || Fails != fails);
            return Completes > completes;
        }

        /// <summary>Initialise and driver upload, as the controller's first step does.</summary>
        public InstrumentRun Prepared()
        {
            Assert.True(Step(() => { Tester.Initialise(false); Tester.PrepareInstrument(); }));
            return this;
        }

        /// <summary>
        /// The controller's steps before a configuration is written (with the time) or read:
        /// driver, name, software version, serial number, ranges.
        /// </summary>
        public InstrumentRun Identified(bool writing, string instrument = "new", bool h2s500ppm = false)
        {
            Prepared();
            Assert.True(Step(() => Tester.AskInstrumentName()));
            if (writing) Assert.True(Step(() => Tester.SetInstrumentTime(DateTime.Now)));
            Assert.True(Step(() => Tester.AskSoftwareVersion()));
            Tester.Seth2s500ppm(h2s500ppm);
            Tester.SetNewInst(instrument);
            Assert.True(Step(() => Tester.AskSerialNumber()));
            Assert.True(Step(() => Tester.AskRanges()));
            return this;
        }

        /// <summary>
        /// Config's file for this serial number, ..\PS200\PS200Init1234\Init123456.vsi from the
        /// working folder, and the file the read writes beside it.
        /// </summary>
        public string ConfigFile(string prefix)
        {
            long serial = Tester.GetSerialNumber();
            string folder = Path.Combine("..", "PS200", string.Format("PS200Init{0:d4}", serial / 100));
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, string.Format("{0}{1:d6}.vsi", prefix, serial));
        }

        /// <summary>
        /// Writes the file's lines (null: the Init file already there) as the controller's CONFIG
        /// steps do, then the NV save.
        /// </summary>
        public void WriteConfiguration(string lines)
        {
            if (lines != null) new EncodedFile().OpenWrite(ConfigFile("Init"), lines, "Sula");
            string result = "";
            EventHandler next = (s, e) => { if (!result.Contains("Instrument Configured")) result = Tester.ConfigInstrument(""); };
            Tester.InstComplete += next;
            Tester.ConfigInstrument("BY SERIAL NUMBER");
            Assert.True(Until(() => result.Contains("Instrument Configured"), 60));
            Tester.InstComplete -= next;
            Assert.True(Step(() => Tester.SaveCalData()));
        }

        /// <summary>The read walk as the controller's UPLOADCONFIG steps do; returns the file's lines.</summary>
        public string[] ReadConfiguration()
        {
            string uploaded = ConfigFile("Uploaded");
            File.Delete(uploaded);
            EventHandler next = (s, e) => { if (Tester.GetUploadConfig() != "Done") Tester.AskUploadConfig(); };
            Tester.InstComplete += next;
            Tester.StartUploadConfig("BY SERIAL NUMBER");
            try
            {
                Until(() => Tester.GetUploadConfig() == "Done", 60);
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // The report program is started from Application.StartupPath, here the test
                // host's folder, where it is not. The exception leaves Comms mid-packet: start
                // again with the driver upload, as the controller's next job does.
                Tester.InstComplete -= next;
                Prepared();
            }
            Tester.InstComplete -= next;
            string line = "";
            var lines = new System.Collections.Generic.List<string>();
            var file = new EncodedFile();
            Assert.True(file.Open(uploaded));
            while (file.ReadLine(ref line) != "") lines.Add(line);
            file.Close();
            return lines.ToArray();
        }

        public void Dispose()
        {
            Instrument.Dispose();
        }
    }

    public class InstrumentStandInTests
    {
        [Fact]
        public void PortOpenedAgainClosesTheOneBeforeAndStillTalks()
        {
            using (var instrument = new StandIn())
            {
                var port = new PortOpsInstrument();
                port.OpenPort(instrument.Port);
                port.ReadText();                                    // the first read opens it
                var before = (System.IO.Ports.SerialPort)Ui.Field(port, "comPort");
                port.OpenPort(instrument.Port);
                Assert.False(before.IsOpen);
                Assert.True(port.SendText("   RL  0b 00 01\r\n"));
                string reply = "";
                Assert.True(SpinWait.SpinUntil(() => (reply += System.Text.Encoding.ASCII.GetString(port.ReadText())).Contains("N"), 5000));
            }
        }

        [Fact]
        public void ReadsNameVersionAndSerialNumberAfterDriverUpload()
        {
            using (var run = new InstrumentRun().Prepared())
            {
                Assert.True(run.Step(() => run.Tester.AskInstrumentName()));
                Assert.Equal("PS200 Demo  ", run.Tester.GetInstrumentName());
                Assert.True(run.Step(() => run.Tester.AskSoftwareVersion()));
                Assert.Equal("V3.80   ", run.Tester.GetSoftwareVersion());
                Assert.True(run.Step(() => run.Tester.AskSerialNumber()));
                Assert.Equal(123456, run.Tester.GetSerialNumber());
            }
        }
    }
}
