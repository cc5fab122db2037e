/*
 * Unit and item models: UnitMetaAll holds one unit's fields plus a list of Meta entries, and Meta
 * carries per-item progress counters and flags.
 */
using System.Collections.Generic;
using System;
namespace DataModel
{
    public class UnitMetaAll
    {
        public string id = string.Empty;
        public string bookid = string.Empty;
        public string title = string.Empty;
        public string sort = string.Empty;
        /// <summary>
        /// beginpage and endpage have no default and stay null, unlike the neighbouring string
        /// fields.
        /// </summary>
        public string beginpage;
        public string endpage;
        public string pages = string.Empty;
        /// <summary>
        /// Starts as an empty list, so entries can be added without a null check.
        /// </summary>
        public List<Meta> metaData = new List<Meta>();
    }
    [Serializable]
    public class Meta
    {
        public string id = string.Empty;
        public string bookid = string.Empty;
        public string unitid = string.Empty;
        public string title = string.Empty;
        public string about = string.Empty;
        public string beginpage = string.Empty;
        public string higher = string.Empty;
        public string icon = string.Empty;
        public string award = string.Empty;
        /// <summary>
        /// isReview, isTest and isSpiderweb are stored as ints rather than bools.
        /// </summary>
        public int isReview;
        public int isTest;
        public int level;
        public double forgetLevel;
        public int taskNum;
        public string award_500;
        public int isSpiderweb;
        public int errProblemNum;
        public int noSolveErrProblem;
        public int solveErrProblem;
    }
}
