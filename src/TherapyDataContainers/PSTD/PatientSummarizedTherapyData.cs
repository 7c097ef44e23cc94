namespace Zentevik.Obtedex.TherapyDataContainers.PSTD
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A patient's summarized therapy data: the summarized therapy days.
    /// </summary>
    public class PatientSummarizedTherapyData
    {
        /// <summary>
        /// The summarized days, keyed by each day's Day.
        /// </summary>
        public SortedList<DateTime, SummarizedDay> SummarizedDays { get; set; } = new SortedList<DateTime, SummarizedDay>();
    }
}
