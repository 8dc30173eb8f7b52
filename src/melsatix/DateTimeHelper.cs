/*
 * Packs a date into an integer as year*10000+month*100+day and unpacks it with division and
 * remainder; the time of day is dropped.
 */
using System;
namespace melsatix
{
	/// <summary>
	/// Summary description for DateTimeHelper.
	/// </summary>
	public class DateTimeHelper
	{


		public static int dateTime2IntDate(DateTime dt) {
			return dt.Year*10000+dt.Month*100+dt.Day;
		}
		public static DateTime intDate2DateTime(int Date) {
			return new DateTime(Date/10000,Date/100%100,Date%100);
		}
	}
}
