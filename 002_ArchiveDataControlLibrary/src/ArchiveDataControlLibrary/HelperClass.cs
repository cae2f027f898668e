namespace ArchiveDataControlLibrary
{
    using System;

    internal class HelperClass
    {
        //============================
        public string ConvertToUtc(DateTime dt)
        // Function for conversion from local time in *.csv format
        // to UTC time as string in mandatory QueryString *.pdl format yyyy-MM-dd HH:mm:ss
        {
            // The round trip through the current culture's string format drops sub-second parts,
            // and it can throw under cultures whose format does not parse back.
            dt = DateTime.Parse(dt.ToString()); //make sure only dates in dt
            DateTime _utcTime = dt.ToUniversalTime();
            // The number is already a string when passed to Format, so the MM/dd/HH format
            // specifiers have no effect and no zero-padding happens. For example, 5 March 09:04
            // becomes "2020-3-5 9:4:0".
            return _utcTime.Year.ToString() + "-" +
                   String.Format("{0:MM}", _utcTime.Month.ToString()) + "-" +
                   String.Format("{0:dd}", _utcTime.Day.ToString()) + " " +
                   String.Format("{0:HH}", _utcTime.Hour.ToString()) + ":" +
                   String.Format("{0:mm}", _utcTime.Minute.ToString()) + ":" +
                   String.Format("{0:ss}", _utcTime.Second.ToString());
        }
    }
}
