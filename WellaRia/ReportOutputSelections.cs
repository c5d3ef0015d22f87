/*
 * Holds a report's export choice (whether to save to a file, in which format and at what path),
 * and can copy it to another instance or reset it to its defaults.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.IO;
using WelleFen;

namespace WellaRia
{
    [Serializable]
    public class ReportOutputSelections
    {
        public ReportOutputSelections()
        {
            Reset();
        }
        public void CopyTo(ReportOutputSelections target)
        {
            Debug.AssertIfNull(target, "target");
            target.SaveToFile = this.SaveToFile;
            target.Format = this.Format;
            target.Path = this.Path;
        }
        public void Reset()
        {
            this.SaveToFile = false;
            this.Format = ReportExportFormatEnum.CSV;
            this.Path = "";
        }
        public bool SaveToFile;
        public ReportExportFormatEnum Format;
        public string Path;
        /// <summary>
        /// Only a null Path fails; an empty Path, as Reset sets it, counts as valid.
        /// </summary>
        public bool IsValid()
        {
            return !(this.Path == null);
        }
    }
}
