/*
 * Supplies fixed user-interface text; GetString currently returns the same hint for every report
 * value.
 */
namespace WellaRia
{
  public class LocalizedStrings
  {
    public static string GetString(ReportEnum report)
    {
      string tResult;
      // Only the default branch exists, so every ReportEnum value falls through to it.
      switch (report)
      {
        default:
          tResult = "Click an employee's name to edit his time and leave.";
          break;
      }

      return tResult;
    }

    public static string GetTip_ReportViewer()
    {
      return "When you open a report, a new menu item labeled 'Save/E-mail Report' appears on the far right side of the menu bar. Click that menu item to save this report as a PDF, CSV, Text, Excel or TIFF file.";
    }
  }
}
