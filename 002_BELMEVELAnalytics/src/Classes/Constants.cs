namespace BELMEVEL.Analytics
{
    public static class Constants
    {
        /// <summary>
        /// Caption of a column whose header is left blank.
        /// </summary>
        public const string Space = " ";

        /// <summary>
        /// AnalysisObject_HistoryType values: 0 keeps all history (no retention chosen), 2 keeps none.
        /// </summary>
        public enum HistoryTypes
        {
            NoneSelected = 0,
            TransTimeDimension = 2
        }
    }
}
