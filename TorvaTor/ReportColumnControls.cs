using DataDynamics.ActiveReports;
using System.Data;
using WellaRia;
namespace TorvaTor
{
    //Holds local reference to objects created on report layout screen
    //to have copy of field created on screen for every row of detail
    //to sum and prepare totals
    public class ReportColumnControls
    {
        /// <summary>
        /// Display flags for this column; each LayoutColumnFlagEnum value is one option chosen on
        /// the layout screen.
        /// </summary>
        public LayoutColumnFlagEnum Options;

        public  TextBox TextBoxTotal;
        public  TextBox TextBoxSubTotal;
        public  Label Label;
        public  TextBox TextBox;
        
        public  CheckBox CheckBox;
        public  DataColumn Column;
        public float Width;
        /// <summary>
        /// Gap added beside the column in report units, defaulting to 0.064 unless set.
        /// </summary>
        public float ColumnSpacer = 0.064f;

        public object Tag;
    }
}
