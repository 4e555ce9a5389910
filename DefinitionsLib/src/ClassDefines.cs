/*
 * Shared integer codes and lookup tables for the whole program: instrument families, LED modes,
 * display states, range-count limits, range labels and calibration gas names. Every member is
 * static, so all callers share one copy. The constants are inlined at compile time, while the
 * arrays are read at run time and stay writable, so a change to any element is seen everywhere.
 * The index constants LEL through PRESSURE_MB pick entries from the 39-entry range tables, whose
 * length equals MAXRANGES.
 */
namespace DefinitionsLib
{
    // Definitions which are common across the whole software domain
    public static class ClassDefines
    {

        public static bool pause;            // Used by Port announce thread

        /// <summary>
        /// Instrument family codes run 0 to 6 without gaps, so they can serve directly as array
        /// indexes or switch cases.
        /// </summary>
        public const int CGI = 0;
        public const int VISA = 1;
        public const int GSK = 2;
        public const int GS400 = 3;
        public const int GS500 = 4;
        public const int PERSUR = 5;
        public const int TEX         = 6;


        // LED modes
        public const int LEDALLOFF = 0;
        public const int LEDINSERTINST = 1;
        public const int LEDSWITCHON = 2;
        public const int LEDTIP = 3;
        public const int LEDFAIL = 4;
        public const int LEDPASS = 5;
        public const int LEDFLASHTIP = 6;
        public const int LEDPUMPFAULT = 7;
        public const int LEDTEST1 = 8;
        public const int LEDTEST2 = 9;

        /// <summary>
        /// LED_ON_B takes 10, the next value after the last LED mode, so it stays distinct from
        /// modes 0 to 9.
        /// </summary>
        public const int LED_ON_B   =10;
        // On States

        public const int HARDWARE_INIT = 1;
        /// <summary>
        /// State codes run 1 to 8 and none is 0. LOWPRESSURE (7) and PUMPFAULT (8) share values
        /// with LEDPUMPFAULT and LEDTEST1, so the two sets cannot be told apart by value alone.
        /// </summary>
        public const int NO_INSTRUMENT = 2;        // displayed when waiting for instrument to be inserted in the charger.
        public const int INSTRUMENT_IN = 3;        // displayed when instrument inserted in charger but not switched on.
        public const int TEST_INSTRUMENT = 4;        // displayed while instrument being tested.
        public const int TEST_COMPLETE = 5;        // displayed when tests completed.
        public const int COMMS_LOST = 6;
        public const int LOWPRESSURE = 7;
        public const int PUMPFAULT = 8;
        /// <summary>
        /// 39 is the entry count of both gsRangeNames and dcpRangeNames (indexes 0 to 38), so
        /// adding a range means growing both tables and this value together.
        /// </summary>
        public const int MAXRANGES = 39;    // note also check the maxranges entries within the CGI calibration sequence enum
        /// <summary>
        /// 14 is the entry count of gs1RangeNames and gs1Ranges.
        /// </summary>
        public const int MAXGSRANGES= 14;
        /// <summary>
        /// 10 is the entry count of dcp3RangeNames.
        /// </summary>
        public const int MAXINSTRANGES = 10;

        // index into RangeNames, used by GasSeeker Installed as well as pressure etc
        public const int LEL = 0;
        /// <summary>
        /// Checked against gsRangeNames: LEL 0 is "  % LEL", GAS 1 is "  % GAS", O2 3 is "  % O2 ",
        /// CO 4 is "PPM CO " and H2S 8 is "PPM H2S".
        /// </summary>
        public const int GAS = 1;
        public const int O2 = 3;

        public const int CO = 4;
        public const int H2S = 8;
        /// <summary>
        /// PRESSURE_H2O 33 gives "IN  H2O" and PRESSURE_MB 35 gives "MBAR   ". PHOSPHINE 34 gives
        /// the second "PPM PH3"; index 24 holds the same label.
        /// </summary>
        public const int PRESSURE_H2O = 33;
        public const int PHOSPHINE = 34;
        public const int PRESSURE_MB = 35;

        /// <summary>
        /// Labels are space-padded to different widths, so any string comparison must match the
        /// spaces exactly. "NOT USED" fills indexes that have no range, which keeps every later
        /// label at its fixed position.
        /// </summary>
        public static string[] gsRangeNames = { "  % LEL",
            "  % GAS",
            "PPM CH4",
            "  % O2 ",
            "PPM CO ",
            "  % CO2",
            "% LANDFILL",
            "% LEL * 2",
            "PPM H2S",
            " 5% CO2",
            "PPM NO",
            "NOT USED",
            "NOT USED",
            "NOT USED",
            "PPM NO2",
            "NOT USED",
            "PPM CL2",
            "  EYE  ",
            "PPM H2",
            "PPM HCN",
            "PPM HCL",
            "PPM NH3",
            "PPM O3",
            "PPM ETO",
            "PPM PH3",
            "PPM SO2",
            "NOT USED",
            "Semiconductor",
            "NOT USED",
            "NOT USED",
            "Semi-Int",
            "NOT USED",
            "NOT USED",
            "IN  H2O",
            "PPM PH3",
            "MBAR   ",
            "MGM3CO ",
            "MGM3H2S",
            "PPM VOC",
        };


        // Gas Seeker  Gas descriptor strings
        public static string[] gs1RangeNames = { "0 - 10% LEL",
                "10 - 100% LEL",
                "% LEL",
                "% LEL Gascoseeker2",
                "% GAS (0.1%)",
                "% GAS (1%)",
                "PPM",
                "% O2 ",
                "PPM CO",
                "% CO2",
                "% LANDFILL",
                "10% LEL * 2",
                "100% LEL * 2",
                "10000 PPM",
        };


        /// <summary>
        /// Parallel to gs1RangeNames, giving a longer description at the same index; for example,
        /// index 7 is "Oxygen" here and "% O2 " there.
        /// </summary>
        public static string[] gs1Ranges = {"0 - 10% LEL",
                "10 - 100% LEL",
                "0 - 100% LEL",
                "Gascoseeker 2 LEL",
                "Volume Gas (0.1% res)",
                "Volume Gas (1% res)",
                "PPM",
                "Oxygen",
                "Carbon Monoxide",
                "Carbon Dioxide",
                "Landfill Gas",
                "10% LEL * 2",
                "100% LEL * 2",
                "0-10000 PPM",
        };

        /// <summary>
        /// Has the same 39-entry length as gsRangeNames, so the range index constants fit it too;
        /// for example, H2S (8) gives "Hydrogen Sulphide". Some names repeat, such as "Carbon
        /// Dioxide" at 5, 11 and 12.
        /// </summary>
        public static string[] dcpRangeNames = {"LEL",
            "Volume Gas",
            "PPM Flammable",
            "Oxygen",
            "Carbon Monoxide",
            "Carbon Dioxide",
            "Landfill Gas",
            "LEL * 2",
            "Hydrogen Sulphide",
            "Carbon Monoxide",
            "Nitric Oxide",
            "Carbon Dioxide",
            "Carbon Dioxide",
            "Flammable I.R.",
            "Nitrogen Dioxide",
            "NOT USED",
            "Chlorine",
            "EYE",
            "Hydrogen",
            "Hydrogen Cyanide",
            "Hydrogen Chloride",
            "Ammonia",
            "Ozone",
            "Ethylene Oxide",
            "Phosphine",
            "Sulphur Dioxide",
            "NOT USED",
            "Semiconductor",
            "LEL",
            "LEL",
            "Semiconductor",
            "NOT USED",
            "PPM CH4",
            "Pressure",
            "Phosphine",
            "Pressure",
            "Carbon Monoxide",
            "Hydrogen Sulphide",
            "VOC",
            };


        // DCP3 Gas descriptor strings (or reused descriptors)
        public static string[] dcp3RangeNames = {       "PPM",      // 0
                                                    "LEL",      // 1 
                                                    "GAS",      // 2
                                                    "O2 ",      // 3
                                                    "CO ",      // 4 
                                                    "H2S",      // 5 
                                                    "H2O",      // 6
                                                    "CO2",      // 7
                                                    "SP2",      // 8     // Special -> toluene
                                                    "SP3",      // 9     // Special -> Xylene
        };

        /// <summary>
        /// Position is the only link between these names and other tables, so inserting an entry
        /// shifts every later index.
        /// </summary>
        public static string[] PS200CalGasNames = { "Methane",
                                                       "Propane",
                                                        "Butane",
                                                        "Pentane",
                                                        "Ethanol",
                                                        "Hydrogen",
                                                        "Toluene",
                                                        "Xylene"
        };

        /// <summary>
        /// The values are text and must be parsed before any arithmetic. They use a dot as the
        /// decimal separator, so parsing "5.0" under a culture that uses a comma gives a different
        /// number.
        /// </summary>
        public static string[] PS200CalGas100pc = { "5.0",
                                                        "4.4",
                                                        "2.0",
                                                        "1.5",
                                                        "1.4",
                                                        "3.3",
                                                        "4.0",
                                                        "1.2",
                                                        "1.0"
        };

        /// <summary>
        /// This list puts Butane before Propane, unlike PS200CalGasNames, so the two tables do not
        /// share indexes.
        /// </summary>
        public static string[] VisaCalGasAB = { "Methane",
                                                  "Butane",
                                                  "Propane",
                                                  "Pentane",
                                                  "Special"
        };

        /// <summary>
        /// The first four names follow VisaCalGasAB's order; Ethanol, Hydrogen and Toluene then sit
        /// where that table has "Special".
        /// </summary>
        public static string[] VisaCalGas = { "Methane",
                                                        "Butane",
                                                        "Propane",
                                                        "Pentane",
                                                        "Ethanol",
                                                        "Hydrogen",
                                                        "Toluene",
        };
    }
}
