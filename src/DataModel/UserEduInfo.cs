/*
 * Plain record of page counters, a book title, a score string and an integer guide flag.
 */
namespace DataModel
{
    public class UserEduInfo
    {
        public int curpage;
        public int prepage;
        public int pages;
        public string bookTitle;
        public string score = string.Empty;
        public int needGuide;
    }
}
