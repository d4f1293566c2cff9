namespace MILEDEX.SeriesBase
{
    /// <summary>
    /// Status of a measured point, stored as an int in the database (MeasurementStatus). The
    /// export code writes it as text (RennodexXML SAMPLE_STATUS_CODE_*).
    /// </summary>
    public enum SampleStatusCode
    {
        undefined,
        measurement_OK,
        under_detection_limit,
        above_linearity_limit,
        measurement_failed,
        above_measuring_max,
        below_reportable_range,
        above_reportable_range,
        outside_reportable_range,
        MANUALLY_DISCARDED,
        NotDone,
        ReRun,
        EmptyVial
    }
}
