/*
 * Presents a group box of four radio buttons for picking how a leave analysis is sorted, and
 * exposes the choice as a LeaveAnalysisSortBy value through the Value property. Because the
 * buttons share one container, checking one clears the others, so the getter reads whichever is
 * checked and the setter checks the matching one. The host can replace three of the button
 * captions through the label properties, but not the Lost Hours caption. Name is checked when the
 * control is built, so Value reads Name until another choice is made.
 */
using System;
using WellaRia;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ZenlaBex
{
    public class ctlLeaveAnalysisSort : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton radName;
        private System.Windows.Forms.RadioButton radIncidents;
        private System.Windows.Forms.RadioButton radBradford;
        private System.Windows.Forms.RadioButton radLostHours;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public ctlLeaveAnalysisSort()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Reads or writes the sort choice by mapping each enum member to one radio button; either
        /// direction throws ApplicationException for a case it does not cover.
        /// </summary>
        public LeaveAnalysisSortBy Value
        {
            get
            {
                // Buttons are tested in Name, Incidents, Bradford, Lost Hours order; since at most
                // one button in the group is checked at a time, the order only decides the outcome
                // when none is checked, which reaches the throw.
                if(radName.Checked)
                {
                    return LeaveAnalysisSortBy.Name;
                }
                else if(radIncidents.Checked)
                {
                    return LeaveAnalysisSortBy.Incidents;
                }
                else if(radBradford.Checked)
                {
                    return LeaveAnalysisSortBy.Bradford;
                }
                else if(radLostHours.Checked)
                {
                    return LeaveAnalysisSortBy.LostHours;
                }
                else
                {
                    throw new ApplicationException("Unhandeled option in get value.");
                }
            }
            set
            {
                // Setting Checked on the chosen button unchecks its siblings in the group box, so
                // no explicit clearing of the other buttons is needed.
                switch(value)
                {
                    case LeaveAnalysisSortBy.Name:
                        radName.Checked = true;
                        break;
                    case LeaveAnalysisSortBy.Bradford:
                        radBradford.Checked = true;
                        break;
                    case LeaveAnalysisSortBy.Incidents:
                        radIncidents.Checked = true;
                        break;
                    case LeaveAnalysisSortBy.LostHours:
                        radLostHours.Checked = true;
                        break;
                    default:
                        // An integer cast to LeaveAnalysisSortBy that names no member lands here,
                        // and the message shows its numeric value, for example 7.
                        throw new ApplicationException("Unhandeled set case "+((int)value));
                }
            }
        }
        /// <summary>
        /// Changes only the caption shown to the user; Value still maps this button to Incidents
        /// whatever the text says.
        /// </summary>
        public string IncidentsLabel
        {
            get
            {
                return this.radIncidents.Text;
            }
            set
            {
                radIncidents.Text = value;
            }
        }
        public string NameLabel
        {
            get
            {
                return this.radName.Text;
            }
            set
            {
                radName.Text = value;
            }
        }
        public string BradfordLabel
        {
            get
            {
                return this.radBradford.Text;
            }
            set
            {
                radBradford.Text = value;
            }
        }
        
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radBradford = new System.Windows.Forms.RadioButton();
            this.radIncidents = new System.Windows.Forms.RadioButton();
            this.radLostHours = new System.Windows.Forms.RadioButton();
            this.radName = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                    this.radBradford,
                                                                                    this.radIncidents,
                                                                                    this.radLostHours,
                                                                                    this.radName});
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(152, 128);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Sort results by...";
            // 
            // radBradford
            // 
            this.radBradford.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right));
            this.radBradford.Location = new System.Drawing.Point(8, 96);
            this.radBradford.Name = "radBradford";
            this.radBradford.Size = new System.Drawing.Size(136, 24);
            this.radBradford.TabIndex = 40;
            this.radBradford.Text = "Bradford Factor";
            // 
            // radIncidents
            // 
            this.radIncidents.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right));
            this.radIncidents.Location = new System.Drawing.Point(8, 72);
            this.radIncidents.Name = "radIncidents";
            this.radIncidents.Size = new System.Drawing.Size(136, 24);
            this.radIncidents.TabIndex = 30;
            this.radIncidents.Text = "Incidients per Person";
            // 
            // radLostHours
            // 
            this.radLostHours.Location = new System.Drawing.Point(8, 48);
            this.radLostHours.Name = "radLostHours";
            this.radLostHours.TabIndex = 20;
            this.radLostHours.Text = "Lost Hours";
            // 
            // radName
            // 
            this.radName.Checked = true;
            this.radName.Location = new System.Drawing.Point(8, 24);
            this.radName.Name = "radName";
            this.radName.TabIndex = 10;
            this.radName.TabStop = true;
            this.radName.Text = "Name";
            // 
            // ctlLeaveAnalysisSort
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.groupBox1});
            this.Name = "ctlLeaveAnalysisSort";
            this.Size = new System.Drawing.Size(152, 128);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
