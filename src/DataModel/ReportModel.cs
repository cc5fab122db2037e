/*
 * Report data: StaticTime holds a jagged grid of TimeItem entries plus averages, and TimeItem
 * describes one dated entry.
 */
namespace DataModel
{
    public class StaticTime
    {
        /// <summary>
        /// Jagged, so the inner arrays may differ in length.
        /// </summary>
        public TimeItem[][] log;
        public int curMonth;
        public double userAvg;
        public double countryAvg;
        public int countryAvgHeight;
    }
    public class TimeItem
    {
        public string date = string.Empty;
        public int day;
        public int weekType;
        public int curDay;
        public int height;
        public int high;
    }
}
