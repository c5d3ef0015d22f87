using System.Windows.Forms;
using WelleFen;

namespace PrisaTia
{
    /// <summary>
    /// MDI child form that opens maximized when the parent's right edge is at or left of screen
    /// x=1024, or when the parent's children were maximized under large fonts.
    /// </summary>
    public class FormDPI : Form
    {
        public new void Show()
        {
            // Forms outside MDI skip all of the sizing logic.
            if (this.MdiParent == null)
            {
                base.Show();
                return;
            }

            bool fMaximize = WindowUtilities.RestoreAllMaximizedMDIChildrenIfBigFontsAreUsed(this.MdiParent);
            if (this.MdiParent != null)
            {
                if (this.MdiParent.PointToScreen(new System.Drawing.Point(this.MdiParent.Width, 0)).X <= 1024)
                {
                    fMaximize = true;
                }
            }

            // Shown before sizing, so the fill and the maximize apply to a form that already has a
            // window.
            base.Show();
            // Mono shows a closed (hidden) window again where it lay, under the windows opened since, though it
            // counts it as in front; sent back first, it is brought to the front.
            this.SendToBack();
            this.BringToFront();
            if (fMaximize)
            {
                WindowUtilities.FillMDIParent(this);
                this.WindowState = FormWindowState.Maximized;
            }
            else
            {
                WindowUtilities.InsureMDIChildVisible(this);
            }
        } // Show
    } // FormDPI
}
