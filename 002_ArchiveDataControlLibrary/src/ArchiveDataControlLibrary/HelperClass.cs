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
            return _utcTime.Year.ToString() + "-" +
                   String.Format("{0:MM}", _utcTime) + "-" +
                   String.Format("{0:dd}", _utcTime) + " " +
                   String.Format("{0:HH}", _utcTime) + ":" +
                   String.Format("{0:mm}", _utcTime) + ":" +
                   String.Format("{0:ss}", _utcTime);
        }
    }
}
