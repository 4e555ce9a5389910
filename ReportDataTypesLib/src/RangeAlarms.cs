/*
 * Holds one named range's alarm settings. The constructor sets every numeric property to -1 and
 * RANGE_NAME to empty, so an instance nobody has filled in still carries those values.
 */
using System.Xml.Serialization;

namespace ReportDataTypesLib
{
    public class RangeAlarms
    {
          public RangeAlarms()
        {
          RANGE_NAME = string.Empty;
          HIHI = -1;
          WARNING = -1;
          LOLO = -1;
          STEL = -1;
          LTEL = -1;
          LATCHING = -1;
          MUTING = -1;

        }
        public  float HIHI { get; set; }
        public  float WARNING { get; set; }
        public  float LOLO { get; set; }
        public  float STEL { get; set; }
        public  float LTEL { get; set; }
        public  int LATCHING { get; set; }
        public  int MUTING { get; set; }
        public string RANGE_NAME { get; set; }
    }
}
