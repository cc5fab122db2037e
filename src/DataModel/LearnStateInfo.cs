/*
 * Plain container of learning statistics: counts of items per learning state and per error reason,
 * each paired with a double percentage field; nothing here computes the percentages or checks that
 * they match the counts.
 */
namespace DataModel
{
    public class LearnStateInfo
    {
        public int totalCount;
        public int unLearning;
        public int unDo;
        public int complete;
        public int great;
        public double unDoPrecent;
        public double unCompletePrecent;
        public double completePrecent;
        public double greatPrecent;
        /// <summary>
        /// Error-reason counts start here, and each one has a matching percentage field further
        /// down.
        /// </summary>
        public int errProblemNum;
        public int notUnderstandMeta;
        public int notUnderstandMean;
        public int calculateError;
        public int uncarefulRead;
        public int untreated;
        public double notUnderstandMetaPrecent;
        public double notUnderstandMeanPrecent;
        public double calculateErrorPrecent;
        public double uncarefulReadPrecent;
        public double untreatedPrecent;
    }
}
