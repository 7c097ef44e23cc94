namespace Zentevik.Obtedex.TherapySummarization.Main
{
    using System.Collections.Generic;
    using PD = Zentevik.Obtedex.TherapyDataContainers.PTD;
    using PSTD = Zentevik.Obtedex.TherapyDataContainers.PSTD;
    using PSTDLATEST = Zentevik.Obtedex.TherapyDataContainers.PSTD.V6;

    /// <summary>
    /// Collection of functions that summarize therapy data to the application level
    /// </summary>
    public static class TherapyDataSummarization
    {
        /// <summary>
        /// Used to Summarize a collection of ptd data for the application, replaces existing ptd's with new summarized versions.
        /// </summary>
        /// <param name="timeZoneOffset">The user's time zone offset</param>
        /// <param name="startOfDayHour">The user's 'start of the therapy day' hour</param>
        /// <param name="ptds">The ptd session data</param>
        /// <param name="existingPTDs">The existing summarized data for the user related to these ptds</param>
        /// <returns>The new summarized pstd for the user</returns>
        public static PSTD.SummarizationReturnStatus Summarize(double timeZoneOffset, int startOfDayHour, IList<PD.PatientTherapyDeviceData> ptds, IList<PD.PatientTherapyDeviceData> existingPTDs)
        {
            // Existing data may be null, as the other overloads pass it; the summarizer decides
            // how to merge it.
            var summarizer = new Zentevik.Obtedex.TherapySummarization.PTD.PTDSummarizer(timeZoneOffset, startOfDayHour, ptds, existingPTDs);
            return summarizer.Summarize();
        }

        /// <summary>
        /// Used to Summarize a ptd for the application, replaces existing ptd's with new summarized versions.
        /// </summary>
        /// <param name="timeZoneOffset">The user's time zone offset</param>
        /// <param name="startOfDayHour">The user's 'start of the therapy day' hour</param>
        /// <param name="ptd">The ptd session data</param>
        /// <returns>The new summarized pstd for the user</returns>
        public static PSTD.SummarizationReturnStatus Summarize(double timeZoneOffset, int startOfDayHour, PD.PatientTherapyDeviceData ptd)
        {
            // A single session is wrapped in a one-item list so it goes through the same
            // summarizer path as a collection.
            IList<PD.PatientTherapyDeviceData> ptds = new List<PD.PatientTherapyDeviceData>();
            ptds.Add(ptd);
            // No existing data is supplied, so the result is built only from this one session.
            var summarizer = new Zentevik.Obtedex.TherapySummarization.PTD.PTDSummarizer(timeZoneOffset, startOfDayHour, ptds, null);
            return summarizer.Summarize();
        }

        /// <summary>
        /// Used to Summarize a collection of ptd data for the application
        /// </summary>
        /// <param name="timeZoneOffset">The user's time zone offset</param>
        /// <param name="startOfDayHour">The user's 'start of the therapy day' hour</param>
        /// <param name="ptds">The ptd session data</param>
        /// <returns>The new summarized pstd for the user</returns>
        public static PSTD.SummarizationReturnStatus Summarize(double timeZoneOffset, int startOfDayHour, IList<PD.PatientTherapyDeviceData> ptds)
        {
            // Same as the four-argument overload with existing data set to null.
            var summarizer = new Zentevik.Obtedex.TherapySummarization.PTD.PTDSummarizer(timeZoneOffset, startOfDayHour, ptds, null);
            return summarizer.Summarize();
        }

        /// <summary>
        /// Used to Summarize a collection of ptd data for the application
        /// </summary>
        /// <param name="timeZoneOffset">The user's time zone offset</param>
        /// <param name="startOfDayHour">The user's 'start of the therapy day' hour</param>
        /// <param name="ptds">The ptd session data</param>
        /// <returns>The new summarized pstd for the user (only returns SummarizedDay instances in the PSTD list of days.</returns>
        public static PSTD.SummarizeDetailedDaysReturnStatus SummarizeDetailedDays(double timeZoneOffset, int startOfDayHour, IList<PD.PatientTherapyDeviceData> ptds)
        {
            var summarizer = new Zentevik.Obtedex.TherapySummarization.PTD.PTDSummarizer(timeZoneOffset, startOfDayHour, ptds, null);
            // Calls SummarizeDetailedDays rather than Summarize, and returns its own status type.
            return summarizer.SummarizeDetailedDays();
        }
    }
}
