/*
 * Pairs a name with an integer number, set once by the constructor and only read back afterwards.
 */
namespace BrivaZa
{
    /// <summary>
    /// dblArrayクラスの定義
    /// </summary>
    public class dblArray
    {
        private string name;
        private int no;
        /// <summary>
        /// Stores both arguments unchecked, so a null name is kept as given.
        /// </summary>
        public dblArray(string name, int no)
        {
            this.name = name;
            this.no = no;
        }
        public string Name
        {
            get { return name; }
        }
        public int No
        {
            get { return no; }
        }
    }
}
