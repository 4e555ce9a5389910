using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;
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
                Port, stub, values ?? Path.Combine(stub, "instrument.txt"))) { UseShellExecute = false });
            Assert.True(SpinWait.SpinUntil(() => File.Exists(Port), 10000), "socat made no pseudo-terminal");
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

        /// <summary>True when the request ended in InstComplete.</summary>
        public bool Step(Action request, double seconds = 15)
        {
            int completes = Completes, fails = Fails;
            request();
            Ui.Pump(() =>
            {
                Tester.OnTimer(null, EventArgs.Empty);
                return Completes != completes || Fails != fails;
            }, seconds);
            return Completes > completes;
        }

        /// <summary>Initialise and driver upload, as the controller's first step does.</summary>
        public InstrumentRun Prepared()
        {
            Assert.True(Step(() => { Tester.Initialise(false); Tester.PrepareInstrument(); }));
            return this;
        }

        public void Dispose()
        {
            Instrument.Dispose();
        }
    }

    public class InstrumentStandInTests
    {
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
