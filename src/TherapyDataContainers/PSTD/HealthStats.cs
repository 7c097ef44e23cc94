namespace Zentevik.Obtedex.TherapyDataContainers.PSTD
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The health statistics of one therapy day.
    /// </summary>
    public class HealthStats
    {
        /// <summary>
        /// Creates empty health stats for a day.
        /// </summary>
        /// <param name="day">The therapy day.</param>
        public HealthStats(DateTime day)
        {
            this.Day = day;
        }

        /// <summary>
        /// The therapy day.
        /// </summary>
        public DateTime Day { get; private set; }

        /// <summary>
        /// The day's health statistic values.
        /// </summary>
        public Dictionary<HealthNotificationStatistics, float> Statistics { get; } = new Dictionary<HealthNotificationStatistics, float>();

        /// <summary>
        /// Adds a statistic's value.
        /// </summary>
        /// <param name="statistic">The statistic.</param>
        /// <param name="value">Its value.</param>
        public void AddStatistic(HealthNotificationStatistics statistic, float value)
        {
            this.Statistics.Add(statistic, value);
        }
    }
}
