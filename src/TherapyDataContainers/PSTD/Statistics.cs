namespace Zentevik.Obtedex.TherapyDataContainers.PSTD
{
    /// <summary>
    /// Statistics that a session and a summarized day hold.
    /// </summary>
    public enum Statistics
    {
        /// <summary>Percentage of time in large leak.</summary>
        FlowLeakPercentLargeLeak,

        /// <summary>Percentage of time in unintentional large leak.</summary>
        FlowLeakPercentUnintentionalLargeLeak,

        /// <summary>Average leak.</summary>
        FlowLeakAverageLeak,

        /// <summary>Clear airway apnea count.</summary>
        BreathStatsClearAirwayApnea,

        /// <summary>Obstructive apnea count.</summary>
        BreathStatsObstructiveApnea,

        /// <summary>Hypopnea count.</summary>
        BreathStatsHypopnea,

        /// <summary>Cheyne-Stokes (periodic) breathing, in minutes.</summary>
        BreathStatsCheyneStoke,

        /// <summary>Apnea-hypopnea index.</summary>
        BreathStatsAHI,

        /// <summary>IAHI index, which the aggregate data reports as its AHI.</summary>
        BreathStatsIAHI,

        /// <summary>Average peak pressure in AutoCPAP mode.</summary>
        BreathStatsAutoCPAPAveragePeakPressure,

        /// <summary>90th percentile CPAP pressure.</summary>
        Pressure90PercentileCPAP,

        /// <summary>90th percentile IPAP pressure.</summary>
        Pressure90PercentileIPAP,

        /// <summary>90th percentile EPAP pressure.</summary>
        Pressure90PercentileEPAP,

        /// <summary>Average CPAP pressure.</summary>
        PressureAverageCPAP,

        /// <summary>Average EPAP pressure.</summary>
        PressureAverageEPAP,

        /// <summary>Average IPAP pressure.</summary>
        PressureAverageIPAP,

        /// <summary>Average breath rate.</summary>
        AverageBreathRate,

        /// <summary>Average minute ventilation.</summary>
        AverageMinuteVent,

        /// <summary>Average ratio of inspiratory time to total breath time.</summary>
        AverageTiTot,

        /// <summary>Average exhaled tidal volume.</summary>
        AverageExhaledTidalVolume,

        /// <summary>Average percentage of patient-triggered breaths.</summary>
        AveragePercentPatientTriggeredBreaths,

        /// <summary>Average unintentional leak.</summary>
        AverageUnintentionalLeak,

        /// <summary>Average sleep score.</summary>
        AverageSleepScore
    }
}
