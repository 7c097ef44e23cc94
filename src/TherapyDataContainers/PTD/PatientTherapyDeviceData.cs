namespace Zentevik.Obtedex.TherapyDataContainers.PTD
{
    using System;
    using System.Collections.Generic;
    using PSTD = Zentevik.Obtedex.TherapyDataContainers.PSTD;

    /// <summary>
    /// One therapy session of the device.
    /// </summary>
    public class PatientTherapyDeviceData
    {
        /// <summary>
        /// Start of the session, in UTC.
        /// </summary>
        public DateTime SessionStart { get; set; }

        /// <summary>
        /// Time the patient was connected during the session, in hours.
        /// </summary>
        public float ConnectTimeDuration { get; set; }

        /// <summary>
        /// Time the blower ran during the session, in hours.
        /// </summary>
        public float BlowerTimeDuration { get; set; }

        /// <summary>
        /// The session's statistic values; a negative value means not available.
        /// </summary>
        public Dictionary<PSTD.Statistics, float> Statistics { get; set; } = new Dictionary<PSTD.Statistics, float>();
    }
}
