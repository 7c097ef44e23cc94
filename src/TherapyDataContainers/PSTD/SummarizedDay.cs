namespace Zentevik.Obtedex.TherapyDataContainers.PSTD
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// One summarized therapy day.
    /// </summary>
    public class SummarizedDay
    {
        /// <summary>
        /// The therapy day.
        /// </summary>
        public DateTime Day { get; set; }

        /// <summary>
        /// True when the day's data is implausible.
        /// </summary>
        public bool Suspect { get; set; }

        /// <summary>
        /// The day's statistic values; -1 means not available.
        /// </summary>
        public Dictionary<Statistics, float> Statistics { get; set; } = new Dictionary<Statistics, float>();

        /// <summary>
        /// Sets value to the day's value of a statistic; leaves it unchanged where the day doesn't hold it.
        /// </summary>
        /// <param name="statistic">The statistic to read.</param>
        /// <param name="value">Receives the statistic's value.</param>
        public void GetSummarizedDayStatistic(Statistics statistic, ref float value)
        {
            float held;
            if (this.Statistics.TryGetValue(statistic, out held))
            {
                value = held;
            }
        }
    }
}
