/*
 * Checks three libraries. For VisaTime, its round trip and its fallback date. For EncodedFile, how
 * it writes and reads the Sula and Igitur formats. For TestList, how it parses a driver string and
 * finds tests by name, number and flags.
 */
using System;
using System.IO;
using Xunit;
using VisaTimeLib;
using EncodedFileLib;

namespace Tests
{
    public class VisaTimeTests
    {
        [Theory]
        [InlineData(2004, 2, 29, 13, 5, 7)]   // leap year of the first block, afternoon half
        [InlineData(2021, 11, 3, 8, 30, 0)]   // later 8-year block
        public void ConvertsToAndBack(int y, int mo, int d, int h, int mi, int s)
        {
            var vt = new VisaTime();
            var date = new DateTime(y, mo, d, h, mi, s);
            // Only whole seconds are given, so the round trip must return the exact same DateTime.
            Assert.Equal(date, vt.CovertFromVisaTime(vt.ConvertToVisaTime(date)));
        }

        [Theory]
        [InlineData(0x16D50000u)]
        [InlineData(0x16D40000u)]       // the day after the block's last
        [InlineData(0x0001A8C0u)]       // 43200 seconds into the afternoon
        public void OutOfRangeGives2000(uint value)
        {
            // Each value lies past what the decoder accepts and yields 1 January 2000 rather than
            // an exception.
            Assert.Equal(new DateTime(2000, 1, 1), new VisaTime().CovertFromVisaTime(value));
        }

        [Fact]
        public void DatalogFormatMovesToNearestEightYearStep()
        {
            var vt = new VisaTime();
            DateTime recent = DateTime.Now.Date.AddDays(-100);
            // The mask keeps the low 29 bits. With true, the conversion has to put back the step
            // that rebuilds a date 100 days in the past.
            uint value = vt.ConvertToVisaTime(recent) & 0x1FFFFFFF;   // block bits dropped
            Assert.Equal(recent, vt.ConvertFromVisaTimeDataLogFormat(value, true));
        }
    }

    public class EncodedFileTests
    {
        [Fact]
        public void SulaFileReadsBackAsWritten()
        {
            string path = Path.GetTempFileName();
            var file = new EncodedFile();
            Assert.True(file.OpenWrite(path, "AInstrument Name $Pump 1\r\nO2  AHigh Alarm $19\r\n", "Sula"));
            // Only the first line names the format in plain text. The body is encoded, so the
            // alarm name cannot be found in the raw file.
            Assert.Equal("Sula", File.ReadAllLines(path)[0]);
            Assert.DoesNotContain("High Alarm", File.ReadAllText(path));
            Assert.True(file.Open(path));
            string line = null;
            // ReadLine both returns the line and stores it in its ref argument, and it returns an
            // empty string at the end of the file.
            Assert.Equal("AInstrument Name $Pump 1", file.ReadLine(ref line));
            file.ReadLine(ref line);
            Assert.Equal("O2  AHigh Alarm $19", line);
            Assert.Equal("", file.ReadLine(ref line));
            file.Close();
        }

        [Fact]
        public void IgiturFileIsReadAsItIs()
        {
            string path = Path.GetTempFileName();
            // A file headed Igitur is read back line by line with no decoding.
            File.WriteAllText(path, "Igitur\r\nASoftware Version $V3.80\r\n");
            var file = new EncodedFile();
            Assert.True(file.Open(path));
            string line = null;
            Assert.Equal("ASoftware Version $V3.80", file.ReadLine(ref line));
            file.Close();
        }
    }
}

namespace Tests
{
    using TestListLib;

    public class TestListTests
    {
        /// <summary>
        /// Five tests under interface version 11. The letter before each name is what FindTest
        /// returns.
        /// </summary>
        public const string Driver = "V11!AInstrument Name!12!197!N!BHigh Alarm!40!194!S!ATime!20!6!N!CSerial!21!67!N!ATemp!22!23!N!!";

        [Fact]
        public void ParsesDriverAndFindsTests()
        {
            var tl = new TestList();
            tl.ReadDriver(Driver);
            Assert.Equal(11, tl.GetInterfaceVersion());
            Assert.Equal(5, tl.GetNumTests());

            // Spaces around the name are ignored, and the test number comes back as text.
            Assert.Equal('B', tl.FindTest(" High Alarm "));
            Assert.Equal("40", tl.GetTestNumber());
            Assert.Equal(2, tl.GetTestType());
            Assert.Equal(2, tl.GetNumBytes());
            Assert.True(tl.GetTestSensor());
            Assert.True(tl.GetAlterable());
            Assert.True(tl.GetNV());

            Assert.Equal('A', tl.FindTest("Time"));
            Assert.Equal(6, tl.GetTestType());
            Assert.Equal(4, tl.GetNumBytes());
            Assert.False(tl.GetAlterable());
            Assert.False(tl.GetNV());

            Assert.Equal('A', tl.FindTest("Temp"));   // type 23 is no known type: one byte
            Assert.Equal(1, tl.GetTestType());
            Assert.Equal(1, tl.GetNumBytes());

            // An unknown name returns the character 0, and the test number then reads -1.
            Assert.Equal('0', tl.FindTest("No Such Test"));
            Assert.Equal("-1", tl.GetTestNumber());
            Assert.Equal("Serial", tl.GetTestName(21));
        }

        [Fact]
        public void FindFirstAndNextVisitTestsWithAllFlags()
        {
            var tl = new TestList();
            tl.ReadDriver(Driver);
            // FindFirst matches tests whose flags contain every bit asked for. 192 fits 197 and
            // 194, 67 fits only Serial's 67, and no test has 32.
            Assert.Equal("Instrument Name", tl.FindFirst(192));
            Assert.Equal("High Alarm", tl.FindNext());
            Assert.Equal("not found", tl.FindNext());
            Assert.Equal("Serial", tl.FindFirst(64 + 3));
            Assert.Equal("not found", tl.FindFirst(32));
        }

        [Fact]
        public void NullLoadsBuiltInDriverAndBrokenDriverRaisesFail()
        {
            var tl = new TestList();
            int fails = 0;
            tl.DriverUploadFail += (s, e) => fails++;
            tl.ReadDriver(null);
            Assert.Equal('A', tl.FindTest("Upload flag"));
            Assert.Equal("11", tl.GetTestNumber());
            Assert.Equal(0, fails);
            // An empty string and a driver cut off mid-entry each raise DriverUploadFail once.
            // Null instead loads the built-in driver without a failure.
            tl.ReadDriver("");
            tl.ReadDriver("V11!AInstrument Name!12!");
            Assert.Equal(2, fails);
        }
    }
}
