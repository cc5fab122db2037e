/*
 * Serializable record for one book entry, holding identifiers, labels, a download URL, a version
 * string and an update flag, all as plain public fields with no logic.
 */
namespace DataModel
{
    [System.Serializable]
	public class BookCaseInfo
	{
        public string id;
        public string booksid;
        public string subject;
        public string grade;
        public string publisher;
        public string publisherCode;
        public string book;
        public string code;
        public string cover;
        public string state;
        public string ver;
        public string gradeName;
        public string bookName;
        /// <summary>
        /// The only integer field; every other field except ISUpdate is a string.
        /// </summary>
        public int curBook;
        public string durl;
        public string nversion;
        public bool ISUpdate;
	}
}
