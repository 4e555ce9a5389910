/*
 * Holds one range's bump-test limits as relative percentages. Every limit defaults to 100 under
 * the range name "Default", and ToString renders the record as a single comma-separated line.
 */
using System.Xml.Serialization;

using System.Xml.Schema;


namespace DefinitionsLib
{
    public class BumpLimits
    {

        public string rangeName;                    // equivalent to range name

        public float bumpUpperLimit = 100;          // relative/percentage value
        public float bumpLowerLimit = 100;          // relative/percentage value
        public float quickBumpLowerLimit = 100;     // relative/percentage expected response for Quick bump


        public BumpLimits()
        {
            rangeName = "Default";
            bumpUpperLimit = 100.0f;
            bumpLowerLimit = 100.0f;
            quickBumpLowerLimit = 100.0f;
        }

        public override string ToString()
        {
            // For a default instance this gives "Default,100,100,100". Float text follows the
            // current culture, so a comma decimal separator would add extra commas to the line.
            return rangeName + "," + bumpUpperLimit + "," + bumpLowerLimit + "," + quickBumpLowerLimit;
        }

    }
}
