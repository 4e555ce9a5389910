using System;
using Xunit;
using VisaTimeLib;

namespace Tests
{
    /// <summary>
    /// TestPS200CM's calls for the test harness, on PortOpsInstrument and the stand-in: each
    /// Ask… is answered by InstComplete and read with its Get…, each Set… acknowledged.
    /// </summary>
    public class HarnessTests
    {
        /// <summary>
        /// Range names padded to the width the instrument reports, the same as GetRanges shows them
        /// between bars.
        /// </summary>
        const string LEL = "  % LEL", O2 = "  % O2 ", CO = "PPM CO ";
        static readonly VisaTime Visa = new VisaTime();

        static InstrumentRun WithRanges()
        {
            var run = new InstrumentRun().Prepared();
            // Serial number first, then ranges, in the order Identified uses.
            Assert.True(run.Step(() => run.Tester.AskSerialNumber()));
            Assert.True(run.Step(() => run.Tester.AskRanges()));
            return run;
        }

        [Fact]
        public void Identity()
        {
            using (var run = new InstrumentRun().Prepared())
            {
                var t = run.Tester;
                Assert.True(run.Step(() => t.AskInstrumentName()));
                Assert.True(run.Step(() => t.AskSoftwareVersion()));
                Assert.True(run.Step(() => t.AskSerialNumber()));
                Assert.True(run.Step(() => t.AskDefaultID()));
                // Name and version come padded with spaces to 12 and 8 characters.
                Assert.Equal("PS200 Demo  ", t.GetInstrumentName());
                Assert.Equal("V3.80   ", t.GetSoftwareVersion());
                Assert.Equal(123456, t.GetSerialNumber());
                Assert.Equal(133, t.GetDefaultID());
                Assert.Equal("PS200", t.GetFamilyName());
            }
        }

        [Fact]
        public void SerialNumberOnDriverWithoutMaximumSensorsCompletesOnce()
        {
            using (var run = new InstrumentRun().Prepared())
            {
                var t = run.Tester;
                // The tester's private driver is swapped for one that holds only the serial number
                // and time tests.
                var driver = (TestListLib.TestList)Ui.Field(t, "testListPS200");
                driver.ReadDriver("V11!AInstrument Serial Number!14!67!N!ATime!17!134!N!!");
                int start = run.Completes;
                // Starting the time write from inside the first completion makes it the very next
                // step. The timer then runs for a fixed three seconds, so exactly two completions
                // show that the serial number read completed only once.
                t.InstComplete += (s, e) => { if (run.Completes == start + 1) t.SetInstrumentTime(DateTime.Now); };  // the next step at once
                t.AskSerialNumber();
                run.Until(() => false, 3);
                Assert.Equal(start + 2, run.Completes);
                Assert.Equal(123456, t.GetSerialNumber());
                DateTime held = Visa.CovertFromVisaTime(uint.Parse(run.Instrument.Held("Time")));
                Assert.InRange((DateTime.Now - held).TotalSeconds, -1, 30);
            }
        }

        [Fact]
        public void RangesAndReadings()
        {
            using (var run = WithRanges())
            {
                var t = run.Tester;
                Assert.Equal("|  % LEL||  % O2 ||PPM CO ||PPM H2S|||", t.GetRanges());
                Assert.True(run.Step(() => t.AskGasReading(O2)));
                // Compared to three decimal places, since the reading is a float.
                Assert.Equal(20.9f, t.GetGasReading(), 3);
                Assert.Equal("20.9", t.GetGasReadingStr());
                Assert.True(run.Step(() => t.AskGasReading(LEL)));
                Assert.Equal("0", t.GetGasReadingStr());
                Assert.True(run.Step(() => t.AskWarmup()));
                Assert.True(t.WarmupDone());
            }
        }

        [Fact]
        public void Calibration()
        {
            using (var run = WithRanges())
            {
                var t = run.Tester;
                Assert.True(run.Step(() => t.AskCalGas()));
                Assert.Equal("Propane", t.GetCalGas());
                Assert.True(run.Step(() => t.AskLEL100Pc()));
                Assert.Equal(44.0f, t.GetLEL100Ps());

                Assert.True(run.Step(() => t.CalibrateGasRange(O2, 18f)));
                Assert.Equal("180", run.Instrument.Held("Calibration Target"));
                // Ranges are numbered from zero in GetRanges order (LEL, O2, CO, H2S), so O2 is 1
                // and CO is 2. The target 18 is held as 180, ten times the value.
                Assert.Equal("1", run.Instrument.Held("Range To Cal"));
                Assert.Equal("32", run.Instrument.Held("Calibration Flags"));   // version A: one-byte start
                // Each call counts as one poll: the status stays 0 for 25 calls and reads 2 on the
                // next.
                for (int poll = 0; poll < 25; poll++) Assert.Equal(0, t.GetCalStatus());
                Assert.Equal(2, t.GetCalStatus());

                Assert.True(run.Step(() => t.ZeroRange(CO)));
                Assert.Equal("2", run.Instrument.Held("Range To Cal"));
                Assert.Equal("16", run.Instrument.Held("Calibration Flags"));
            }
        }

        [Fact]
        public void DueDatesAndTime()
        {
            using (var run = new InstrumentRun().Prepared())
            {
                var t = run.Tester;
                Assert.True(run.Step(() => t.SetCalDue(90)));      // months from Cal Validity Period: 6
                Assert.True(run.Step(() => t.AskCalDueDate()));
                Assert.Equal(DateTime.Now.AddMonths(6).Date, t.GetCalDueDate().Date);
                Assert.True(run.Step(() => t.SetCalDue(-1)));      // no service wanted
                Assert.True(run.Step(() => t.AskCalDueDate()));
                // When no due date is wanted, the date read back is the fixed 1 January 2008.
                Assert.Equal(new DateTime(2008, 1, 1), t.GetCalDueDate());

                Assert.True(run.Step(() => t.SetSerDue(1)));       // months from Ser Validity Period: 12
                // The instrument holds only the high 16 bits of the VisaTime value for this due
                // date, so the expected text is the shifted value, not a full time.
                Assert.Equal((Visa.ConvertToVisaTime(DateTime.Now.AddMonths(12)) >> 16).ToString(), run.Instrument.Held("Ser Due Date"));
                Assert.True(run.Step(() => t.SaveCalData()));
                Assert.Equal("1", run.Instrument.Held("NV Save Flag"));
                Assert.True(run.Step(() => t.SetInstrumentTime(DateTime.Now)));
                DateTime held = Visa.CovertFromVisaTime(uint.Parse(run.Instrument.Held("Time")));
                Assert.InRange((DateTime.Now - held).TotalSeconds, -1, 30);
            }
        }

        [Fact]
        public void BumpTest()
        {
            using (var run = WithRanges())
            {
                var t = run.Tester;
                Assert.True(run.Step(() => t.SetBumpRangeResult(CO, 1)));
                Assert.True(run.Step(() => t.SetBumpReading(CO, 48.7f)));
                Assert.True(run.Step(() => t.SetBumpResult(0, true, true)));
                Assert.True(run.Step(() => t.SetBumpDueDate()));
                Assert.True(run.Step(() => t.SetBumpFailTime(true)));
                Assert.True(run.Step(() => t.SetBumpSerialPassLimit(CO, 60)));
                Assert.True(run.Step(() => t.SetBumpSerialFailLimit(CO, 20)));
                // Per-sensor values are held under CO's sensor 3, one more than its range index.
                Assert.Equal("1", run.Instrument.Held("Bump Range Result", 3));
                // 48.7 is held as 48, with the fraction dropped.
                Assert.Equal("48", run.Instrument.Held("Bump Reading", 3));
                Assert.Equal("150", run.Instrument.Held("Bump Result"));
                // The bump due date is 30 days from today, held as the high 16 bits in the same
                // way as the service due date.
                Assert.Equal((Visa.ConvertToVisaTime(DateTime.Today.AddDays(30)) >> 16).ToString(), run.Instrument.Held("Bump Due Date"));
                DateTime failed = Visa.CovertFromVisaTime(uint.Parse(run.Instrument.Held("Bump Fail Time")));
                Assert.InRange((DateTime.Now - failed).TotalSeconds, -1, 30);
                Assert.Equal("60", run.Instrument.Held("Bump Serial Pass Limit", 3));
                Assert.Equal("20", run.Instrument.Held("Bump Serial Fail Limit", 3));
            }
        }

        [Fact]
        public void Housekeeping()
        {
            using (var run = new InstrumentRun().Prepared())
            {
                var t = run.Tester;
                Assert.True(run.Step(() => t.SwitchOff()));
                Assert.Equal("1", run.Instrument.Held("Switch Off"));
                Assert.True(run.Step(() => t.StartSetToDefault()));
                Assert.Equal("1", run.Instrument.Held("NV init to default"));
                Assert.True(run.Step(() => t.StartClearDatalogs()));
                Assert.Equal("1", run.Instrument.Held("NV Clear flag"));
                int ticks = 0;
                // OnTimer is called directly, so the clear only advances with ticks, not with
                // elapsed time.
                while (t.GetClearDatalogs() != "Done" && ticks < 200) { t.OnTimer(null, EventArgs.Empty); ticks++; }
                Assert.InRange(ticks, 90, 99);      // the count started at 1 is 100 on the hundredth tick
                t.OnTimer(null, EventArgs.Empty);
                Assert.Equal("Done", t.GetClearDatalogs());

                foreach (Action onlyCompletes in new Action[] { () => t.StartPump(), () => t.StopPump(), () => t.AskPumped(),
                    () => t.TakeDisplay(true), () => t.UpdateDisplay(0, null), () => t.AskHardwareZero(), () => t.StartHardwareZero(),
                    () => t.AskAdc(O2), () => t.AskCalStatus(), () => t.AskSetToDefault(), () => t.AskClearDatalogs() })
                {
                    // No Step is run here. Each of these calls is expected to raise InstComplete
                    // exactly once before it returns, with no timer ticks.
                    int before = run.Completes;
                    onlyCompletes();
                    Assert.Equal(before + 1, run.Completes);
                }
            }
        }
    }
}
