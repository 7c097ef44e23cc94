namespace Zentevik.Obtedex.TherapyDataContainers.PSTD.V6
{
    /// <summary>
    /// A summarized day with its summed session durations.
    /// </summary>
    public class SummarizedDayV6 : SummarizedDay
    {
        /// <summary>
        /// Summed connect time of the day's sessions, in hours.
        /// </summary>
        public float ConnectTimeDuration { get; set; }

        /// <summary>
        /// Summed blower time of the day's sessions, in hours.
        /// </summary>
        public float BlowerTimeDuration { get; set; }
    }
}
