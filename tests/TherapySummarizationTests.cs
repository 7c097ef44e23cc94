/*
 * Checks summarization end to end: how sessions are grouped into therapy days, the sum and
 * weighted-mean rules for statistics, and replacing existing sessions. It also checks the health
 * stats and aggregate data built from a summary, merging of health stats, the compliance range,
 * the therapy-day rule and null-argument checks. Session builds the input sessions and Day reads a
 * summarized day back out.
 */
namespace Zentevik.Obtedex.TherapySummarization.Tests
{
    using System;
    using System.Collections.Generic;
    using Xunit;
    using Zentevik.Obtedex.TherapySummarization.Main;
    using PD = Zentevik.Obtedex.TherapyDataContainers.PTD;
    using PSTD = Zentevik.Obtedex.TherapyDataContainers.PSTD;
    using Stat = Zentevik.Obtedex.TherapyDataContainers.PSTD.Statistics;

    /// <summary>
    /// Tests of summarization, health stats, aggregate data, compliance range and therapy day.
    /// </summary>
    public class TherapySummarizationTests
    {
        /// <summary>
        /// UTC midnight, so with offset 0 and start hour 0 a session's therapy day is simply its
        /// UTC date.
        /// </summary>
        private static readonly DateTime March1 = new DateTime(2026, 3, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Sets connect and blower time to the same value. Dictionary.Add throws if a statistic is
        /// given twice.
        /// </summary>
        private static PD.PatientTherapyDeviceData Session(DateTime start, float connect, params (Stat, float)[] statistics)
        {
            PD.PatientTherapyDeviceData ptd = new PD.PatientTherapyDeviceData() { SessionStart = start, ConnectTimeDuration = connect, BlowerTimeDuration = connect };
            foreach ((Stat statistic, float value) in statistics)
            {
                ptd.Statistics.Add(statistic, value);
            }

            return ptd;
        }

        /// <summary>
        /// The cast holds because PTDSummarizer creates each day as a SummarizedDayV6. The indexer
        /// throws when no summarized day has that key.
        /// </summary>
        private static PSTD.V6.SummarizedDayV6 Day(PSTD.PatientSummarizedTherapyData pstd, DateTime day)
        {
            return (PSTD.V6.SummarizedDayV6)pstd.SummarizedDays[day];
        }

        /// <summary>
        /// Sessions fall on days by time zone and start-of-day hour, with sums, weighted means and Suspect.
        /// </summary>
        [Fact]
        public void SummarizeGroupsSessionsIntoTherapyDays()
        {
            // Shifted to UTC-5, the starts are 22:00 and 10:00 on the March1 therapy day, since
            // 10:00 is before noon. The third is 15:00 the next day, which starts a second therapy
            // day.
            List<PD.PatientTherapyDeviceData> ptds = new List<PD.PatientTherapyDeviceData>()
            {
                // 22:00 and 10:00 local (UTC-5) both belong to the therapy day starting at noon on 1 March.
                Session(March1.AddHours(27), 4, (Stat.BreathStatsAHI, 2), (Stat.BreathStatsClearAirwayApnea, 3)),
                Session(March1.AddHours(39), 2, (Stat.BreathStatsAHI, 8), (Stat.BreathStatsClearAirwayApnea, 1)),
                Session(March1.AddHours(44), 25, (Stat.BreathStatsAHI, 5))
            };

            PSTD.PatientSummarizedTherapyData pstd = TherapyDataSummarization.Summarize(-5, 12, ptds).PSTD;

            Assert.Equal(new[] { March1, March1.AddDays(1) }, pstd.SummarizedDays.Keys);
            PSTD.V6.SummarizedDayV6 first = Day(pstd, March1);
            Assert.Equal(6f, first.ConnectTimeDuration);
            Assert.Equal(6f, first.BlowerTimeDuration);
            // The weighted mean of AHI is (2 × 4 + 8 × 2) / 6 = 4, compared to four decimal
            // places.
            Assert.Equal(4f, first.Statistics[Stat.BreathStatsAHI], 4);
            // Clear airway apnea is a summed statistic, so 3 + 1 = 4 rather than a mean.
            Assert.Equal(4f, first.Statistics[Stat.BreathStatsClearAirwayApnea]);
            Assert.False(first.Suspect);
            // That day's single session has 25 connect hours, and more than 24 marks the day
            // Suspect.
            Assert.True(Day(pstd, March1.AddDays(1)).Suspect);
        }

        /// <summary>
        /// A day's statistic leaves out negative session values, is -1 where none is left, and is a plain mean where connect times add up to 0.
        /// </summary>
        [Fact]
        public void SummarizeAppliesTheStatisticRules()
        {
            // Both connect times are 0, so the weights sum to 0 and non-summed statistics fall
            // back to a plain average.
            List<PD.PatientTherapyDeviceData> ptds = new List<PD.PatientTherapyDeviceData>()
            {
                Session(March1.AddHours(1), 0, (Stat.BreathStatsAHI, 3), (Stat.BreathStatsHypopnea, -1), (Stat.AverageSleepScore, -1), (Stat.AverageBreathRate, -1)),
                Session(March1.AddHours(2), 0, (Stat.BreathStatsAHI, 5), (Stat.BreathStatsHypopnea, 2), (Stat.AverageSleepScore, -1), (Stat.AverageBreathRate, 12))
            };

            PSTD.V6.SummarizedDayV6 day = Day(TherapyDataSummarization.Summarize(0, 0, ptds).PSTD, March1);

            // (3 + 5) / 2 = 4 by the plain average.
            Assert.Equal(4f, day.Statistics[Stat.BreathStatsAHI]);
            // The -1 hypopnea value is dropped, leaving only the 2 to sum.
            Assert.Equal(2f, day.Statistics[Stat.BreathStatsHypopnea]);
            // The negative value is dropped, leaving the single 12.
            Assert.Equal(12f, day.Statistics[Stat.AverageBreathRate]);
            // Every session's value is negative, so no valued session remains and the day gets -1.
            Assert.Equal(-1f, day.Statistics[Stat.AverageSleepScore]);
            // Only statistics that at least one session holds become keys of the day.
            Assert.False(day.Statistics.ContainsKey(Stat.PressureAverageCPAP));
        }

        /// <summary>
        /// A new session replaces the existing one with the same start; the other existing sessions stay.
        /// </summary>
        [Fact]
        public void SummarizeReplacesExistingSessions()
        {
            List<PD.PatientTherapyDeviceData> existing = new List<PD.PatientTherapyDeviceData>()
            {
                Session(March1.AddHours(1), 4, (Stat.BreathStatsAHI, 10)),
                Session(March1.AddDays(3), 5)
            };
            List<PD.PatientTherapyDeviceData> ptds = new List<PD.PatientTherapyDeviceData>() { Session(March1.AddHours(1), 4, (Stat.BreathStatsAHI, 2)) };

            // The new session has the same start as the first existing one, so it replaces that
            // session and is not added beside it.
            PSTD.PatientSummarizedTherapyData pstd = TherapyDataSummarization.Summarize(0, 0, ptds, existing).PSTD;

            // 4 hours, not 8: only the replacing session is counted.
            Assert.Equal(4f, Day(pstd, March1).ConnectTimeDuration);
            Assert.Equal(2f, Day(pstd, March1).Statistics[Stat.BreathStatsAHI]);
            // The existing session with no match in the new list is still summarized.
            Assert.Equal(5f, Day(pstd, March1.AddDays(3)).ConnectTimeDuration);
        }

        /// <summary>
        /// A single session is summarized into its therapy day.
        /// </summary>
        [Fact]
        public void SummarizeOneSession()
        {
            // 23:00 UTC plus 2 hours is 01:00, so with start hour 0 the session falls on the next
            // day.
            PSTD.PatientSummarizedTherapyData pstd = TherapyDataSummarization.Summarize(2, 0, Session(March1.AddHours(23), 7)).PSTD;

            Assert.Equal(7f, Day(pstd, March1.AddDays(1)).ConnectTimeDuration);
            Assert.Single(pstd.SummarizedDays);
        }

        /// <summary>
        /// SummarizeDetailedDays returns the summarized days.
        /// </summary>
        [Fact]
        public void SummarizeDetailedDaysReturnsTheDays()
        {
            List<PD.PatientTherapyDeviceData> ptds = new List<PD.PatientTherapyDeviceData>() { Session(March1.AddHours(3), 6), Session(March1.AddDays(1), 1) };

            PSTD.PatientSummarizedTherapyData pstd = TherapyDataSummarization.SummarizeDetailedDays(0, 0, ptds).PSTD;

            Assert.Equal(6f, Day(pstd, March1).ConnectTimeDuration);
            Assert.Equal(1f, Day(pstd, March1.AddDays(1)).ConnectTimeDuration);
        }

        /// <summary>
        /// SummarizePTDs summarizes the sessions, and an empty list gives an empty summary.
        /// </summary>
        [Fact]
        public void SummarizePTDsSummarizesOrReturnsEmpty()
        {
            List<PD.PatientTherapyDeviceData> ptds = new List<PD.PatientTherapyDeviceData>() { Session(March1.AddHours(13), 3) };

            // 13:00 is at or after start hour 12, so the session stays on March1.
            Assert.Equal(3f, Day(SummarizedTherapyDataMerger.SummarizePTDs(ptds, 0, 12), March1).ConnectTimeDuration);
            // No sessions give no groups, so the summary has no days.
            Assert.Empty(SummarizedTherapyDataMerger.SummarizePTDs(new List<PD.PatientTherapyDeviceData>(), 0, 12).SummarizedDays);
        }

        /// <summary>
        /// Health stats leave out suspect days, round to one decimal, clamp negative durations and omit a -1 statistic.
        /// </summary>
        [Fact]
        public void GetHealthStatsFromPSTDBuildsStatsPerDay()
        {
            // The negative connect time sums to a day total of -0.5. The second day's 30 hours
            // make it suspect.
            List<PD.PatientTherapyDeviceData> ptds = new List<PD.PatientTherapyDeviceData>()
            {
                Session(March1.AddHours(1), -0.5f, (Stat.BreathStatsAHI, 4.46f), (Stat.BreathStatsClearAirwayApnea, -1)),
                Session(March1.AddDays(1), 30)
            };

            SortedList<DateTime, PSTD.HealthStats> stats = SummarizedTherapyDataMerger.GetHealthStatsFromPSTD(SummarizedTherapyDataMerger.SummarizePTDs(ptds, 0, 0));

            // Only March1 is present: the suspect day is left out of the health stats.
            Assert.Equal(new[] { March1 }, stats.Keys);
            Dictionary<PSTD.HealthNotificationStatistics, float> day = stats[March1].Statistics;
            // The -0.5 hour total is clamped to 0 for both durations.
            Assert.Equal(0f, day[PSTD.HealthNotificationStatistics.ConnectTime]);
            Assert.Equal(0f, day[PSTD.HealthNotificationStatistics.BlowerTime]);
            // 4.46 rounds to one decimal as 4.5.
            Assert.Equal(4.5f, day[PSTD.HealthNotificationStatistics.AHI]);
            // The day's clear airway apnea value is -1, so the health stat is omitted rather than
            // stored.
            Assert.False(day.ContainsKey(PSTD.HealthNotificationStatistics.ClearAirwayApneaCount));
        }

        /// <summary>
        /// Aggregate data keeps every day, carries Suspect, and reports a connect time of -1 as no usage.
        /// </summary>
        [Fact]
        public void GetAggregateDataFromPSTDBuildsDataPerDay()
        {
            List<PD.PatientTherapyDeviceData> ptds = new List<PD.PatientTherapyDeviceData>()
            {
                Session(March1.AddHours(1), -1, (Stat.BreathStatsIAHI, 3), (Stat.FlowLeakPercentLargeLeak, 7)),
                Session(March1.AddDays(1), 30)
            };

            SortedList<DateTime, PSTD.AggregateData> data = SummarizedTherapyDataMerger.GetAggregateDataFromPSTD(SummarizedTherapyDataMerger.SummarizePTDs(ptds, 0, 0));

            // A connect time of -1 is reported as 0 usage.
            Assert.Equal(0f, data[March1].Usage);
            // The AHI field comes from the IAHI statistic.
            Assert.Equal(3f, data[March1].AHI);
            // The large leak minutes come from the large leak percentage statistic.
            Assert.Equal(7f, data[March1].LargeLeakMinutes);
            Assert.False(data[March1].Suspect);
            Assert.Equal(30f, data[March1.AddDays(1)].Usage);
            // Unlike the health stats, aggregate data keeps the suspect day and carries its flag.
            Assert.True(data[March1.AddDays(1)].Suspect);
        }

        /// <summary>
        /// A day already in the stats is replaced and a new one is added.
        /// </summary>
        [Fact]
        public void IncorporateHealthStatsReplacesAndAdds()
        {
            // Starts with an empty entry for March1. If it were kept, the ConnectTime lookup below
            // would throw.
            SortedList<DateTime, PSTD.HealthStats> stats = new SortedList<DateTime, PSTD.HealthStats>() { { March1, new PSTD.HealthStats(March1) } };
            List<PD.PatientTherapyDeviceData> ptds = new List<PD.PatientTherapyDeviceData>() { Session(March1.AddHours(1), 5), Session(March1.AddDays(1), 6) };

            SummarizedTherapyDataMerger.IncorporateHealthStatsFromSummarizedDays(stats, SummarizedTherapyDataMerger.SummarizePTDs(ptds, 0, 0).SummarizedDays);

            // The replaced entry now holds the summarized connect time.
            Assert.Equal(5f, stats[March1].Statistics[PSTD.HealthNotificationStatistics.ConnectTime]);
            Assert.Equal(6f, stats[March1.AddDays(1)].Statistics[PSTD.HealthNotificationStatistics.ConnectTime]);
        }

        /// <summary>
        /// The compliance range needs 90 days counting both ends, and both dates.
        /// </summary>
        [Fact]
        public void IsCMSComplianceRangeCompleteChecksNinetyDays()
        {
            DateTime start = new DateTime(2026, 1, 1);

            // From the start through this end date is 31 + 28 + 31 = 90 days, counting both ends.
            Assert.True(SummarizedTherapyDataMerger.IsCMSComplianceRangeComplete(start, new DateTime(2026, 3, 31)));
            // One day earlier gives 89 days, which is not complete.
            Assert.False(SummarizedTherapyDataMerger.IsCMSComplianceRangeComplete(start, new DateTime(2026, 3, 30)));
            // A missing start date means the range is not complete.
            Assert.False(SummarizedTherapyDataMerger.IsCMSComplianceRangeComplete(null, new DateTime(2026, 3, 31)));
        }

        /// <summary>
        /// The therapy day of a time, by start-of-day hour.
        /// </summary>
        [Fact]
        public void GetTherapyDayUsesTheStartHour()
        {
            DateTime morning = new DateTime(2026, 3, 5, 3, 0, 0);

            // 03:00 is after start hour 0, so the time belongs to its own date.
            Assert.Equal(morning.Date, SummarizedTherapyDataMerger.GetTherapyDay(0, morning));
            // An hour equal to the start hour already counts as the new day.
            Assert.Equal(morning.Date, SummarizedTherapyDataMerger.GetTherapyDay(3, morning));
            // 03:00 is before start hour 4, so the time belongs to the previous day.
            Assert.Equal(morning.Date.AddDays(-1), SummarizedTherapyDataMerger.GetTherapyDay(4, morning));
        }

        /// <summary>
        /// Null arguments throw ArgumentNullException naming the argument.
        /// </summary>
        [Fact]
        public void NullArgumentsThrow()
        {
            SortedList<DateTime, PSTD.HealthStats> stats = new SortedList<DateTime, PSTD.HealthStats>();

            // Each check asserts the reported ParamName, not only the exception type.
            Assert.Equal("pstd", Assert.Throws<ArgumentNullException>(() => SummarizedTherapyDataMerger.GetHealthStatsFromPSTD(null)).ParamName);
            Assert.Equal("pstd", Assert.Throws<ArgumentNullException>(() => SummarizedTherapyDataMerger.GetAggregateDataFromPSTD(null)).ParamName);
            Assert.Equal("stats", Assert.Throws<ArgumentNullException>(() => SummarizedTherapyDataMerger.IncorporateHealthStatsFromSummarizedDays(null, new SortedList<DateTime, PSTD.SummarizedDay>())).ParamName);
            Assert.Equal("summarizedDays", Assert.Throws<ArgumentNullException>(() => SummarizedTherapyDataMerger.IncorporateHealthStatsFromSummarizedDays(stats, null)).ParamName);
            Assert.Equal("day", Assert.Throws<ArgumentNullException>(() => SummarizedTherapyDataMerger.GetAggregateDataForDay(null)).ParamName);
            Assert.Equal("day", Assert.Throws<ArgumentNullException>(() => SummarizedTherapyDataMerger.GetHealthStatsForDay(null)).ParamName);
        }
    }
}
