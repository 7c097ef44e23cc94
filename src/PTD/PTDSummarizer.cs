namespace Zentevik.Obtedex.TherapySummarization.PTD
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Zentevik.Obtedex.TherapySummarization.Main;
    using PD = Zentevik.Obtedex.TherapyDataContainers.PTD;
    using PSTD = Zentevik.Obtedex.TherapyDataContainers.PSTD;

    /// <summary>
    /// Summarizes therapy sessions (PTDs) into summarized therapy days.
    /// </summary>
    public class PTDSummarizer
    {
        /// <summary>
        /// Statistics that are counts or durations, so a day holds the sum over its sessions
        /// rather than their weighted mean.
        /// </summary>
        private static readonly PSTD.Statistics[] SummedStatistics = new PSTD.Statistics[]
        {
            PSTD.Statistics.BreathStatsClearAirwayApnea,
            PSTD.Statistics.BreathStatsObstructiveApnea,
            PSTD.Statistics.BreathStatsHypopnea,
            PSTD.Statistics.BreathStatsCheyneStoke
        };

        private readonly double timeZoneOffset;

        private readonly int startOfDayHour;

        private readonly List<PD.PatientTherapyDeviceData> sessions;

        /// <summary>
        /// Creates a summarizer for the given sessions.
        /// </summary>
        /// <param name="timeZoneOffset">The user's time zone offset, in hours</param>
        /// <param name="startOfDayHour">The user's 'start of the therapy day' hour</param>
        /// <param name="ptds">The new sessions</param>
        /// <param name="existingPTDs">Sessions summarized before, or null; a new session with the same start replaces one</param>
        public PTDSummarizer(double timeZoneOffset, int startOfDayHour, IList<PD.PatientTherapyDeviceData> ptds, IList<PD.PatientTherapyDeviceData> existingPTDs)
        {
            this.timeZoneOffset = timeZoneOffset;
            this.startOfDayHour = startOfDayHour;
            this.sessions = (existingPTDs ?? new List<PD.PatientTherapyDeviceData>())
                .Where(existing => !ptds.Any(ptd => ptd.SessionStart == existing.SessionStart))
                .Concat(ptds)
                .ToList();
        }

        /// <summary>
        /// Summarizes the sessions into days.
        /// </summary>
        /// <returns>A status holding the summarized days</returns>
        public PSTD.SummarizationReturnStatus Summarize()
        {
            return new PSTD.SummarizationReturnStatus() { PSTD = this.SummarizeDays() };
        }

        /// <summary>
        /// Summarizes the sessions into detailed days.
        /// </summary>
        /// <returns>A status holding the summarized days</returns>
        public PSTD.SummarizeDetailedDaysReturnStatus SummarizeDetailedDays()
        {
            return new PSTD.SummarizeDetailedDaysReturnStatus() { PSTD = this.SummarizeDays() };
        }

        private PSTD.PatientSummarizedTherapyData SummarizeDays()
        {
            PSTD.PatientSummarizedTherapyData pstd = new PSTD.PatientSummarizedTherapyData();

            foreach (IGrouping<DateTime, PD.PatientTherapyDeviceData> daySessions in this.sessions.GroupBy(
                ptd => SummarizedTherapyDataMerger.GetTherapyDay(this.startOfDayHour, ptd.SessionStart.AddHours(this.timeZoneOffset))))
            {
                PSTD.V6.SummarizedDayV6 day = new PSTD.V6.SummarizedDayV6()
                {
                    Day = daySessions.Key,
                    ConnectTimeDuration = daySessions.Sum(ptd => ptd.ConnectTimeDuration),
                    BlowerTimeDuration = daySessions.Sum(ptd => ptd.BlowerTimeDuration)
                };

                // A day cannot hold more than 24 hours of therapy.
                day.Suspect = day.ConnectTimeDuration > 24;

                foreach (PSTD.Statistics statistic in daySessions.SelectMany(ptd => ptd.Statistics.Keys).Distinct())
                {
                    day.Statistics[statistic] = PTDSummarizer.SummarizeStatistic(statistic, daySessions);
                }

                pstd.SummarizedDays.Add(day.Day, day);
            }

            return pstd;
        }

        private static float SummarizeStatistic(PSTD.Statistics statistic, IEnumerable<PD.PatientTherapyDeviceData> daySessions)
        {
            // Sessions without the statistic, or with a negative (not available) value, are left out.
            List<PD.PatientTherapyDeviceData> valued = daySessions
                .Where(ptd => ptd.Statistics.ContainsKey(statistic) && ptd.Statistics[statistic] >= 0)
                .ToList();

            if (valued.Count == 0)
            {
                return -1;
            }

            if (PTDSummarizer.SummedStatistics.Contains(statistic))
            {
                return valued.Sum(ptd => ptd.Statistics[statistic]);
            }

            float weights = valued.Sum(ptd => ptd.ConnectTimeDuration);
            if (weights == 0)
            {
                return valued.Average(ptd => ptd.Statistics[statistic]);
            }

            return valued.Sum(ptd => ptd.Statistics[statistic] * ptd.ConnectTimeDuration) / weights;
        }
    }
}
