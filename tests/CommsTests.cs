/*
 * Drives Comms directly, with a TestList read from a short driver string. Each test picks a test,
 * calls Ask or Set, then feeds received text through OnProcess and checks three things: the text
 * Comms hands back to send, the value it decoded, and how often its four events fired. The request
 * text only comes out of the OnProcess call after Ask or Set, so tests first call Process with an
 * empty string. The reply-timer class builds its own Comms on the built-in driver.
 */
using System;
using Xunit;
using InstrumentCommsLib;
using TestListLib;

namespace Tests
{
    public class CommsTests
    {
        /// <summary>
        /// Each entry is a letter plus a name, a test number, a flags number and N or S, and a
        /// doubled '!' ends the list. The test numbers reappear in hex in the expected requests,
        /// for example Level's 40 as 28 and Kind's 42 as 2a.
        /// </summary>
        const string Driver = "V11!AName!12!197!N!AFlag!11!129!N!ALevel!40!194!S!ACount!41!2!N!AKind!42!129!S!" +
                              "ASerial!43!67!N!ATime!44!198!N!AStamp!45!5!N!AFactor!46!7!N!!";
        readonly TestList tl = new TestList();
        readonly Comms comms = new Comms();
        int ready, sent, fail, inFile;

        public CommsTests()
        {
            comms.InitCom();
            comms.SetTestList(ref tl);
            tl.ReadDriver(Driver);
            comms.OnDataReady += (s, e) => ready++;
            comms.OnDataSent += (s, e) => sent++;
            comms.OnDataFail += (s, e) => fail++;
            comms.OnDataInFile += (s, e) => inFile++;
        }

        /// <summary>A packet as the instrument sends it: header, then for N three skipped characters, then the body.</summary>
        public static string Packet(string body, char kind = 'N')
        {
            if (kind == 'N') body = "   " + body;
            // The length character counts the padded body plus two. For Packet("") the body
            // becomes three spaces, giving 'A' + 5 = 'F' and "YFN   ".
            return "Y" + (char)('A' + 2 + body.Length) + kind + body;
        }

        string Process(string data)
        {
            string output = null;
            comms.OnProcess(data, ref output);
            return output;
        }

        [Theory]
        [InlineData("Level", 2, true, "RL  28 02 02")]
        [InlineData("Kind", 3, true, "RL  2a 02 01")]
        [InlineData("Count", 1, true, "RL  29 00 02")]
        [InlineData("Name", 1, true, "TL  0c 00 0c")]
        [InlineData("Flag", 1, false, "WL  0b 00 0a")]
        [InlineData("Kind", 2, false, "WL  2a 01 0a")]
        [InlineData("Level", 2, false, "WO  28 02 0a 00")]
        [InlineData("Count", 1, false, "WO  29 00 0a 00")]
        [InlineData("Time", 1, false, "WU  2c 00 00 00 0a 00")]
        [InlineData("Stamp", 1, false, "WU  2d 00 0a 00 00 00")]
        public void RequestTextForEachType(string test, int sensor, bool ask, string expected)
        {
            tl.FindTest(test);
            tl.SetSensorNumber(sensor);
            comms.SetStringLength(12);
            // Set writes the value 10, seen as 0a in one byte and 0a 00 in two; in four bytes Time
            // has its two halves swapped against Stamp's.
            if (ask) comms.Ask(true, 0); else comms.Set(10u);
            Assert.Equal("      " + expected + "\r\n", Process(""));
        }

        [Fact]
        public void StringSetCarriesItsLengthInTheCommand()
        {
            tl.FindTest("Name");
            comms.Set("Pump 1");
            Assert.Equal("      SP  0c 00 Pump 1\r\n", Process(""));
        }

        [Fact]
        public void StringSetBelowVersion11GoesFourCharacterCodesAtATime()
        {
            tl.ReadDriver("V10!AName!12!197!N!!");
            tl.FindTest("Name");
            comms.Set("Pump 12");
            // Below version 11 the string goes as hex character codes four at a time, one chunk
            // per reply packet, with the offset rising from 00 to 04. The seven characters of
            // "Pump 12" are padded with a space to fill the second chunk. The third reply sends
            // nothing and raises OnDataSent once.
            Assert.Equal("      WU  0c 00 50 75 6d 70\r\n", Process(""));
            Assert.Equal("      WU  0c 04 20 31 32 20\r\n", Process(Packet("")));
            Assert.Null(Process(Packet("")));
            Assert.Equal(1, sent);
        }

        [Theory]
        [InlineData("Flag", "2a", 42L)]
        [InlineData("Count", "34 12", 0x1234L)]
        [InlineData("Count", "fe ff", -2L)]
        [InlineData("Serial", "01 02 03 04", 0x04030201L)]
        [InlineData("Time", "01 02 03 04", 0x02010403L)]
        [InlineData("Factor", "00 80", -32768L)]
        public void DecodesValueReplies(string test, string reply, long expected)
        {
            tl.FindTest(test);
            comms.Ask(true, 0);
            Process("");
            // Replies are read little-endian and sign-extended by size, so fe ff gives -2 and 00
            // 80 gives -32768. Time reads 01 02 03 04 as the high half 0x0201 and the low half
            // 0x0403.
            Process(Packet(reply));
            Assert.Equal(1, ready);
            Assert.Equal(expected, comms.GetNewValue());
        }

        [Fact]
        public void DecodesStringReplySplitAcrossTwoCalls()
        {
            tl.FindTest("Name");
            comms.SetStringLength(12);
            comms.Ask(true, 0);
            Process("");
            string packet = Packet("Pump 1      ");
            // The leading xx comes before the packet's Y and must be skipped. Seven characters
            // leave the 18-character packet incomplete, so OnDataReady must not fire until the
            // rest arrives.
            Process("xx" + packet.Substring(0, 7));
            Assert.Equal(0, ready);
            Process(packet.Substring(7));
            Assert.Equal(1, ready);
            Assert.Equal("Pump 1      ", comms.GetNewString());
        }

        [Fact]
        public void ReadReplyWithQuestionMarkAsksAgain()
        {
            tl.FindTest("Flag");
            comms.Ask(true, 0);
            Process("");
            Assert.Equal("      RL  0b 00 01\r\n", Process(Packet("?")));
            Assert.Equal(0, ready);
        }

        [Fact]
        public void UploadOfMPacketsIsReadByGetUploadedData()
        {
            tl.FindTest("Flag");
            comms.Set(10u);
            Process("");
            Process(Packet(""));            // acknowledgement
            Assert.Equal(1, sent);
            // Kind M packets carry upload text that is joined in order. The empty N packet after
            // them ends the upload and raises OnDataInFile.
            Process(Packet("V11!AName!12!", 'M') + Packet("197!N!!", 'M') + Packet(""));
            Assert.Equal(1, inFile);
            string upload = null; int count = 0;
            comms.GetUploadedData(ref upload, ref count);
            Assert.Equal("V11!AName!12!197!N!!", upload);
        }
    }
}

namespace Tests
{
    public class CommsReplyTimerTests
    {
        [Fact]
        public void UnansweredRequestIsSentOnceMoreThenFails()
        {
            var tl = new TestListLib.TestList();
            var comms = new InstrumentCommsLib.Comms();
            comms.InitCom();
            comms.SetTestList(ref tl);
            tl.ReadDriver(null);
            int fails = 0, sends = 0;
            comms.OnDataFail += (s, e) => fails++;
            tl.FindTest("Upload flag");
            comms.Ask(true, 0);
            // No reply is ever fed in. The request is expected to go out on the first call and
            // once more later, with OnDataFail raised exactly on the fortieth call.
            for (int call = 1; call <= 40; call++)
            {
                string output = null;
                comms.OnProcess("", ref output);
                if (output != null) sends++;
                Assert.Equal(call == 40 ? 1 : 0, fails);
            }
            Assert.Equal(2, sends);
        }
    }
}
