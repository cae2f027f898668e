// Stand-in for TimeLimits of CommonClassesLib (the maker's common library, not in the files):
// the subscription expiry that ExportArchiveDataService's Program.Main checks. Here the
// subscription is time-limited and ended yesterday, whatever the date, so no start passes it.
using System;

namespace CommonClassesLib {
    public class TimeLimits {
        public bool bTimelimited = true;
        public DateTime dtExpiringDate = DateTime.Today.AddDays(-1);
        public int DaysSubscriptionWarn = 14;
    }
}
