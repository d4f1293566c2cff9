namespace TalnoVex
{
    /// <summary>
    /// Log flags tested against BoardConfig.LogLevel; the values are the TALNOVEX_LOG_* bits of Constants.
    /// </summary>
    public enum LogLevel : byte
    {
        ERROR = Constants.TALNOVEX_LOG_ERROR,
        Exception = Constants.TALNOVEX_LOG_ERROR,
        SPI = Constants.TALNOVEX_LOG_COMMANDS,
        RESPONSE = Constants.TALNOVEX_LOG_RESPONSE,
        FctTrace = Constants.TALNOVEX_LOG_COMMENT,
        DEBUG = Constants.TALNOVEX_LOG_DEBUG
    }

    /// <summary>
    /// Log flags of the ADC/detector messages (IC801Detector).
    /// </summary>
    internal static class LOGGING
    {
        internal const byte IC801ADC_ERROR = Constants.TALNOVEX_LOG_ERROR;
        internal const byte IC801ADC_WARNING = Constants.TALNOVEX_LOG_WARNING;
        internal const byte IC801ADC_MESSAGE = Constants.TALNOVEX_LOG_ADC;
        internal const byte IC801ADC_COMMENT = Constants.TALNOVEX_LOG_COMMENT;
        internal const byte IC801ADC_FETCHDETEC = Constants.TALNOVEX_LOG_DEBUG;
    }

    /// <summary>
    /// Log level bits by bit number: BIT1 warnings, BIT6 comments.
    /// </summary>
    internal static class LogController
    {
        internal const byte BIT1 = 0x02;
        internal const byte BIT6 = 0x40;
    }
}
