/*
 * Lists export formats numbered from one, so the default value zero matches no member.
 */
namespace TorvaTor
{
    public enum ReportExportEnum
    {
        XLS = 1,
        HTML = 2,
        PDF = 3,
        RTF = 4,
        TXT = 5,
        TIF = 6
    }
}
