// Stand-in for the PS200 instrument: a device that can't be had here, so it is not rebuilt, only
// acted. It speaks the serial protocol of InstrumentCommsLib/src/Comms.cs (see
// shared/instrument-protocol.md) on its standard input and output, which socat joins to a
// pseudo-terminal that the program opens as its serial port. It holds a driver and a value for
// each test and sensor: reads answer what it holds, writes are stored and acknowledged, and
// writing 10 to "Upload flag" sends the driver. With PS200_HELD set to a file's path, it writes
// what it holds there after each write, in the form of the starting values file.
// Usage: mono Instrument.exe <starting values file> [<port name to register as a VCP port>]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace InstrumentStandIn
{
    class Instrument
    {
        /// <summary>
        /// The driver's tests: name, number, type flags (low five bits the data type, 0x40
        /// non-volatile, 0x80 alterable), per sensor, version letter.
        /// </summary>
        static readonly object[][] Tests =
        {
            new object[] { "Upload flag", 11, 129, false, 'A' },
            new object[] { "Instrument Name", 12, 197, false, 'A' },
            new object[] { "Software Version", 13, 5, false, 'A' },
            new object[] { "Instrument Serial Number", 14, 67, false, 'A' },
            new object[] { "Maximum Sensors", 15, 65, false, 'A' },
            new object[] { "Sensor Type", 16, 65, true, 'A' },
            new object[] { "Time", 17, 134, false, 'A' },
            new object[] { "NV Save Flag", 18, 129, false, 'A' },
            new object[] { "Default ID", 19, 193, false, 'A' },
            new object[] { "Warmup Flags", 20, 1, false, 'A' },
            new object[] { "Gas Reading", 21, 2, true, 'A' },
            new object[] { "Calibration Flags", 22, 129, false, 'A' },
            new object[] { "Range To Cal", 23, 129, false, 'A' },
            new object[] { "Calibration Target", 24, 130, false, 'A' },
            new object[] { "Cal Validity Period", 25, 193, false, 'A' },
            new object[] { "Cal Due Date", 26, 66, false, 'A' },
            new object[] { "Ser Validity Period", 27, 193, false, 'A' },
            new object[] { "Ser Due Date", 28, 66, false, 'A' },
            new object[] { "Working Flammable Gas ID", 29, 193, false, 'A' },
            new object[] { "Lel Conversion Methane", 30, 66, false, 'A' },
            new object[] { "Lel Conversion Propane", 31, 66, false, 'A' },
            new object[] { "Lel Conversion Butane", 32, 66, false, 'A' },
            new object[] { "Lel Conversion Pentane", 33, 66, false, 'A' },
            new object[] { "Lel Conversion Ethanol", 34, 66, false, 'A' },
            new object[] { "Lel Conversion Hydrogen", 35, 66, false, 'A' },
            new object[] { "Lel Conversion Toluene", 36, 66, false, 'A' },
            new object[] { "Lel Conversion Xylene", 37, 66, false, 'A' },
            new object[] { "Switch Off", 38, 129, false, 'A' },
            new object[] { "NV init to default", 39, 129, false, 'A' },
            new object[] { "NV Clear flag", 40, 129, false, 'A' },
            new object[] { "Bump Range Result", 41, 129, true, 'A' },
            new object[] { "Bump Reading", 42, 130, true, 'A' },
            new object[] { "Bump Result", 43, 129, false, 'A' },
            new object[] { "Bump Validity Period", 44, 193, false, 'A' },
            new object[] { "Bump Due Date", 45, 66, false, 'A' },
            new object[] { "Bump Fail Time", 46, 70, false, 'A' },
            new object[] { "Bump Serial Pass Limit", 47, 130, true, 'A' },
            new object[] { "Bump Serial Fail Limit", 48, 130, true, 'A' },
            new object[] { "High Alarm", 50, 194, true, 'A' },
            new object[] { "Warning Level", 51, 194, true, 'A' },
            new object[] { "Low Alarm", 52, 194, true, 'A' },
            new object[] { "STEL Alarm", 53, 194, true, 'A' },
            new object[] { "LTEL Alarm", 54, 194, true, 'A' },
            new object[] { "Bump Pass Limit", 55, 194, true, 'A' },
            new object[] { "Bump Fail Limit", 56, 194, true, 'A' },
            new object[] { "DeadBand", 57, 194, true, 'A' },
            new object[] { "Remainders", 58, 131, false, 'A' },
            new object[] { "Cal Due Operation", 59, 193, false, 'A' },
        };
        const int UploadFlag = 11;

        readonly Dictionary<string, long> values = new Dictionary<string, long>();
        readonly Dictionary<int, string> strings = new Dictionary<int, string>();
        readonly Stream output = Console.OpenStandardOutput();

        static object[] Test(int number) { return Tests.FirstOrDefault(t => (int)t[1] == number); }
        static int Type(object[] test) { return (int)test[2] & 0x1F; }
        static string Key(int number, int sensor) { return number + "@" + sensor; }

        static void Main(string[] args)
        {
            var instrument = new Instrument();
            instrument.Load(args[0]);
            if (args.Length > 1)
            {
                Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"HARDWARE\DEVICEMAP\SERIALCOMM")
                    .SetValue(@"\Device\VCP_PS200", args[1]);
            }
            instrument.Serve(Console.OpenStandardInput());
        }

        void Load(string path)
        {
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line == "" || line.StartsWith("#")) continue;
                int eq = line.IndexOf('=');
                string[] name = line.Substring(0, eq).Split('@');
                string value = line.Substring(eq + 1).Trim();
                object[] test = Tests.First(t => (string)t[0] == name[0].Trim());
                int sensor = name.Length > 1 ? int.Parse(name[1]) : 1;
                if (Type(test) == 5) strings[(int)test[1]] = value;
                else values[Key((int)test[1], sensor)] = long.Parse(value);
            }
        }

        void Serve(Stream input)
        {
            var line = new StringBuilder();
            int b;
            while ((b = input.ReadByte()) != -1)
            {
                if (b == '\n')
                {
                    if (line.ToString().Trim() != "") Answer(line.ToString());
                    line.Clear();
                }
                else if (b != '\r')
                {
                    line.Append((char)b);
                }
            }
        }

        /// <summary>
        /// One packet: 'Y', the length letter, 'N' or 'M', then the body. An N packet's body
        /// starts with three characters that the PC skips.
        /// </summary>
        void Send(string body, char kind)
        {
            string packet = "Y" + (char)('A' + 2 + body.Length) + kind + body;
            byte[] bytes = Encoding.GetEncoding(28591).GetBytes(packet);
            output.Write(bytes, 0, bytes.Length);
            output.Flush();
        }

        void Reply(string command, string body)
        {
            Send(command.PadRight(3).Substring(0, 3) + body, 'N');
        }

        static int Hex(string text) { return int.Parse(text, NumberStyles.AllowHexSpecifier); }

        void Answer(string request)
        {
            string[] words = request.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string command = words[0];
            object[] test = Test(Hex(words[1]));
            if (test == null)
            {
                Reply(command, "?");
                return;
            }
            int number = (int)test[1];
            int type = Type(test);
            int place = Hex(words[2]);
            // Per-sensor byte tests carry the sensor less one, other per-sensor tests twice that.
            int sensor = (bool)test[3] ? (type == 1 ? place : place / 2) + 1 : 1;
            string key = Key(number, sensor);
            long held;
            values.TryGetValue(key, out held);

            switch (command)
            {
                case "RL":
                    if (type == 1)
                        Reply(command, string.Format("{0:x2}", held & 0xFF));
                    else if (type == 3)
                        Reply(command, Bytes(held, 0, 8, 16, 24));
                    else if (type == 6)
                        Reply(command, Bytes(held, 16, 24, 0, 8));
                    else
                        Reply(command, Bytes(held, 0, 8));
                    break;
                case "TL":
                    string text;
                    strings.TryGetValue(number, out text);
                    int length = Hex(words[3]);
                    Reply(command, (text ?? "").PadRight(place + length).Substring(place, length));
                    break;
                case "WL":
                    values[key] = Hex(words[3]);
                    Reply(command, "");
                    break;
                case "WO":
                    values[key] = Hex(words[3]) | Hex(words[4]) << 8;
                    Reply(command, "");
                    break;
                case "WU":
                    int[] b = { Hex(words[3]), Hex(words[4]), Hex(words[5]), Hex(words[6]) };
                    values[key] = type == 6
                        ? (long)b[1] << 24 | (long)b[0] << 16 | (long)b[3] << 8 | (long)b[2]
                        : (long)b[3] << 24 | (long)b[2] << 16 | (long)b[1] << 8 | (long)b[0];
                    Reply(command, "");
                    break;
                default:
                    // S<c>  tt oo <text>: c is 'J' plus the text's length.
                    int textLength = command[1] - 'J';
                    int start = request.IndexOf(words[2], request.IndexOf(words[1]) + 2) + 3;
                    strings[number] = request.Substring(start, Math.Min(textLength, request.Length - start));
                    Reply(command, "");
                    break;
            }
            if (command != "RL" && command != "TL") Save();
            if (command == "WL" && number == UploadFlag && values[key] == 10) SendDriver();
        }

        void Save()
        {
            string path = Environment.GetEnvironmentVariable("PS200_HELD");
            if (string.IsNullOrEmpty(path)) return;
            var lines = new List<string>();
            foreach (object[] t in Tests)
            {
                string text;
                if (strings.TryGetValue((int)t[1], out text)) lines.Add(t[0] + " = " + text);
                for (int sensor = 1; sensor <= 5; sensor++)
                {
                    long value;
                    if (values.TryGetValue(Key((int)t[1], sensor), out value))
                        lines.Add((bool)t[3] ? string.Format("{0} @ {1} = {2}", t[0], sensor, value) : t[0] + " = " + value);
                }
            }
            File.WriteAllLines(path, lines);
        }

        /// <summary>The bytes of a value, in the order of the given shifts, as two-digit hex.</summary>
        static string Bytes(long value, params int[] shifts)
        {
            return string.Join(" ", shifts.Select(s => string.Format("{0:x2}", (value >> s) & 0xFF)));
        }

        /// <summary>The driver text as M packets of at most 22 characters and a closing N packet.</summary>
        void SendDriver()
        {
            var driver = new StringBuilder("V11!");
            foreach (object[] t in Tests)
                driver.AppendFormat("{0}{1}!{2}!{3}!{4}!", t[4], t[0], t[1], t[2], (bool)t[3] ? "S" : "N");
            driver.Append("!");
            string text = driver.ToString();
            for (int i = 0; i < text.Length; i += 22)
                Send(text.Substring(i, Math.Min(22, text.Length - i)), 'M');
            Send("   ", 'N');
        }
    }
}
