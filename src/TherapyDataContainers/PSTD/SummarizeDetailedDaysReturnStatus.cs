namespace Zentevik.Obtedex.TherapyDataContainers.PSTD
{
    /// <summary>
    /// The result of summarizing sessions into detailed days.
    /// </summary>
    public class SummarizeDetailedDaysReturnStatus
    {
        /// <summary>
        /// The summarized data.
        /// </summary>
        public PatientSummarizedTherapyData PSTD { get; set; }
    }
}
