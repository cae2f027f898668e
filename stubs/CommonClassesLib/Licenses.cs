// Stand-in for Licenses of CommonClassesLib (the maker's common library, not in the files):
// the WinCC server/client licence check of ExportArchiveDataService. No licence exists here,
// so every check refuses.
namespace CommonClassesLib {
    public class Licenses {
        public bool LicenseCheck(string kind, string machine) {
            return false;
        }
    }
}
