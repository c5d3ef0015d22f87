/*
 * Shows each tax as a list row with its name, type, annual maximum and lifetime maximum, and lets
 * the user add, edit and delete taxes. Init stores a closed connection that every database step
 * opens and closes itself, so Init must run before Requery, DeleteObject or the edit dialogs.
 * Requery reloads the list and keeps the selection near where it was. Delete and edit act on the
 * selected row's TaxSelect, which is kept in the item's Tag.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using WellaRia;
using PrisaTia;
using WelleFen;

namespace SysaTo
{
	/// <summary>
	/// Summary description for ctlDeductions.
	/// </summary>
	public class ctlDeductions : ctlAxDetail
	{
		private SqlConnection m_oConnection;
		private System.Windows.Forms.ColumnHeader colTax;
		/// <summary>
		/// Holds the ID of the tax last opened for editing; only EditObject sets it.
		/// </summary>
		private int m_oTaxID;
		private System.Windows.Forms.ColumnHeader colAnnualMaximum;
		private System.Windows.Forms.ColumnHeader colType;
		private System.Windows.Forms.ColumnHeader colLifetimeMaximum;
		private System.ComponentModel.Container components = null;

		public ctlDeductions()
		{
			InitializeComponent();
		}

		#region Dispose

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.colTax = new System.Windows.Forms.ColumnHeader();
			this.colAnnualMaximum = new System.Windows.Forms.ColumnHeader();
			this.colType = new System.Windows.Forms.ColumnHeader();
			this.colLifetimeMaximum = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// lvItems
			// 
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.colTax,
																					  this.colType,
																					  this.colAnnualMaximum,
																					  this.colLifetimeMaximum});
			this.lvItems.Size = new System.Drawing.Size(464, 376);
			// 
			// btnDelete
			// 
			this.btnDelete.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
			this.btnDelete.Enabled = true;
			this.btnDelete.Location = new System.Drawing.Point(472, 72);
			// 
			// btnEdit
			// 
			this.btnEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
			this.btnEdit.Enabled = true;
			this.btnEdit.Location = new System.Drawing.Point(472, 40);
			// 
			// btnAdd
			// 
			this.btnAdd.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
			this.btnAdd.Location = new System.Drawing.Point(472, 8);
			// 
			// colTax
			// 
			this.colTax.Text = "Tax";
			this.colTax.Width = 240;
			// 
			// colAnnualMaximum
			// 
			this.colAnnualMaximum.Text = "Annual Maximum";
			this.colAnnualMaximum.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.colAnnualMaximum.Width = 180;
			// 
			// colType
			// 
			this.colType.Text = "Type";
			this.colType.Width = 180;
			// 
			// colLifetimeMaximum
			// 
			this.colLifetimeMaximum.Text = "Lifetime Maximum";
			this.colLifetimeMaximum.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.colLifetimeMaximum.Width = 180;
			// 
			// ctlDeductions
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnDelete,
																		  this.btnEdit,
																		  this.btnAdd,
																		  this.lvItems});
			this.Name = "ctlDeductions";
			this.Size = new System.Drawing.Size(568, 376);
			this.ResumeLayout(false);

		}
		#endregion

		#region Init and Requery methods

		public void Init( SqlConnection closedConnection )
		{
			m_oConnection = closedConnection;
		}
		public void Requery()
		{
			m_oConnection.Open();
			try
			{
				Requery( m_oConnection );
			}
			finally
			{
				m_oConnection.Close();
			}
		}
		public void Requery( SqlConnection openConnection )
		{
			Requery( Taxes.List( openConnection ) );
		}
		/// <summary>
		/// The old selected position is kept: if row 5 was selected and the new list has 3 taxes,
		/// row 2 is selected. With no taxes nothing is selected, and with no earlier selection the
		/// first row is.
		/// </summary>
		public void Requery( Tax[] Taxes )
		{
			// Get the index
			int selectedIndex = lvItems.SelectedItems.Count > 0 ?
				lvItems.SelectedIndices[0] : 0;

			lvItems.Items.Clear();

			TaxSelect oItem;
			ListViewItem oLvitem;
			foreach( Tax oTax in Taxes )
			{
				// Each Tax must really be a TaxSelect, or this cast throws InvalidCastException.
				oItem = (TaxSelect)oTax;
				oLvitem = lvItems.Items.Add( oItem.TaxName );
				// DeleteObject and EditObject read the tax back from this Tag.
				oLvitem.Tag = oItem;
				oLvitem.SubItems.Add( oItem.Type.ToString() );
				oLvitem.SubItems.Add ( oItem.AnnualMaximum.Value.ToString() );
				oLvitem.SubItems.Add ( oItem.LifetimeMaximum.Value.ToString() );

			}

			// Fix selection
			if ( selectedIndex >= lvItems.Items.Count )
			{
				selectedIndex = lvItems.Items.Count-1;
			}
			if ( selectedIndex >= 0 )
			{
				lvItems.Items[ selectedIndex ].Selected = true;
			}
		}
		#endregion
		#region Code for abstract methods

		protected override void DeleteObject()
		{
			// alert the user
			if( StandardMsgs.ConfirmDelete( this )  )
			{
				m_oConnection.Open();
				int id;
				ListViewItem itemSelected = SelectedItem;
				if( null != itemSelected )
				{
					TaxSelect item = (TaxSelect)itemSelected.Tag;
					id = item.TaxID;
				}
				else
				{
					// With nothing selected, -1 is passed to Taxes.Delete as the ID.
					id = -1;
				}
				try
				{
					Taxes.Delete( m_oConnection, id );
				}
				finally
				{
					m_oConnection.Close();
				}


				RemoveSelectedItemAndSelectNextItem();
				EnableDisableButtons();
			}

		}
		protected override void AddObject()
		{
			frmTaxSelect dialog = new frmTaxSelect();
			dialog.ShowDialog( this, m_oConnection );
			// The list reloads whatever the dialog result.
			Requery();
		}
		protected override void EditObject()
		{
			ListViewItem itemSelected = SelectedItem;
			if( null != itemSelected )
			{
				TaxSelect item = (TaxSelect)itemSelected.Tag;
				m_oTaxID = item.TaxID;
				// Each tax type opens its own dialog, and the list reloads only when that dialog
				// ends with OK. A type other than these three opens nothing.
				if ( item.Type == TaxTypeEnum.Fixed )
				{
					frmFixedTax dialog = new frmFixedTax();
					dialog.ShowDialog( this, m_oConnection, m_oTaxID );
					if (dialog.DialogResult == DialogResult.OK)
					{Requery();}
				}

				if ( item.Type == TaxTypeEnum.Marginal )
				{
					frmMarginalTax dialog = new frmMarginalTax();
					dialog.ShowDialog( this, m_oConnection, m_oTaxID );
					if (dialog.DialogResult == DialogResult.OK)
					{Requery();}
				}
				if ( item.Type == TaxTypeEnum.Graduated )
				{
					frmGraduatedTax dialog = new frmGraduatedTax();
					dialog.ShowDialog( this, m_oConnection, m_oTaxID );
					if (dialog.DialogResult == DialogResult.OK)
					{Requery();}
				}
				
			}
		}

		#endregion

		#region Event Handlers
		#endregion
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			AddObject();
		}
	}
}
