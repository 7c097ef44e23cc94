namespace Zentevik.Obtedex.TherapyDataContainers.PSTD
{
    /// <summary>
    /// The result of summarizing sessions.
    /// </summary>
    public class SummarizationReturnStatus
    {
        /// <summary>
        /// The summarized data; empty until a summary is set.
        /// </summary>
        public PatientSummarizedTherapyData PSTD { get; set; } = new PatientSummarizedTherapyData();
    }
}
