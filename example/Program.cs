/*
 * Builds four sample sessions and summarizes them into therapy days at UTC-5 with a noon day
 * start. It then derives each day's aggregate data and health stats from that one summary. It
 * prints a line per aggregate day, reading AHI and the clear airway apnea count from the health
 * stats stored under the same day.
 */
namespace Zentevik.Obtedex.TherapySummarization.Example
{
    using System;
    using System.Collections.Generic;
    using Zentevik.Obtedex.TherapySummarization.Main;
    using PD = Zentevik.Obtedex.TherapyDataContainers.PTD;
    using PSTD = Zentevik.Obtedex.TherapyDataContainers.PSTD;

    /// <summary>
    /// Summarizes four sessions over two therapy days and prints each day's aggregate data and health stats.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Runs the example.
        /// </summary>
        public static void Main()
        {
            // Sessions start in UTC; the user is at UTC-5 and the therapy day starts at noon.
            DateTime start = new DateTime(2026, 3, 2, 3, 0, 0, DateTimeKind.Utc);
            // The local starts are 22:00 and 04:00, then 22:00 and 05:00 the next day. Hours
            // before noon belong to the previous therapy day, so the sessions form two days.
            List<PD.PatientTherapyDeviceData> ptds = new List<PD.PatientTherapyDeviceData>()
            {
                Session(start, 4.5f, 3.2f, 2),
                Session(start.AddHours(6), 2, 5.1f, 1),
                Session(start.AddDays(1), 6, 1.8f, 0),
                Session(start.AddDays(1).AddHours(7), 1.5f, 2.4f, 1)
            };

            // The first day's AHI is weighted by connect time, (3.2 × 4.5 + 5.1 × 2) / 6.5 ≈ 3.78,
            // but its clear airway apneas are summed to 2 + 1 = 3.
            PSTD.PatientSummarizedTherapyData pstd = SummarizedTherapyDataMerger.SummarizePTDs(ptds, -5, 12);
            SortedList<DateTime, PSTD.AggregateData> aggregates = SummarizedTherapyDataMerger.GetAggregateDataFromPSTD(pstd);
            SortedList<DateTime, PSTD.HealthStats> healthStats = SummarizedTherapyDataMerger.GetHealthStatsFromPSTD(pstd);

            foreach (PSTD.AggregateData day in aggregates.Values)
            {
                // The indexer throws if the day has no health stats. The tests show that days
                // above 24 connect hours are left out of them, while these days hold 6.5 and 7.5
                // hours.
                Dictionary<PSTD.HealthNotificationStatistics, float> stats = healthStats[day.DayStorageDate].Statistics;
                Console.WriteLine(
                    "{0:yyyy-MM-dd}  usage {1:0.0} h  AHI {2:0.0}  clear airway apneas {3:0}  pressure {4:0.0}",
                    day.DayStorageDate,
                    day.Usage,
                    stats[PSTD.HealthNotificationStatistics.AHI],
                    stats[PSTD.HealthNotificationStatistics.ClearAirwayApneaCount],
                    day.AverageCPAP);
            }
        }

        /// <summary>
        /// Uses hours for both durations and derives the pressure from the AHI, so an AHI of 3.2
        /// gives 9 + 1.6 = 10.6.
        /// </summary>
        private static PD.PatientTherapyDeviceData Session(DateTime start, float hours, float ahi, float clearAirwayApneas)
        {
            PD.PatientTherapyDeviceData ptd = new PD.PatientTherapyDeviceData() { SessionStart = start, ConnectTimeDuration = hours, BlowerTimeDuration = hours };
            ptd.Statistics.Add(PSTD.Statistics.BreathStatsAHI, ahi);
            ptd.Statistics.Add(PSTD.Statistics.BreathStatsClearAirwayApnea, clearAirwayApneas);
            ptd.Statistics.Add(PSTD.Statistics.PressureAverageCPAP, 9 + ahi / 2);
            return ptd;
        }
    }
}
