/*
 * Builds a ConfigPDF report from a small ReportInfo into a temp file and counts its pages with
 * PdfSharpCore. English is expected to give one page and French two, whichever instructions are
 * passed, and an unwritable path must raise an IOException.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;
using ConfigPDFLib;
using ReportDataTypesLib;
using PdfSharpCore.Pdf.IO;

namespace Tests
{
    public class ConfigPdfTests
    {
        static ReportInfo Info(string language)
        {
            var info = new ReportInfo { NAME_STRING = "Pump 1", SERIALNUM = 123456, LANGUAGE = language };
            info.AddAlarms(new List<RangeAlarms> { new RangeAlarms { RANGE_NAME = "O2 ", HIHI = 23.5f, WARNING = 19.5f, LOLO = 19f } });
            info.AddBumpLimits(new List<RangeBumpLimit> { new RangeBumpLimit { RANGE_NAME = "O2 ", PASS_LIMIT = 18, FAIL_LIMIT = 16 } });
            return info;
        }

        static int PagesWritten(ReportInfo info, string instructions)
        {
            // A random file name keeps runs from writing over each other's reports. The file is
            // opened in Import mode only to read its page count.
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");
            new ConfigPDF(info, path).CreateConfigReport(instructions);
            Assert.True(File.Exists(path), "no PDF written (is a font installed?)");
            return PdfReader.Open(path, PdfDocumentOpenMode.Import).PageCount;
        }

        [Theory]
        [InlineData("")]
        [InlineData("NORVAVO_PS200")]
        public void WritesReport(string instructions)
        {
            Assert.Equal(1, PagesWritten(Info("ENGLISH"), instructions));
        }

        [Theory]
        [InlineData("")]
        [InlineData("NORVAVO_PS200")]
        public void ReportThatCannotBeSavedThrows(string instructions)
        {
            // ThrowsAny also accepts types derived from IOException, so a more specific error
            // raised for the missing folder still passes.
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "report.pdf");   // no such folder
            Assert.ThrowsAny<IOException>(() => new ConfigPDF(Info("ENGLISH"), path).CreateConfigReport(instructions));
        }

        [Fact]
        public void FrenchAddsSecondPage()
        {
            Assert.Equal(2, PagesWritten(Info("FRENCH"), ""));
        }
    }
}
