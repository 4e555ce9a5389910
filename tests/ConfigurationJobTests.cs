using System;
using System.IO;
using System.Linq;
using Xunit;
using EncodedFileLib;
using PS200ConfigManager;
using Settings = PS200ConfigManager.Properties.Settings;

namespace Tests
{
    /// <summary>
    /// New, edit and view-report, through MainFormController with the two outside programs'
    /// stand-ins, which the build puts beside the program (and these tests).
    /// </summary>
    public class ConfigurationJobTests
    {
        static readonly string FilePathTxt = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "filepath.txt");

        /// <summary>A "Sula" configuration in a folder whose name has a space.</summary>
        static string Configuration(string fileName)
        {
            // The space in the folder name checks that paths reach the outside programs whole. Six
            // hex digits of a GUID keep the folders apart.
            string folder = Path.Combine(Path.GetTempPath(), "ps200 " + Guid.NewGuid().ToString("N").Substring(0, 6));
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, fileName);
            new EncodedFile().OpenWrite(path, "Sensor Types : 0 1 -1 -1 -1\r\nAInstrument Name $Site 1\r\n" +
                "O2  AHigh Alarm $23\r\nO2  ALow Alarm $19\r\nLEL ABump Pass Limit $50\r\n", "Sula");
            return path;
        }

        static MainFormController Controller(RunningProgram program)
        {
            return (MainFormController)Ui.Field(program.Form, "_controller");
        }

        static void AssertReportMade(string vsiPath)
        {
            string pdf = Path.ChangeExtension(vsiPath, ".pdf");
            // A report only counts once the PDF named after the .vsi passes 1000 bytes, so an
            // empty or half-written file is not taken for it.
            Assert.True(Ui.Pump(() => File.Exists(pdf) && new FileInfo(pdf).Length > 1000, 60), "no report " + pdf);
        }

        [Fact]
        public void NewConfigWritesEmptyFileRunsEditorAndMakesNoReport()
        {
            using (var program = new RunningProgram(""))
            {
                // Deleted first, so the lines read below can only come from this job.
                File.Delete(FilePathTxt);
                Ui.Click(program.Form, "btnNew");
                string newVsi = Path.Combine(Settings.Default.filePath, "new.vsi");
                // A new file holds nothing but the Sula header line, and filepath.txt names it
                // with none on its first line.
                Assert.Equal(new[] { "Sula" }, File.ReadAllLines(newVsi));
                Assert.Equal("none", File.ReadAllLines(FilePathTxt)[0]);
                Assert.Equal(newVsi, File.ReadAllLines(FilePathTxt)[1].Replace('\\', '/'));
                Assert.Equal("Idle", program.Status);
                Assert.True(program.Form.Enabled);
                Assert.False(File.Exists(Path.ChangeExtension(newVsi, ".pdf")));
            }
        }

        [Fact]
        public void EditConfigPassesFileToEditorThenMakesReport()
        {
            string path = Configuration("site.vsi");
            using (var program = new RunningProgram(""))
            {
                Controller(program).EditConfig("");     // no file chosen: nothing to do
                Assert.True(program.Form.Enabled);
                Assert.Equal("Idle", program.Status);
                Controller(program).EditConfig(path);
                // For an edit, the first line is the file's name without its extension (site) and
                // the second is the full path as given.
                Assert.Equal(new[] { "site", path }, File.ReadAllLines(FilePathTxt));
                Assert.Equal("Idle", program.Status);
                AssertReportMade(path);
            }
        }

        [Fact]
        public void ViewReportMakesReportBesideFile()
        {
            string path = Configuration("123456.vsi");
            using (var program = new RunningProgram(""))
            {
                Controller(program).ShowCerts(path);
                Assert.Equal("Viewing Config Report", program.Status);
                AssertReportMade(path);
            }
        }
    }
}
