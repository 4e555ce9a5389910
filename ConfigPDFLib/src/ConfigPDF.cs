/*
 * Builds a configuration report for one instrument as an A5 PDF from a ReportInfo and writes it to
 * the path given to the constructor. CreateConfigReport picks one of two near-identical builders
 * by an exact string match. Each builder lays out a centred heading, an alarm table with a block
 * per range, a bump-limit table, a two-column table of general settings, and signature and date
 * lines, then may append a French copy as a second section before rendering and saving. The
 * ReportInfo is the shared state: numeric fields equal to -1 suppress their rows, and the
 * bump-limit loop sets info.MGM3, which later deadband and unit rows read, so that loop must run
 * before the general table is built. Two small helpers turn the alarm bit masks into latching and
 * muting text, one per language.
 */
using System;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;
using PdfSharpCore.Pdf;
using ReportDataTypesLib;

namespace ConfigPDFLib
{
    /// <summary>
    /// Besides constants, the only state is the report source and the target path, so one instance
    /// can build more than once. Each call to CreateConfigReport creates a fresh Document and saves
    /// it to the same path, but info.MGM3 keeps whatever an earlier build wrote into it.
    /// </summary>
    public class ConfigPDF
    {
        /// <summary>
        /// Read by all three builders. A numeric setting holding -1 removes its row from the
        /// report, and an alarm set point of 0 keeps the row but prints it as disabled.
        /// </summary>
        ReportInfo info;
        /// <summary>
        /// Codes compared with info.FLAM_ID to choose the calibration gas text and which
        /// LEL_100PC_* value to print. Together with PROPANE, BUTANE and PENTANE below they cover
        /// the values 0 to 3, so a FLAM_ID outside that range matches none of the branches that
        /// test it.
        /// </summary>
        readonly int METHANE = 0;
        /// <summary>
        /// Only used by PdfDocument.Save after rendering. Nothing here checks it, so a bad path
        /// first shows up as an exception at that Save call.
        /// </summary>
        string filePath = string.Empty;
        readonly int PROPANE = 1;
        readonly int BUTANE = 2;
        readonly int PENTANE = 3;
        /// <summary>
        /// Single-bit masks, one per alarm kind, tested against RangeAlarms.LATCHING and MUTING by
        /// GetLatching_Muting and GetLatching_MutingFR: bit 0 for LoLo, bit 1 for Lo, bit 2 for Hi,
        /// bit 3 for HiHi, bit 4 (0x10) for STEL and bit 5 (0x20) for LTEL. Each alarm row passes
        /// the mask of its own kind, so one pair of integers describes the latching and muting of
        /// every alarm kind of a range at once.
        /// </summary>
        readonly int LOLOFLAG = 0x00000001;
        readonly int LOFLAG = 0x00000002;
        readonly int HIFLAG = 0x00000004;
        readonly int HIHIFLAG = 0x00000008;
        readonly int STELFLAG = 0x000000010;
        readonly int LTELFLAG = 0x000000020;
        readonly int WARNINGFLAG = 0x000000080;

        /// <summary>
        /// The ReportInfo is kept by reference, and building a report writes info.MGM3 back into
        /// it. The file at path is written only when rendering finishes; a failure to render or
        /// save reaches the caller of CreateConfigReport.
        /// </summary>
        public ConfigPDF(ReportInfo ri, string path)
        {
            info = ri;
            filePath = path;
        }

        /// <summary>
        /// Chooses the builder by one exact, case-sensitive comparison. Any other value, including
        /// null, goes to the default English builder. Both builders render and save before
        /// returning, so a normal return means Save has completed for the constructor's path.
        /// </summary>
        public void CreateConfigReport(string SpecialInstructions)
        {
            // Only this one value selects the alternate layout. It differs from the default in the
            // heading wording, in the toxic-units text, in a blank spacer where the default has a
            // closing note, and in a signature line that does not depend on IS_PRODUCTION.
            if (SpecialInstructions == "NORVAVO_PS200") CreateCert_NORVAVO();
            else CreateCert_EN();
        }

        /// <summary>
        /// Builds the report in stages whose order matters: heading, alarm table, bump-limit table
        /// (which records mg/m3 units in info.MGM3), general settings table (which reads that
        /// flag), signature and date, the optional French section, and rendering. The Document
        /// exists only inside this method. Apart from what is written into info, nothing is kept on
        /// the instance.
        /// </summary>
        private void CreateCert_NORVAVO()
        {
            // Scratch variables for single decimal digits taken from info.H2SREMAINDERS. Each H2S
            // set point and bump limit reads its own digit position and adds that digit as tenths.
            // Each variable is assigned right before it is used.
            long i, j;
            // Create a Document to Create the PDF file
            Document doc = new Document();
            // These fill the PDF's document properties (title and author metadata), not visible
            // text on the page.
            doc.Info.Title = "PS200 Configuration Report";
            doc.Info.Author = "FENDALIO";

            Style style = doc.Styles["Normal"];
            // Changing the Normal style sets the default for every paragraph and table cell in the
            // Document, the French section included. All body text is 6 point unless a paragraph
            // sets its own size, as the heading does with 8 point.
            style.Font.Size = 6; //tells us how big each characetr will be 

            Section section = doc.AddSection();
            // A5 is 148 mm by 210 mm. With 1.5 cm margins on both sides the usable width is 14.8 -
            // 3 = 11.8 cm, and the fixed column widths below fit within it. For example, the
            // general table's two 5.5 cm columns take 11 cm.
            section.PageSetup.PageFormat = PageFormat.A5;
            section.PageSetup.LeftMargin = Unit.FromCentimeter(1.5);
            section.PageSetup.RightMargin = Unit.FromCentimeter(1.5);
            section.PageSetup.TopMargin = Unit.FromCentimeter(1.5);
            section.PageSetup.BottomMargin = Unit.FromCentimeter(1.5);

            // The first paragraph of the section is the centred bold heading. Its SpaceAfter of 10
            // points separates it from the alarm table that follows.
            Paragraph paragraph = section.AddParagraph();
            paragraph.Format.Alignment = ParagraphAlignment.Center;
            paragraph.Format.SpaceAfter = Unit.FromPoint(10);
            paragraph.Format.Font.Size = 8;
            // IS_PRODUCTION decides the heading. Production reports show SERIALNUM padded to six
            // digits by the D6 format (1234 prints as 001234, and the D specifier accepts only
            // integral values). Other reports show NAME_STRING instead.
            if (info.IS_PRODUCTION) paragraph.AddFormattedText(string.Format("MARINE 4 Configuration Report for Serial Number {0:D6}", info.SERIALNUM), TextFormat.Bold);
            else paragraph.AddFormattedText(string.Format("MARINE 4 Configuration Report for configuration {0}", info.NAME_STRING), TextFormat.Bold);

            // Create Table for ALARM Output
            Table alarmTable = new Table();

            // Three columns: alarm label, set point, and a 5 cm column for the latching and muting
            // text. The first two are added without a width and so take MigraDoc's default column
            // width.
            alarmTable.AddColumn();
            alarmTable.AddColumn();
            alarmTable.AddColumn(Unit.FromCentimeter(5));

            // Each range adds one bold header row and then up to five detail rows in a fixed
            // order: HiHi, warning, LoLo, STEL, LTEL, all in this one table. An empty ALARMS_LIST
            // leaves a table with columns but no rows.
            foreach (RangeAlarms param in info.ALARMS_LIST)
            {
                // First row- Table header info 
                Row row = alarmTable.AddRow();
                // The header row puts the range name in the first cell, so the column titles Set
                // Point and Alarm Type repeat for every range instead of appearing once at the
                // top.
                Cell cell = row.Cells[0];
                Paragraph p = cell.AddParagraph();
                p.AddFormattedText(string.Format("Alarms for {0}", param.RANGE_NAME), TextFormat.Bold | TextFormat.Underline);

                cell = row.Cells[1];
                p = cell.AddParagraph();
                p.AddFormattedText("Set Point", TextFormat.Bold | TextFormat.Underline);

                cell = row.Cells[2];
                p = cell.AddParagraph();
                p.AddFormattedText("Alarm Type", TextFormat.Bold | TextFormat.Underline);
                // Info for Row One - HiHi
                if (param.HIHI != -1.0)
                {
                    // A set point of -1 means the range has no such alarm, and no row is written.
                    // Any other value gets a row, so the 0 case below still shows the label.
                    row = alarmTable.AddRow();
                    cell = row.Cells[0];
                    p = cell.AddParagraph("HiHi Alarm");

                    cell = row.Cells[1];
                    p = cell.AddParagraph();

                    // Zero marks an alarm that is configured but off. The set-point cell reads
                    // Disabled and the alarm-type cell stays empty, because GetLatching_Muting is
                    // called only inside this branch.
                    if (param.HIHI != 0.0)
                    {
                        // The first matching branch wins. The O2 range is matched by its exact
                        // three-character name with a trailing space and prints one decimal. An
                        // H2S range whose H2S_DEADBAND is not -1 has three cases, tried in order.
                        // If H2SREMAINDERS is -1, the stored value is divided by 10 (105 prints
                        // 10.5). Otherwise, if bits 6 and 7 of DEFAULT_ID equal 1, the value
                        // prints whole. Otherwise a digit of H2SREMAINDERS is added as tenths.
                        // Every other range prints a whole number, with F0 rounding any fraction.
                        if (param.RANGE_NAME == "O2 ")
                            p.AddFormattedText(string.Format("{0:F1}", param.HIHI));
                        else if (param.RANGE_NAME == "H2S" && info.H2SREMAINDERS == -1 && info.H2S_DEADBAND != -1.0)
                            p.AddFormattedText(string.Format("{0:F1}", param.HIHI / 10f));
                        else if (param.RANGE_NAME == "H2S" && (((info.DEFAULT_ID & 192) >> 6) == 1) && info.H2S_DEADBAND != -1.0)
                            p.AddFormattedText(string.Format("{0:F0}", param.HIHI));
                        else if (param.RANGE_NAME == "H2S" && info.H2SREMAINDERS != -1 && info.H2S_DEADBAND != -1.0)
                        {
                            // HiHi reads the thousands digit. With H2SREMAINDERS = 6543210, the
                            // digits from the units upward are 0, 1, 2, 3, 4, 5, 6. This gives
                            // (6543210 / 1000) % 10 = 6543 % 10 = 3, so a HIHI of 20 prints 20.3.
                            i = (info.H2SREMAINDERS / 1000) % 10;
                            // The cast to float before dividing keeps the tenth; integer division
                            // of a single digit by 10 would give 0. string.Format here uses the
                            // thread's current culture, so the decimal separator follows the
                            // caller's culture.
                            p.AddFormattedText(string.Format("{0:F1}", param.HIHI + ((float)i / 10)));
                        }
                        else p.AddFormattedText(string.Format("{0:F0}", param.HIHI));

                        // The alarm-type text for this row comes from the HiHi bit (0x08) of the
                        // range's LATCHING and MUTING masks.
                        cell = row.Cells[2];
                        cell.AddParagraph(GetLatching_Muting(param.LATCHING, param.MUTING, HIHIFLAG));
                    }
                    else
                        p.AddText("Disabled");
                }

                // Info for Row Two - Hi for normal, Lo for O2
                if (param.WARNING != -1.0)
                {
                    row = alarmTable.AddRow();
                    // The indexer row[0] returns the same Cell as row.Cells[0]. The blocks below
                    // use both forms interchangeably.
                    cell = row[0];
                    // The second row shows WARNING, and its meaning depends on the range. For the
                    // O2 range it is labelled as a low alarm and its type text comes from the
                    // LOFLAG bit. For every other range it is a high alarm and the type text comes
                    // from HIFLAG.
                    if (param.RANGE_NAME != "O2 ")
                        cell.AddParagraph("Hi Alarm");
                    else
                        cell.AddParagraph("Lo Alarm");

                    cell = row[1];
                    p = cell.AddParagraph();

                    // Same zero rule as the HiHi row: 0 prints Disabled with no type text, while
                    // -1 has already kept the row out.
                    if (param.WARNING != 0.0)
                    {
                        if (param.RANGE_NAME == "O2 ")
                            p.AddFormattedText(string.Format("{0:F1}", param.WARNING));
                        else if (param.RANGE_NAME == "H2S" && info.H2SREMAINDERS == -1 && info.H2S_DEADBAND != -1.0)
                            p.AddFormattedText(string.Format("{0:F1}", param.WARNING / 10f));
                        else if (param.RANGE_NAME == "H2S" && (((info.DEFAULT_ID & 192) >> 6) == 1) && info.H2S_DEADBAND != -1.0)
                            p.AddFormattedText(string.Format("{0:F0}", param.WARNING));
                        else if (param.RANGE_NAME == "H2S" && info.H2SREMAINDERS != -1 && info.H2S_DEADBAND != -1.0)
                        {
                            // The warning set point takes the ten-thousands digit. With 6543210
                            // that is (6543210 / 10000) % 10 = 654 % 10 = 4, so a WARNING of 10
                            // prints 10.4.
                            i = (info.H2SREMAINDERS / 10000) % 10;
                            p.AddFormattedText(string.Format("{0:F1}", param.WARNING + ((float)i / 10)));
                        }
                        else p.AddFormattedText(string.Format("{0:F0}", param.WARNING));

                        cell = row[2];
                        if (param.RANGE_NAME != "O2 ")
                            cell.AddParagraph(GetLatching_Muting(param.LATCHING, param.MUTING, HIFLAG));
                        else
                            cell.AddParagraph(GetLatching_Muting(param.LATCHING, param.MUTING, LOFLAG));
                    }
                    else
                        p.AddText("Disabled");
                }

                // Info for Row Three - LoLo
                if (param.LOLO != -1.0)
                {
                    // The LoLo row has no per-range formatting. Every range, H2S included, prints
                    // LOLO with one decimal, and the type text comes from the LOLOFLAG bit.
                    row = alarmTable.AddRow();
                    cell = row[0];
                    cell.AddParagraph("LoLo Alarm");

                    cell = row[1];
                    p = cell.AddParagraph();

                    if (param.LOLO != 0.0)
                    {
                        p.AddText(string.Format("{0:F1}", param.LOLO));

                        cell = row[2];
                        cell.AddParagraph(GetLatching_Muting(param.LATCHING, param.MUTING, LOLOFLAG));
                    }
                    else
                        p.AddText("Disabled");
                }

                // Info for Row Four - STEL 
                if (param.STEL != -1.0)
                {
                    // The STEL row uses the same branch chain as HiHi and warning, with the
                    // hundred-thousands digit for the H2S tenths case.
                    row = alarmTable.AddRow();
                    cell = row.Cells[0];
                    cell.AddParagraph("STEL Alarm");

                    cell = row[1];
                    p = cell.AddParagraph();

                    if (param.STEL != 0.0)
                    {
                        if (param.RANGE_NAME == "O2 ")
                            p.AddFormattedText(string.Format("{0:F1}", param.STEL));
                        else if (param.RANGE_NAME == "H2S" && info.H2SREMAINDERS == -1 && info.H2S_DEADBAND != -1.0)
                            p.AddFormattedText(string.Format("{0:F1}", param.STEL / 10f));
                        else if (param.RANGE_NAME == "H2S" && (((info.DEFAULT_ID & 192) >> 6) == 1) && info.H2S_DEADBAND != -1.0)
                            p.AddFormattedText(string.Format("{0:F0}", param.STEL));
                        else if (param.RANGE_NAME == "H2S" && info.H2SREMAINDERS != -1 && info.H2S_DEADBAND != -1.0)
                        {
                            // With 6543210, (6543210 / 100000) % 10 = 65 % 10 = 5, so a STEL of 15
                            // prints 15.5.
                            i = (info.H2SREMAINDERS / 100000) % 10;
                            p.AddFormattedText(string.Format("{0:F1}", param.STEL + ((float)i / 10)));
                        }
                        else p.AddFormattedText(string.Format("{0:F0}", param.STEL));

                        cell = row[2];
                        cell.AddParagraph(GetLatching_Muting(param.LATCHING, param.MUTING, STELFLAG));
                    }
                    else
                        p.AddText("Disabled");
                }

                // Info for Row Five - LTEL
                if (param.LTEL != -1.0)
                {
                    // LTEL is the last row of each range block. After it the loop moves to the
                    // next range's header row.
                    row = alarmTable.AddRow();
                    cell = row.Cells[0];
                    cell.AddParagraph("LTEL Alarm");

                    cell = row[1];
                    p = cell.AddParagraph();

                    if (param.LTEL != 0.0)
                    {
                        if (param.RANGE_NAME == "O2 ")
                            p.AddFormattedText(string.Format("{0:F1}", param.LTEL));
                        else if (param.RANGE_NAME == "H2S" && info.H2SREMAINDERS == -1 && info.H2S_DEADBAND != -1.0)
                            p.AddFormattedText(string.Format("{0:F1}", param.LTEL / 10f));
                        else if (param.RANGE_NAME == "H2S" && (((info.DEFAULT_ID & 192) >> 6) == 1) && info.H2S_DEADBAND != -1.0)
                            p.AddFormattedText(string.Format("{0:F0}", param.LTEL));
                        else if (param.RANGE_NAME == "H2S" && info.H2SREMAINDERS != -1 && info.H2S_DEADBAND != -1.0)
                        {
                            // This takes the millions digit: (6543210 / 1000000) % 10 = 6, so an
                            // LTEL of 5 prints 5.6. A seven-digit H2SREMAINDERS thus supplies all
                            // six digits this method reads, and the units digit is never read.
                            i = (info.H2SREMAINDERS / 1000000) % 10;
                            p.AddFormattedText(string.Format("{0:F1}", param.LTEL + ((float)i / 10)));
                        }
                        else p.AddFormattedText(string.Format("{0:F0}", param.LTEL));

                        cell = row[2];
                        cell.AddParagraph(GetLatching_Muting(param.LATCHING, param.MUTING, LTELFLAG));
                    }
                    else
                        p.AddText("Disabled");
                }
            }
            // The table is built detached and added to the section only after every range is
            // filled. It lands in the page flow right after the heading paragraph.
            section.Add(alarmTable);
            // This paragraph stays empty and acts as a blank line between the alarm table and the
            // bump-limit heading. The next AddParagraph reassigns the variable, but this paragraph
            // remains in the section.
            paragraph = section.AddParagraph();

            // Bump limits
            paragraph = section.AddParagraph();
            // Bold, underlined heading for the bump table. It sets no size, so it inherits the 6
            // point Normal size.
            paragraph.AddFormattedText("Bump Limits", TextFormat.Bold | TextFormat.Underline);

            // Two columns: the range name at default width, and a 3 cm column for the pass-to-fail
            // text.
            Table bumpTable = new Table();
            bumpTable.AddColumn();
            bumpTable.AddColumn(Unit.FromCentimeter(3));

            // This loop also records units. Any entry whose RANGE_UNITS is exactly MGM3 sets
            // info.MGM3 to true, and nothing in this class sets it back to false. The CO deadband,
            // H2S deadband and toxic-units rows further down read that flag, so they depend on
            // this loop running first.
            foreach (ReportDataTypesLib.RangeBumpLimit param in info.BUMP_LIMITS_LIST)
            {
                //Save the units
                if (param.RANGE_UNITS == "MGM3") info.MGM3 = true;

                // One row per bump-limit entry, with no header row; the Bump Limits paragraph
                // above acts as the title.
                Row row = bumpTable.AddRow();

                Cell cell = row.Cells[0];
                cell.AddParagraph(param.RANGE_NAME);

                // The second cell reads "pass{units} to fail{units}", with placeholder {1} used
                // twice. PASS_LIMIT 50 and FAIL_LIMIT 25 with units ppm print "50ppm to 25ppm".
                // H2S entries use the same three-case choice as the alarm set points, but there is
                // no O2 case here, and the default prints the raw values with no F format.
                cell = row.Cells[1];
                if (param.RANGE_NAME == "H2S" && info.H2SREMAINDERS == -1 && info.H2S_DEADBAND != -1.0)
                    cell.AddParagraph(string.Format("{0:F1}{1} to {2:F1}{1}", param.PASS_LIMIT / 10, param.RANGE_UNITS, param.FAIL_LIMIT / 10));
                else if (param.RANGE_NAME == "H2S" && (((info.DEFAULT_ID & 192) >> 6) == 1) && info.H2S_DEADBAND != -1.0)
                    cell.AddParagraph(string.Format("{0}{1} to {2}{1}", param.PASS_LIMIT, param.RANGE_UNITS, param.FAIL_LIMIT));
                else if (param.RANGE_NAME == "H2S" && info.H2SREMAINDERS != -1 && info.H2S_DEADBAND != -1.0)
                {
                    // The pass limit takes the tens digit and the fail limit the hundreds digit.
                    // With H2SREMAINDERS 6543210 these are (654321 % 10) = 1 and (65432 % 10) = 2,
                    // so limits 50 and 25 in ppm print "50.1ppm to 25.2ppm".
                    i = (info.H2SREMAINDERS / 10) % 10;
                    j = (info.H2SREMAINDERS / 100) % 10;
                    cell.AddParagraph(string.Format("{0:F1}{1} to {2:F1}{1}", param.PASS_LIMIT + ((float)i / 10), param.RANGE_UNITS, param.FAIL_LIMIT + ((float)j / 10)));
                }
                else
                    cell.AddParagraph(string.Format("{0}{1} to {2}{1}", param.PASS_LIMIT, param.RANGE_UNITS, param.FAIL_LIMIT));
            }
            // After the bump table, an empty paragraph acts as a spacer before the general table.
            section.Add(bumpTable);
            section.AddParagraph("");

            // General settings are label and value pairs in two 5.5 cm columns, 11 cm in total,
            // inside the 11.8 cm usable width.
            Table generalTable = new Table();
            generalTable.AddColumn(Unit.FromCentimeter(5.5));
            generalTable.AddColumn(Unit.FromCentimeter(5.5));

            // General Specifications
            if (info.PUMP_MODE != -1)
            {
                // Most settings rows follow one pattern. A field of -1 leaves the row out;
                // otherwise a small integer code maps to a text. A code that is not listed still
                // adds the row but leaves its value cell blank.
                Row row = generalTable.AddRow();
                Cell cell = row.Cells[0];
                cell.AddParagraph("Sample Mode Operation");

                cell = row.Cells[1];
                // PUMP_MODE codes: 0 diffusion, 1 pumped, 2 assisted diffusion, 3 pump always on.
                if (info.PUMP_MODE == 0)
                    cell.AddParagraph("Diffusion");
                else if (info.PUMP_MODE == 1)
                    cell.AddParagraph("Pumped");
                else if (info.PUMP_MODE == 2)
                    cell.AddParagraph("Assisted Diffusion");
                else if (info.PUMP_MODE == 3)
                    cell.AddParagraph("Pump Always On");

                // The low-flow row appears only when the mode is not diffusion (0) and
                // LOW_FLOW_DETECT is positive. No row is written to say it is off.
                if (info.PUMP_MODE != 0 && info.LOW_FLOW_DETECT > 0)
                {
                    row = generalTable.AddRow();
                    cell = row.Cells[0];
                    cell.AddParagraph("Low Flow Detection");

                    cell = row.Cells[1];
                    cell.AddParagraph("Enabled");
                }
            }

            // Shown only when the instrument has a toxic sensor. A CLEAR_TWA_WHEN_OFF of 0 prints
            // single user; any other value, -1 included, prints multiple users.
            if (info.HAS_TOXIC)
            {
                Row row = generalTable.AddRow();
                Cell cell = row.Cells[0];
                cell.AddParagraph("Time Weighted Average");

                cell = row.Cells[1];
                if (info.CLEAR_TWA_WHEN_OFF == 0)
                    cell.AddParagraph("Single User");
                else
                    cell.AddParagraph("Multiple Users");
            }

            // The flammable block writes three rows: the calibration gas, when the gas choice is
            // offered, and the LEL percentage by volume for that same gas. FLAM_ID is compared
            // with four distinct code fields, so the order of the comparisons does not change the
            // result.
            if (info.HAS_LEL)
            {
                Row row = generalTable.AddRow();
                Cell cell = row.Cells[0];
                cell.AddParagraph("Flammable Sensor");

                cell = row.Cells[1];
                if (info.FLAM_ID == METHANE)
                    cell.AddParagraph("Calibrated for Methane");
                else if (info.FLAM_ID == BUTANE)
                    cell.AddParagraph("Calibrated for Butane");
                else if (info.FLAM_ID == PROPANE)
                    cell.AddParagraph("Calibrated for Propane");
                else if (info.FLAM_ID == PENTANE)
                    cell.AddParagraph("Calibrated for Pentane");

                row = generalTable.AddRow();
                cell = row.Cells[0];
                cell.AddParagraph("Flammable Cal Selection");

                cell = row.Cells[1];
                // USER_SELECT_GAS_ID 0 means the gas is shown only in set-up, and 1 means it is
                // shown at start-up. Other values leave the cell blank.
                if (info.USER_SELECT_GAS_ID == 0)
                    cell.AddParagraph("Only Displayed in set-up");
                else if (info.USER_SELECT_GAS_ID == 1)
                    cell.AddParagraph("Displayed at start-up");

                // The row is added before the gas is tested and then filled from the LEL_100PC_*
                // field that matches FLAM_ID. F1 gives one decimal, so 4.4 prints "4.4% VOL".
                row = generalTable.AddRow();
                if (info.FLAM_ID == METHANE)
                {
                    cell = row.Cells[0];
                    cell.AddParagraph("Methane LEL");

                    cell = row.Cells[1];
                    cell.AddParagraph(string.Format("{0:F1}% VOL", info.LEL_100PC_METHANE));
                }
                else if (info.FLAM_ID == BUTANE)
                {
                    cell = row.Cells[0];
                    cell.AddParagraph("Butane LEL");

                    cell = row.Cells[1];
                    cell.AddParagraph(string.Format("{0:F1}% VOL", info.LEL_100PC_BUTANE));
                }
                else if (info.FLAM_ID == PROPANE)
                {
                    cell = row.Cells[0];
                    cell.AddParagraph("Propane LEL");

                    cell = row.Cells[1];
                    cell.AddParagraph(string.Format("{0:F1}% VOL", info.LEL_100PC_PROPANE));
                }
                else if (info.FLAM_ID == PENTANE)
                {
                    cell = row.Cells[0];
                    cell.AddParagraph("Pentane LEL");

                    cell = row.Cells[1];
                    cell.AddParagraph(string.Format("{0:F1}% VOL", info.LEL_100PC_PENTANE));
                }
            }

            // Requires both a positive CO_DEADBAND and ENHANCEDINST. The unit word depends on
            // info.MGM3 as left by the bump-limit loop, and the value prints unscaled through {0}.
            if (info.CO_DEADBAND > 0 && info.ENHANCEDINST)
            {
                Row row = generalTable.AddRow();
                Cell cell = row.Cells[0];
                cell.AddParagraph("CO DeadBand");

                cell = row.Cells[1];
                if (!info.MGM3) cell.AddParagraph(string.Format("{0}ppm", info.CO_DEADBAND));
                else cell.AddParagraph(string.Format("{0}MGM3", info.CO_DEADBAND));
            }

            // H2S deadband scaling follows DEFAULT_ID alone and ignores H2SREMAINDERS. Bits 6 and
            // 7 are extracted by masking with 192 and shifting right by 6. A result of 1 prints
            // the value whole; any other result divides by 10 and prints one decimal. DEFAULT_ID
            // 64 gives (64 & 192) >> 6 = 1. DEFAULT_ID 128 gives 2 and takes the divided path, so
            // a deadband of 20 prints 2.0ppm.
            if (info.H2S_DEADBAND > 0 && info.ENHANCEDINST)
            {
                Row row = generalTable.AddRow();
                Cell cell = row.Cells[0];
                cell.AddParagraph("H2S DeadBand");

                cell = row.Cells[1];
                if (((info.DEFAULT_ID & 192) >> 6) == 1)
                {
                    if (!info.MGM3) cell.AddParagraph(string.Format("{0:F0}ppm", info.H2S_DEADBAND));
                    else cell.AddParagraph(string.Format("{0:F0}MGM3", info.H2S_DEADBAND));
                }
                else
                {
                    if (!info.MGM3) cell.AddParagraph(string.Format("{0:F1}ppm", info.H2S_DEADBAND / 10));
                    else cell.AddParagraph(string.Format("{0:F1}MGM3", info.H2S_DEADBAND / 10));
                }
            }

            // In this layout the toxic-units row prints the mg/m³ symbol, while the deadband rows
            // above print MGM3 for the same flag.
            if (info.HAS_TOXIC)
            {
                Row row = generalTable.AddRow();
                Cell cell = row.Cells[0];
                cell.AddParagraph("Toxic Units");

                cell = row.Cells[1];
                if (!info.MGM3) cell.AddParagraph("ppm");
                else cell.AddParagraph("mg/m³");
            }

            // Intervals above 60 print in whole minutes, exactly 60 prints "1 Minute", and 1 to 59
            // print in seconds: 300 prints "5 Minutes" and 45 prints "45 Seconds". Zero or any
            // negative value, the -1 sentinel included, gives the row saying the instrument has no
            // datalogging.
            if (info.DATALOGGING_INTERVAL > 0)
            {
                Row row = generalTable.AddRow();
                Cell cell = row.Cells[0];
                cell.AddParagraph("Datalogging Time Interval");

                cell = row.Cells[1];
                if (info.DATALOGGING_INTERVAL > 60)
                    cell.AddParagraph(string.Format("{0} Minutes", info.DATALOGGING_INTERVAL / 60));
                else if (info.DATALOGGING_INTERVAL == 60)
                    cell.AddParagraph("1 Minute");
                else
                    cell.AddParagraph(string.Format("{0} Seconds", info.DATALOGGING_INTERVAL));
            }
            else
            {
                Row row = generalTable.AddRow();
                Cell cell = row.Cells[0];
                cell.AddParagraph("Datalogging");

                cell = row.Cells[1];
                cell.AddParagraph("This instrument does not include Datalogging");
            }

            // AV_MODE reads as two switches: bit 0 turns the audible signal on and bit 1 the
            // visual one. So 1 is audible only, 2 is visual only, and 3 is both.
            if (info.AV_MODE != -1)
            {
                Row row = generalTable.AddRow();
                Cell cell = row.Cells[0];
                cell.AddParagraph("Confidence Signal");

                cell = row.Cells[1];
                if (info.AV_MODE == 0)
                    cell.AddParagraph("Audible OFF, Visual OFF");
                else if (info.AV_MODE == 1)
                    cell.AddParagraph("Audible ON, Visual OFF");
                else if (info.AV_MODE == 2)
                    cell.AddParagraph("Audible OFF, Visual ON");
                else if (info.AV_MODE == 3)
                    cell.AddParagraph("Audible ON, Visual ON");
            }

            // Shown only for enhanced instruments with a positive interval. The value prints in
            // seconds as stored.
            if (info.CONFIDENCE_INTERVAL > 0 && info.ENHANCEDINST)
            {
                Row row = generalTable.AddRow();
                Cell cell = row.Cells[0];
                cell.AddParagraph("Confidence Interval");

                cell = row.Cells[1];
                cell.AddParagraph(string.Format("{0} seconds", info.CONFIDENCE_INTERVAL));
            }

            // FULL_DISPLAY 0 prints OK only. Any other value except -1 prints full gas values.
            if (info.FULL_DISPLAY != -1)
            {
                Row row = generalTable.AddRow();
                Cell cell = row.Cells[0];
                cell.AddParagraph("Display");

                cell = row.Cells[1];
                if (info.FULL_DISPLAY == 0)
                    cell.AddParagraph("OK Only");
                else
                    cell.AddParagraph("Full Gas Values");
            }

            // A single Row variable is shared by every block from here to the end of the table.
            // Each block reassigns it before use, so no block reads a row left by another.
            Row mrow;
            if (info.CAL_DUE_OP != -1)
            {
                // The low three bits of CAL_DUE_OP select the behaviour: 0 to 3 print a
                // description, and 4 adds the extended-period row below. Bit 2 is also what the
                // extended-days test checks, and the bits from bit 3 upward carry a day count.
                int compare = info.CAL_DUE_OP & 0x07;
                mrow = generalTable.AddRow();
                Cell ccell = mrow.Cells[0];
                ccell.AddParagraph("Cal Due Date Display");

                ccell = mrow.Cells[1];
                // Low-bit values 5 to 7 print no description here. Because bit 2 is set for them,
                // they still reach the extended-days row.
                if (compare == 0)
                    ccell.AddParagraph("Cal Due Feature Not Used");
                else if (compare == 1)
                    ccell.AddParagraph("Only Displayed at Start-up");
                else if (compare == 2)
                    ccell.AddParagraph("Pause when Overdue for User to Accept");
                else if (compare == 3)
                    ccell.AddParagraph("Switch off when Overdue");

                // Code 4 adds a separate row announcing the extended period. The description cell
                // above stays blank for this code.
                if (compare == 4)
                {
                    mrow = generalTable.AddRow();
                    ccell = mrow.Cells[0];
                    ccell.AddParagraph("Cal Due Feature");

                    ccell = mrow.Cells[1];
                    ccell.AddParagraph("Extended Period");
                }
                // The period row tests the whole CAL_DUE_OP rather than its low three bits. A
                // value with behaviour code 0 but a nonzero day count still lists the period; for
                // example, 8 gives compare 0 yet passes CAL_DUE_OP > 0.
                if (info.CAL_PERIOD > 0 && info.CAL_DUE_OP > 0)
                {
                    mrow = generalTable.AddRow();
                    ccell = mrow.Cells[0];
                    ccell.AddParagraph("Calibration Period");

                    ccell = mrow.Cells[1];
                    ccell.AddParagraph(string.Format("{0} months", info.CAL_PERIOD));
                }
                // When bit 2 is set, the day count is CAL_DUE_OP shifted right by 3. Take 84,
                // binary 1010100: the low bits 100 give code 4, and 84 >> 3 = 10. The report then
                // shows both the extended-period row and "10 Days".
                if ((info.CAL_DUE_OP & 0x04) == 4)
                {
                    int days = info.CAL_DUE_OP >> 3;

                    mrow = generalTable.AddRow();
                    ccell = mrow.Cells[0];
                    ccell.AddParagraph("Extended Cal Period");

                    ccell = mrow.Cells[1];
                    ccell.AddParagraph(string.Format("{0} Days", days));
                }

            }

            // Service due uses the same encoding as calibration due: behaviour in the low three
            // bits, bit 2 for the extended period, and the higher bits for days.
            if (info.SER_DUE_OP != -1)
            {
                int compare = info.SER_DUE_OP & 0x07;
                mrow = generalTable.AddRow();
                Cell ccell = mrow.Cells[0];
                ccell.AddParagraph("Service Due Display");

                ccell = mrow.Cells[1];
                if (compare == 0)
                    ccell.AddParagraph("Service Due Feature Not Used");
                else if (compare == 1)
                    ccell.AddParagraph("Only Displayed at Start-up");
                else if (compare == 2)
                    ccell.AddParagraph("Pause when Overdue for User to Accept");
                else if (compare == 3)
                    ccell.AddParagraph("Switch off when Overdue");

                if (compare == 4)
                {
                    mrow = generalTable.AddRow();
                    ccell = mrow.Cells[0];
                    ccell.AddParagraph("Ser Due Feature");

                    ccell = mrow.Cells[1];
                    ccell.AddParagraph("Extended Period");
                }
                // Unlike the calibration block, the period row here depends on the low three bits
                // being nonzero. A behaviour code of 0 hides the period whatever the higher bits
                // hold.
                if (info.SER_PERIOD > 0 && compare > 0)
                {
                    mrow = generalTable.AddRow();
                    ccell = mrow.Cells[0];
                    ccell.AddParagraph("Service Period");

                    ccell = mrow[1];
                    ccell.AddParagraph(string.Format("{0} Months", info.SER_PERIOD));
                }
                // Days come directly from SER_DUE_OP >> 3. For example, 84 prints "10 Days"
                // alongside the extended-period row.
                if ((info.SER_DUE_OP & 0x04) == 4)
                {
                    mrow = generalTable.AddRow();
                    ccell = mrow.Cells[0];
                    ccell.AddParagraph("Extended Ser Period");

                    ccell = mrow.Cells[1];
                    ccell.AddParagraph(string.Format("{0} Days", info.SER_DUE_OP >> 3));
                }
            }

            // ZERO_FAULT_ACTION 0 asks the user to accept and continue, and 1 switches the
            // instrument off. Other values leave the cell blank.
            if (info.ZERO_FAULT_ACTION != -1)
            {
                mrow = generalTable.AddRow();
                Cell ccell = mrow.Cells[0];
                ccell.AddParagraph("Zero Fault Action");

                ccell = mrow.Cells[1];
                if (info.ZERO_FAULT_ACTION == 0)
                    ccell.AddParagraph("Press to Accept & Continue");
                else if (info.ZERO_FAULT_ACTION == 1)
                    ccell.AddParagraph("Switch Off");
            }

            // FIELD_CAL 0 prints Disabled and 1 prints Enabled. Other values leave the cell blank.
            if (info.FIELD_CAL != -1)
            {
                mrow = generalTable.AddRow();
                Cell ccell = mrow.Cells[0];
                ccell.AddParagraph("Field Calibration");

                ccell = mrow.Cells[1];
                if (info.FIELD_CAL == 0)
                    ccell.AddParagraph("Disabled");
                else if (info.FIELD_CAL == 1)
                    ccell.AddParagraph("Enabled");
            }

            // The two CONFIG_OPTIONS rows exist only for enhanced instruments. Bit 1 (0x02) drives
            // quick calibration here, and bit 0 (0x01) drives the 'In .. Days' option below, so a
            // CONFIG_OPTIONS of 3 enables both.
            if (info.ENHANCEDINST)
            {
                mrow = generalTable.AddRow();
                Cell ccell = mrow.Cells[0];
                ccell.AddParagraph("Quick Calibration");

                ccell = mrow.Cells[1];
                if ((info.CONFIG_OPTIONS & 0x02) == 0x02)
                    ccell.AddParagraph("Enabled");
                else
                    ccell.AddParagraph("Disabled");
            }

            if (info.ENHANCEDINST)
            {
                mrow = generalTable.AddRow();
                Cell ccell = mrow.Cells[0];
                ccell.AddParagraph("'In .. Days' Option");

                ccell = mrow.Cells[1];
                if ((info.CONFIG_OPTIONS & 0x01) == 0x01)
                    ccell.AddParagraph("Enabled");
                else
                    ccell.AddParagraph("Disabled");
            }

            if (info.USE_USER_NAME != -1)
            {
                mrow = generalTable.AddRow();
                Cell ccell = mrow.Cells[0];
                ccell.AddParagraph("User Identification");

                ccell = mrow.Cells[1];
                if (info.USE_USER_NAME == 0)
                    ccell.AddParagraph("Not Used");
                else if (info.USE_USER_NAME == 1)
                    ccell.AddParagraph("Number Only");
                else if (info.USE_USER_NAME == 2)
                    ccell.AddParagraph("Name");
            }

            // The man-down rows need MAN_DOWN_AVAILABLE to be nonzero and MAN_DOWN_USED not -1.
            // Codes: 0 disabled, 1 select at start, 2 always on.
            if (info.MAN_DOWN_AVAILABLE != 0 && info.MAN_DOWN_USED != -1)
            {
                mrow = generalTable.AddRow();
                Cell ccell = mrow.Cells[0];
                ccell.AddParagraph("Man-Down Alarm");

                ccell = mrow.Cells[1];
                if (info.MAN_DOWN_USED == 0)
                    ccell.AddParagraph("Disabled");
                else if (info.MAN_DOWN_USED == 1)
                    ccell.AddParagraph("Select at Start");
                else if (info.MAN_DOWN_USED == 2)
                    ccell.AddParagraph("Always On");

                // The interval row follows only when man-down is in use (code above 0) and prints
                // in seconds as stored.
                if (info.MAN_DOWN_USED > 0)
                {
                    mrow = generalTable.AddRow();
                    ccell = mrow.Cells[0];
                    ccell.AddParagraph("Man-Down Interval");

                    ccell = mrow.Cells[1];
                    ccell.AddParagraph(string.Format("{0} seconds", info.MAN_DOWN_INTERVAL));
                }
            }

            // BUMP_TYPE 0 is a full bump, 1 a quick bump and 2 disabled. The duration row below
            // depends on this code.
            if (info.BUMP_TYPE != -1)
            {
                mrow = generalTable.AddRow();
                Cell ccell = mrow.Cells[0];
                ccell.AddParagraph("Field Bump Type");

                ccell = mrow.Cells[1];
                if (info.BUMP_TYPE == 0)
                    ccell.AddParagraph("Full Bump");
                else if (info.BUMP_TYPE == 1)
                    ccell.AddParagraph("Quick Bump");
                else if (info.BUMP_TYPE == 2)
                    ccell.AddParagraph("Disabled");

                // The alarm duration is left out when the bump type is disabled (2) or the
                // duration is not positive.
                if (info.BUMP_TYPE != 2 && info.BUMP_ALARM_DUR > 0)
                {
                    mrow = generalTable.AddRow();
                    ccell = mrow.Cells[0];
                    ccell.AddParagraph("Bump Alarm Duration");

                    ccell = mrow.Cells[1];
                    ccell.AddParagraph(string.Format("{0} seconds", info.BUMP_ALARM_DUR));
                }
            }

            // BUMP_DUE_OP packs the behaviour in its low three bits and an LED flag in bit 3. The
            // period row below reads the whole value.
            if (info.BUMP_DUE_OP != -1)
            {
                mrow = generalTable.AddRow();
                Cell ccell = mrow.Cells[0];
                ccell.AddParagraph("Bump Due Feature");

                ccell = mrow.Cells[1];
                int compare = info.BUMP_DUE_OP & 0x07;
                // ledLevel is either 0 or 8. With BUMP_DUE_OP 0x0A, compare is 2 and ledLevel is
                // 8, so the cell reads the pause text with the red confidence flash. Only codes 1
                // and 2 have a flash variant; code 3 ignores the flag.
                int ledLevel = info.BUMP_DUE_OP & 0x08;
                if (compare == 0)
                    ccell.AddParagraph("Bump Due Feature Not Used");
                else if (compare == 1)
                {
                    if (ledLevel == 0x08)
                        ccell.AddParagraph("Display at Start-up and flash confidence signal red");
                    else
                        ccell.AddParagraph("Display at Start-up");
                }
                else if (compare == 2)
                {
                    if (ledLevel == 0x08)
                        ccell.AddParagraph("Pause when Overdue for User to Accept and flash confidence signal red");
                    else
                        ccell.AddParagraph("Pause when Overdue for User to Accept");
                }
                else if (compare == 3)
                    ccell.AddParagraph("Switch off when Overdue");

                // The period row is hidden when BUMP_DUE_OP is 0 or exactly 0x08, the two values
                // whose behaviour code is 0 with or without the LED flag. A BUMP_PERIOD of 0 means
                // before every use, 1 uses the singular, and larger values print "N days".
                if (info.BUMP_PERIOD >= 0 && info.BUMP_DUE_OP != 0 && info.BUMP_DUE_OP != 0x08)
                {
                    mrow = generalTable.AddRow();
                    ccell = mrow.Cells[0];
                    ccell.AddParagraph("Bump Period");

                    ccell = mrow.Cells[1];
                    if (info.BUMP_PERIOD == 0)
                        ccell.AddParagraph("Before every use");
                    else if (info.BUMP_PERIOD == 1)
                        ccell.AddParagraph("1 day");
                    else
                        ccell.AddParagraph(string.Format("{0} days", info.BUMP_PERIOD));
                }
            }

            // Bump fail uses the same packing as bump due (behaviour in the low three bits, LED
            // flag in bit 3) but has no period row.
            if (info.BUMP_FAIL_OP != -1)
            {
                mrow = generalTable.AddRow();
                Cell ccell = mrow.Cells[0];
                ccell.AddParagraph("Bump Fail Feature");

                ccell = mrow.Cells[1];
                int compare = info.BUMP_FAIL_OP & 0x07;
                int ledLevel = info.BUMP_FAIL_OP & 0x08;
                if (compare == 0)
                    ccell.AddParagraph("Bump Fail Feature Not Used");
                else if (compare == 1)
                {
                    if (ledLevel == 0x08)
                        ccell.AddParagraph("Display at Start-up and flash confidence signal red");
                    else
                        ccell.AddParagraph("Display at Start-up");
                }
                else if (compare == 2)
                {
                    if (ledLevel == 0x08)
                        ccell.AddParagraph("Pause for User to Accept and flash confidence signal red");
                    else
                        ccell.AddParagraph("Pause for User to Accept");
                }
                else if (compare == 3)
                    ccell.AddParagraph("Switch off");
            }

            // The general table is added last of the three tables. Everything after it is closing
            // text.
            section.Add(generalTable);

            // In this layout a paragraph of two line breaks, with 5 points before and 10 after,
            // stands where the default layout puts its note. It leaves blank space above the
            // signature line.
            paragraph = section.AddParagraph("\n\n");
            paragraph.Format.SpaceBefore = Unit.FromPoint(5);
            paragraph.Format.SpaceAfter = Unit.FromPoint(10);

            // In this layout the signature line is the same whether or not IS_PRODUCTION is set.
            section.AddParagraph("Signed:__________________ Name:__________________");
            // The date is taken from DateTime.Now at build time. It is formatted with the current
            // thread culture as full weekday name, two-digit day, full month name and four-digit
            // year.
            section.AddParagraph(string.Format("Date: {0}", DateTime.Now.ToString("dddd, dd MMMM yyyy")));

            // The comparison is exact and case-sensitive. Add_Page_FR adds a second section to
            // this same Document, so the French copy starts on a new page of the same file. It
            // must run before rendering, because the renderer lays out the Document as it stands
            // at that point.
            if (info.LANGUAGE == "FRENCH")
                Add_Page_FR(ref doc);

            // Do Report
            PdfDocumentRenderer docRenderer;
            try
            {
                // The true argument selects Unicode text encoding for the PDF, which covers the
                // accented French text and the superscript in mg/m³.
                docRenderer = new PdfDocumentRenderer(true);
                docRenderer.Document = doc;
                docRenderer.RenderDocument();
                // RenderDocument lays out every section, the French one included, into the
                // renderer's PdfDocument, and Save then writes that to filePath.
                docRenderer.PdfDocument.Save(filePath);
            }
            catch
            {
                throw;      // The caller learns that no report was written
            }
        }

        /// <summary>
        /// Default builder. It has the same stages and the same dependence on info.MGM3 being set
        /// before the general table as the alternate builder. It differs in the heading wording,
        /// prints MGM3 as the toxic unit, ends with a note paragraph, and words the signature line
        /// according to IS_PRODUCTION.
        /// </summary>
        private void CreateCert_EN()
        {
            // Scratch digits from H2SREMAINDERS, reassigned right before each use, so no value
            // carries over from one row to the next.
            long i, j;
            // Create a Document to Create the PDF file
            Document doc = new Document();
            doc.Info.Title = "PS200 Configuration Report";
            doc.Info.Author = "FENDALIO";

            // Every cell and paragraph without its own size inherits 6 point from Normal, which is
            // why none of the table cells below set a font size.
            Style style = doc.Styles["Normal"];
            style.Font.Size = 6; //tells us how big each characetr will be 

            // A single section holds the whole English report. When French is requested, the copy
            // becomes a second section with the same page setup.
            Section section = doc.AddSection();
            section.PageSetup.PageFormat = PageFormat.A5;
            section.PageSetup.LeftMargin = Unit.FromCentimeter(1.5);
            section.PageSetup.RightMargin = Unit.FromCentimeter(1.5);
            section.PageSetup.TopMargin = Unit.FromCentimeter(1.5);
            section.PageSetup.BottomMargin = Unit.FromCentimeter(1.5);

            Paragraph paragraph = section.AddParagraph();
            paragraph.Format.Alignment = ParagraphAlignment.Center;
            paragraph.Format.SpaceAfter = Unit.FromPoint(10);
            paragraph.Format.Font.Size = 8;
            // The heading chooses between serial number and configuration name by IS_PRODUCTION. A
            // non-production report shows no serial number anywhere in the English section, since
            // this is the only place SERIALNUM is printed there.
            if (info.IS_PRODUCTION) paragraph.AddFormattedText(string.Format("PS200 Configuration Report for Serial Number {0:D6}", info.SERIALNUM), TextFormat.Bold);
            else paragraph.AddFormattedText(string.Format("PS200 Configuration Report for configuration {0}", info.NAME_STRING), TextFormat.Bold);

            // Create Table for ALARM Output
            Table alarmTable = new Table();

            // Same three-column alarm layout as the other builder: default-width label and
            // set-point columns, then 5 cm for the alarm type.
            alarmTable.AddColumn();
            alarmTable.AddColumn();
            alarmTable.AddColumn(Unit.FromCentimeter(5));

            // One block per range, in list order. Each range adds one header row plus one row per
            // alarm kind that is not -1; a range with only HIHI and WARNING set adds three rows.
            foreach (RangeAlarms param in info.ALARMS_LIST)
            {
                // First row- Table header info 
                Row row = alarmTable.AddRow();
                Cell cell = row.Cells[0];
                Paragraph p = cell.AddParagraph();
                p.AddFormattedText(string.Format("Alarms for {0}", param.RANGE_NAME), TextFormat.Bold | TextFormat.Underline);

                cell = row.Cells[1];
                p = cell.AddParagraph();
                p.AddFormattedText("Set Point", TextFormat.Bold | TextFormat.Underline);

                cell = row.Cells[2];
                p = cell.AddParagraph();
                p.AddFormattedText("Alarm Type", TextFormat.Bold | TextFormat.Underline);
                // Info for Row One - HiHi
                if (param.HIHI != -1.0)
                {
                    row = alarmTable.AddRow();
                    cell = row.Cells[0];
                    p = cell.AddParagraph("HiHi Alarm");

                    cell = row.Cells[1];
                    p = cell.AddParagraph();

                    // A set point of 0 keeps the row but prints Disabled and leaves the type cell
                    // empty. Only -1 removes the row.
                    if (param.HIHI != 0.0)
                    {
                        // Precedence: O2 first, then the three H2S cases, all guarded by
                        // H2S_DEADBAND not being -1, then the rounded default. An H2S range whose
                        // H2S_DEADBAND is -1 therefore prints like any other range, as a whole
                        // number.
                        if (param.RANGE_NAME == "O2 ")
                            p.AddFormattedText(string.Format("{0:F1}", param.HIHI));
                        else if (param.RANGE_NAME == "H2S" && info.H2SREMAINDERS == -1 && info.H2S_DEADBAND != -1.0)
                            p.AddFormattedText(string.Format("{0:F1}", param.HIHI / 10f));
                        else if (param.RANGE_NAME == "H2S" && (((info.DEFAULT_ID & 192) >> 6) == 1) && info.H2S_DEADBAND != -1.0)
                            p.AddFormattedText(string.Format("{0:F0}", param.HIHI));
                        else if (param.RANGE_NAME == "H2S" && info.H2SREMAINDERS != -1 && info.H2S_DEADBAND != -1.0)
                        {
                            // The thousands digit is added as tenths: with H2SREMAINDERS 4000,
                            // (4000 / 1000) % 10 = 4, so a HIHI of 25 prints 25.4.
                            i = (info.H2SREMAINDERS / 1000) % 10;
                            p.AddFormattedText(string.Format("{0:F1}", param.HIHI + ((float)i / 10)));
                        }
                        else p.AddFormattedText(string.Format("{0:F0}", param.HIHI));
                        
                        cell = row.Cells[2];
                        cell.AddParagraph(GetLatching_Muting(param.LATCHING, param.MUTING, HIHIFLAG));
                    }
                    else
                        p.AddText("Disabled");
                }

                // Info for Row Two - Hi for normal, Lo for O2
                if (param.WARNING != -1.0)
                {
                    // The second row is a low alarm for O2 and a high alarm for every other range.
                    // The matching flag bit is chosen further down.
                    row = alarmTable.AddRow();
                    cell = row[0];
                    if (param.RANGE_NAME != "O2 ")
                        cell.AddParagraph("Hi Alarm");
                    else
                        cell.AddParagraph("Lo Alarm");

                    cell = row[1];
                    p = cell.AddParagraph();

                    if (param.WARNING != 0.0)
                    {
                        if (param.RANGE_NAME == "O2 ")
                            p.AddFormattedText(string.Format("{0:F1}", param.WARNING));
                        else if (param.RANGE_NAME == "H2S" && info.H2SREMAINDERS == -1 && info.H2S_DEADBAND != -1.0)
                            p.AddFormattedText(string.Format("{0:F1}", param.WARNING / 10f));
                        else if (param.RANGE_NAME == "H2S" && (((info.DEFAULT_ID & 192) >> 6) == 1) && info.H2S_DEADBAND != -1.0)
                            p.AddFormattedText(string.Format("{0:F0}", param.WARNING));
                        else if (param.RANGE_NAME == "H2S" && info.H2SREMAINDERS != -1 && info.H2S_DEADBAND != -1.0)
                        {
                            // The ten-thousands digit: H2SREMAINDERS 30000 gives (30000 / 10000) %
                            // 10 = 3, so a WARNING of 10 prints 10.3.
                            i = (info.H2SREMAINDERS / 10000) % 10;
                            p.AddFormattedText(string.Format("{0:F1}", param.WARNING + ((float)i / 10)));
                        }
                        else p.AddFormattedText(string.Format("{0:F0}", param.WARNING));

                        cell = row[2];
                        if (param.RANGE_NAME != "O2 ")
                            cell.AddParagraph(GetLatching_Muting(param.LATCHING, param.MUTING, HIFLAG));
                        else
                            cell.AddParagraph(GetLatching_Muting(param.LATCHING, param.MUTING, LOFLAG));
                    }
                    else
                        p.AddText("Disabled");
                }

                // Info for Row Three - LoLo
                if (param.LOLO != -1.0)
                {
                    // LoLo rows print one decimal for every range and skip the H2S scaling used by
                    // the other alarm rows.
                    row = alarmTable.AddRow();
                    cell = row[0];
                    cell.AddParagraph("LoLo Alarm");

                    cell = row[1];
                    p = cell.AddParagraph();

                    if (param.LOLO != 0.0)
                    {
                        p.AddText(string.Format("{0:F1}", param.LOLO));

                        cell = row[2];
                        cell.AddParagraph(GetLatching_Muting(param.LATCHING, param.MUTING, LOLOFLAG));
                    }
                    else
                        p.AddText("Disabled");
                }

                // Info for Row Four - STEL
                if (param.STEL != -1.0)
                {
                    row = alarmTable.AddRow();
                    cell = row.Cells[0];
                    cell.AddParagraph("STEL Alarm");

                    cell = row[1];
                    p = cell.AddParagraph();

                    if (param.STEL != 0.0)
                    {
                        if (param.RANGE_NAME == "O2 ")
                            p.AddFormattedText(string.Format("{0:F1}", param.STEL));
                        else if (param.RANGE_NAME == "H2S" && info.H2SREMAINDERS == -1 && info.H2S_DEADBAND != -1.0)
                            p.AddFormattedText(string.Format("{0:F1}", param.STEL / 10f));
                        else if (param.RANGE_NAME == "H2S" && (((info.DEFAULT_ID & 192) >> 6) == 1) && info.H2S_DEADBAND != -1.0)
                            p.AddFormattedText(string.Format("{0:F0}", param.STEL));
                        else if (param.RANGE_NAME == "H2S" && info.H2SREMAINDERS != -1 && info.H2S_DEADBAND != -1.0)
                        {
                            // The hundred-thousands digit: H2SREMAINDERS 200000 gives (200000 /
                            // 100000) % 10 = 2, so a STEL of 15 prints 15.2.
                            i = (info.H2SREMAINDERS / 100000) % 10;
                            p.AddFormattedText(string.Format("{0:F1}", param.STEL + ((float)i / 10)));
                        }
                        else p.AddFormattedText(string.Format("{0:F0}", param.STEL));

                        cell = row[2];
                        cell.AddParagraph(GetLatching_Muting(param.LATCHING, param.MUTING, STELFLAG));
                    }
                    else
                        p.AddText("Disabled");
                }

                // Info for Row Five - LTEL
                if (param.LTEL != -1.0)
                {
                    row = alarmTable.AddRow();
                    cell = row.Cells[0];
                    cell.AddParagraph("LTEL Alarm");

                    cell = row[1];
                    p = cell.AddParagraph();

                    if (param.LTEL != 0.0)
                    {
                        if (param.RANGE_NAME == "O2 ")
                            p.AddFormattedText(string.Format("{0:F1}", param.LTEL));
                        else if (param.RANGE_NAME == "H2S" && info.H2SREMAINDERS == -1 && info.H2S_DEADBAND != -1.0)
                            p.AddFormattedText(string.Format("{0:F1}", param.LTEL / 10f));
                        else if (param.RANGE_NAME == "H2S" && (((info.DEFAULT_ID & 192) >> 6) == 1) && info.H2S_DEADBAND != -1.0)
                            p.AddFormattedText(string.Format("{0:F0}", param.LTEL));
                        else if (param.RANGE_NAME == "H2S" && info.H2SREMAINDERS != -1 && info.H2S_DEADBAND != -1.0)
                        {
                            // The millions digit: H2SREMAINDERS 1000000 gives 1, so an LTEL of 5
                            // prints 5.1. Because each position is read on its own, one
                            // H2SREMAINDERS value can carry a separate tenth for each of the six
                            // values.
                            i = (info.H2SREMAINDERS / 1000000) % 10;
                            p.AddFormattedText(string.Format("{0:F1}", param.LTEL + ((float)i / 10)));
                        }
                        else p.AddFormattedText(string.Format("{0:F0}", param.LTEL));

                        cell = row[2];
                        cell.AddParagraph(GetLatching_Muting(param.LATCHING, param.MUTING, LTELFLAG));
                    }
                    else
                        p.AddText("Disabled");
                }
            }
            // The alarm table is complete here and is added after the heading paragraph.
            section.Add(alarmTable);
            // An empty spacer paragraph before the bump-limit heading. The next AddParagraph
            // reassigns the variable, but this paragraph stays in the section.
            paragraph = section.AddParagraph();

            // Bump limits
            paragraph = section.AddParagraph();
            paragraph.AddFormattedText("Bump Limits", TextFormat.Bold | TextFormat.Underline);

            Table bumpTable = new Table();
            bumpTable.AddColumn();
            bumpTable.AddColumn(Unit.FromCentimeter(3));

            // Sets info.MGM3 whenever an entry's units are exactly MGM3. This must happen before
            // the general table below reads that flag for its deadband and unit rows.
            foreach (ReportDataTypesLib.RangeBumpLimit param in info.BUMP_LIMITS_LIST)
            {
                //Save the units
                if (param.RANGE_UNITS == "MGM3") info.MGM3 = true;

                Row row = bumpTable.AddRow();

                Cell cell = row.Cells[0];
                cell.AddParagraph(param.RANGE_NAME);

                cell = row.Cells[1];
                // H2S bump limits follow three cases. With H2SREMAINDERS at -1, both limits are
                // divided by 10 and printed with one decimal. Otherwise, with bits 6 and 7 of
                // DEFAULT_ID equal to 1, they print as stored. Otherwise the tens and hundreds
                // digits are added as tenths.
                if (param.RANGE_NAME == "H2S" && info.H2SREMAINDERS == -1 && info.H2S_DEADBAND != -1.0)
                    cell.AddParagraph(string.Format("{0:F1}{1} to {2:F1}{1}", param.PASS_LIMIT / 10, param.RANGE_UNITS, param.FAIL_LIMIT / 10));
                else if (param.RANGE_NAME == "H2S" && (((info.DEFAULT_ID & 192) >> 6) == 1) && info.H2S_DEADBAND != -1.0)
                    cell.AddParagraph(string.Format("{0}{1} to {2}{1}", param.PASS_LIMIT, param.RANGE_UNITS, param.FAIL_LIMIT));
                else if (param.RANGE_NAME == "H2S" && info.H2SREMAINDERS != -1 && info.H2S_DEADBAND != -1.0)
                {
                    // With H2SREMAINDERS 210, i is (210 / 10) % 10 = 1 and j is (210 / 100) % 10 =
                    // 2. Pass 50 and fail 25 in ppm then print "50.1ppm to 25.2ppm".
                    i = (info.H2SREMAINDERS / 10) % 10;
                    j = (info.H2SREMAINDERS / 100) % 10;
                    cell.AddParagraph(string.Format("{0:F1}{1} to {2:F1}{1}", param.PASS_LIMIT + ((float)i / 10), param.RANGE_UNITS, param.FAIL_LIMIT + ((float)j/10)));
                }
                else
                    cell.AddParagraph(string.Format("{0}{1} to {2}{1}", param.PASS_LIMIT, param.RANGE_UNITS, param.FAIL_LIMIT));
            }
            section.Add(bumpTable);
            section.AddParagraph("");

            // Two 5.5 cm columns, 11 cm in total, which fit the 11.8 cm between the A5 margins.
            Table generalTable = new Table();
            generalTable.AddColumn(Unit.FromCentimeter(5.5));
            generalTable.AddColumn(Unit.FromCentimeter(5.5));

            // General Specifications
            if (info.PUMP_MODE != -1)
            {
                Row row = generalTable.AddRow();
                Cell cell = row.Cells[0];
                cell.AddParagraph("Sample Mode Operation");

                cell = row.Cells[1];
                // The pump-mode codes carry the same meaning in all three builders; only the
                // wording differs by language.
                if (info.PUMP_MODE == 0)
                    cell.AddParagraph("Diffusion");
                else if (info.PUMP_MODE == 1)
                    cell.AddParagraph("Pumped");
                else if (info.PUMP_MODE == 2)
                    cell.AddParagraph("Assisted Diffusion");
                else if (info.PUMP_MODE == 3)
                    cell.AddParagraph("Pump Always On");

                // The low-flow row appears only for non-diffusion modes with a positive
                // LOW_FLOW_DETECT. There is no row for the off case.
                if (info.PUMP_MODE != 0 && info.LOW_FLOW_DETECT > 0)
                {
                    row = generalTable.AddRow();
                    cell = row.Cells[0];
                    cell.AddParagraph("Low Flow Detection");

                    cell = row.Cells[1];
                    cell.AddParagraph("Enabled");
                }
            }

            if (info.HAS_TOXIC)
            {
                Row row = generalTable.AddRow();
                Cell cell = row.Cells[0];
                cell.AddParagraph("Time Weighted Average");

                cell = row.Cells[1];
                // Zero means single user. Any other value means multiple users, because only the 0
                // case is tested.
                if (info.CLEAR_TWA_WHEN_OFF == 0)
                    cell.AddParagraph("Single User");
                else
                    cell.AddParagraph("Multiple Users");
            }

            if (info.HAS_LEL)
            {
                Row row = generalTable.AddRow();
                Cell cell = row.Cells[0];
                cell.AddParagraph("Flammable Sensor");

                cell = row.Cells[1];
                // The gas name depends on FLAM_ID alone. A FLAM_ID outside 0 to 3 leaves this
                // value cell blank.
                if (info.FLAM_ID == METHANE)
                    cell.AddParagraph("Calibrated for Methane");
                else if (info.FLAM_ID == BUTANE)
                    cell.AddParagraph("Calibrated for Butane");
                else if (info.FLAM_ID == PROPANE)
                    cell.AddParagraph("Calibrated for Propane");
                else if (info.FLAM_ID == PENTANE)
                    cell.AddParagraph("Calibrated for Pentane");

                row = generalTable.AddRow();
                cell = row.Cells[0];
                cell.AddParagraph("Flammable Cal Selection");

                cell = row.Cells[1];
                if (info.USER_SELECT_GAS_ID == 0)
                    cell.AddParagraph("Only Displayed in set-up");
                else if (info.USER_SELECT_GAS_ID == 1)
                    cell.AddParagraph("Displayed at start-up");

                // One more row for the LEL reference value of the selected gas, printed as a
                // percentage by volume with one decimal.
                row = generalTable.AddRow();
                if (info.FLAM_ID == METHANE)
                {
                    cell = row.Cells[0];
                    cell.AddParagraph("Methane LEL");

                    cell = row.Cells[1];
                    cell.AddParagraph(string.Format("{0:F1}% VOL", info.LEL_100PC_METHANE));
                }
                else if (info.FLAM_ID == BUTANE)
                {
                    cell = row.Cells[0];
                    cell.AddParagraph("Butane LEL");

                    cell = row.Cells[1];
                    cell.AddParagraph(string.Format("{0:F1}% VOL", info.LEL_100PC_BUTANE));
                }
                else if (info.FLAM_ID == PROPANE)
                {
                    cell = row.Cells[0];
                    cell.AddParagraph("Propane LEL");

                    cell = row.Cells[1];
                    cell.AddParagraph(string.Format("{0:F1}% VOL", info.LEL_100PC_PROPANE));
                }
                else if (info.FLAM_ID == PENTANE)
                {
                    cell = row.Cells[0];
                    cell.AddParagraph("Pentane LEL");

                    cell = row.Cells[1];
                    cell.AddParagraph(string.Format("{0:F1}% VOL", info.LEL_100PC_PENTANE));
                }
            }
            
            // Requires a positive CO_DEADBAND and an enhanced instrument. The unit word follows
            // info.MGM3 as set by the bump-limit loop.
            if (info.CO_DEADBAND > 0 && info.ENHANCEDINST)
            {
                Row row = generalTable.AddRow();
                Cell cell = row.Cells[0];
                cell.AddParagraph("CO DeadBand");

                cell = row.Cells[1];
                if (!info.MGM3) cell.AddParagraph(string.Format("{0}ppm", info.CO_DEADBAND));
                else cell.AddParagraph(string.Format("{0}MGM3", info.CO_DEADBAND));
            }

            if (info.H2S_DEADBAND > 0 && info.ENHANCEDINST)
            {
                Row row = generalTable.AddRow();
                Cell cell = row.Cells[0];
                cell.AddParagraph("H2S DeadBand");

                cell = row.Cells[1];
                // Bits 6 and 7 of DEFAULT_ID select the scale. 192 itself gives (192 & 192) >> 6 =
                // 3, which takes the divided path below, just as 0 and 2 do.
                if (((info.DEFAULT_ID & 192) >> 6) == 1)
                {
                    if (!info.MGM3) cell.AddParagraph(string.Format("{0:F0}ppm", info.H2S_DEADBAND));
                    else cell.AddParagraph(string.Format("{0:F0}MGM3", info.H2S_DEADBAND));
                }
                else
                {
                    // Stored values are in tenths on this path, so 20 prints 2.0ppm or 2.0MGM3
                    // depending on info.MGM3.
                    if (!info.MGM3) cell.AddParagraph(string.Format("{0:F1}ppm", info.H2S_DEADBAND / 10));
                    else cell.AddParagraph(string.Format("{0:F1}MGM3", info.H2S_DEADBAND / 10));
                }
            }

            if (info.HAS_TOXIC)
            {
                Row row = generalTable.AddRow();
                Cell cell = row.Cells[0];
                cell.AddParagraph("Toxic Units");

                cell = row.Cells[1];
                // In this layout the toxic units print as the plain word MGM3, matching the
                // deadband rows.
                if (!info.MGM3) cell.AddParagraph("ppm");
                else cell.AddParagraph("MGM3");
            }

            if (info.DATALOGGING_INTERVAL > 0)
            {
                Row row = generalTable.AddRow();
                Cell cell = row.Cells[0];
                cell.AddParagraph("Datalogging Time Interval");

                cell = row.Cells[1];
                // Minutes come from integer-style division of the stored seconds, so 120 prints "2
                // Minutes". Values from 1 to 59 stay in seconds.
                if (info.DATALOGGING_INTERVAL > 60)
                    cell.AddParagraph(string.Format("{0} Minutes", info.DATALOGGING_INTERVAL / 60));
                else if (info.DATALOGGING_INTERVAL == 60)
                    cell.AddParagraph("1 Minute");
                else
                    cell.AddParagraph(string.Format("{0} Seconds", info.DATALOGGING_INTERVAL));
            }
            else
            {
                Row row = generalTable.AddRow();
                Cell cell = row.Cells[0];
                cell.AddParagraph("Datalogging");

                cell = row.Cells[1];
                cell.AddParagraph("This instrument does not include Datalogging");
            }

            if (info.AV_MODE != -1)
            {
                Row row = generalTable.AddRow();
                Cell cell = row.Cells[0];
                cell.AddParagraph("Confidence Signal");

                cell = row.Cells[1];
                // The four AV_MODE texts treat bit 0 as audible and bit 1 as visual. A value
                // outside 0 to 3 leaves the cell blank.
                if (info.AV_MODE == 0)
                    cell.AddParagraph("Audible OFF, Visual OFF");
                else if (info.AV_MODE == 1)
                    cell.AddParagraph("Audible ON, Visual OFF");
                else if (info.AV_MODE == 2)
                    cell.AddParagraph("Audible OFF, Visual ON");
                else if (info.AV_MODE == 3)
                    cell.AddParagraph("Audible ON, Visual ON");
            }

            if (info.CONFIDENCE_INTERVAL > 0 && info.ENHANCEDINST)
            {
                Row row = generalTable.AddRow();
                Cell cell = row.Cells[0];
                cell.AddParagraph("Confidence Interval");

                cell = row.Cells[1];
                cell.AddParagraph(string.Format("{0} seconds", info.CONFIDENCE_INTERVAL));
            }

            if (info.FULL_DISPLAY != -1)
            {
                Row row = generalTable.AddRow();
                Cell cell = row.Cells[0];
                cell.AddParagraph("Display");

                cell = row.Cells[1];
                if (info.FULL_DISPLAY == 0)
                    cell.AddParagraph("OK Only");
                else
                    cell.AddParagraph("Full Gas Values");
            }

            // The Row variable is reused by every block below, each one assigning it before
            // writing cells.
            Row mrow;
            if (info.CAL_DUE_OP != -1)
            {
                // Only the low three bits choose the description. The higher bits carry the
                // extended day count read further down.
                int compare = info.CAL_DUE_OP & 0x07;
                mrow = generalTable.AddRow();
                Cell ccell = mrow.Cells[0];
                ccell.AddParagraph("Cal Due Date Display");

                ccell = mrow.Cells[1];
                if (compare == 0)
                    ccell.AddParagraph("Cal Due Feature Not Used");
                else if (compare == 1)
                    ccell.AddParagraph("Only Displayed at Start-up");
                else if (compare == 2)
                    ccell.AddParagraph("Pause when Overdue for User to Accept");
                else if (compare == 3)
                    ccell.AddParagraph("Switch off when Overdue");

                if (compare == 4)
                {
                    mrow = generalTable.AddRow();
                    ccell = mrow.Cells[0];
                    ccell.AddParagraph("Cal Due Feature");

                    ccell = mrow.Cells[1];
                    ccell.AddParagraph("Extended Period");
                }
                // This tests the whole CAL_DUE_OP, not just the behaviour bits, so any positive
                // value together with a positive CAL_PERIOD lists the period in months.
                if (info.CAL_PERIOD > 0 && info.CAL_DUE_OP > 0)
                {
                    mrow = generalTable.AddRow();
                    ccell = mrow.Cells[0];
                    ccell.AddParagraph("Calibration Period");

                    ccell = mrow.Cells[1];
                    ccell.AddParagraph(string.Format("{0} months", info.CAL_PERIOD));
                }
                if ((info.CAL_DUE_OP & 0x04) == 4)
                {
                    // CAL_DUE_OP 60 is binary 111100. The low bits 100 give code 4, so bit 2 is
                    // set, and 60 >> 3 = 7 prints "7 Days".
                    int days = info.CAL_DUE_OP >> 3;

                    mrow = generalTable.AddRow();
                    ccell = mrow.Cells[0];
                    ccell.AddParagraph("Extended Cal Period");

                    ccell = mrow.Cells[1];
                    ccell.AddParagraph(string.Format("{0} Days", days));
                }

            }

            if (info.SER_DUE_OP != -1)
            {
                // Service due shares the calibration encoding: behaviour in the low three bits and
                // days above bit 2.
                int compare = info.SER_DUE_OP & 0x07;
                mrow = generalTable.AddRow();
                Cell ccell = mrow.Cells[0];
                ccell.AddParagraph("Service Due Display");

                ccell = mrow.Cells[1];
                if (compare == 0)
                    ccell.AddParagraph("Service Due Feature Not Used");
                else if (compare == 1)
                    ccell.AddParagraph("Only Displayed at Start-up");
                else if (compare == 2)
                    ccell.AddParagraph("Pause when Overdue for User to Accept");
                else if (compare == 3)
                    ccell.AddParagraph("Switch off when Overdue");

                if (compare == 4)
                {
                    mrow = generalTable.AddRow();
                    ccell = mrow.Cells[0];
                    ccell.AddParagraph("Ser Due Feature");

                    ccell = mrow.Cells[1];
                    ccell.AddParagraph("Extended Period");
                }
                // The service period row needs a nonzero behaviour code as well as a positive
                // SER_PERIOD.
                if (info.SER_PERIOD > 0 && compare > 0)
                {
                    mrow = generalTable.AddRow();
                    ccell = mrow.Cells[0];
                    ccell.AddParagraph("Service Period");

                    ccell = mrow[1];
                    ccell.AddParagraph(string.Format("{0} Months", info.SER_PERIOD));
                }
                if ((info.SER_DUE_OP & 0x04) == 4)
                {
                    mrow = generalTable.AddRow();
                    ccell = mrow.Cells[0];
                    ccell.AddParagraph("Extended Ser Period");

                    ccell = mrow.Cells[1];
                    // SER_DUE_OP 252 is binary 11111100: the low bits give 4, and 252 >> 3 = 31
                    // prints "31 Days".
                    ccell.AddParagraph(string.Format("{0} Days", info.SER_DUE_OP >> 3));
                }
            }

            if (info.ZERO_FAULT_ACTION != -1)
            {
                mrow = generalTable.AddRow();
                Cell ccell = mrow.Cells[0];
                ccell.AddParagraph("Zero Fault Action");

                ccell = mrow.Cells[1];
                if (info.ZERO_FAULT_ACTION == 0)
                    ccell.AddParagraph("Press to Accept & Continue");
                else if (info.ZERO_FAULT_ACTION == 1)
                    ccell.AddParagraph("Switch Off");
            }

            if (info.FIELD_CAL != -1)
            {
                mrow = generalTable.AddRow();
                Cell ccell = mrow.Cells[0];
                ccell.AddParagraph("Field Calibration");

                ccell = mrow.Cells[1];
                if (info.FIELD_CAL == 0)
                    ccell.AddParagraph("Disabled");
                else if (info.FIELD_CAL == 1)
                    ccell.AddParagraph("Enabled");
            }

            if (info.ENHANCEDINST)
            {
                mrow = generalTable.AddRow();
                Cell ccell = mrow.Cells[0];
                ccell.AddParagraph("Quick Calibration");

                ccell = mrow.Cells[1];
                // Bit 1 of CONFIG_OPTIONS. Rows for both option bits are written only for enhanced
                // instruments.
                if ((info.CONFIG_OPTIONS & 0x02) == 0x02)
                    ccell.AddParagraph("Enabled");
                else
                    ccell.AddParagraph("Disabled");
            }

            if (info.ENHANCEDINST)
            {
                mrow = generalTable.AddRow();
                Cell ccell = mrow.Cells[0];
                ccell.AddParagraph("'In .. Days' Option");

                ccell = mrow.Cells[1];
                // Bit 0 of CONFIG_OPTIONS, tested independently of bit 1.
                if ((info.CONFIG_OPTIONS & 0x01) == 0x01)
                    ccell.AddParagraph("Enabled");
                else
                    ccell.AddParagraph("Disabled");
            }

            if (info.USE_USER_NAME != -1)
            {
                mrow = generalTable.AddRow();
                Cell ccell = mrow.Cells[0];
                ccell.AddParagraph("User Identification");

                ccell = mrow.Cells[1];
                if (info.USE_USER_NAME == 0)
                    ccell.AddParagraph("Not Used");
                else if (info.USE_USER_NAME == 1)
                    ccell.AddParagraph("Number Only");
                else if (info.USE_USER_NAME == 2)
                    ccell.AddParagraph("Name");
            }

            // Man-down rows appear only when the feature is available and MAN_DOWN_USED is not -1.
            // The interval row follows for codes above 0.
            if (info.MAN_DOWN_AVAILABLE != 0 && info.MAN_DOWN_USED != -1)
            {
                mrow = generalTable.AddRow();
                Cell ccell = mrow.Cells[0];
                ccell.AddParagraph("Man-Down Alarm");

                ccell = mrow.Cells[1];
                if (info.MAN_DOWN_USED == 0)
                    ccell.AddParagraph("Disabled");
                else if (info.MAN_DOWN_USED == 1)
                    ccell.AddParagraph("Select at Start");
                else if (info.MAN_DOWN_USED == 2)
                    ccell.AddParagraph("Always On");

                if (info.MAN_DOWN_USED > 0)
                {
                    mrow = generalTable.AddRow();
                    ccell = mrow.Cells[0];
                    ccell.AddParagraph("Man-Down Interval");

                    ccell = mrow.Cells[1];
                    ccell.AddParagraph(string.Format("{0} seconds", info.MAN_DOWN_INTERVAL));
                }
            }

            if (info.BUMP_TYPE != -1)
            {
                mrow = generalTable.AddRow();
                Cell ccell = mrow.Cells[0];
                ccell.AddParagraph("Field Bump Type");

                ccell = mrow.Cells[1];
                if (info.BUMP_TYPE == 0)
                    ccell.AddParagraph("Full Bump");
                else if (info.BUMP_TYPE == 1)
                    ccell.AddParagraph("Quick Bump");
                else if (info.BUMP_TYPE == 2)
                    ccell.AddParagraph("Disabled");

                // The alarm duration row is skipped for a disabled bump type (2) or a non-positive
                // duration.
                if (info.BUMP_TYPE != 2 && info.BUMP_ALARM_DUR > 0)
                {
                    mrow = generalTable.AddRow();
                    ccell = mrow.Cells[0];
                    ccell.AddParagraph("Bump Alarm Duration");

                    ccell = mrow.Cells[1];
                    ccell.AddParagraph(string.Format("{0} seconds", info.BUMP_ALARM_DUR));
                }
            }

            if (info.BUMP_DUE_OP != -1)
            {
                mrow = generalTable.AddRow();
                Cell ccell = mrow.Cells[0];
                ccell.AddParagraph("Bump Due Feature");

                ccell = mrow.Cells[1];
                // Behaviour in bits 0 to 2 and the LED flag in bit 3. BUMP_DUE_OP 0x09 gives code
                // 1 with the flag, so the cell reads the start-up text with the red confidence
                // flash.
                int compare = info.BUMP_DUE_OP & 0x07;
                int ledLevel = info.BUMP_DUE_OP & 0x08;
                if (compare == 0)
                    ccell.AddParagraph("Bump Due Feature Not Used");
                else if (compare == 1)
                {
                    if (ledLevel == 0x08)
                        ccell.AddParagraph("Display at Start-up and flash confidence signal red");
                    else
                        ccell.AddParagraph("Display at Start-up");
                }
                else if (compare == 2)
                {
                    if (ledLevel == 0x08)
                        ccell.AddParagraph("Pause when Overdue for User to Accept and flash confidence signal red");
                    else
                        ccell.AddParagraph("Pause when Overdue for User to Accept");
                }
                else if (compare == 3)
                    ccell.AddParagraph("Switch off when Overdue");

                // BUMP_DUE_OP values 0 and 0x08 both mean the feature is off, with or without the
                // LED flag, so neither shows a period.
                if (info.BUMP_PERIOD >= 0 && info.BUMP_DUE_OP != 0 && info.BUMP_DUE_OP != 0x08)
                {
                    mrow = generalTable.AddRow();
                    ccell = mrow.Cells[0];
                    ccell.AddParagraph("Bump Period");

                    ccell = mrow.Cells[1];
                    if (info.BUMP_PERIOD == 0)
                        ccell.AddParagraph("Before every use");
                    else if (info.BUMP_PERIOD == 1)
                        ccell.AddParagraph("1 day");
                    else
                        ccell.AddParagraph(string.Format("{0} days", info.BUMP_PERIOD));
                }
            }

            if (info.BUMP_FAIL_OP != -1)
            {
                mrow = generalTable.AddRow();
                Cell ccell = mrow.Cells[0];
                ccell.AddParagraph("Bump Fail Feature");

                ccell = mrow.Cells[1];
                // Same packing as bump due. Code 3 prints the switch-off text whether or not the
                // LED flag is set.
                int compare = info.BUMP_FAIL_OP & 0x07;
                int ledLevel = info.BUMP_FAIL_OP & 0x08;
                if (compare == 0)
                    ccell.AddParagraph("Bump Fail Feature Not Used");
                else if (compare == 1)
                {
                    if (ledLevel == 0x08)
                        ccell.AddParagraph("Display at Start-up and flash confidence signal red");
                    else
                        ccell.AddParagraph("Display at Start-up");
                }
                else if (compare == 2)
                {
                    if (ledLevel == 0x08)
                        ccell.AddParagraph("Pause for User to Accept and flash confidence signal red");
                    else
                        ccell.AddParagraph("Pause for User to Accept");
                }
                else if (compare == 3)
                    ccell.AddParagraph("Switch off");
            }

            // All three tables are now in the section. What follows is the closing note, signature
            // and date.
            section.Add(generalTable);

            // A fixed closing note, with 5 points before it and 10 after, separates the tables
            // from the signature line.
            paragraph = section.AddParagraph("Note: For details on alternative configurable options to meet your full set up requirements please refer to FENDALIO PS200 configuration manual which can be supplied if requested on CD_ROM Adobe PDF format.");
            paragraph.Format.SpaceBefore = Unit.FromPoint(5);
            paragraph.Format.SpaceAfter = Unit.FromPoint(10);

            // Production reports get a signature line naming the company. Other reports get the
            // plain Signed and Name line.
            if (info.IS_PRODUCTION) section.AddParagraph("Signed on Behalf of FENDALIO Ltd__________________ Name:__________________");
            else section.AddParagraph("Signed:__________________ Name:__________________");
            
            // Build-time date in the thread's current culture: full weekday, two-digit day, full
            // month name and four-digit year.
            section.AddParagraph(string.Format("Date: {0}", DateTime.Now.ToString("dddd, dd MMMM yyyy")));

            // Exact, case-sensitive match. The French copy is appended as a second section before
            // rendering so that it ends up in the same file.
            if (info.LANGUAGE == "FRENCH")
                Add_Page_FR(ref doc);

            // Do Report
            PdfDocumentRenderer docRenderer;
            try
            {
                // Unicode encoding is selected by the true argument, covering the French accents
                // and special symbols in the appended section.
                docRenderer = new PdfDocumentRenderer(true);
                docRenderer.Document = doc;
                docRenderer.RenderDocument();
                // The rendered document, English and any French section, is written to filePath in
                // one Save call.
                docRenderer.PdfDocument.Save(filePath);
            }
            catch
            {
                throw;      // The caller learns that no report was written
            }
        }

        /// <summary>
        /// Builds the alarm-type text from a latching mask, a muting mask and one alarm flag. The
        /// result always has two parts separated by a comma. With LATCHING 0x0C and MUTING 0x04:
        /// HiHi (0x08) gives "Latching, Non-Muting", Hi (0x04) gives "Latching, Muting", and LoLo
        /// (0x01) gives "Non-Latching, Non-Muting".
        /// </summary>
        private string GetLatching_Muting(int latch, int mute, int flag)
        {
            string retStr = string.Empty;
            // The test passes only when every bit of flag is set in latch. Since each flag here is
            // a single bit, that means the one bit for this alarm kind.
            if ((latch & flag) == flag)
                retStr += "Latching, ";
            else
                retStr += "Non-Latching, ";

            // Muting is read from its own mask, independently of latching, so all four
            // combinations can occur.
            if ((mute & flag) == flag)
                retStr += "Muting";
            else
                retStr += "Non-Muting";

            // The latching part always comes first, followed by the muting part.
            return retStr;
        }
        
        /// <summary>
        /// Appends a French copy of the report as a new section of the caller's Document, with its
        /// own A5 page setup. It neither renders nor saves; the English builder that calls it does
        /// that afterwards. The content follows the English stages, but there is no closing note,
        /// signature or date, and the heading always uses SERIALNUM. Numbers are formatted under
        /// fr-FR by switching the thread culture around the individual calls.
        /// </summary>
        private void Add_Page_FR(ref Document doc)
        {
            // Scratch for H2SREMAINDERS digits at the same positions as in the English tables:
            // tens and hundreds for the bump limits, thousands up to millions for the alarm rows.
            long i, j;
            // For French language output

            System.Globalization.CultureInfo originalCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // The original culture is captured once. Each numeric string.Format below runs with
            // fr-FR set on the current thread, and the original culture is restored afterwards.
            // Decimals therefore use a comma, so 20.5 with F1 prints 20,5. Formats outside these
            // swaps, such as the deadband, interval and datalogging rows, use the caller's
            // culture.
            System.Globalization.CultureInfo frenchCulture = new System.Globalization.CultureInfo("fr-FR");

            // A new section, set up like the English one, so the French copy begins on its own A5
            // page with the same 1.5 cm margins.
            Section section = doc.AddSection();
            section.PageSetup.PageFormat = PageFormat.A5;
            section.PageSetup.LeftMargin = Unit.FromCentimeter(1.5);
            section.PageSetup.RightMargin = Unit.FromCentimeter(1.5);
            section.PageSetup.TopMargin = Unit.FromCentimeter(1.5);
            section.PageSetup.BottomMargin = Unit.FromCentimeter(1.5);

            Paragraph paragraph = section.AddParagraph();
            paragraph.Format.Alignment = ParagraphAlignment.Center;
            paragraph.Format.SpaceAfter = Unit.FromPoint(10);
            paragraph.Format.Font.Size = 8;
            // Whatever IS_PRODUCTION holds, the heading shows SERIALNUM padded to six digits by D6
            // and marks the page as a copy.
            paragraph.AddFormattedText(string.Format("Fiche de configuration du PS200 numéro de série {0:D6} (Copie)", info.SERIALNUM), TextFormat.Bold);

            // Create Table for ALARM Output
            Table alarmTable = new Table();

            alarmTable.AddColumn();
            alarmTable.AddColumn();
            // The third column is 6 cm, 1 cm wider than in the English alarm table, because the
            // French alarm-type texts from GetLatching_MutingFR are longer than the English ones.
            alarmTable.AddColumn(Unit.FromCentimeter(6));

            // Same iteration and row order as the English alarm table, with French labels and
            // fr-FR number formatting.
            foreach (RangeAlarms param in info.ALARMS_LIST)
            {
                // First row- Table header info 
                Row row = alarmTable.AddRow();
                Cell cell = row.Cells[0];
                Paragraph p = cell.AddParagraph();
                // The LEL range header prints LIE in place of the range name. Other ranges print
                // their RANGE_NAME as stored.
                if (param.RANGE_NAME != "LEL")
                    p.AddFormattedText(string.Format("Alarmes for {0}", param.RANGE_NAME), TextFormat.Bold | TextFormat.Underline);
                else
                    p.AddFormattedText(string.Format("Alarmes {0}", "LIE"), TextFormat.Bold | TextFormat.Underline);

                cell = row.Cells[1];
                p = cell.AddParagraph();
                p.AddFormattedText("Seuils", TextFormat.Bold | TextFormat.Underline);

                cell = row.Cells[2];
                p = cell.AddParagraph();
                p.AddFormattedText("Type d'alarme", TextFormat.Bold | TextFormat.Underline);
                // Info for Row One - HiHi
                if (param.HIHI != -1.0)
                {
                    row = alarmTable.AddRow();
                    cell = row[0];
                    // The HiHi label gains an extra word for the O2 range only. Other ranges use
                    // the short label.
                    if (param.RANGE_NAME != "O2 ")
                        p = cell.AddParagraph("Alarme 2");
                    else
                        p = cell.AddParagraph("Alarme 2 haute");

                    cell = row[1];
                    p = cell.AddParagraph();

                    // Same rules as in English: 0 prints the French word for disabled with an
                    // empty type cell, and -1 has already removed the row.
                    if (param.HIHI != 0.0)
                    {
                        if (param.RANGE_NAME == "O2 ")
                        {
                            // The culture swap wraps only the single format call. CurrentCulture
                            // belongs to the current thread, so other threads are not affected.
                            System.Threading.Thread.CurrentThread.CurrentCulture = frenchCulture;
                            p.AddFormattedText(string.Format("{0:F1}", param.HIHI));
                            System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
                        }
                        else if (param.RANGE_NAME == "H2S" && info.H2SREMAINDERS == -1 && info.H2S_DEADBAND != -1.0)
                        {
                            System.Threading.Thread.CurrentThread.CurrentCulture = frenchCulture;
                            p.AddFormattedText(string.Format("{0:F1}", param.HIHI / 10f));
                            System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
                        }
                        else if (param.RANGE_NAME == "H2S" && (((info.DEFAULT_ID & 192) >> 6) == 1) && info.H2S_DEADBAND != -1.0)
                        {
                            System.Threading.Thread.CurrentThread.CurrentCulture = frenchCulture;
                            p.AddFormattedText(string.Format("{0:F0}", param.HIHI));
                            System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
                        }
                        else if (param.RANGE_NAME == "H2S" && info.H2SREMAINDERS != -1 && info.H2S_DEADBAND != -1.0)
                        {
                            // The thousands digit, read before the culture swap. With
                            // H2SREMAINDERS 4000, a HIHI of 25 prints 25,4.
                            i = (info.H2SREMAINDERS / 1000) % 10;
                            System.Threading.Thread.CurrentThread.CurrentCulture = frenchCulture;
                            p.AddFormattedText(string.Format("{0:F1}", param.HIHI + ((float)i / 10)));
                            System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
                        }
                        else
                        {
                            System.Threading.Thread.CurrentThread.CurrentCulture = frenchCulture;
                            p.AddFormattedText(string.Format("{0:F0}", param.HIHI));
                            System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
                        }

                        cell = row[2];
                        cell.AddParagraph(GetLatching_MutingFR(param.LATCHING, param.MUTING, HIHIFLAG));
                    }
                    else
                        p.AddText("Désactivée");
                }

                // Info for Row Two - Hi for normal, Lo for O2
                if (param.WARNING != -1.0)
                {
                    row = alarmTable.AddRow();
                    cell = row[0];
                    if (param.RANGE_NAME != "O2 ")
                        cell.AddParagraph("Alarme 1");
                    else
                        cell.AddParagraph("Alarme 1");

                    cell = row[1];
                    p = cell.AddParagraph();

                    if (param.WARNING != 0.0)
                    {
                        if (param.RANGE_NAME == "O2 ")
                        {
                            System.Threading.Thread.CurrentThread.CurrentCulture = frenchCulture;
                            p.AddFormattedText(string.Format("{0:F1}", param.WARNING));
                            System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
                        }
                        else if (param.RANGE_NAME == "H2S" && info.H2SREMAINDERS == -1 && info.H2S_DEADBAND != -1.0)
                        {
                            System.Threading.Thread.CurrentThread.CurrentCulture = frenchCulture;
                            p.AddFormattedText(string.Format("{0:F1}", param.WARNING / 10f));
                            System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
                        }
                        else if (param.RANGE_NAME == "H2S" && (((info.DEFAULT_ID & 192) >> 6) == 1) && info.H2S_DEADBAND != -1.0)
                        {
                            System.Threading.Thread.CurrentThread.CurrentCulture = frenchCulture;
                            p.AddFormattedText(string.Format("{0:F0}", param.WARNING));
                            System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
                        }
                        else if (param.RANGE_NAME == "H2S" && info.H2SREMAINDERS != -1 && info.H2S_DEADBAND != -1.0)
                        {
                            i = (info.H2SREMAINDERS / 10000) % 10;
                            System.Threading.Thread.CurrentThread.CurrentCulture = frenchCulture;
                            p.AddFormattedText(string.Format("{0:F1}", param.WARNING + ((float)i / 10)));
                            System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
                        }
                        else
                        {
                            System.Threading.Thread.CurrentThread.CurrentCulture = frenchCulture;
                            p.AddFormattedText(string.Format("{0:F0}", param.WARNING));
                            System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
                        }

                        cell = row[2];
                        // For the O2 range the type text comes from LOFLAG, for every other range
                        // from HIFLAG, matching the English table.
                        if (param.RANGE_NAME != "O2 ")
                            cell.AddParagraph(GetLatching_MutingFR(param.LATCHING, param.MUTING, HIFLAG));
                        else
                            cell.AddParagraph(GetLatching_MutingFR(param.LATCHING, param.MUTING, LOFLAG));
                    }
                    else
                        p.AddText("Désactivée");
                }

                // Info for Row Three - LoLo
                if (param.LOLO != -1.0)
                {
                    row = alarmTable.AddRow();
                    cell = row[0];
                    // The LoLo set point prints with one decimal under fr-FR for every range, so
                    // 19.5 prints 19,5.
                    cell.AddParagraph("Alarm 2 basse");

                    cell = row[1];
                    p = cell.AddParagraph();

                    if (param.LOLO != 0.0)
                    {
                        System.Threading.Thread.CurrentThread.CurrentCulture = frenchCulture;
                        p.AddText(string.Format("{0:F1}", param.LOLO));
                        System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;

                        cell = row[2];
                        cell.AddParagraph(GetLatching_MutingFR(param.LATCHING, param.MUTING, LOLOFLAG));
                    }
                    else
                        p.AddText("Désactivée");
                }

                // Info for Row Four
                if (param.STEL != -1.0)
                {
                    row = alarmTable.AddRow();
                    cell = row.Cells[0];
                    // STEL row, with the same branch chain and culture swaps as HiHi.
                    cell.AddParagraph("Alarme VLE");

                    cell = row[1];
                    p = cell.AddParagraph();

                    if (param.STEL != 0.0)
                    {
                        if (param.RANGE_NAME == "O2 ")
                        {
                            System.Threading.Thread.CurrentThread.CurrentCulture = frenchCulture;
                            p.AddFormattedText(string.Format("{0:F1}", param.STEL));
                            System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
                        }
                        else if (param.RANGE_NAME == "H2S" && info.H2SREMAINDERS == -1 && info.H2S_DEADBAND != -1.0)
                        {
                            System.Threading.Thread.CurrentThread.CurrentCulture = frenchCulture;
                            p.AddFormattedText(string.Format("{0:F1}", param.STEL / 10f));
                            System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
                        }
                        else if (param.RANGE_NAME == "H2S" && (((info.DEFAULT_ID & 192) >> 6) == 1) && info.H2S_DEADBAND != -1.0)
                        {
                            System.Threading.Thread.CurrentThread.CurrentCulture = frenchCulture;
                            p.AddFormattedText(string.Format("{0:F0}", param.STEL));
                            System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
                        }
                        else if (param.RANGE_NAME == "H2S" && info.H2SREMAINDERS != -1 && info.H2S_DEADBAND != -1.0)
                        {
                            // The hundred-thousands digit: with H2SREMAINDERS 200000, a STEL of 15
                            // prints 15,2.
                            i = (info.H2SREMAINDERS / 100000) % 10;
                            System.Threading.Thread.CurrentThread.CurrentCulture = frenchCulture;
                            p.AddFormattedText(string.Format("{0:F1}", param.STEL + ((float)i / 10)));
                            System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
                        }
                        else
                        {
                            System.Threading.Thread.CurrentThread.CurrentCulture = frenchCulture;
                            p.AddFormattedText(string.Format("{0:F0}", param.STEL));
                            System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
                        }

                        cell = row[2];
                        cell.AddParagraph(GetLatching_MutingFR(param.LATCHING, param.MUTING, STELFLAG));
                    }
                    else
                        p.AddText("Désactivée");
                }

                // Info for Row Five
                if (param.LTEL != -1.0)
                {
                    row = alarmTable.AddRow();
                    cell = row.Cells[0];
                    // LTEL row, the last of each range block.
                    cell.AddParagraph("Alarme VME");

                    cell = row[1];
                    p = cell.AddParagraph();

                    if (param.LTEL != 0.0)
                    {
                        if (param.RANGE_NAME == "O2 ")
                        {
                            System.Threading.Thread.CurrentThread.CurrentCulture = frenchCulture;
                            p.AddFormattedText(string.Format("{0:F1}", param.LTEL));
                            System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
                        }
                        else if (param.RANGE_NAME == "H2S" && info.H2SREMAINDERS == -1 && info.H2S_DEADBAND != -1.0)
                        {
                            System.Threading.Thread.CurrentThread.CurrentCulture = frenchCulture;
                            p.AddFormattedText(string.Format("{0:F1}", param.LTEL / 10f));
                            System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
                        }
                        else if (param.RANGE_NAME == "H2S" && (((info.DEFAULT_ID & 192) >> 6) == 1) && info.H2S_DEADBAND != -1.0)
                        {
                            System.Threading.Thread.CurrentThread.CurrentCulture = frenchCulture;
                            p.AddFormattedText(string.Format("{0:F0}", param.LTEL));
                            System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
                        }
                        else if (param.RANGE_NAME == "H2S" && info.H2SREMAINDERS != -1 && info.H2S_DEADBAND != -1.0)
                        {
                            // The millions digit: with H2SREMAINDERS 1000000, an LTEL of 5 prints
                            // 5,1.
                            i = (info.H2SREMAINDERS / 1000000) % 10;
                            System.Threading.Thread.CurrentThread.CurrentCulture = frenchCulture;
                            p.AddFormattedText(string.Format("{0:F1}", param.LTEL + ((float)i / 10)));
                            System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
                        }
                        else
                        {
                            System.Threading.Thread.CurrentThread.CurrentCulture = frenchCulture;
                            p.AddFormattedText(string.Format("{0:F0}", param.LTEL));
                            System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
                        }

                        cell = row[2];
                        cell.AddParagraph(GetLatching_MutingFR(param.LATCHING, param.MUTING, LTELFLAG));
                    }
                    else
                        p.AddText("Désactivée");
                }
            }

            // The French alarm table goes into the second section, below the French heading.
            section.Add(alarmTable);
            paragraph = section.AddParagraph();

            // Bump limits
            paragraph = section.AddParagraph();
            // The French bump-limit heading follows an empty spacer paragraph.
            paragraph.AddFormattedText("Valeurs de référence pour le test", TextFormat.Bold | TextFormat.Underline);

            Table bumpTable = new Table();
            bumpTable.AddColumn();
            // The value column is 5 cm here, wider than the 3 cm used in the English bump table.
            bumpTable.AddColumn(Unit.FromCentimeter(5));

            // Repeats the MGM3 check over the same BUMP_LIMITS_LIST the English loop has already
            // visited, so the flag is already at its final value before this loop starts.
            foreach (ReportDataTypesLib.RangeBumpLimit param in info.BUMP_LIMITS_LIST)
            {
                //Save the units
                if (param.RANGE_UNITS == "MGM3") info.MGM3 = true;

                Row row = bumpTable.AddRow();

                Cell cell = row.Cells[0];
                // Label cell. LEL becomes "LIE (units)", and O2 gets "(units vol.)" after its
                // name, whose trailing space yields two spaces before the bracket. Other ranges
                // show their name with lower-cased units, so CO with PPM prints "CO (ppm)".
                if (param.RANGE_NAME == "LEL")
                    cell.AddParagraph(string.Format("{0} ({1})", "LIE", param.RANGE_UNITS));
                else if (param.RANGE_NAME == "O2 ")
                    cell.AddParagraph(string.Format("{0} ({1} vol.)", param.RANGE_NAME, param.RANGE_UNITS));
                else
                    cell.AddParagraph(string.Format("{0} ({1})", param.RANGE_NAME, param.RANGE_UNITS.ToLower()));

                cell = row.Cells[1];
                // The H2S cases match the English bump table. Each one runs under fr-FR, so
                // fractional limits use a comma.
                if (param.RANGE_NAME == "H2S" && info.H2SREMAINDERS == -1 && info.H2S_DEADBAND != -1.0)
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = frenchCulture;
                    cell.AddParagraph(string.Format("{0:F1}{1} to {2:F1}{1}", param.PASS_LIMIT / 10, param.RANGE_UNITS, param.FAIL_LIMIT / 10));
                    System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
                }
                else if (param.RANGE_NAME == "H2S" && (((info.DEFAULT_ID & 192) >> 6) == 1) && info.H2S_DEADBAND != -1.0)
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = frenchCulture;
                    cell.AddParagraph(string.Format("{0}{1} to {2}{1}", param.PASS_LIMIT, param.RANGE_UNITS, param.FAIL_LIMIT));
                    System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
                }
                else if (param.RANGE_NAME == "H2S" && info.H2SREMAINDERS != -1 && info.H2S_DEADBAND != -1.0)
                {
                    // The tens and hundreds digits: with H2SREMAINDERS 210, limits 50 and 25 in
                    // ppm print "50,1ppm to 25,2ppm".
                    i = (info.H2SREMAINDERS / 10) % 10;
                    j = (info.H2SREMAINDERS / 100) % 10;
                    System.Threading.Thread.CurrentThread.CurrentCulture = frenchCulture;
                    cell.AddParagraph(string.Format("{0:F1}{1} to {2:F1}{1}", param.PASS_LIMIT + ((float)i / 10), param.RANGE_UNITS, param.FAIL_LIMIT + ((float)j / 10)));
                    System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
                }
                else
                {
                    // The default case also swaps cultures, so limits stored with fractions still
                    // print with a comma.
                    System.Threading.Thread.CurrentThread.CurrentCulture = frenchCulture;
                    cell.AddParagraph(string.Format("{0}{1} to {2}{1}", param.PASS_LIMIT, param.RANGE_UNITS, param.FAIL_LIMIT));
                    System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
                }
            }

            section.Add(bumpTable);
            section.AddParagraph("");

            // Columns of 5.5 and 6 cm add up to 11.5 cm, inside the 11.8 cm usable width of the
            // page.
            Table generalTable = new Table();
            generalTable.AddColumn(Unit.FromCentimeter(5.5));
            generalTable.AddColumn(Unit.FromCentimeter(6));

            // General Specifications
            if (info.PUMP_MODE != -1)
            {
                Row row = generalTable.AddRow();
                Cell cell = row.Cells[0];
                cell.AddParagraph("Mode de fonctionnement");

                cell = row.Cells[1];
                // Same pump-mode codes as in English: 0 diffusion, 1 pumped, 2 assisted diffusion,
                // 3 always on.
                if (info.PUMP_MODE == 0)
                    cell.AddParagraph("Par diffusion");
                else if (info.PUMP_MODE == 1)
                    cell.AddParagraph("Par pompage");
                else if (info.PUMP_MODE == 2)
                    cell.AddParagraph("Par diffusion assistée");
                else if (info.PUMP_MODE == 3)
                    cell.AddParagraph("Pompe toujours en marche");

                // The low-flow row needs a non-diffusion mode and a positive LOW_FLOW_DETECT, as
                // in English.
                if (info.PUMP_MODE != 0 && info.LOW_FLOW_DETECT > 0)
                {
                    row = generalTable.AddRow();
                    cell = row.Cells[0];
                    cell.AddParagraph("Défaut faible débit");

                    cell = row.Cells[1];
                    cell.AddParagraph("Oui");
                }
            }

            if (info.HAS_TOXIC)
            {
                Row row = generalTable.AddRow();
                Cell cell = row.Cells[0];
                cell.AddParagraph("Calcul des valeurs moyennes");

                cell = row.Cells[1];
                // Only 0 is tested, so any other value prints the multiple-users text.
                if (info.CLEAR_TWA_WHEN_OFF == 0)
                    cell.AddParagraph("Mode mono-utilisateur");
                else
                    cell.AddParagraph("Utilisateurs multiples");
            }

            if (info.HAS_LEL)
            {
                Row row = generalTable.AddRow();
                Cell cell = row.Cells[0];
                cell.AddParagraph("Cellule explosimétrique");

                cell = row.Cells[1];
                // The calibration gas text depends on FLAM_ID compared against the four gas-code
                // fields.
                if (info.FLAM_ID == METHANE)
                    cell.AddParagraph("Étalonnée sur le méthane");
                else if (info.FLAM_ID == BUTANE)
                    cell.AddParagraph("Étalonnée sur le butane");
                else if (info.FLAM_ID == PROPANE)
                    cell.AddParagraph("Étalonnée sur le propane");
                else if (info.FLAM_ID == PENTANE)
                    cell.AddParagraph("Étalonnée sur le pentane");

                row = generalTable.AddRow();
                cell = row.Cells[0];
                cell.AddParagraph("Selection du gaz explosible");

                cell = row.Cells[1];
                // 0 means the gas is chosen only in the configuration menu, 1 at start-up. Other
                // values leave the cell blank.
                if (info.USER_SELECT_GAS_ID == 0)
                    cell.AddParagraph("Au menu configuration uniquement");
                else if (info.USER_SELECT_GAS_ID == 1)
                    cell.AddParagraph("Au démarrage");

                // fr-FR stays set for the whole LEL value row and is restored after the four
                // branches, so 4.4 prints "4,4% vol".
                System.Threading.Thread.CurrentThread.CurrentCulture = frenchCulture;
                row = generalTable.AddRow();
                if (info.FLAM_ID == METHANE)
                {
                    cell = row.Cells[0];
                    cell.AddParagraph("Méthane LIE");

                    cell = row.Cells[1];
                    cell.AddParagraph(string.Format("{0:F1}% vol", info.LEL_100PC_METHANE));
                }
                else if (info.FLAM_ID == BUTANE)
                {
                    cell = row.Cells[0];
                    cell.AddParagraph("Butane LIE");

                    cell = row.Cells[1];
                    cell.AddParagraph(string.Format("{0:F1}% vol", info.LEL_100PC_BUTANE));
                }
                else if (info.FLAM_ID == PROPANE)
                {
                    cell = row.Cells[0];
                    cell.AddParagraph("Propane LIE");

                    cell = row.Cells[1];
                    cell.AddParagraph(string.Format("{0:F1}% vol", info.LEL_100PC_PROPANE));
                }
                else if (info.FLAM_ID == PENTANE)
                {
                    cell = row.Cells[0];
                    cell.AddParagraph("Pentane LIE");

                    cell = row.Cells[1];
                    cell.AddParagraph(string.Format("{0:F1}% vol", info.LEL_100PC_PENTANE));
                }
                System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
            }

            // This format runs under the caller's culture, not fr-FR. The CO deadband prints with
            // no decimal handling of its own.
            if (info.CO_DEADBAND > 0 && info.ENHANCEDINST)
            {
                Row row = generalTable.AddRow();
                Cell cell = row.Cells[0];
                cell.AddParagraph("CO Bande Morte");

                cell = row.Cells[1];
                if (!info.MGM3) cell.AddParagraph(string.Format("{0}ppm", info.CO_DEADBAND));
                else cell.AddParagraph(string.Format("{0}MGM3", info.CO_DEADBAND));
            }

            // The scale is chosen by bits 6 and 7 of DEFAULT_ID as in English. The one-decimal
            // form is not wrapped in a culture swap, so its separator follows the caller's
            // culture.
            if (info.H2S_DEADBAND > 0 && info.ENHANCEDINST)
            {
                Row row = generalTable.AddRow();
                Cell cell = row.Cells[0];
                cell.AddParagraph("H2S Bande Morte");

                cell = row.Cells[1];
                if (((info.DEFAULT_ID & 192) >> 6) == 1)
                {
                    if (!info.MGM3) cell.AddParagraph(string.Format("{0:F0}ppm", info.H2S_DEADBAND));
                    else cell.AddParagraph(string.Format("{0:F0}MGM3", info.H2S_DEADBAND));
                }
                else
                {
                    if (!info.MGM3) cell.AddParagraph(string.Format("{0:F1}ppm", info.H2S_DEADBAND / 10));
                    else cell.AddParagraph(string.Format("{0:F1}MGM3", info.H2S_DEADBAND / 10));
                }
            }

            if (info.HAS_TOXIC)
            {
                Row row = generalTable.AddRow();
                Cell cell = row.Cells[0];
                cell.AddParagraph("Unités pour les gaz toxiques");

                cell = row.Cells[1];
                // The unit text follows info.MGM3, printing the mg/m³ symbol when the flag is set.
                if (!info.MGM3) cell.AddParagraph("ppm");
                else cell.AddParagraph("mg/m³");
            }

            if (info.DATALOGGING_INTERVAL > 0)
            {
                Row row = generalTable.AddRow();
                Cell cell = row.Cells[0];
                cell.AddParagraph("Intervalle d'enregistrement des données");

                cell = row.Cells[1];
                // The same minute and second thresholds as in English: 300 prints "5 Minutes", 45
                // prints "45 Secondes".
                if (info.DATALOGGING_INTERVAL > 60)
                    cell.AddParagraph(string.Format("{0} Minutes", info.DATALOGGING_INTERVAL / 60));
                else if (info.DATALOGGING_INTERVAL == 60)
                    cell.AddParagraph("1 Minute");
                else
                    cell.AddParagraph(string.Format("{0} Secondes", info.DATALOGGING_INTERVAL));
            }
            else
            {
                Row row = generalTable.AddRow();
                Cell cell = row.Cells[0];
                cell.AddParagraph("Enregistrement de données");

                cell = row.Cells[1];
                cell.AddParagraph("Cet appareil n'enregistre pas les données");
            }

            if (info.AV_MODE != -1)
            {
                Row row = generalTable.AddRow();
                Cell cell = row.Cells[0];
                cell.AddParagraph("Signaux de bon fonctionnement");

                cell = row.Cells[1];
                // AV_MODE bits: bit 0 for sound and bit 1 for the visual signal, each shown as ON
                // or OFF.
                if (info.AV_MODE == 0)
                    cell.AddParagraph("Sonore OFF, Visuel OFF");
                else if (info.AV_MODE == 1)
                    cell.AddParagraph("Sonore ON, Visuel OFF,");
                else if (info.AV_MODE == 2)
                    cell.AddParagraph("Sonore OFF, Visuel ON");
                else if (info.AV_MODE == 3)
                    cell.AddParagraph("Sonore ON, Visuel ON");
            }

            if (info.CONFIDENCE_INTERVAL > 0 && info.ENHANCEDINST)
            {
                Row row = generalTable.AddRow();
                Cell cell = row.Cells[0];
                cell.AddParagraph("Intervalle du bip de bon fonctionnement");

                cell = row.Cells[1];
                cell.AddParagraph(string.Format("{0} seconds", info.CONFIDENCE_INTERVAL));
            }

            if (info.FULL_DISPLAY != -1)
            {
                Row row = generalTable.AddRow();
                Cell cell = row.Cells[0];
                cell.AddParagraph("Affichage");

                cell = row.Cells[1];
                if (info.FULL_DISPLAY == 0)
                    cell.AddParagraph("OK seulement");
                else
                    cell.AddParagraph("Affichage en clair des mesures");
            }

            Row mrow;
            if (info.CAL_DUE_OP != -1)
            {
                // CAL_DUE_OP is decoded as in English: behaviour in the low three bits, the
                // extended flag in bit 2, and days from bit 3 up.
                int compare = info.CAL_DUE_OP & 0x07;
                mrow = generalTable.AddRow();
                Cell ccell = mrow.Cells[0];
                ccell.AddParagraph("Date calibrage dépassée");

                ccell = mrow.Cells[1];
                if (compare == 0)
                    ccell.AddParagraph("Fonction 'Appel au calibrage' non activée");
                else if (compare == 1)
                    ccell.AddParagraph("Affichée uniquement au démarrage");
                else if (compare == 2)
                    ccell.AddParagraph("Appareil en pause - message à valider par l'utilisateur");
                else if (compare == 3)
                    ccell.AddParagraph("Mise à l'arrêt si date dépassée");

                // Code 4 adds a separate extended-period row, and the description cell above stays
                // blank.
                if (compare == 4)
                {
                    mrow = generalTable.AddRow();
                    ccell = mrow.Cells[0];
                    ccell.AddParagraph("Fonction d'appel au calibrage");

                    ccell = mrow.Cells[1];
                    ccell.AddParagraph("Délai supplémentaire");
                }
                // The period row tests the whole CAL_DUE_OP value, as in the English tables.
                if (info.CAL_PERIOD > 0 && info.CAL_DUE_OP > 0)
                {
                    mrow = generalTable.AddRow();
                    ccell = mrow.Cells[0];
                    ccell.AddParagraph("Fréquence de calibrage");

                    ccell = mrow.Cells[1];
                    ccell.AddParagraph(string.Format("{0} Mois", info.CAL_PERIOD));
                }
                if ((info.CAL_DUE_OP & 0x04) == 4)
                {
                    // Days are CAL_DUE_OP >> 3; for 84 that is 10, printed as "10 Jours".
                    int days = info.CAL_DUE_OP >> 3;

                    mrow = generalTable.AddRow();
                    ccell = mrow.Cells[0];
                    ccell.AddParagraph("Délai supplémentaire au calibrage");

                    ccell = mrow.Cells[1];
                    ccell.AddParagraph(string.Format("{0} Jours", days));
                }

            }

            if (info.SER_DUE_OP != -1)
            {
                // Service due uses the same bit layout as calibration due.
                int compare = info.SER_DUE_OP & 0x07;
                mrow = generalTable.AddRow();
                Cell ccell = mrow.Cells[0];
                ccell.AddParagraph("Révision requise");

                ccell = mrow.Cells[1];
                if (compare == 0)
                    ccell.AddParagraph("Fonction d'appel à la vérification non activée");
                else if (compare == 1)
                    ccell.AddParagraph("Affichée uniquement au démarrage");
                else if (compare == 2)
                    ccell.AddParagraph("Appareil en pause - message à valider par l'utilisateur");
                else if (compare == 3)
                    ccell.AddParagraph("Mise à l'arrêt si date dépassée");

                if (compare == 4)
                {
                    mrow = generalTable.AddRow();
                    ccell = mrow.Cells[0];
                    ccell.AddParagraph("Fonction d'appel à la maintenance");

                    ccell = mrow.Cells[1];
                    ccell.AddParagraph("Délai supplémentaire");
                }
                // As in English, the service period row needs a nonzero behaviour code.
                if (info.SER_PERIOD > 0 && compare > 0)
                {
                    mrow = generalTable.AddRow();
                    ccell = mrow.Cells[0];
                    ccell.AddParagraph("Fréquence de maintenance");

                    ccell = mrow[1];
                    ccell.AddParagraph(string.Format("{0} Mois", info.SER_PERIOD));
                }
                // Bit 2 set gives the extra days, SER_DUE_OP >> 3.
                if ((info.SER_DUE_OP & 0x04) == 4)
                {
                    mrow = generalTable.AddRow();
                    ccell = mrow.Cells[0];
                    ccell.AddParagraph("Délai supplémentaire à la maintenance");

                    ccell = mrow.Cells[1];
                    ccell.AddParagraph(string.Format("{0} Jours", info.SER_DUE_OP >> 3));
                }
            }

            if (info.ZERO_FAULT_ACTION != -1)
            {
                mrow = generalTable.AddRow();
                Cell ccell = mrow.Cells[0];
                ccell.AddParagraph("Action sur défaut du zéro");

                ccell = mrow.Cells[1];
                if (info.ZERO_FAULT_ACTION == 0)
                    ccell.AddParagraph("Appuyer pour accepter & continuer");
                else if (info.ZERO_FAULT_ACTION == 1)
                    ccell.AddParagraph("Eteindre");
            }

            if (info.FIELD_CAL != -1)
            {
                mrow = generalTable.AddRow();
                Cell ccell = mrow.Cells[0];
                ccell.AddParagraph("Étalonnage sur site");

                ccell = mrow.Cells[1];
                if (info.FIELD_CAL == 0)
                    ccell.AddParagraph("Non");
                else if (info.FIELD_CAL == 1)
                    ccell.AddParagraph("Oui");
            }

            if (info.ENHANCEDINST)
            {
                mrow = generalTable.AddRow();
                Cell ccell = mrow.Cells[0];
                ccell.AddParagraph("Étalonnage rapide");

                ccell = mrow.Cells[1];
                // CONFIG_OPTIONS bit 1 (0x02), shown only for enhanced instruments.
                if ((info.CONFIG_OPTIONS & 0x02) == 0x02)
                    ccell.AddParagraph("Oui");
                else
                    ccell.AddParagraph("Non");
            }

            if (info.ENHANCEDINST)
            {
                mrow = generalTable.AddRow();
                Cell ccell = mrow.Cells[0];
                ccell.AddParagraph("'Dans .. jours' Option");

                ccell = mrow.Cells[1];
                // CONFIG_OPTIONS bit 0 (0x01), tested independently of bit 1.
                if ((info.CONFIG_OPTIONS & 0x01) == 0x01)
                    ccell.AddParagraph("Oui");
                else
                    ccell.AddParagraph("Non");
            }

            if (info.USE_USER_NAME != -1)
            {
                mrow = generalTable.AddRow();
                Cell ccell = mrow.Cells[0];
                ccell.AddParagraph("Identification utilisateur");

                ccell = mrow.Cells[1];
                if (info.USE_USER_NAME == 0)
                    ccell.AddParagraph("Non");
                else if (info.USE_USER_NAME == 1)
                    ccell.AddParagraph("Numéro uniquement");
                else if (info.USE_USER_NAME == 2)
                    ccell.AddParagraph("Nom");
            }

            // Needs man-down to be available and MAN_DOWN_USED not -1. The interval row follows
            // for codes above 0.
            if (info.MAN_DOWN_AVAILABLE != 0 && info.MAN_DOWN_USED != -1)
            {
                mrow = generalTable.AddRow();
                Cell ccell = mrow.Cells[0];
                ccell.AddParagraph("Alarme homme mort");

                ccell = mrow.Cells[1];
                if (info.MAN_DOWN_USED == 0)
                    ccell.AddParagraph("Non");
                else if (info.MAN_DOWN_USED == 1)
                    ccell.AddParagraph("Sélectionner au démarrage");
                else if (info.MAN_DOWN_USED == 2)
                    ccell.AddParagraph("Toujours ON");

                if (info.MAN_DOWN_USED > 0)
                {
                    mrow = generalTable.AddRow();
                    ccell = mrow.Cells[0];
                    ccell.AddParagraph("Temporisation homme mort");

                    ccell = mrow.Cells[1];
                    ccell.AddParagraph(string.Format("{0} secondes", info.MAN_DOWN_INTERVAL));
                }
            }

            if (info.BUMP_TYPE != -1)
            {
                mrow = generalTable.AddRow();
                Cell ccell = mrow.Cells[0];
                ccell.AddParagraph("Test au gaz autorisé sur site");

                ccell = mrow.Cells[1];
                if (info.BUMP_TYPE == 0)
                    ccell.AddParagraph("Test au gaz complet");
                else if (info.BUMP_TYPE == 1)
                    ccell.AddParagraph("Test au gaz rapide");
                else if (info.BUMP_TYPE == 2)
                    ccell.AddParagraph("Non");

                // Skipped for a disabled bump type (2) or a non-positive duration.
                if (info.BUMP_TYPE != 2 && info.BUMP_ALARM_DUR > 0)
                {
                    mrow = generalTable.AddRow();
                    ccell = mrow.Cells[0];
                    ccell.AddParagraph("Temps de déclenchement des alarmes");

                    ccell = mrow.Cells[1];
                    ccell.AddParagraph(string.Format("{0} secondes", info.BUMP_ALARM_DUR));
                }
            }

            if (info.BUMP_DUE_OP != -1)
            {
                mrow = generalTable.AddRow();
                Cell ccell = mrow.Cells[0];
                ccell.AddParagraph("Test au gaz requis");

                ccell = mrow.Cells[1];
                // Behaviour in the low three bits and the LED flag in bit 3. With the flag set,
                // codes 1 and 2 add the French visual-alarm wording.
                int compare = info.BUMP_DUE_OP & 0x07;
                int ledLevel = info.BUMP_DUE_OP & 0x08;
                if (compare == 0)
                    ccell.AddParagraph("Fonction 'Appel au test gaz' non activée");
                else if (compare == 1)
                {
                    if (ledLevel == 0x08)
                        ccell.AddParagraph("Affiché au démarrage et alarme visuelle");
                    else
                        ccell.AddParagraph("Affiché au démarrage");
                }
                else if (compare == 2)
                {
                    if (ledLevel == 0x08)
                        ccell.AddParagraph("Appareil en pause - message à valider par l'utilisateur et alarme visuelle");
                    else
                        ccell.AddParagraph("Appareil en pause - message à valider par l'utilisateur");
                }
                else if (compare == 3)
                    ccell.AddParagraph("Mise à l'arrêt si date dépassée");

                // Values 0 and 0x08 both mean the bump-due feature is off, so they show no period
                // row.
                if (info.BUMP_PERIOD >= 0 && info.BUMP_DUE_OP != 0 && info.BUMP_DUE_OP != 0x08)
                {
                    mrow = generalTable.AddRow();
                    ccell = mrow.Cells[0];
                    ccell.AddParagraph("Fréquence du test au gaz");

                    ccell = mrow.Cells[1];
                    if (info.BUMP_PERIOD == 0)
                        ccell.AddParagraph("A chaque utilisation");
                    else if (info.BUMP_PERIOD == 1)
                        ccell.AddParagraph("1 Jour");
                    else
                        ccell.AddParagraph(string.Format("{0} Jours", info.BUMP_PERIOD));
                }
            }

            if (info.BUMP_FAIL_OP != -1)
            {
                mrow = generalTable.AddRow();
                Cell ccell = mrow.Cells[0];
                ccell.AddParagraph("Action sur échec au test gaz");

                ccell = mrow.Cells[1];
                // Same packing as bump due, and there is no period row.
                int compare = info.BUMP_FAIL_OP & 0x07;
                int ledLevel = info.BUMP_FAIL_OP & 0x08;
                if (compare == 0)
                    ccell.AddParagraph("Fonction 'Échec au test gaz' non activée");
                else if (compare == 1)
                {
                    if (ledLevel == 0x08)
                        ccell.AddParagraph("Affiché au démarrage et alarme visuelle");
                    else
                        ccell.AddParagraph("Affiché au démarrage");
                }
                else if (compare == 2)
                {
                    if (ledLevel == 0x08)
                        ccell.AddParagraph("Appareil en pause - message à valider par l'utilisateur et alarme visuelle");
                    else
                        ccell.AddParagraph("Appareil en pause - message à valider par l'utilisateur");
                }
                else if (compare == 3)
                    ccell.AddParagraph("Mise à l'arrêt si date dépassée");
            }

            // Adding the general table ends the French section. Control returns to the English
            // builder, which then renders and saves the whole Document.
            section.Add(generalTable);
        }

        /// <summary>
        /// French counterpart of GetLatching_Muting, with the same bit tests and French wording for
        /// each part. With LATCHING 0x08 and MUTING 0, the HiHi flag gives manual acknowledgement
        /// with a non-acknowledgeable sound alarm.
        /// </summary>
        private string GetLatching_MutingFR(int latch, int mute, int flag)
        {
            string retStr = string.Empty;
            // True only when this alarm's single bit is set in the latching mask.
            if ((latch & flag) == flag)
                retStr += "Acquit Manuel, ";
            else
                retStr += "Acquittement automatique, ";

            // The muting bit is tested on its own mask, independently of the latching result.
            if ((mute & flag) == flag)
                retStr += "Alarme sonore acquittable";
            else
                retStr += "Alarme sonore non acquittable";
            // Always returns both parts, latching first and then muting.
            return retStr;
        }
    }
}
