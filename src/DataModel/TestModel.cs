/*
 * Plain record of an id, a time string and an integer level.
 */
namespace DataModel
{
    public class TestModel
    {
        public string id = string.Empty;
        public string ctime = string.Empty;
        public int level;
    }
}
