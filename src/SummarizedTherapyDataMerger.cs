namespace Zentevik.Obtedex.TherapySummarization.Main
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using PTD = Zentevik.Obtedex.TherapyDataContainers.PTD;
    using PSTD = Zentevik.Obtedex.TherapyDataContainers.PSTD;

    /// <summary>
    /// Summarized therapy data manipulation helper functions. Collection of functions that can be used to
    /// manipulate PSTD objects (such as minimal health statistics).
    /// </summary>
    public static class SummarizedTherapyDataMerger
    {
        /// <summary>
        /// Summarizes a collection of ptds into a PSTD object.
        /// </summary>
        /// <param name="ptds">Collection of PTD objects to summarize into a PSTD.</param>
        /// <param name="timezoneOffset">The timezone offset to summarize the PTDs with.</param>
        /// <param name="startOfDayHour">The hour in which the day begins</param>
        /// <returns>A summarized PSTD object.</returns>
        public static PSTD.PatientSummarizedTherapyData SummarizePTDs(IList<PTD.PatientTherapyDeviceData> ptds, double timezoneOffset, int startOfDayHour)
        {
            // Starts as an empty status, so with no sessions the method returns whatever PSTD a
            // fresh SummarizationReturnStatus holds rather than calling the summarizer.
            PSTD.SummarizationReturnStatus summarized = new PSTD.SummarizationReturnStatus();

            // Don't attempt summarization if the PTD collection is empty. This case
            // can occur after deleting all listed therapy sessions, or for other reasons.
            if (ptds.Count() > 0)
            {
                // Passes null for existing data, so the summary is built only from the sessions
                // given here.
                summarized = TherapyDataSummarization.Summarize(timezoneOffset, startOfDayHour, ptds, null);
            }

            // The caller gets only the PSTD; any other status information from summarization is
            // dropped.
            return summarized.PSTD;
        }

        /// <summary>
        /// Gets the health stats from a PSTD object
        /// </summary>
        /// <param name="pstd">PSTD object</param>
        /// <returns>A sorted list of health stats</returns>
        public static SortedList<DateTime, PSTD.HealthStats> GetHealthStatsFromPSTD(PSTD.PatientSummarizedTherapyData pstd)
        {
            // Fails fast here, before the loop reads SummarizedDays.
            if (pstd == null)
            {
                throw new ArgumentNullException("pstd");
            }

            SortedList<DateTime, PSTD.HealthStats> retVal = new SortedList<DateTime, PSTD.HealthStats>();

            // SummarizedDays is enumerated by value, so each day's own Day field becomes the key
            // of the result.
            foreach (PSTD.SummarizedDay day in pstd.SummarizedDays.Values)
            {
                // Days flagged as suspect are left out of the health stats, unlike the aggregate
                // data, which keeps every day and carries the flag along.
                if (!day.Suspect)
                {
                    // SortedList.Add throws on a duplicate key, so two summarized days sharing the
                    // same Day value would abort the whole call.
                    retVal.Add(day.Day, SummarizedTherapyDataMerger.GetHealthStatsForDay(day));
                }
            }

            return retVal;
        }

        /// <summary>
        /// Gets the aggregate data from a PSTD object
        /// </summary>
        /// <param name="pstd">PSTD object</param>
        /// <returns>A sorted list of aggregate data</returns>
        public static SortedList<DateTime, PSTD.AggregateData> GetAggregateDataFromPSTD(PSTD.PatientSummarizedTherapyData pstd)
        {
            if (pstd == null)
            {
                throw new ArgumentNullException("pstd");
            }

            SortedList<DateTime, PSTD.AggregateData> retVal = new SortedList<DateTime, PSTD.AggregateData>();

            foreach (PSTD.SummarizedDay day in pstd.SummarizedDays.Values)
            {
                // Every day is included, suspect or not; a duplicate Day value throws here as
                // well.
                retVal.Add(day.Day, SummarizedTherapyDataMerger.GetAggregateDataForDay(day));
            }

            return retVal;
        }

        /// <summary>
        /// Incorporate health stats based on a collection of PSTD summarized days
        /// </summary>
        /// <param name="stats">The stats object to compile the health stat information in</param>
        /// <param name="summarizedDays">The summarized days to extract the 'min health' data from</param>
        public static void IncorporateHealthStatsFromSummarizedDays(SortedList<DateTime, PSTD.HealthStats> stats, SortedList<DateTime, PSTD.SummarizedDay> summarizedDays)
        {
            if (stats == null)
            {
                throw new ArgumentNullException("stats");
            }

            if (summarizedDays == null)
            {
                throw new ArgumentNullException("summarizedDays");
            }

            // Days already present in stats are replaced with freshly computed values and new days
            // are added, so repeated calls with the same days are harmless.
            foreach (PSTD.SummarizedDay day in summarizedDays.Values)
            {
                if (stats.ContainsKey(day.Day))
                {
                    stats[day.Day] = SummarizedTherapyDataMerger.GetHealthStatsForDay(day);
                }
                else
                {
                    stats.Add(day.Day, SummarizedTherapyDataMerger.GetHealthStatsForDay(day));
                }
            }
        }

        /// <summary>
        /// Retrieves aggregate data for a PSTD.SummarizedDay
        /// </summary>
        /// <param name="day">PSTD.SummarizedDay object</param>
        /// <returns>PSTD.AggregateData object</returns>
        public static PSTD.AggregateData GetAggregateDataForDay(PSTD.SummarizedDay day)
        {
            // The method requires a SummarizedDayV6; any other SummarizedDay subtype makes the
            // "as" casts below yield null and the property reads throw NullReferenceException.
            if (day == null)
            {
                throw new ArgumentNullException("day");
            }

            // Each statistic starts at zero, so a statistic that GetSummarizedDayStatistic leaves
            // unset is reported as 0 in the aggregate.
            float largeLeak = 0;
            float iah = 0;
            float clearAirwayApnea = 0;
            float periodicBreathingMins = 0;
            float autocpapPeak = 0;
            day.GetSummarizedDayStatistic(Zentevik.Obtedex.TherapyDataContainers.PSTD.Statistics.FlowLeakPercentLargeLeak, ref largeLeak);
            day.GetSummarizedDayStatistic(Zentevik.Obtedex.TherapyDataContainers.PSTD.Statistics.BreathStatsClearAirwayApnea, ref clearAirwayApnea);
            day.GetSummarizedDayStatistic(Zentevik.Obtedex.TherapyDataContainers.PSTD.Statistics.BreathStatsCheyneStoke, ref periodicBreathingMins);
            day.GetSummarizedDayStatistic(Zentevik.Obtedex.TherapyDataContainers.PSTD.Statistics.BreathStatsAutoCPAPAveragePeakPressure, ref autocpapPeak);
            day.GetSummarizedDayStatistic(Zentevik.Obtedex.TherapyDataContainers.PSTD.Statistics.BreathStatsIAHI, ref iah);

            float ninetyPctCPAP = 0;
            float ninetyPctIPAP = 0;
            float ninetyPctEPAP = 0;
            float averageCPAP = 0;
            float averageEPAP = 0;
            float averageIPAP = 0;
            float averageLeak = 0;
            float averageBreathRate = 0;
            float averageMinuteVent = 0;
            float averageTiTot = 0;
            float averageTidalVolume = 0;
            float averagePatientTriggeredPercent = 0;
            float averageUnintentionalLeak = 0;
            day.GetSummarizedDayStatistic(Zentevik.Obtedex.TherapyDataContainers.PSTD.Statistics.Pressure90PercentileCPAP, ref ninetyPctCPAP);
            day.GetSummarizedDayStatistic(Zentevik.Obtedex.TherapyDataContainers.PSTD.Statistics.Pressure90PercentileIPAP, ref ninetyPctIPAP);
            day.GetSummarizedDayStatistic(Zentevik.Obtedex.TherapyDataContainers.PSTD.Statistics.Pressure90PercentileEPAP, ref ninetyPctEPAP);
            day.GetSummarizedDayStatistic(Zentevik.Obtedex.TherapyDataContainers.PSTD.Statistics.PressureAverageCPAP, ref averageCPAP);
            day.GetSummarizedDayStatistic(Zentevik.Obtedex.TherapyDataContainers.PSTD.Statistics.PressureAverageEPAP, ref averageEPAP);
            day.GetSummarizedDayStatistic(Zentevik.Obtedex.TherapyDataContainers.PSTD.Statistics.PressureAverageIPAP, ref averageIPAP);
            day.GetSummarizedDayStatistic(Zentevik.Obtedex.TherapyDataContainers.PSTD.Statistics.FlowLeakAverageLeak, ref averageLeak);
            day.GetSummarizedDayStatistic(Zentevik.Obtedex.TherapyDataContainers.PSTD.Statistics.AverageBreathRate, ref averageBreathRate);
            day.GetSummarizedDayStatistic(Zentevik.Obtedex.TherapyDataContainers.PSTD.Statistics.AverageMinuteVent, ref averageMinuteVent);
            day.GetSummarizedDayStatistic(Zentevik.Obtedex.TherapyDataContainers.PSTD.Statistics.AverageTiTot, ref averageTiTot);
            day.GetSummarizedDayStatistic(Zentevik.Obtedex.TherapyDataContainers.PSTD.Statistics.AverageExhaledTidalVolume, ref averageTidalVolume);
            day.GetSummarizedDayStatistic(Zentevik.Obtedex.TherapyDataContainers.PSTD.Statistics.AveragePercentPatientTriggeredBreaths, ref averagePatientTriggeredPercent);
            day.GetSummarizedDayStatistic(Zentevik.Obtedex.TherapyDataContainers.PSTD.Statistics.AverageUnintentionalLeak, ref averageUnintentionalLeak);

            // A connect time of exactly -1 marks "no value" and becomes zero usage; other negative
            // values pass through unchanged, whereas the health stats clamp every negative
            // duration.
            float usageHours = ((day as PSTD.V6.SummarizedDayV6).ConnectTimeDuration == -1) ? 0 : (day as PSTD.V6.SummarizedDayV6).ConnectTimeDuration;

            // Leak and periodic breathing are read in minutes; their second fields hold the same
            // duration converted to seconds.
            PSTD.AggregateData toReturn = new PSTD.AggregateData()
            {
                AHI = iah,
                AverageCPAP = averageCPAP,
                AverageEPAP = averageEPAP,
                AverageIPAP = averageIPAP,
                AverageLeak = averageLeak,
                ClearAirwayApnea = clearAirwayApnea,
                DayStorageDate = day.Day,
                Suspect = day.Suspect,
                LargeLeakMinutes = largeLeak,
                LargeLeakSeconds = largeLeak * 60,
                NinetyPctCPAP = ninetyPctCPAP,
                NinetyPctEPAP = ninetyPctEPAP,
                NinetyPctIPAP = ninetyPctIPAP,
                PeriodicBreathingMinutes = periodicBreathingMins,
                PeriodicBreathingSeconds = periodicBreathingMins * 60,
                Usage = usageHours,
                AutoCPAPPeakAverage = autocpapPeak,
                AverageBreathRate = averageBreathRate,
                AverageMinuteVent = averageMinuteVent,
                AverageExhaledTidalVolume = averageTidalVolume,
                AveragePercentPatientTriggeredBreaths = averagePatientTriggeredPercent,
                AverageUnintentionalLeak = averageUnintentionalLeak,
                AverageTiTot = averageTiTot
            };

            return toReturn;
        }

        /// <summary>
        /// Retrieves health stats for this day and stores them in a PSTD.HealthStats object.
        /// </summary>
        /// <param name="day">PSTD.SummarizedDay object</param>
        /// <returns>HealthStats object</returns>
        public static PSTD.HealthStats GetHealthStatsForDay(PSTD.SummarizedDay day)
        {
            if (day == null)
            {
                throw new ArgumentNullException("day");
            }

            // As with the aggregate data, the day must be a SummarizedDayV6 or the casts below
            // yield null.
            PSTD.HealthStats stats = new PSTD.HealthStats((day as PSTD.V6.SummarizedDayV6).Day);

            // Statistics start at zero and each is added below only when non-negative, so a
            // negative value means "not available" and that statistic is simply absent from the
            // result.
            float ahi = 0;
            day.GetSummarizedDayStatistic(Zentevik.Obtedex.TherapyDataContainers.PSTD.Statistics.BreathStatsAHI, ref ahi);
            float hypopnea = 0;
            day.GetSummarizedDayStatistic(Zentevik.Obtedex.TherapyDataContainers.PSTD.Statistics.BreathStatsHypopnea, ref hypopnea);
            float pctLargeLeak = 0;
            day.GetSummarizedDayStatistic(Zentevik.Obtedex.TherapyDataContainers.PSTD.Statistics.FlowLeakPercentLargeLeak, ref pctLargeLeak);
            float clearAirwayApnea = 0;
            day.GetSummarizedDayStatistic(Zentevik.Obtedex.TherapyDataContainers.PSTD.Statistics.BreathStatsClearAirwayApnea, ref clearAirwayApnea);
            float obstructiveApnea = 0;
            day.GetSummarizedDayStatistic(Zentevik.Obtedex.TherapyDataContainers.PSTD.Statistics.BreathStatsObstructiveApnea, ref obstructiveApnea);
            float minuteVent = 0;
            day.GetSummarizedDayStatistic(Zentevik.Obtedex.TherapyDataContainers.PSTD.Statistics.AverageMinuteVent, ref minuteVent);
            float pctPatientTriggered = 0;
            day.GetSummarizedDayStatistic(Zentevik.Obtedex.TherapyDataContainers.PSTD.Statistics.AveragePercentPatientTriggeredBreaths, ref pctPatientTriggered);
            float pctUnintentionalLeak = 0;
            day.GetSummarizedDayStatistic(Zentevik.Obtedex.TherapyDataContainers.PSTD.Statistics.FlowLeakPercentUnintentionalLargeLeak, ref pctUnintentionalLeak);
            float periodicBreathing = 0;
            day.GetSummarizedDayStatistic(Zentevik.Obtedex.TherapyDataContainers.PSTD.Statistics.BreathStatsCheyneStoke, ref periodicBreathing);
            float breathRate = 0;
            day.GetSummarizedDayStatistic(Zentevik.Obtedex.TherapyDataContainers.PSTD.Statistics.AverageBreathRate, ref breathRate);
            float tidalVolume = 0;
            day.GetSummarizedDayStatistic(Zentevik.Obtedex.TherapyDataContainers.PSTD.Statistics.AverageExhaledTidalVolume, ref tidalVolume);
            float sleepScore = 0;
            day.GetSummarizedDayStatistic(Zentevik.Obtedex.TherapyDataContainers.PSTD.Statistics.AverageSleepScore, ref sleepScore);

            // In V4 TSD, when no blower on, the TSD blower time has negative value. This may cause issue because SumDuration daily sum is inconsistent in aggregate view.
            if ((day as PSTD.V6.SummarizedDayV6).BlowerTimeDuration < 0)
            {
                // A negative blower time is reported as zero so that daily sums of durations stay
                // consistent.
                stats.AddStatistic(PSTD.HealthNotificationStatistics.BlowerTime, 0);
            }
            else
            {
                stats.AddStatistic(PSTD.HealthNotificationStatistics.BlowerTime, (day as PSTD.V6.SummarizedDayV6).BlowerTimeDuration);
            }

            if ((day as PSTD.V6.SummarizedDayV6).ConnectTimeDuration < 0)
            {
                // Any negative connect time is clamped to zero here, not only -1 as in the
                // aggregate data.
                stats.AddStatistic(PSTD.HealthNotificationStatistics.ConnectTime, 0);
            }
            else
            {
                stats.AddStatistic(PSTD.HealthNotificationStatistics.ConnectTime, (day as PSTD.V6.SummarizedDayV6).ConnectTimeDuration);
            }

            if (ahi >= (float)0)
            {
                // Counts and scores are rounded to one decimal, e.g. an AHI of 4.46 becomes 4.5;
                // percentages and rates below are stored unrounded.
                stats.AddStatistic(PSTD.HealthNotificationStatistics.AHI, Convert.ToSingle(Math.Round(ahi, 1)));
            }

            if (clearAirwayApnea >= (float)0)
            {
                stats.AddStatistic(PSTD.HealthNotificationStatistics.ClearAirwayApneaCount, Convert.ToSingle(Math.Round(clearAirwayApnea, 1)));
            }

            if (sleepScore >= (float)0)
            {
                stats.AddStatistic(PSTD.HealthNotificationStatistics.SleepScore, Convert.ToSingle(Math.Round(sleepScore, 1)));
            }

            if (pctLargeLeak >= (float)0)
            {
                stats.AddStatistic(PSTD.HealthNotificationStatistics.PctLargeLeak, pctLargeLeak);
            }

            if (minuteVent >= (float)0)
            {
                stats.AddStatistic(PSTD.HealthNotificationStatistics.MinuteVentilation, minuteVent);
            }

            if (obstructiveApnea >= (float)0)
            {
                stats.AddStatistic(PSTD.HealthNotificationStatistics.ObstructiveApneaCount, Convert.ToSingle(Math.Round(obstructiveApnea, 1)));
            }

            if (pctPatientTriggered >= (float)0)
            {
                stats.AddStatistic(PSTD.HealthNotificationStatistics.PctPatientTriggeredBreaths, pctPatientTriggered);
            }

            if (pctUnintentionalLeak >= (float)0)
            {
                stats.AddStatistic(PSTD.HealthNotificationStatistics.PctUnintentionalLeak, pctUnintentionalLeak);
            }

            if (periodicBreathing >= (float)0)
            {
                stats.AddStatistic(PSTD.HealthNotificationStatistics.PeriodicBreathing, periodicBreathing);
            }

            if (breathRate >= (float)0)
            {
                stats.AddStatistic(PSTD.HealthNotificationStatistics.RespiratoryRate, breathRate);
            }

            if (tidalVolume >= (float)0)
            {
                stats.AddStatistic(PSTD.HealthNotificationStatistics.TidalVolume, tidalVolume);
            }

            return stats;
        }

        /// <summary>
        /// Checks if start Date and end Date of CMS Compliance Period are in a valid range (90 days)
        /// </summary>
        /// <param name="startCMSCompliancePeriod">Start date of CMS Compliance Period</param>
        /// <param name="endCMSCompliancePeriond">End date of CMS Compliance Period</param>
        /// <returns>True if range is valid, false otherwise</returns>
        public static bool IsCMSComplianceRangeComplete(DateTime? startCMSCompliancePeriod, DateTime? endCMSCompliancePeriond)
        {
            bool isRangeValid = false;

            if (startCMSCompliancePeriod.HasValue && endCMSCompliancePeriond.HasValue)
            {
                // One day is added so that both end dates count. For example, 1 January to 31
                // March in a non-leap year spans 89 days plus 1, giving 90, which is complete. Any
                // time-of-day parts of the two values also affect the result.
                isRangeValid = (endCMSCompliancePeriond.Value - startCMSCompliancePeriod.Value + TimeSpan.FromDays(1)) >= TimeSpan.FromDays(90);
            }

            return isRangeValid;
        }

        /// <summary>
        /// Gets the therapy day that the dateRefer falls within given a start-of-day hour.
        /// </summary>
        /// <param name="startOfDayHour">The start of day hour definition.</param>
        /// <param name="dateToAdjust">The date to adjust given the start-of-day hour.</param>
        /// <returns>Start day hour adjusted date.</returns>
        public static DateTime GetTherapyDay(int startOfDayHour, DateTime dateToAdjust)
        {
            DateTime therapyDay = dateToAdjust;

            // Adjust the day the session occurred to the therapy day if we are
            // not using midnight to midnight consideration.
            if (startOfDayHour == 0)
            {
                // A start hour of 0 means midnight-to-midnight days, so only the time is dropped.
                therapyDay = dateToAdjust.Date;
            }
            else if (dateToAdjust.Hour >= startOfDayHour)
            {
                // A time at or after the start hour belongs to the therapy day that began on the
                // same calendar date.
                therapyDay = dateToAdjust.Date;
            } 
            else
            {
                // A time before the start hour belongs to the previous therapy day. For example,
                // with a start hour of 12, 03:00 on the 5th falls on the 4th.
                therapyDay = dateToAdjust.Date - TimeSpan.FromDays(1);
            }

            return therapyDay;
        }
    }
}
