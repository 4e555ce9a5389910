// Stand-in for "Extract PS200 Config.exe", the configuration report program that the manager and
// TestPS200CM start. The real one is an outside program that is not in this source; this one is
// also ConfigPDFLib's short example. Arguments: a configuration's name or an instrument's serial
// number, then a .vsi path, each one argument.
// It reads the file with EncodedFile, fills a ReportInfo with each range's alarm levels and bump
// limits, and writes the report as a PDF beside the .vsi file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using ConfigPDFLib;
using EncodedFileLib;
using ReportDataTypesLib;

namespace ExtractReportStandIn
{
    static class ExtractReport
    {
        /// <summary>
        /// The manager starts it as "folder\name.exe". Under Mono the part before the backslash
        /// is then taken as the folder's parent, and neither the libraries beside it nor its
        /// .config are found; it then runs itself again in a domain based on its real folder.
        /// </summary>
        static int Main(string[] args)
        {
            string self = Assembly.GetEntryAssembly().Location.Replace('\\', '/');
            string folder = Path.GetDirectoryName(self);
            if (AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') != folder)
            {
                AppDomainSetup setup = new AppDomainSetup { ApplicationBase = folder, ConfigurationFile = self + ".config" };
                return AppDomain.CreateDomain("report", null, setup).ExecuteAssembly(self, args);
            }
            Report(args);
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static void Report(string[] args)
        {
            // A name given with its folder loses the folder.
            string path = args[1];
            string name = args[0].Substring(args[0].LastIndexOfAny(new[] { '\\', '/' }) + 1);
            EncodedFile file = new EncodedFile();
            if (!file.Open(path)) return;

            ReportInfo info = new ReportInfo();
            int serial;
            if (int.TryParse(name, out serial))
            {
                info.SERIALNUM = serial;
            }
            else
            {
                info.NAME_STRING = name;
                info.IS_PRODUCTION = false;
            }

            var alarms = new Dictionary<string, RangeAlarms>();
            var bumpLimits = new Dictionary<string, RangeBumpLimit>();
            string line = "";
            while (file.ReadLine(ref line) != "")
            {
                // A range's line: three characters of range, a space, the version letter, the
                // test name, then "$value", e.g. "O2  AHigh Alarm $23".
                int dollar = line.IndexOf('$');
                float value;
                if (dollar < 5 || line[3] != ' ' ||
                    !float.TryParse(line.Substring(dollar + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                    continue;
                string range = line.Substring(0, 3);
                string test = line.Substring(5, dollar - 5).Trim();
                if (!alarms.ContainsKey(range))
                {
                    alarms[range] = new RangeAlarms { RANGE_NAME = range };
                    bumpLimits[range] = new RangeBumpLimit { RANGE_NAME = range };
                }
                switch (test)
                {
                    case "High Alarm": alarms[range].HIHI = value; break;
                    case "Warning Level": alarms[range].WARNING = value; break;
                    case "Low Alarm": alarms[range].LOLO = value; break;
                    case "STEL Alarm": alarms[range].STEL = value; break;
                    case "LTEL Alarm": alarms[range].LTEL = value; break;
                    case "Bump Pass Limit": bumpLimits[range].PASS_LIMIT = value; break;
                    case "Bump Fail Limit": bumpLimits[range].FAIL_LIMIT = value; break;
                }
            }
            file.Close();
            info.AddAlarms(alarms.Values.ToList());
            info.AddBumpLimits(bumpLimits.Values.ToList());
            new ConfigPDF(info, Path.ChangeExtension(path, ".pdf")).CreateConfigReport("");
        }
    }
}
