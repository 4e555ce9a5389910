using System;

// VisaTime -- A class to convert from VISA time to standard
// System.DateTime format and back. The upper 16 bits hold a day count
// (in half days, with 3 bits selecting an 8-year block starting at 2000)
// and the lower 16 bits hold the seconds within the half day, so the
// format only covers the years 2000 to 2063 and then wraps.

namespace VisaTimeLib
{
  public class VisaTime
  {
	private readonly short[] totalDays = {0,366,731,1096,1461,1827,2192,2557,11114}; 
	private readonly short[,] totalMonthDays = {
			{0,0},
			{31,31},
			{59,60},
			{90,91},
			{120,121},
			{151,152},
			{181,182},
			{212,213},
			{243,244},
			{273,274},
			{304,305},
			{334,335}
	};

	private readonly byte[,] monthDays = {
			{31,31},
			{28,29},
			{31,31},
			{30,30},
			{31,31},
			{30,30},
			{31,31},
			{31,31},
			{30,30},
			{31,31},
			{30,30},
			{31,31} };

	public VisaTime() 
	{
	}

	// Assumes that the year (j) we are counting from is on a multiple of 8
	// so each j will be within the range (starting year j+0 that way
	//                                     starting year j+1
	//                                     starting year j+2
	//                                     starting year j+3
	//                                     starting year j+4
	//                                     starting year j+5
	//                                     starting year j+6
	//                                     starting year j+7
	//
	// i.e. 2000-2007 or 2008-2015 or 2016-2023
	//
	public DateTime CovertFromVisaTime(uint visaValue) {
		int lo_secs;
		int lo_minute;
		int lo_hour;
		int lj;
		int i;

		int lo_block;
		int ljTmp;
		int secsOfDay;

		int lo_year;
		int lo_month;

		// Day bits from 0x16D4 (5844 half days, which is 2922 days or one 8-year block) and
		// seconds from 0xA8C0 (43200, one half day) on are out of range, so these return 1/1/2000
		// instead of throwing.
		if (((visaValue & 0x1FFF0000) >= 0x16D40000) || ((visaValue & 0x0000FFFF) >= 0x0000A8C0))
		{
			return new DateTime(2000, 1, 1);
		}

		ljTmp = (int) ((visaValue & 0xffff0000) >> 16);
		// The top 3 bits are the 8-year block number; the remaining 13 bits count half days within
		// the block.
		lo_block = ljTmp >> 13;
		ljTmp = ljTmp & 0x1fff;

		secsOfDay = (int) (visaValue & 0x0000ffff);
		lo_secs = secsOfDay % 60;
		lo_minute = secsOfDay / 60 % 60;
		lo_hour = secsOfDay / 3600;
		// The lowest bit of the half-day count marks the afternoon half, so 12 hours are added.
		if ((ljTmp & 0x01) == 1)
			lo_hour = lo_hour + 12;
		lj = ljTmp >> 1;

		// Gets the index of the total days that is closest without going over the actual
		// total days of the day
		i = 1;
		while (i < 8) 
		{
			if (lj < totalDays[i])
				break;
			i = i + 1;
		}

		// takes the total days for the particular block of 8 years starting at
		// year lj (and all 7 consecutive years after)
		// and then subtracts months and days off of it

		lj = lj - totalDays[i - 1];
		lo_year = 2000 + (i - 1);
		// Within a block, only the years at offsets 0 and 4 are leap years, so only they use the
		// leap column of the month table.
		if (lo_year == 2000 || lo_year == 2004) 
		{
			i = 1;
			while (i < 12) 
			{
				if (lj < totalMonthDays[i, 1])
					break;
				i = i + 1;
			}
			// Subtracting one less than the month start makes the day 1-based. For example, leap
			// day offset 31 gives month 2 and day 31 - 30 = 1, which is February 1.
			lj = lj - (totalMonthDays[i - 1, 1] - 1);
		}
		else 
		{
			i = 1;
			while (i < 12) 
			{
				if (lj < totalMonthDays[i, 0])
					break;
				i = i + 1;
			}
			lj = lj - (totalMonthDays[i - 1, 0] - 1);
		}
		lo_month = i;
		// Each block moves the year forward by 8. For example, block 2 with offset 3 gives 2019.
		lo_year = lo_year + 8 * lo_block;
		return new DateTime(lo_year,lo_month,lj,lo_hour,lo_minute,lo_secs);
	}

	// A value whose day bits are all set yields 1/1/2000. With DatalogFormat the
	// upper 3 bits (the 8-year block) are dropped and the date is moved forward in
	// steps of 8 years (at most 8 times) while it lies more than 2894 days before
	// the current time.
	//
	// i.e.
	// 
	//  now 10/30/2008
	//  (valid time)7/12/2000
	//  + 8 years 7/12/2008
	//
	// and 7/12/2008 is closest so that is what it will return
	public DateTime ConvertFromVisaTimeDataLogFormat(uint visaValue,bool DatalogFormat) {
		
		if ((visaValue & 0x1FFF0000) == 0x1FFF0000)
		{
			return new DateTime(2000, 1, 1);
		}
		if(DatalogFormat)
			visaValue &= 0x1FFFFFFF;
		DateTime stdDate = CovertFromVisaTime(visaValue);
	
		// take only the lower bits to represent the first year of log file
		// and attempt to reconstruct the time in 8-year steps
		// until as close as possible to the current time
		if(DatalogFormat)
		{
			DateTime timeNow = DateTime.Now;
			TimeSpan timeSpan2922Days = new TimeSpan(2922, 0, 0, 0);
			TimeSpan timeSpan2894Days = new TimeSpan(2894, 0, 0, 0);
			int jCount;
			for(jCount = 0;jCount < 8;jCount++)
			{
				// 2922 days is 8 years including two leap days. The loop shifts the date at most 8
				// times, so it stops within 64 years.
				if ((timeNow - stdDate) > timeSpan2894Days)
					stdDate = stdDate + timeSpan2922Days;
			}
		}
		return stdDate;
	}
	
	// makes a very compact 32 bit format with 1 second resolution.
	
	// This class does not support conversion of dates past 2063.
	// Be careful on what datetime you pass in. Later dates will alias.

	public uint ConvertToVisaTime(DateTime stdDate) {
		
		int datevalue;
		int lj;
		int lo_year=stdDate.Year;
		int lo_month=stdDate.Month;
		int lo_day=stdDate.Day;
		lo_year = lo_year - 2000;
		
		// take the year within its 8-year block (the format covers
		// 2000 to 2063 and aliases after that)
		int yearInBlock = lo_year & 0x07;
		// This is the day offset of the year start within the block: one extra day after 2000 and
		// two extra days after 2004. For example, offset 5 gives 5*365+2 = 1827.
		if (yearInBlock == 0)
			datevalue = 0;
		else if (yearInBlock <= 4)
			datevalue = (yearInBlock * 365) + 1;
		else
			datevalue = (yearInBlock * 365) + 2;
		if ((yearInBlock % 4) == 0)
			datevalue = datevalue + totalMonthDays[lo_month - 1, 1];
		else
			datevalue = datevalue + totalMonthDays[lo_month - 1, 0];
		
		// Bits 3 to 5 of the year offset give the block number. Years after 2063 alias back into
		// range.
		lo_year = (lo_year & 0x0038) >> 3; // get the 8-year block number
		int li = lo_year;
		while (li > 0) 
		{
			// each 8-year block adds 4096 to the day value.
			datevalue = datevalue + 0x1000;
			li = li - 1;
		}
		datevalue = datevalue + (lo_day - 1);
		datevalue = datevalue * 2;
		if (!(stdDate.Hour < 12))
			datevalue = datevalue | 0x01;
		else 
			datevalue = datevalue & ~0x01;
		
		// get rid of year info just looking at time not date
		// time is stored therefore in number of seconds
		
		lj = ((stdDate.Hour % 12) * 3600) + (stdDate.Minute * 60) + (stdDate.Second);	
		
		return  (uint)(datevalue << 16) + (uint)lj;
	}	
  }
}
