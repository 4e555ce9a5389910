/*
 * Static lookup tables describe six ranges as parallel arrays indexed by range number, giving each
 * range's scale factor, maximum value, short name and unit label.
 */
namespace TestPS200CMLib
{
    static class PS200RangeInfo
    {
        /***************
        Exposed Constants
         * ************/
        public const int ALLRANGES = 6;
        public const int NUMRANGES = 4;

        /***************
        Forced Ranges
         * ************/
        public static readonly short[] scales       = { 1, 10, 1, 1, 1, 1 }; //Scale factors of each range.

        public static readonly short[] maxForRange  = {  120, 250, 1000, 100, 1000, 100 };


        /// <summary>
        /// Indices 4 and 5 repeat CO and H2S; they differ from indices 2 and 3 in maximum value and
        /// unit label.
        /// </summary>
        public static readonly string[] allRangeNames = { "LEL", "O2 ", "CO ", "H2S", "CO ", "H2S" }; //Simple Names
        public static readonly string[] rangeTypes    = { "  % ", "  % ", "PPM ", "PPM ", "MGM3", "MGM3" };   //Complex Names
    }
}
