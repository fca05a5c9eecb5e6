/*
 * Common report parameters that BaseReportData adds to an event. The names are written as the
 * parameter keys (ToString), so they are spelt as the reports expect.
 */
public enum ReportType
{
    abslevel,
    Installdays,
    maxpay,
    playerTag
}
