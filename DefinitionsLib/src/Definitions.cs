/*
 * Fixed integer type codes, 0 to 14 with one per value kind, plus three higher flag bits. All are
 * compile-time constants inlined into callers, so changing a value requires recompiling every
 * assembly that uses it.
 */
using System;

namespace DefinitionsLib
{
    // Type code definitions
    public static class Definitions
    {
            public const int I_UNUSED   = 0;
            public const int BYTE       = 1;
            public const int INT        = 2;
            public const int LONG       = 3;
            public const int FLOAT      = 4;
            public const int STRING     = 5;
            public const int DATE_TIME  = 6;
            public const int FP         = 7;
            public const int FLOAT_8    = 8;
            public const int RANGEINT   = 9;
            public const int RANGEFP    = 10;
            public const int DATALOG    = 11;
            public const int RANGELONG  = 12;
            public const int RANGEBYTE  = 13;
            public const int BYTES      = 14;

            /// <summary>
            /// Each flag is a single bit (32, 64 or 128) above the largest base code, 14. For
            /// example, FLOAT | LOGIT is 36, and 36 &amp; 31 recovers 4.
            /// </summary>
            public const int ALTER      = 128;
            public const int NONVOLATILE= 64;
            public const int LOGIT      = 32;
    }
}
