/*
 * Reads a comma-separated file into the public Tokens array and lists the values of its first row,
 * numbered from 1, one per file column. Requery must run before the list can be used. Pressing the
 * mouse on an entry starts a move drag that carries the column's text and zero-based position as a
 * ListItem.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.IO;
using PrisaTia;
using WelleFen;
using WellaRia;
using TorreRix;


namespace PelreTia
{
	/// <summary>
	/// Summary description for ctlEmployeeImportListLeft.
	/// </summary>
	public class ctlEmployeeImportListLeft : PrisaTia.ctlAxDetail
	{
    private System.Windows.Forms.ColumnHeader colFileColumn;
    private System.Windows.Forms.ColumnHeader colFileData;
    public string[][] Tokens;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlEmployeeImportListLeft()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

    /// <summary>
    /// The whole file is read into memory before parsing. The reader is closed even when reading or
    /// parsing fails, and a ParseException is rethrown as a FriendlyException with the same
    /// message.
    /// </summary>
    public void Requery(string path)
    {
      // read all lines from file
      ArrayList lines = new ArrayList();
      TextReader reader = new StreamReader(path);
      string currentLine;
      try
      {
        currentLine = reader.ReadLine();
        while (currentLine != null)
        {
          lines.Add(currentLine);
          currentLine = reader.ReadLine();
        }
        Tokens = Parser.ParseCSV((string[]) lines.ToArray(typeof(string)), ',');
      }
      catch (ParseException e)
      {
        throw new FriendlyException(e.Message);
      }
      finally
      {
        reader.Close();
      }
      // update list
      lvItems.Items.Clear();
      // Display numbers start at 1, while a drag sends the zero-based index, so the entry shown as
      // 3 is dragged as index 2.
      int i = 1;
      ListViewItem lvItem;
      foreach (string value in Tokens[0])
      {
        lvItem = lvItems.Items.Add(i.ToString());
        lvItem.SubItems.Add(value);
        i++;
      }
    }

    private void lvItems_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      // GetItemAt returns null when the press is not on an entry, and then no drag starts.
      ListViewItem lvItem = lvItems.GetItemAt(e.X, e.Y);
      if (lvItem != null)
      {
        ListItem listItem = new ListItem(lvItem.SubItems[1].Text, lvItems.Items.IndexOf(lvItem));
        DoDragDrop(listItem, DragDropEffects.Move);
      }
    }

    private void lvItems_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
    {
      // Every drag entering the list is shown as a move, whatever data it carries.
      e.Effect = DragDropEffects.Move;
    }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.colFileColumn = new System.Windows.Forms.ColumnHeader();
			this.colFileData = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// lvItems
			// 
			this.lvItems.AllowDrop = true;
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																																							this.colFileColumn,
																																							this.colFileData});
			this.lvItems.HideSelection = true;
			this.lvItems.Size = new System.Drawing.Size(304, 440);
			this.lvItems.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lvItems_MouseDown);
			this.lvItems.DragEnter += new System.Windows.Forms.DragEventHandler(this.lvItems_DragEnter);
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(328, 134);
			this.btnDelete.Anchor = AnchorStyles.None;
			this.btnDelete.Visible = false;
			// 
			// btnEdit
			// 
			this.btnEdit.Location = new System.Drawing.Point(344, 102);
			this.btnEdit.Anchor = AnchorStyles.None;
			this.btnEdit.Visible = false;
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(336, 70);
			this.btnAdd.Anchor = AnchorStyles.None;
			this.btnAdd.Visible = false;
			// 
			// colFileColumn
			// 
			this.colFileColumn.Text = "File Column #";
			this.colFileColumn.Width = 80;
			// 
			// colFileData
			// 
			this.colFileData.Text = "First Row in File";
			this.colFileData.Width = 180;
			// 
			// ctlEmployeeImportListLeft
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {this.btnDelete,
                                                                 this.btnEdit,
                                                                 this.btnAdd,
                                                                 this.lvItems});
			this.Name = "ctlEmployeeImportListLeft";
			this.Size = new System.Drawing.Size(304, 440);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
