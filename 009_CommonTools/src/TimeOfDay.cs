namespace CommonTools
{
    /// <summary>
    /// Object, representing time of day
    /// </summary>
    public class TimeOfDay
    {
        /// <summary>
        /// ErrorTime
        /// </summary>
        public static TimeOfDay ErrorTime = new TimeOfDay(25, 0); // this is our standard error time

        /// <summary>
        /// CTor
        /// </summary>
        /// <param name="hours">hour of the day [0..23]</param>
        /// <param name="minutes">minutes [0..59]</param>
        public TimeOfDay(int hours, int minutes)
        {
	        time = new System.TimeSpan(hours,minutes,0);
        }

        /// <summary>
        /// CTor
        /// </summary>
        /// <param name="dateTime">date+time, from which only time is used</param>
        public TimeOfDay(System.DateTime dateTime)
        {
	        time = new System.TimeSpan(dateTime.Hour, dateTime.Minute, dateTime.Second);
        }

        /// <summary>
        /// CTor
        /// </summary>
        /// <param name="timeSpan">time span from which to take hour and minute</param>
        public TimeOfDay(System.TimeSpan timeSpan)
        {
	        time = new System.TimeSpan(timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);

        }

        /// <summary>
        /// ToString method, HH:MM
        /// </summary>
        /// <returns>string, containing the hour and minute</returns>
        public override string ToString()
        {
	        return string.Format( "{0:00}:{1:00}",time.Hours, time.Minutes);
        }

        /// <summary>
        /// read access to property Valid
        /// </summary>
        public bool Valid
        {
	        get
	        {
		        return time != ErrorTime.Time;
	        }
        }

        /// <summary>
        /// read access to property Time
        /// </summary>
        public System.TimeSpan Time
        {
	        get
	        {
                return time;
	        }
        }

        readonly System.TimeSpan time;
    }
}
