/*
 * Declares a contract for exporting a report to a path in a chosen format.
 */
namespace TorvaTor
{
    public interface IReportExport
    {
        bool Export(ReportExportEnum format, string path);
    }
}
