/*
 * Holds one named range's pass and fail limits with their units. Both limits start at -1 and both
 * strings start empty until a caller sets them.
 */
using System.Xml.Serialization;

namespace ReportDataTypesLib
{
    public class RangeBumpLimit
    {
        public RangeBumpLimit()
        {
            RANGE_NAME = string.Empty;
            PASS_LIMIT = -1;
            FAIL_LIMIT = -1;
            RANGE_UNITS = string.Empty;
        }
        public string RANGE_NAME { get; set; }
        public  float PASS_LIMIT { get; set; }
        public  float FAIL_LIMIT { get; set; }
        public  string RANGE_UNITS { get; set; }
    }
}
