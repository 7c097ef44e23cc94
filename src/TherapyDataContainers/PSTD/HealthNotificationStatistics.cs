namespace Zentevik.Obtedex.TherapyDataContainers.PSTD
{
    /// <summary>
    /// Statistics that a day's health stats hold.
    /// </summary>
    public enum HealthNotificationStatistics
    {
        /// <summary>Blower time, in hours.</summary>
        BlowerTime,

        /// <summary>Connect time, in hours.</summary>
        ConnectTime,

        /// <summary>Apnea-hypopnea index.</summary>
        AHI,

        /// <summary>Clear airway apnea count.</summary>
        ClearAirwayApneaCount,

        /// <summary>Sleep score.</summary>
        SleepScore,

        /// <summary>Percentage of time in large leak.</summary>
        PctLargeLeak,

        /// <summary>Minute ventilation.</summary>
        MinuteVentilation,

        /// <summary>Obstructive apnea count.</summary>
        ObstructiveApneaCount,

        /// <summary>Percentage of patient-triggered breaths.</summary>
        PctPatientTriggeredBreaths,

        /// <summary>Percentage of time in unintentional leak.</summary>
        PctUnintentionalLeak,

        /// <summary>Periodic breathing, in minutes.</summary>
        PeriodicBreathing,

        /// <summary>Respiratory rate.</summary>
        RespiratoryRate,

        /// <summary>Tidal volume.</summary>
        TidalVolume
    }
}
