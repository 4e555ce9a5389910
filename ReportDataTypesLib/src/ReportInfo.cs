/*
 * Holds the settings that make up a report as a flat set of properties, together with two lists of
 * per-range records: RangeAlarms entries and RangeBumpLimit entries. The constructor seeds most
 * numbers with -1, strings with empty text and flags with false. The lists start empty and grow by
 * appending, either through AddAlarms and AddBumpLimits or through the list objects the getters
 * return. This class itself never removes entries.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace ReportDataTypesLib
{
    public class ReportInfo
    {
        /// <summary>
        /// A new list is created for each instance, so two ReportInfo objects never share one.
        /// ALARMS_LIST hands out this same object rather than a copy.
        /// </summary>
        private List<RangeAlarms> alarmsList = new List<RangeAlarms>();
        private List<RangeBumpLimit> bumpLimits = new List<RangeBumpLimit>();
       

        public ReportInfo()
        {
            H2S_DEADBAND = -1;
            CO_DEADBAND = -1;
            CONFIDENCE_INTERVAL = -1;

            MAN_DOWN_USED = -1;
            MAN_DOWN_INTERVAL = -1;
            MAN_DOWN_AVAILABLE = -1; ;
            USE_USER_NAME = -1;
            USER_0 = string.Empty;
            USER_1 = string.Empty;
            USER_2 = string.Empty;
            USER_3 = string.Empty;
            USER_4 = string.Empty;
            PUMP_MODE = -1;
            // A byte cannot hold -1, so CONFIG_OPTIONS starts at 0 instead, and an unset value
            // reads the same as a set value of 0.
            CONFIG_OPTIONS = 0;

            FIELD_CAL = -1;
            CAL_PERIOD = -1;
            BUMP_PERIOD = -1;
            SER_PERIOD = -1;
            FULL_DISPLAY = -1;
            FLAM_ID_VERSION = string.Empty;
            FLAM_ID = -1;
            LEL_100PC_METHANE = -1;
            LEL_100PC_PROPANE =-1;
            LEL_100PC_BUTANE = -1;
            LEL_100PC_PENTANE = -1;
            CAL_DUE_OP = -1;
            SER_DUE_OP = -1;
            BUMP_DUE_OP = -1;
            BUMP_FAIL_OP = -1;
            BUMP_ALARM_DUR = -1;
            BUMP_TYPE = -1;
            USER_SELECT_GAS_ID = -1;
            ZERO_FAULT_ACTION = -1;
            AV_MODE = -1;
            DATALOGGING_INTERVAL = -1;
            H2SREMAINDERS = -1;
            DEFAULT_ID = -1;
            CLEAR_TWA_WHEN_OFF = -1;
            LOW_FLOW_DETECT = -1;
            // Apart from CONFIG_OPTIONS, LANGUAGE and IS_PRODUCTION are the only members whose
            // default is not -1, empty or false.
            LANGUAGE = "ENGLISH";
            NAME_STRING = string.Empty;
            SERIALNUM = -1;
            IS_PRODUCTION = true;
            HAS_TOXIC = false;
            HAS_LEL = false;
            MGM3 = false;
            ENHANCEDINST = false;
        }

        public int MAN_DOWN_USED{ get; set; }
        public int MAN_DOWN_INTERVAL { get; set; }
        public int CONFIDENCE_INTERVAL { get; set; }
        public long H2SREMAINDERS { get; set; }
        public long DEFAULT_ID { get; set; }
        public int CO_DEADBAND { get; set; }
        public float H2S_DEADBAND { get; set; }
        public int MAN_DOWN_AVAILABLE { get; set; }
        public int USE_USER_NAME { get; set; }
        public string USER_0 { get; set; }
        public string USER_1 { get; set; }
        public string USER_2 { get; set; }
        public string USER_3 { get; set; }
        public string USER_4 { get; set; }
        public int PUMP_MODE { get; set; }
        public int FIELD_CAL { get; set; }

        public byte CONFIG_OPTIONS { get; set; }

        public int CAL_PERIOD { get; set; }
        public int BUMP_PERIOD { get; set; }
        public int SER_PERIOD { get; set; }
        public int FULL_DISPLAY { get; set; }
        public string FLAM_ID_VERSION { get; set; }
        public int FLAM_ID { get; set; }
        public float LEL_100PC_METHANE { get; set; }
        public float LEL_100PC_PROPANE { get; set; }
        public float LEL_100PC_BUTANE { get; set; }
        public float LEL_100PC_PENTANE { get; set; }
        public int CAL_DUE_OP { get; set; }
        public int SER_DUE_OP { get; set; }
        public int BUMP_DUE_OP { get; set; }
        public int BUMP_FAIL_OP { get; set; }
        public int BUMP_ALARM_DUR { get; set; }
        public int BUMP_TYPE { get; set; }
        public int USER_SELECT_GAS_ID { get; set; }
        public int ZERO_FAULT_ACTION { get; set; }
        public int AV_MODE { get; set; }
        public int DATALOGGING_INTERVAL { get; set; }
        public int CLEAR_TWA_WHEN_OFF { get; set; }
        public int LOW_FLOW_DETECT { get; set; }
        public string LANGUAGE { get; set; }
        public string NAME_STRING { get; set; }
        public bool IS_PRODUCTION { get; set; }
        public bool ENHANCEDINST { get; set; }
        /// <summary>
        /// The property has no setter, yet callers can still add to or clear the returned list,
        /// which changes this object's contents directly.
        /// </summary>
        public List<RangeAlarms> ALARMS_LIST
        {
            get { return alarmsList; }
        }
        /// <summary>
        /// Appends in order without checking for duplicates, so passing the same list twice stores
        /// every entry twice. A null argument makes AddRange throw ArgumentNullException.
        /// </summary>
        public void AddAlarms(List<RangeAlarms> list)
        {
            alarmsList.AddRange(list);
        }

        public List<RangeBumpLimit> BUMP_LIMITS_LIST 
        {
            get { return bumpLimits;} 
        }
        /// <summary>
        /// Follows the same rule as AddAlarms: entries go on the end, duplicates are kept and a
        /// null argument throws.
        /// </summary>
        public void AddBumpLimits(List<RangeBumpLimit> list)
        {
            bumpLimits.AddRange(list);
        }        

        /// <summary>
        /// These members are declared after the lists but are seeded in the constructor like the
        /// rest: SERIALNUM starts at -1 and the three flags start false.
        /// </summary>
        public int SERIALNUM { get; set; }
        public bool HAS_TOXIC { get; set; }
        public bool HAS_LEL { get; set; }
        public bool MGM3 { get; set; }
    }//class
}
