/*
 * Checks configuration transfer against a simulated instrument. Each test gets an InstrumentRun
 * identified as writing or not, writes configuration text and reads it back as lines such as "CO
 * AHigh Alarm $150". It then asserts that particular lines are present. One theory checks
 * CheckValid directly, and the last test removes the instrument partway through to check that
 * failure is reported.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using TestPS200CMLib;

namespace Tests
{
    /// <summary>
    /// Writing a configuration to the instrument and reading it back, through TestPS200CM on
    /// PortOpsInstrument and the stand-in, in the order InstrumentController drives it.
    /// </summary>
    public class TransferTests
    {
        [Fact]
        public void WrittenConfigurationIsWhatTheInstrumentThenHolds()
        {
            using (var run = new InstrumentRun().Identified(writing: true))
            {
                run.WriteConfiguration("Sensor Types : 0 1 2 3 -1\r\nAInstrument Name $Site 7\r\nACal Validity Period $3\r\n" +
                    "LEL AHigh Alarm $25\r\nO2  ALow Alarm $18\r\nCO  AHigh Alarm $150\r\nCO  ADeadBand $4\r\n" +
                    "PID AHigh Alarm $99\r\nASoftware Version $V9.99\r\nAno such test $1\r\n");
                string[] read = run.ReadConfiguration();
                // The name comes back padded with trailing spaces to 12 characters.
                Assert.Contains("AInstrument Name $Site 7      ", read);
                Assert.Contains("ACal Validity Period $3", read);
                Assert.Contains("LEL AHigh Alarm $25", read);
                Assert.Contains("O2  ALow Alarm $18", read);
                Assert.Contains("CO  AHigh Alarm $150", read);
                Assert.Contains("CO  ADeadBand $4", read);
                Assert.Contains("H2S AHigh Alarm $15", read);          // not in the file: unchanged
                // Step returns whether the request completed.
                Assert.True(run.Step(() => run.Tester.AskSoftwareVersion()));
                Assert.Equal("V3.80   ", run.Tester.GetSoftwareVersion());   // not alterable
            }
        }

        [Fact]
        public void ReadConfigurationWrittenBackChangesNothing()
        {
            using (var run = new InstrumentRun().Identified(writing: false))
            {
                string[] read = run.ReadConfiguration();
                // The first line read is the sensor type list.
                Assert.Equal("Sensor Types : 0 1 2 3 -1", read[0]);
                Assert.Contains("AInstrument Name $PS200 Demo  ", read);
                Assert.Contains("ADefault ID $133", read);
                Assert.Contains("O2  ALow Alarm $19", read);
                Assert.Contains("H2S ASTEL Alarm $10", read);
                // CheckValid's choices: no Low Alarm but on O2, no STEL or LTEL on LEL and O2.
                Assert.Equal(new[] { "O2 " }, read.Where(l => l.Contains("ALow Alarm")).Select(l => l.Substring(0, 3)));
                Assert.Equal(new[] { "CO ", "H2S" }, read.Where(l => l.Contains("ASTEL Alarm")).Select(l => l.Substring(0, 3)));

                // The uploaded file is copied over the Init file before a write with no text.
                // Assert.Equal then requires an identical array, line for line and in order.
                File.Copy(run.ConfigFile("Uploaded"), run.ConfigFile("Init"), true);
                run.WriteConfiguration(null);
                Assert.Equal(read, run.ReadConfiguration());
            }
        }
    
        [Theory]
        // New with deadbands and remainders: H2S limits gain the remainder's digit.
        [InlineData("new", false, "H2S ADeadBand $3\r\nARemainders $1234567\r\nADefault ID $69\r\n",
            "H2S AHigh Alarm $1504", "ADefault ID $133")]
        // New, 500 ppm H2S, deadbands only: H2S limits and deadband divided by 10.
        [InlineData("new", true, "H2S ADeadBand $30\r\nADefault ID $133\r\n",
            "H2S AHigh Alarm $15", "ADefault ID $69|H2S ADeadBand $3")]
        // New with neither: H2S limits multiplied by 10.
        [InlineData("new", false, "", "H2S AHigh Alarm $1500", "ADefault ID $133")]
        // Old with deadbands only: H2S limits divided by 10, validity and due operation capped.
        [InlineData("old", false, "H2S ADeadBand $3\r\nABump Validity Period $45\r\nACal Due Operation $300\r\n",
            "H2S AHigh Alarm $15", "ABump Validity Period $30|ACal Due Operation $244")]
        public void ConfigAppliesH2SAndDefaultIdRules(string instrument, bool h2s500ppm, string lines, string h2s, string others)
        {
            // Each row gives the instrument kind, the 500 ppm H2S flag, extra lines added after a
            // fixed H2S High Alarm of 150, the expected H2S line, and other expected lines joined
            // by '|'.
            using (var run = new InstrumentRun().Identified(true, instrument, h2s500ppm))
            {
                run.WriteConfiguration("H2S AHigh Alarm $150\r\n" + lines);
                string[] read = run.ReadConfiguration();
                Assert.Contains(h2s, read);
                // For example, "ADefault ID $69|H2S ADeadBand $3" checks two separate lines.
                foreach (string line in others.Split('|'))
                    Assert.Contains(line, read);
            }
        }

        [Theory]
        [InlineData("Low Alarm", 0, false)]
        [InlineData("STEL Alarm", 0, false)]
        [InlineData("LTEL Alarm", 1, false)]
        [InlineData("Low Alarm", 1, true)]
        [InlineData("Low Alarm", 3, false)]
        [InlineData("STEL Alarm", 3, true)]
        public void CheckValidChoosesTestsPerSensorType(string test, int sensorType, bool valid)
        {
            // CheckValid is called on a fresh TestPS200CM, with no InstrumentRun.
            Assert.Equal(valid, new TestPS200CM().CheckValid(test, sensorType));
        }

        [Fact]
        public void InstrumentThatStopsAnsweringRaisesInstFail()
        {
            using (var run = new InstrumentRun().Identified(writing: false))
            {
                // Every completion asks for the upload again, so requests keep flowing until the
                // instrument goes away.
                run.Tester.InstComplete += (s, e) => run.Tester.AskUploadConfig();
                run.Tester.StartUploadConfig("BY SERIAL NUMBER");
                run.Until(() => run.Completes > 12);
                run.Instrument.Dispose();
                // After the instrument is disposed, at least one InstFail must be counted within
                // the limit of 10.
                Assert.True(run.Until(() => run.Fails > 0, 10));
            }
        }
    }
}
