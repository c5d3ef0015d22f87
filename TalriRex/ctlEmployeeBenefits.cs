/*
 * Lists one employee's benefit enrollments in a list view and opens dialogs to add or edit them.
 * Init stores the shared Global and subscribes Requery to the benefits sync so changes made
 * elsewhere refresh the list; Dispose removes that subscription. Init also shows the Dependents
 * button only on server version 56 or later. The Requery overloads narrow step by step from an
 * employee ID to an open connection to a fetched array, and the last one rebuilds the rows while
 * keeping the selected position. Deleting only shows a message, while adding first creates a
 * benefit and then its enrollment for this employee.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace TalriRex
{
	public class ctlEmployeeBenefits : ctlAxDetail
	{
		private QuaroTo.Global m_oGlobal;

		/// <summary>
		/// Stays null until an ID is given through Requery(int); while it is null, the
		/// parameterless Requery does nothing.
		/// </summary>
		public WelleFen.NullableInt EmployeeID = new WelleFen.NullableInt();
		/// <summary>
		/// Supplies the default date for the enrollment dialog; it may be null, in which case the
		/// date passed stays null.
		/// </summary>
		private ReturnDateTimeDelegate m_fnGetSeniority;

		private System.Windows.Forms.ColumnHeader colBenefit;
		private System.Windows.Forms.ColumnHeader colProvider;
		private System.Windows.Forms.ColumnHeader colPlan;
		private System.Windows.Forms.ColumnHeader colCoverage;
		private System.Windows.Forms.ColumnHeader colEligibility;
		private System.Windows.Forms.ColumnHeader colNote;
		private System.Windows.Forms.ColumnHeader colIndividualNumber;
		private System.Windows.Forms.ColumnHeader colGroupNumber;
		private System.Windows.Forms.ColumnHeader colPremiums;
		private System.Windows.Forms.Button btnDependents;
		
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlEmployeeBenefits()
		{
			InitializeComponent();
		}

		public void Init(QuaroTo.Global global, ReturnDateTimeDelegate fnGetSeniority)
		{
			this.m_oGlobal = global;
			m_oGlobal.Syncs.BenefitsSync2.Subscribe(new VoidDelegate(this.Requery));

			int serverVersion;
			using (SqlConnection openConnection = m_oGlobal.OpenConnection())
			{
				serverVersion = WellaRia.Company.GetServerVersion(openConnection);
			}

			m_fnGetSeniority = fnGetSeniority;
			this.btnDependents.Visible = serverVersion >= 56;
		}

		/// <summary>
		/// Folds the read/write flags and the create/delete flags into one combined value; for
		/// example, Read plus Delete yields Read|Delete, with Write and Create left out.
		/// </summary>
		public void SetPermission(ReadWriteEnum ePermission, WriteCreateDeleteEnum cPermission)
		{
			ReadWriteCreateDeleteEnum combinedPermission = ReadWriteCreateDeleteEnum.None;
			if ((ePermission & ReadWriteEnum.Read) != 0)
			{
				combinedPermission |= ReadWriteCreateDeleteEnum.Read;
			}
			if ((ePermission & ReadWriteEnum.Write) != 0)
			{
				combinedPermission |= ReadWriteCreateDeleteEnum.Write;
			}
			if ((cPermission & WriteCreateDeleteEnum.Create) != 0)
			{
				combinedPermission |= ReadWriteCreateDeleteEnum.Create;
			}
			if ((cPermission & WriteCreateDeleteEnum.Delete) != 0)
			{
				combinedPermission |= ReadWriteCreateDeleteEnum.Delete;
			}

			base.SetPermission(combinedPermission);
		}

		public void Requery(int employeeID)
		{
			this.EmployeeID.ID = employeeID;
			this.Requery();
		}

		public override void Requery()
		{
			if (!EmployeeID.IsNull)
			{
				using (SqlConnection openConnection = m_oGlobal.OpenConnection())
				{
					Requery(openConnection, EmployeeID.ID);
				}
			}
		}

		public void Requery(SqlConnection openConnection, int employeeID)
		{
			bool bItemsNeedFilled;
			EmployeeBenefitSelect[] Benefits = WellaRia.BenefitFilter.Employee(
				employeeID).List(openConnection, out bItemsNeedFilled);
			this.Requery(Benefits);
		}

		public void Requery(EmployeeBenefitSelect[] Benefits)
		{
			// When nothing is selected, the first row is selected after the reload.
			int selectedIndex = (lvItems.SelectedItems.Count > 0) ? lvItems.SelectedIndices[0] : 0;

			this.lvItems.Items.Clear();
			foreach(EmployeeBenefitSelect item in Benefits)
			{
				ListViewItem newItem = this.lvItems.Items.Add(item.Benefit);
			
				// Sub-items follow the column order set in InitializeComponent: eligibility and
				// enrollment, provider, plan, coverage, individual and group policy numbers,
				// premiums, note.
				newItem.SubItems.Add(item.Enrollment);
				newItem.SubItems.Add(item.Provider);
				newItem.SubItems.Add(item.Plan);
				newItem.SubItems.Add(item.Coverage);
				newItem.SubItems.Add(item.IndividualPolicyNumber);
				newItem.SubItems.Add(item.GroupPolicyNumber);
				
				string PremiumText;
				// A zero premium shows as None, so an employee premium of 0 and an employer
				// premium of 12.5 display as None / 12.50.
				if (item.EmployeePremium == 0)
				{
					PremiumText = "None";
				} 
				else 
				{
					PremiumText = item.EmployeePremium.ToString("0.00");
				}
				PremiumText += " / ";
				if (item.EmployerPremium == 0)
				{
					PremiumText += "None";
				}
				else
				{
					PremiumText += item.EmployerPremium.ToString("0.00");
				}

				newItem.SubItems.Add(PremiumText);
				newItem.SubItems.Add(StringUtilities.CleanNote(item.Note));

				// EditObject reads the record back from Tag.
				newItem.Tag = item;
			}

			// Resets the highlighting for the newly inserted/updated item.
			if (selectedIndex >= this.lvItems.Items.Count)
			{
				selectedIndex = this.lvItems.Items.Count - 1;
			}
			if (selectedIndex >= 0)
			{
				this.lvItems.Items[selectedIndex].Selected = true;
			}

			this.EnableDisableButtons();
		}

		protected override void DeleteObject()
		{
			// Nothing is deleted here; the message points the user to the main Benefits list
			// instead.
			StandardMsgs.Inform(this, "Deleting this benefit will delete related enrollment information from every employee. If this employee is not enrolled in the benefit then double-click it and clear the enrollment date. To delete the benefit and all related enrollment, click Benefits > List on the main menu. Select the benefit and click DELETE.", "About Deleting Benefits");
		}

		protected override void AddObject()
		{
			using (TalriRex.frmBenefit frm = new TalriRex.frmBenefit())
			{
				frm.ShowDialogForInsert(this, m_oGlobal);
				if (frm.Saved) 
				{
					// The ID and name are copied before the benefit form is disposed and are then
					// used to open the enrollment form for this employee.
					int benefitID = frm.BenefitID.ID;
					string benefitName = frm.Benefit;
					frm.Dispose();

					using (TalriRex.frmEmployeeBenefit frmEB = new TalriRex.frmEmployeeBenefit())
					{
						NullableDate formInitializationBenefitDate = NullableDate.Null;
						if (m_fnGetSeniority != null)
						{
							formInitializationBenefitDate.Date = m_fnGetSeniority();
						}
					
						frmEB.ShowDialogForInsert(this, m_oGlobal, 
							EmployeeID.ID,
							benefitID,
							benefitName,
							formInitializationBenefitDate);
						if (frmEB.Saved) 
						{
							Requery();
						}
					}
				}
			}
		}

		protected override void EditObject()
		{
			ListViewItem lvItem = this.SelectedItem;
			// The tag holds the EmployeeBenefitSelect stored by Requery, which gives the employee
			// and benefit IDs for the edit dialog.
			EmployeeBenefitSelect b = (WellaRia.EmployeeBenefitSelect)lvItem.Tag;

			using (TalriRex.frmEmployeeBenefit frmEB = new TalriRex.frmEmployeeBenefit())
			{
				NullableDate formInitializationBenefitDate = NullableDate.Null;
				if (m_fnGetSeniority != null)
				{
					formInitializationBenefitDate.Date = m_fnGetSeniority();
				}

				frmEB.ShowDialogForUpdate(this, m_oGlobal,
					b.EmployeeID,
					b.BenefitID,
					formInitializationBenefitDate);
				if (frmEB.Saved) 
				{
					Requery();
				}
			}
		}

		private void btnDependents_Click(object sender, System.EventArgs e)
		{
			using (frmEmployeeDependents frm = new frmEmployeeDependents())
			{
				frm.ShowDialog(this, m_oGlobal, EmployeeID.ID);
			}
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if (this.m_oGlobal != null)
				{
					// A new delegate for the same instance and method compares equal to the one
					// subscribed in Init.
					this.m_oGlobal.Syncs.BenefitsSync2.Unsubscribe(new VoidDelegate(this.Requery));
				}
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.colBenefit = new System.Windows.Forms.ColumnHeader();
			this.colProvider = new System.Windows.Forms.ColumnHeader();
			this.colPlan = new System.Windows.Forms.ColumnHeader();
			this.colCoverage = new System.Windows.Forms.ColumnHeader();
			this.colEligibility = new System.Windows.Forms.ColumnHeader();
			this.colIndividualNumber = new System.Windows.Forms.ColumnHeader();
			this.colNote = new System.Windows.Forms.ColumnHeader();
			this.colGroupNumber = new System.Windows.Forms.ColumnHeader();
			this.colPremiums = new System.Windows.Forms.ColumnHeader();
			this.btnDependents = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvItems
			// 
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					   this.colBenefit,
																					   this.colEligibility,
																					   this.colProvider,
																					   this.colPlan,
																					   this.colCoverage,
																					   this.colIndividualNumber,
																					   this.colGroupNumber,
																					   this.colPremiums,
																					   this.colNote});
			this.lvItems.Size = new System.Drawing.Size(336, 288);
			// 
			// btnDelete
			// 
			this.btnDelete.Enabled = true;
			
			this.btnDelete.Location = new System.Drawing.Point(344, 64);
			this.btnDelete.Size = new System.Drawing.Size(104, 24);
			this.btnDelete.TabIndex = 4;
			// 
			// btnEdit
			// 
			
			this.btnEdit.Enabled = true;
			this.btnEdit.Location = new System.Drawing.Point(344, 32);
			this.btnEdit.Size = new System.Drawing.Size(104, 24);
			this.btnEdit.TabIndex = 3;
			// 
			// btnAdd
			// 
			
			
			this.btnAdd.Location = new System.Drawing.Point(344, 0);
			this.btnAdd.Size = new System.Drawing.Size(104, 24);
			this.btnAdd.Text = "Add &Insurance...";
			// 
			// panel1
			// 
			
			
			this.panel1.Size = new System.Drawing.Size(336, 288);
			// 
			// colBenefit
			// 
			this.colBenefit.Text = "Benefit";
			this.colBenefit.Width = 120;
			// 
			// colProvider
			// 
			this.colProvider.Text = "Provider";
			this.colProvider.Width = 120;
			// 
			// colPlan
			// 
			this.colPlan.Text = "Plan";
			this.colPlan.Width = 120;
			// 
			// colCoverage
			// 
			this.colCoverage.Text = "Coverage";
			this.colCoverage.Width = 120;
			// 
			// colEligibility
			// 
			this.colEligibility.Text = "Eligibility & Enrollment";
			this.colEligibility.Width = 180;
			// 
			// colIndividualNumber
			// 
			this.colIndividualNumber.Text = "Ind Policy #";
			this.colIndividualNumber.Width = 90;
			// 
			// colNote
			// 
			this.colNote.Text = "Note";
			this.colNote.Width = 240;
			// 
			// colGroupNumber
			// 
			this.colGroupNumber.Text = "Group Policy #";
			this.colGroupNumber.Width = 90;
			// 
			// colPremiums
			// 
			this.colPremiums.Text = "Premiums (Employee / Employer)";
			this.colPremiums.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.colPremiums.Width = 176;
			// 
			// btnDependents
			// 
			this.btnDependents.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDependents.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnDependents.Location = new System.Drawing.Point(344, 264);
			this.btnDependents.Name = "btnDependents";
			this.btnDependents.Size = new System.Drawing.Size(104, 23);
			this.btnDependents.TabIndex = 12;
			this.btnDependents.Text = "&Dependents...";
			this.btnDependents.Click += new System.EventHandler(this.btnDependents_Click);
			// 
			// ctlEmployeeBenefits
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panel1,
																		  this.btnDelete,
																		  this.btnEdit,
																		  this.btnAdd,
																		  this.lvItems,
																		  this.btnDependents});
			this.Name = "ctlEmployeeBenefits";
			this.Size = new System.Drawing.Size(448, 288);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
