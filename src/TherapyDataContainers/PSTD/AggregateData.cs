namespace Zentevik.Obtedex.TherapyDataContainers.PSTD
{
    using System;

    /// <summary>
    /// The aggregate data of one therapy day.
    /// </summary>
    public class AggregateData
    {
        /// <summary>
        /// Apnea-hypopnea index.
        /// </summary>
        public float AHI { get; set; }

        /// <summary>
        /// Average CPAP pressure.
        /// </summary>
        public float AverageCPAP { get; set; }

        /// <summary>
        /// Average EPAP pressure.
        /// </summary>
        public float AverageEPAP { get; set; }

        /// <summary>
        /// Average IPAP pressure.
        /// </summary>
        public float AverageIPAP { get; set; }

        /// <summary>
        /// Average leak.
        /// </summary>
        public float AverageLeak { get; set; }

        /// <summary>
        /// Clear airway apnea count.
        /// </summary>
        public float ClearAirwayApnea { get; set; }

        /// <summary>
        /// The therapy day.
        /// </summary>
        public DateTime DayStorageDate { get; set; }

        /// <summary>
        /// True when the day is suspect.
        /// </summary>
        public bool Suspect { get; set; }

        /// <summary>
        /// Large leak, in minutes.
        /// </summary>
        public float LargeLeakMinutes { get; set; }

        /// <summary>
        /// Large leak, in seconds.
        /// </summary>
        public float LargeLeakSeconds { get; set; }

        /// <summary>
        /// 90th percentile CPAP pressure.
        /// </summary>
        public float NinetyPctCPAP { get; set; }

        /// <summary>
        /// 90th percentile EPAP pressure.
        /// </summary>
        public float NinetyPctEPAP { get; set; }

        /// <summary>
        /// 90th percentile IPAP pressure.
        /// </summary>
        public float NinetyPctIPAP { get; set; }

        /// <summary>
        /// Periodic breathing, in minutes.
        /// </summary>
        public float PeriodicBreathingMinutes { get; set; }

        /// <summary>
        /// Periodic breathing, in seconds.
        /// </summary>
        public float PeriodicBreathingSeconds { get; set; }

        /// <summary>
        /// Usage, in hours.
        /// </summary>
        public float Usage { get; set; }

        /// <summary>
        /// Average peak pressure in AutoCPAP mode.
        /// </summary>
        public float AutoCPAPPeakAverage { get; set; }

        /// <summary>
        /// Average breath rate.
        /// </summary>
        public float AverageBreathRate { get; set; }

        /// <summary>
        /// Average minute ventilation.
        /// </summary>
        public float AverageMinuteVent { get; set; }

        /// <summary>
        /// Average exhaled tidal volume.
        /// </summary>
        public float AverageExhaledTidalVolume { get; set; }

        /// <summary>
        /// Average percentage of patient-triggered breaths.
        /// </summary>
        public float AveragePercentPatientTriggeredBreaths { get; set; }

        /// <summary>
        /// Average unintentional leak.
        /// </summary>
        public float AverageUnintentionalLeak { get; set; }

        /// <summary>
        /// Average ratio of inspiratory time to total breath time.
        /// </summary>
        public float AverageTiTot { get; set; }
    }
}
