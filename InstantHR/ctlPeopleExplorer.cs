/*
 * Shows people in a tree grouped by the view picked in the selector combo, and opens, terminates
 * or deletes the person chosen in it. Requery cancels any load still running, remembers the
 * selected person ID and starts AsyncRequery.Work on a worker thread, which queries the database
 * and builds detached TreeNode objects. timerRequery then polls on the UI thread, moving the
 * finished nodes into tvNav in chunks of 200 and scrolling back to the remembered person.
 * m_oPersonNodeHash, filled by the worker, lets a deleted person's node be removed without a
 * reload. Init must run before any requery, because it supplies m_oGlobal and the callbacks.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace InstantHR
{
	/// <summary>
	/// Implements IRequeryUserField through Requery(UserFieldEnum, RequeryUserFieldReasonEnum),
	/// which reacts only to division changes.
	/// </summary>
	public class ctlPeopleExplorer : System.Windows.Forms.UserControl, IPeopleExplorer, IRequeryUserField
	{
		private System.Windows.Forms.PictureBox picRefresh;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.TreeView tvNav;
		private System.Windows.Forms.PictureBox picX;
		private System.Windows.Forms.ImageList imageList2;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip toolTip1;
		/// <summary>
		/// Set by Init; receives a person ID and the tab to open, called only from
		/// OpenSelection(PersonTabEnum).
		/// </summary>
		private IntPersonTabDelegate m_fnOpenPerson;
		/// <summary>
		/// Set by Init and called when the close button is clicked.
		/// </summary>
		private VoidDelegate m_fnHide;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private Global m_oGlobal;
		private System.Windows.Forms.MenuItem mnuOpen;
		private System.Windows.Forms.MenuItem mnuDelete;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem mnuPersonalInfo;
		private System.Windows.Forms.MenuItem mnuTimecards;
		private System.Windows.Forms.MenuItem mnuEquipment;
		private System.Windows.Forms.MenuItem mnuCommunications;
		private System.Windows.Forms.MenuItem mnuPreviousEmployers;
		private System.Windows.Forms.MenuItem mnuOther;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem mnuOpenFolder;
		private System.Windows.Forms.MenuItem mnuEmployeeCopyFolder;
		private System.Windows.Forms.MenuItem mnuTerminate;
		/// <summary>
		/// Used by Terminate when the person has no visible frmPerson window open.
		/// </summary>
		private frmPeopleGrid m_oPeopleGrid;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.MenuItem mnuContact;
		private ctlSelectPersonView ctlSelectPersonView1;
		private System.Windows.Forms.MenuItem menuItem3;
		/// <summary>
		/// True while the tree may not match the data: set by Init, by a cancelled load and by a
		/// delete while hidden; cleared only when a load has been fully drawn.
		/// </summary>
		public bool Dirty;
		/// <summary>
		/// Maps a person key to its TreeNode. The same Hashtable is handed to every AsyncRequery,
		/// which clears it and refills it from the worker thread; a person listed under several
		/// groups maps to the node created last.
		/// </summary>
		private Hashtable m_oPersonNodeHash = new Hashtable();
		/// <summary>
		/// The load in progress; null when no load is running, and reset to null once its nodes are
		/// all drawn or its exception has been rethrown.
		/// </summary>
		private AsyncRequery m_oActiveAsyncRequery;
		private System.Windows.Forms.Timer timerRequery;
		/// <summary>
		/// Indexes into imageList2, so the order must match the images stored in its stream.
		/// </summary>
		private enum IconImagesEnum
		{
			Refresh,
			RefreshRaised,
			X,
			XRaised,
		}
		/// <summary>
		/// Indexes into imageList1, which tvNav uses for node icons.
		/// </summary>
		private enum TVImagesEnum 
		{
			ClosedFolder,
			OpenFolder,
			ClosedPeopleFolder,
			OpenPeopleFolder,
			Person
		}
		private System.Windows.Forms.Label lblRefreshing2;
		private System.Windows.Forms.Panel pnlRefreshing;
		private System.Windows.Forms.MenuItem mnuInsurance;

		public ctlPeopleExplorer()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Must follow InitializeComponent, which loads imageList2 from resources.
			picRefresh.Image = imageList2.Images[(int) IconImagesEnum.Refresh];
			picX.Image = imageList2.Images[(int) IconImagesEnum.X];
		}

		/// <summary>
		/// Stores the collaborators and subscribes to data-change notifications, but loads nothing;
		/// Dirty = true marks the tree as not yet loaded.
		/// </summary>
		public void Init(Global global, IntPersonTabDelegate fnOpenPerson, VoidDelegate fnHide, frmPeopleGrid gridForm)
		{
			m_oPeopleGrid = gridForm;
			m_fnHide = fnHide;
			m_fnOpenPerson = fnOpenPerson;
			m_oGlobal = global;
			Dirty = true;
			m_oGlobal.Syncs.DepartmentsSync.Subscribe(new VoidDelegate(RequeryIfDepartmentView));
			m_oGlobal.Syncs.LocationsSync.Subscribe(new VoidDelegate(RequeryIfLocationView));
			m_oGlobal.Syncs.UserFieldsSync.Subscribe(this);
			m_oGlobal.Syncs.PeopleSync.Subscribe(new RequeryPeopleDelegate(RequeryBecausePersonChanged));
			ctlSelectPersonView1.SetDivisionLabel(m_oGlobal.CompanySettings.DivisionLabel);
			
		}


		/// <summary>
		/// Reason and person are ignored; any change to people triggers the same size-limited
		/// reload.
		/// </summary>
		public void RequeryBecausePersonChanged(RequeryPeopleReasonEnum reason, ListItem person)
		{
			RequeryIfSmall();
		}

		/// <summary>
		/// Department changes only matter when folders are departments.
		/// </summary>
		public void RequeryIfDepartmentView()
		{
			if (View == PeopleViewEnum.DepartmentsEmployees)
			{
				RequeryIfSmall();
			}
		}

		public void RequeryIfLocationView()
		{
			if (View == PeopleViewEnum.LocationsEmployees)
			{
				RequeryIfSmall();
			}
		}


		public void RequeryIfDivisionView()
		{
			if (View == PeopleViewEnum.DivisionsEmployees)
			{
				RequeryIfSmall();
			}
		}
		


		/// <summary>
		/// Hiding the selector panel lets the tree fill the whole control and removes the context
		/// menu; showing it puts the tree back under the panel.
		/// </summary>
		public void SetSelectorVisible(bool visible)
		{
			panel1.Visible = visible;
			if (visible)
			{
				tvNav.Top = panel1.Bottom;
				tvNav.Height = Height - panel1.Height;
				tvNav.ContextMenu = contextMenu1;
			}
			else
			{
				tvNav.Top = 0;
				tvNav.Height = Height;
				tvNav.ContextMenu = null;
			}
		}

		public void Update(int ipersonID, string listAs, int departmentID, int locationID, int divisionID)
		{
			// Announces the new person to PeopleSync subscribers with a null first argument, then
			// reloads this tree if it is small.
			m_oGlobal.Syncs.PeopleSync.Requery(null, RequeryPeopleReasonEnum.AddedPerson, new ListItem(listAs, ipersonID));
			RequeryIfSmall();
		}

		/// <summary>
		/// tvNav.Nodes counts only root nodes, so in Departments view 30 departments holding 500
		/// employees still count as 30 and are reloaded.
		/// </summary>
		private void RequeryIfSmall()
		{
			// Requeries explorer tree if its less than 100 (i.e. not expensive)
			// If its expensive then the user can hit the refresh button themselves
			// if they feel so inclined.
			if (tvNav.Nodes.Count < 100)
			{
				Requery();
			}
		}
		
		public void Requery()
		{
			// Stays empty (no person to reselect) when nothing is selected.
			NullableInt anPersonToSelect = new NullableInt();
			
			// If were currently processing a requery, then cancel it and assume
			// that the person that were displaying when it started to requery is
			// the person we want to display now.
			if (m_oActiveAsyncRequery != null)
			{
				// The worker only checks Cancel between steps, so the old thread may run on
				// briefly; its results are never read because the field is replaced below.
				m_oActiveAsyncRequery.Cancel = true;
				// The tree may already be hidden or half rebuilt by the cancelled load, so the
				// person it was going to reselect is carried over instead.
				m_oActiveAsyncRequery.SelectedPerson.CopyTo(anPersonToSelect);
			}
			else
			{
				// Every node's Tag is a NullableInt; folder nodes carry an empty one.
				TreeNode oSelectedNode = tvNav.SelectedNode;
				if (oSelectedNode != null)
				{
					((NullableInt) oSelectedNode.Tag).CopyTo( anPersonToSelect);
				}
			}
			
			
			// Start the new requery
			m_oActiveAsyncRequery = new AsyncRequery(m_oGlobal.ConnectionString, View, anPersonToSelect, m_oPersonNodeHash);
			// Work builds TreeNode objects not attached to any control; they reach tvNav only on
			// the UI thread in timerRequery_Tick.
			System.Threading.Thread oThread = new System.Threading.Thread(new System.Threading.ThreadStart(m_oActiveAsyncRequery.Work));
			oThread.Start();
			Application.DoEvents();

			// The tree is hidden and the refreshing panel shown until the last chunk has been
			// added.
			tvNav.Visible = false;
			pnlRefreshing.Visible = true;
			// While waiting, each tick doubles the interval while it is at most 1000: 500, 1000,
			// then 2000, where it stays.
			timerRequery.Interval = 500; // To start off quick and then slow things down later
			timerRequery.Enabled = true;
			Application.DoEvents();
		}

		/// <summary>
		/// Runs on the UI thread; the only place results from AsyncRequery reach tvNav.
		/// </summary>
		private void timerRequery_Tick(object sender, System.EventArgs e)
		{
			// Cancel is only true here after the close button, since Requery always installs a
			// fresh object; the load is dropped and the tree flagged stale.
			if (Disposing || m_oActiveAsyncRequery == null || m_oActiveAsyncRequery.Cancel)
			{
				Dirty = true;
				timerRequery.Enabled = false;
			}
			// ====================  This asynchonous request has completed, so load its results into the tree
			else if (m_oActiveAsyncRequery.Completed)
			{
				// A worker exception is rethrown on the UI thread; the timer is stopped and the
				// field cleared first so the next tick does not throw it again.
				if (m_oActiveAsyncRequery.Exception != null)
				{
					Exception ex = m_oActiveAsyncRequery.Exception;
					timerRequery.Enabled = false;
					m_oActiveAsyncRequery = null;
					throw ex;
				}

				// CurrentNode 0 means no chunk added yet, so the old tree is cleared only now that
				// new data is ready, and later chunks come every 200 ms.
				if (m_oActiveAsyncRequery.CurrentNode == 0)
				{
					tvNav.Nodes.Clear();
					timerRequery.Interval = 200;
				}

				// Display as much of the TreeView section as possible.
				// Don't display it all at once because it take a long time and the user only interested in 1 or 2 nodes of it.
				if (m_oActiveAsyncRequery.CurrentNode >= m_oActiveAsyncRequery.Nodes.Count)
				{
					// Example with 450 root nodes: ticks add 0-199, 200-399 and 400-449,
					// CurrentNode reaches 600, and the next tick ends here; with 0 nodes the first
					// tick clears the tree and ends at once.
					timerRequery.Enabled = false;
					// VisibleNode is set only if the remembered person appeared in the new data;
					// EnsureVisible expands its parents and scrolls to it.
					if (m_oActiveAsyncRequery.VisibleNode != null)
					{
						m_oActiveAsyncRequery.VisibleNode.EnsureVisible();
					}
					m_oActiveAsyncRequery = null;
					
					// The label is changed for the slow first paint of the tree and restored
					// afterwards for the next load.
					string sPrevText = lblRefreshing2.Text;
					lblRefreshing2.Text = "Drawing tree...";
					lblRefreshing2.Refresh();
					Application.DoEvents();

					tvNav.Visible = true;
					Application.DoEvents();

					pnlRefreshing.Visible = false;
					lblRefreshing2.Text = sPrevText;
					Dirty = false;
				}
				else // Add another chunk to the tree
				{
					// Adds at most 200 root nodes per tick so the UI keeps responding between
					// ticks.
					int iCountToAdd = m_oActiveAsyncRequery.Nodes.Count - m_oActiveAsyncRequery.CurrentNode;
					if (iCountToAdd > 200)
					{
						iCountToAdd = 200;
					}
					
					tvNav.Nodes.AddRange( (TreeNode[])  m_oActiveAsyncRequery.Nodes.GetRange(m_oActiveAsyncRequery.CurrentNode, iCountToAdd).ToArray(typeof(TreeNode)) );
					
					// Advancing by 200 even when fewer were added still ends the load, because the
					// check above uses >=.
					m_oActiveAsyncRequery.CurrentNode += 200;
				}
			}
			else
			{
				// Still loading: slow polling down as described where the interval is first set.
				if (timerRequery.Interval <= 1000)
				{
					timerRequery.Interval *= 2;
				}
			}
			
			Application.DoEvents();
		}
		
		

		/// <summary>
		/// Reads the name and the current user's permission on one connection, asks for
		/// confirmation, then deletes on a second connection. Returns true only if the person was
		/// deleted; a missing permission or a No answer returns false.
		/// </summary>
		public bool DeleteAndRefresh(int personID)
		{
			bool bDeleted = false;
			string sName;
			CreateDeleteEnum eCreateDelete;
			using (SqlConnection oConn = m_oGlobal.OpenConnection())
			{
				sName = People.GetFullNameFromPersonID(oConn, personID);
				eCreateDelete = Permissions.GetPermissionOnObjectForCurrentUser(oConn, PermissionObjectCDEnum.Employees);
			}

			// CreateDeleteEnum is a flag set; only the Delete bit matters here.
			if ((eCreateDelete & CreateDeleteEnum.Delete) != 0)
			{
				DialogResult answer = StandardMsgs.Ask("Are you sure that you want to delete " + sName + "? If you answer YES then you will delete EVERY record and ALL history associated with the person.", "Confirm Delete");
				if (answer == DialogResult.Yes)
				{
					using (SqlConnection oConn = m_oGlobal.OpenConnection())
					{
						People.Delete(oConn, personID);
					}
					// Removes the node in place when possible instead of reloading the tree.
					DeletePersonNode(personID);
					// Lets other subscribers of PeopleSync know the person is gone; the name is
					// not needed for a delete.
					m_oGlobal.Syncs.PeopleSync.Requery(null, RequeryPeopleReasonEnum.DeletedPerson, new ListItem("", personID));
					bDeleted = true;
				}
			}
			else
			{
				StandardMsgs.Warn(this, "You lack delete permission on " + sName + ".", "Permission Denied");
			}
			return bDeleted;
		}

		/// <summary>
		/// The selector's integer value is cast straight to PeopleViewEnum, so its item values must
		/// equal the enum values.
		/// </summary>
		public PeopleViewEnum View
		{
			get
			{
				return (PeopleViewEnum) ctlSelectPersonView1.SelectedInt;
			}
			set
			{
				ctlSelectPersonView1.SelectedInt = (int) value;
			}
		}
		
		
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				// m_oGlobal is null only if Init never ran, and then there are no subscriptions to
				// release.
				if (m_oGlobal != null)
				{
					m_oGlobal.Syncs.DepartmentsSync.Unsubscribe(new VoidDelegate(RequeryIfDepartmentView));
					m_oGlobal.Syncs.LocationsSync.Unsubscribe(new VoidDelegate(RequeryIfLocationView));
					m_oGlobal.Syncs.UserFieldsSync.Unsubscribe(this);
				}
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
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ctlPeopleExplorer));
            this.tvNav = new System.Windows.Forms.TreeView();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.mnuOpen = new System.Windows.Forms.MenuItem();
            this.mnuOpenFolder = new System.Windows.Forms.MenuItem();
            this.mnuEmployeeCopyFolder = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.mnuCommunications = new System.Windows.Forms.MenuItem();
            this.mnuContact = new System.Windows.Forms.MenuItem();
            this.mnuPreviousEmployers = new System.Windows.Forms.MenuItem();
            this.mnuEquipment = new System.Windows.Forms.MenuItem();
            this.mnuInsurance = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.mnuOther = new System.Windows.Forms.MenuItem();
            this.mnuPersonalInfo = new System.Windows.Forms.MenuItem();
            this.mnuTimecards = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.mnuTerminate = new System.Windows.Forms.MenuItem();
            this.mnuDelete = new System.Windows.Forms.MenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.picRefresh = new System.Windows.Forms.PictureBox();
            this.picX = new System.Windows.Forms.PictureBox();
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.ctlSelectPersonView1 = new InstantHR.ctlSelectPersonView();
            this.timerRequery = new System.Windows.Forms.Timer(this.components);
            this.lblRefreshing2 = new System.Windows.Forms.Label();
            this.pnlRefreshing = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.pnlRefreshing.SuspendLayout();
            this.SuspendLayout();
            // 
            // tvNav
            // 
            this.tvNav.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.tvNav.ContextMenu = this.contextMenu1;
            this.tvNav.ImageList = this.imageList1;
            this.tvNav.Location = new System.Drawing.Point(0, 32);
            this.tvNav.Name = "tvNav";
            this.tvNav.Size = new System.Drawing.Size(464, 584);
            this.tvNav.TabIndex = 1;
            this.tvNav.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvNav_MouseDown);
            this.tvNav.DoubleClick += new System.EventHandler(this.OpenSelection);
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                         this.mnuOpen,
                                                                                         this.mnuOpenFolder,
                                                                                         this.mnuEmployeeCopyFolder,
                                                                                         this.menuItem1,
                                                                                         this.mnuCommunications,
                                                                                         this.mnuContact,
                                                                                         this.mnuPreviousEmployers,
                                                                                         this.mnuEquipment,
                                                                                         this.mnuInsurance,
                                                                                         this.menuItem3,
                                                                                         this.mnuOther,
                                                                                         this.mnuPersonalInfo,
                                                                                         this.mnuTimecards,
                                                                                         this.menuItem2,
                                                                                         this.mnuTerminate,
                                                                                         this.mnuDelete});
            // 
            // mnuOpen
            // 
            this.mnuOpen.Index = 0;
            this.mnuOpen.Text = "&Open Employee...";
            this.mnuOpen.Click += new System.EventHandler(this.OpenSelection);
            // 
            // mnuOpenFolder
            // 
            this.mnuOpenFolder.Index = 1;
            this.mnuOpenFolder.Text = "Open HR &Folder for Employee...";
            this.mnuOpenFolder.Click += new System.EventHandler(this.mnuOpenFolder_Click);
            // 
            // mnuEmployeeCopyFolder
            // 
            this.mnuEmployeeCopyFolder.Index = 2;
            this.mnuEmployeeCopyFolder.Text = "&Copy HR Folder Path for Employee...";
            this.mnuEmployeeCopyFolder.Click += new System.EventHandler(this.mnuEmployeeCopyFolder_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 3;
            this.menuItem1.Text = "-";
            // 
            // mnuCommunications
            // 
            this.mnuCommunications.Index = 4;
            this.mnuCommunications.Text = "&Communications and Reviews...";
            this.mnuCommunications.Click += new System.EventHandler(this.mnuCommunications_Click);
            // 
            // mnuContact
            // 
            this.mnuContact.Index = 5;
            this.mnuContact.Text = "Co&ntact Information...";
            this.mnuContact.Click += new System.EventHandler(this.mnuContact_Click);
            // 
            // mnuPreviousEmployers
            // 
            this.mnuPreviousEmployers.Index = 6;
            this.mnuPreviousEmployers.Text = "&Employment...";
            this.mnuPreviousEmployers.Click += new System.EventHandler(this.mnuPreviousEmployers_Click);
            // 
            // mnuEquipment
            // 
            this.mnuEquipment.Index = 7;
            this.mnuEquipment.Text = "E&quipment...";
            this.mnuEquipment.Click += new System.EventHandler(this.mnuEquipment_Click);
            // 
            // mnuInsurance
            // 
            this.mnuInsurance.Index = 8;
            this.mnuInsurance.Text = "&Insurance...";
            this.mnuInsurance.Click += new System.EventHandler(this.mnuInsurance_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 9;
            this.menuItem3.Text = "&Leave...";
            this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
            // 
            // mnuOther
            // 
            this.mnuOther.Index = 10;
            this.mnuOther.Text = "&Notes and More...";
            this.mnuOther.Click += new System.EventHandler(this.mnuOther_Click);
            // 
            // mnuPersonalInfo
            // 
            this.mnuPersonalInfo.Index = 11;
            this.mnuPersonalInfo.Text = "&Personal Information...";
            this.mnuPersonalInfo.Click += new System.EventHandler(this.mnuPersonalInfo_Click);
            // 
            // mnuTimecards
            // 
            this.mnuTimecards.Index = 12;
            this.mnuTimecards.Text = "&Timecards...";
            this.mnuTimecards.Click += new System.EventHandler(this.mnuTimecards_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 13;
            this.menuItem2.Text = "-";
            // 
            // mnuTerminate
            // 
            this.mnuTerminate.Index = 14;
            this.mnuTerminate.Text = "&Terminate...";
            this.mnuTerminate.Click += new System.EventHandler(this.mnuTerminate_Click);
            // 
            // mnuDelete
            // 
            this.mnuDelete.Index = 15;
            this.mnuDelete.Text = "&Delete";
            this.mnuDelete.Click += new System.EventHandler(this.mnuDelete_Click);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(19, 19);
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(204)), ((System.Byte)(255)));
            // 
            // picRefresh
            // 
            this.picRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picRefresh.Location = new System.Drawing.Point(400, 0);
            this.picRefresh.Name = "picRefresh";
            this.picRefresh.Size = new System.Drawing.Size(32, 30);
            this.picRefresh.TabIndex = 2;
            this.picRefresh.TabStop = false;
            this.toolTip1.SetToolTip(this.picRefresh, "Refresh");
            this.picRefresh.Click += new System.EventHandler(this.picRefresh_Click);
            this.picRefresh.MouseEnter += new System.EventHandler(this.picRefresh_MouseEnter);
            this.picRefresh.MouseLeave += new System.EventHandler(this.picRefresh_MouseLeave);
            // 
            // picX
            // 
            this.picX.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picX.Location = new System.Drawing.Point(432, 0);
            this.picX.Name = "picX";
            this.picX.Size = new System.Drawing.Size(32, 30);
            this.picX.TabIndex = 3;
            this.picX.TabStop = false;
            this.toolTip1.SetToolTip(this.picX, "Close");
            this.picX.Click += new System.EventHandler(this.picX_Click);
            this.picX.MouseEnter += new System.EventHandler(this.picX_MouseEnter);
            this.picX.MouseLeave += new System.EventHandler(this.picX_MouseLeave);
            // 
            // imageList2
            // 
            this.imageList2.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.imageList2.ImageSize = new System.Drawing.Size(32, 30);
            this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
            this.imageList2.TransparentColor = System.Drawing.Color.FromArgb(((System.Byte)(212)), ((System.Byte)(208)), ((System.Byte)(200)));
            // 
            // panel1
            // 
            this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                  this.ctlSelectPersonView1,
                                                                                  this.picX,
                                                                                  this.picRefresh});
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(464, 32);
            this.panel1.TabIndex = 4;
            // 
            // ctlSelectPersonView1
            // 
            this.ctlSelectPersonView1.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.ctlSelectPersonView1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlSelectPersonView1.Location = new System.Drawing.Point(0, 8);
            this.ctlSelectPersonView1.MaxDropDownItems = 8;
            this.ctlSelectPersonView1.Name = "ctlSelectPersonView1";
            this.ctlSelectPersonView1.Size = new System.Drawing.Size(400, 21);
            this.ctlSelectPersonView1.TabIndex = 4;
            this.ctlSelectPersonView1.SelectionChangeCommitted += new System.EventHandler(this.ctlSelectPersonView1_SelectionChangeCommitted);
            // 
            // timerRequery
            // 
            this.timerRequery.Tick += new System.EventHandler(this.timerRequery_Tick);
            // 
            // lblRefreshing2
            // 
            this.lblRefreshing2.Location = new System.Drawing.Point(8, 8);
            this.lblRefreshing2.Name = "lblRefreshing2";
            this.lblRefreshing2.Size = new System.Drawing.Size(160, 23);
            this.lblRefreshing2.TabIndex = 5;
            this.lblRefreshing2.Text = "Refreshing...";
            // 
            // pnlRefreshing
            // 
            this.pnlRefreshing.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlRefreshing.BackColor = System.Drawing.SystemColors.Window;
            this.pnlRefreshing.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlRefreshing.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                         this.lblRefreshing2});
            this.pnlRefreshing.Location = new System.Drawing.Point(0, 32);
            this.pnlRefreshing.Name = "pnlRefreshing";
            this.pnlRefreshing.Size = new System.Drawing.Size(464, 584);
            this.pnlRefreshing.TabIndex = 6;
            this.pnlRefreshing.Visible = false;
            // 
            // ctlPeopleExplorer
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.pnlRefreshing,
                                                                          this.panel1,
                                                                          this.tvNav});
            this.Name = "ctlPeopleExplorer";
            this.Size = new System.Drawing.Size(464, 616);
            this.panel1.ResumeLayout(false);
            this.pnlRefreshing.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// The four hover handlers swap between the flat and raised images of each button.
		/// </summary>
		private void picRefresh_MouseEnter(object sender, System.EventArgs e)
		{
			picRefresh.Image = imageList2.Images[(int) IconImagesEnum.RefreshRaised];
		}

		private void picRefresh_MouseLeave(object sender, System.EventArgs e)
		{
			picRefresh.Image = imageList2.Images[(int) IconImagesEnum.Refresh];
		}

		private void picX_MouseEnter(object sender, System.EventArgs e)
		{
			picX.Image = imageList2.Images[(int) IconImagesEnum.XRaised];
		}

		private void picX_MouseLeave(object sender, System.EventArgs e)
		{
			picX.Image = imageList2.Images[(int) IconImagesEnum.X];
		}

		private void picRefresh_Click(object sender, System.EventArgs e)
		{
			Requery();
		}

		/// <summary>
		/// Cancelling makes the next tick stop the timer and mark the tree dirty before the control
		/// is hidden.
		/// </summary>
		private void picX_Click(object sender, System.EventArgs e)
		{
			if (m_oActiveAsyncRequery != null)
			{
				m_oActiveAsyncRequery.Cancel = true;
			}
			m_fnHide();
		}

		/// <summary>
		/// Choosing a view always reloads, whatever the size of the current tree.
		/// </summary>
		private void ctlSelectPersonView1_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			Requery();
		}
		
		
		/// <summary>
		/// One background load. Completed and Cancel are read and written under lock(this) from
		/// both threads; the other public fields are written by the worker and read by the UI
		/// thread only after Completed turns true.
		/// </summary>
		private class AsyncRequery
		{
			Hashtable m_oPersonNodeHash;
			bool m_fCancel;
			bool m_fCompleted;
			string m_tConnectionString;
			PeopleViewEnum m_iView;
			NullableInt m_oSelectedPerson;
			/// <summary>
			/// Root nodes ready to be added; CurrentNode is advanced by the UI thread as chunks are
			/// drawn.
			/// </summary>
			public ArrayList Nodes = new ArrayList();
			public int CurrentNode = 0;
			/// <summary>
			/// Root list items; SecondaryItems maps an item's Key to the IListItem[] of people
			/// under it.
			/// </summary>
			public IListItem[] Items;
			/// <summary>
			/// When true, an item whose text starts with "+" becomes a child of the nearest earlier
			/// item without the prefix.
			/// </summary>
			public bool HierarchalItems = false;
			public Hashtable SecondaryItems = new Hashtable();
			public Exception Exception = null;
			private TreeNode m_oVisibleNode;

			public NullableInt SelectedPerson
			{
				get
				{
					return m_oSelectedPerson;
				}
			}

			public bool Completed
			{
				get
				{
					bool fRet;
					lock(this)
					{
						fRet = m_fCompleted;
					}
					return fRet;
				}
			}
			

			public bool Cancel
			{
				get
				{
					bool fRet;
					lock(this)
					{
						fRet = m_fCancel;
					}
					return fRet;
				}
				set
				{
					lock(this)
					{
						m_fCancel = value;
					}
				}
			}
			
			
			/// <summary>
			/// Clearing the shared hash here drops the old load's mappings before new nodes are
			/// made.
			/// </summary>
			public AsyncRequery(string connectionString, PeopleViewEnum view, NullableInt selectedPerson, Hashtable personNodeHash)
			{
				Debug.AssertIfNull(connectionString, "connectionString");
				Debug.AssertIfNull(selectedPerson, "selectedPerson");
				Debug.AssertIfNull(personNodeHash, "personNodeHash");
				m_oPersonNodeHash = personNodeHash;
				
				m_tConnectionString = connectionString;
				m_iView = view;
				m_oSelectedPerson = selectedPerson;
				m_oVisibleNode = null;
				personNodeHash.Clear();
				CurrentNode = 0;
			}
			
			/// <summary>
			/// Groups leave records into one category per month ("MMM yy") of the start date when
			/// start is true, otherwise the stop date. ArrayList.Add returns the new index, and
			/// that index is also the item's Key, so both keys SecondaryItems and index categories.
			/// Example: three records in Mar 24 for two employees give the text "+Mar 24  (2)".
			/// </summary>
			private void CategorizeLeave(ArrayList categories, UsedLeaveSelect[] leaves, bool start)
			{
				Hashtable hashMonthToCategory = new Hashtable();
				foreach (UsedLeaveSelect oLeave in leaves)
				{
					DateTime datStart = start ? oLeave.Start : oLeave.Stop;
					
					string sMonth = datStart.ToString("MMM yy");
					MonthData oMonth;
					if (hashMonthToCategory.Contains(sMonth))
					{
						oMonth = (MonthData) hashMonthToCategory[sMonth];
					}
					else
					{
						// Month items get their text only after all records are counted.
						int iItemKey = categories.Add(new ListItem("", categories.Count));
						oMonth = new MonthData(iItemKey);
						hashMonthToCategory[sMonth] = oMonth;
					}
					
					oMonth.Add(oLeave.DepartingEmployee, oLeave.DepartingEmployeeID);
				}
				
				// On cancel the month items keep empty text; their results are discarded anyway.
				if (Cancel)
				{
					return;
				}

				foreach (string sMonth in hashMonthToCategory.Keys)
				{
					MonthData oMonth = (MonthData) hashMonthToCategory[sMonth];
					SecondaryItems[oMonth.ItemKey] = (IListItem[]) oMonth.SecondaryItems.ToArray(typeof(IListItem));
					IListItem oParentItem = (IListItem) categories[oMonth.ItemKey];
					// The "+" prefix makes Work nest the month under the preceding heading.
					oParentItem.Text = "+" + sMonth + "  (" + oMonth.SecondaryItems.Count + ")";
				}
			}
			
			
			/// <summary>
			/// Keeps the first record for each employee ID in input order, e.g. IDs 5, 7, 5 give
			/// two items, 5 then 7.
			/// </summary>
			private IListItem[] DedupLeave(UsedLeaveSelect[] leaves)
			{
				ArrayList idList = new ArrayList();
				ArrayList newLeaves = new ArrayList();
				foreach (UsedLeaveSelect oLeave in leaves)
				{
					if (! idList.Contains(oLeave.DepartingEmployeeID))
					{
						newLeaves.Add(new ListItem(oLeave.DepartingEmployee, oLeave.DepartingEmployeeID));
						idList.Add(oLeave.DepartingEmployeeID);
					}
				}
				return (IListItem[]) newLeaves.ToArray(typeof(IListItem));
			}


			public TreeNode VisibleNode
			{
				get
				{
					return m_oVisibleNode;
				}
			}


			/// <summary>
			/// A null list adds nothing. When the remembered person appears more than once, the
			/// last match becomes VisibleNode.
			/// </summary>
			private void AddNodes(IListItem[] people, IList children)
			{
				if (people == null) return;
				foreach (IListItem oPerson in people)
				{
					TreeNode oTreeNode = CreateNode(oPerson);
					children.Add(oTreeNode);
					NullableInt nPersonID = (NullableInt) oTreeNode.Tag;
					if (nPersonID.Equals(m_oSelectedPerson))
					{
						m_oVisibleNode = oTreeNode;
					}
					if (Cancel) break;
				}
			}
			
			
			private TreeNode CreateNode(string p_tText, TVImagesEnum p_iClosedImage, TVImagesEnum p_iOpenImage, NullableInt personID)
			{
				TreeNode oNode = new TreeNode(p_tText, (int)p_iClosedImage, (int)p_iOpenImage);
				oNode.Tag = personID; 
				return oNode;
			}
			
			
			/// <summary>
			/// Person nodes are registered in the shared hash so DeletePersonNode can find them
			/// later.
			/// </summary>
			private TreeNode CreateNode(IListItem oPerson)
			{
				TreeNode oNode = CreateNode(oPerson.Text, TVImagesEnum.Person, TVImagesEnum.Person, new NullableInt(oPerson.Key));
				m_oPersonNodeHash[oPerson.Key] = oNode;
				return oNode; 
			}
			
			
			/// <summary>
			/// Runs on the worker thread: queries on one connection, builds nodes after it is
			/// closed, and always ends by setting Completed.
			/// </summary>
			public void Work()
			{
				try
				{
					using (SqlConnection oConn = Data.OpenConnection(m_tConnectionString))
					{
						switch (m_iView)
						{
							// Builds the items "Returning", "+All" (every returning person once),
							// month items by stop date, "Departing", month items by start date,
							// and "Unreconciled" only when such leaves exist.
							case PeopleViewEnum.LeaveStatus:
								ArrayList categories = new ArrayList();
								LeaveStatusFilter filter = LeaveStatusFilter.Returning;
								UsedLeaveSelect[] oLeaves = filter.List(oConn, LeaveStatusOrderByEnum.StartMonthName);
								// Each break leaves the switch early; the tick discards a
								// cancelled load, so partial results are never shown.
								if (Cancel) break;
								categories.Add(new ListItem("Returning", categories.Count));
								int iParentKey = categories.Add(new ListItem("+All", categories.Count));
								IListItem[] allLeaves = DedupLeave(oLeaves);
								SecondaryItems[iParentKey] = allLeaves;
								((IListItem) categories[iParentKey]).Text = ((IListItem) categories[iParentKey]).Text + "  (" + allLeaves.Length + ")";
								CategorizeLeave(categories, oLeaves, false);
								if (Cancel) break;
								filter = LeaveStatusFilter.Departing;
								oLeaves = filter.List(oConn, LeaveStatusOrderByEnum.StopMonthName);
								if (Cancel) break;
								categories.Add(new ListItem("Departing", categories.Count));
								CategorizeLeave(categories, oLeaves, true);
								if (Cancel) break;
								filter = LeaveStatusFilter.NotReconciled;
								oLeaves = filter.List(oConn, LeaveStatusOrderByEnum.Name);
								if (Cancel) break;
								if (oLeaves.Length > 0)
								{
									iParentKey = categories.Add(new ListItem("Unreconciled", categories.Count));
									SecondaryItems[iParentKey] = DedupLeave(oLeaves);
								}
								Items = (IListItem[]) categories.ToArray(typeof(IListItem));
								HierarchalItems = true;
								break;
							case PeopleViewEnum.DivisionsEmployees:
								Items = Divisions.ListAsListItems(oConn, true);
								foreach (ListItem oDivision in Items)
								{					
									if (Cancel) break;
									SecondaryItems[oDivision.Key] = Employees.ListInDivision(oConn, oDivision.Key, TriState.True);
								}
								break;
							case PeopleViewEnum.DepartmentsEmployees:
								Items = Departments.ListAsListItems(oConn, true);
								foreach (ListItem oDepartment in Items)
								{					
									if (Cancel) break;
									SecondaryItems[oDepartment.Key] = Employees.ListInDepartment(oConn, oDepartment.Key, TriState.True);
								}
								break;
							case PeopleViewEnum.LocationsEmployees:
								Items = Locations.ListAsListItems(oConn, true);
								foreach (ListItem oLocation in Items)
								{					
									if (Cancel) break;
									SecondaryItems[oLocation.Key] = Employees.ListAtLocation(oConn, oLocation.Key, TriState.True);
								}
								break;
							case PeopleViewEnum.Employees:
								Items = Employees.List(oConn, TriState.True);
								break;
							case PeopleViewEnum.EmployeesInactive:
								Items = Employees.List(oConn, TriState.False);
								break;
							case PeopleViewEnum.ManagersEmployee:
								Items = Employees.ListManagers(oConn);
								foreach (ListItem oManager in Items)
								{					
									if (Cancel) break;
									SecondaryItems[oManager.Key] = Employees.ListInManager(oConn, oManager.Key, TriState.True);
								}								
								break;
							default:
								// Captured by the catch below and rethrown on the UI thread by the
								// timer tick.
								throw new ApplicationException("Unhandled view: " + m_iView);
						}
					}
					
					Nodes.Clear();
					// Views without groups give a flat list of people; the others give folders
					// with people under them.
					if (SecondaryItems.Count == 0)
					{
						AddNodes(Items, Nodes);
					}
					else
					{
						TreeNode oParent = null;
						foreach (IListItem oItem in Items)
						{
							if (Cancel) break;
							// Folder nodes carry an empty NullableInt, so the context menu hides
							// for them and OpenSelection ignores them.
							TreeNode oTreeNode = CreateNode(oItem.Text, TVImagesEnum.ClosedFolder, TVImagesEnum.OpenFolder, new NullableInt());
							
							// For "Returning", "+All", "+Mar 24": the second and third attach
							// under "Returning" with the "+" removed.
							if (HierarchalItems && oTreeNode.Text.Substring(0, 1) == "+")
							{
								oTreeNode.Text = oTreeNode.Text.Substring(1);
								oParent.Nodes.Add(oTreeNode);
							}
							else
							{
								oParent = oTreeNode;
								Nodes.Add(oTreeNode);
							}
							
							// The Hashtable indexer returns null for a missing key, so folders
							// with no people stay empty.
							object o = SecondaryItems[oItem.Key]; 
							if (o != null)
							{
								AddNodes((IListItem[]) o, oTreeNode.Nodes);
							}
						}
					}
				}
				catch (Exception ex)
				{
					// Stored instead of thrown, since an exception here would not reach the UI
					// thread.
					Exception = ex;
				}
				finally
				{
					// In finally so Completed is set even on failure and the timer can finish.
					lock(this)
					{
						m_fCompleted = true;
					}
				}
			}
			
			
			/// <summary>
			/// Collects the distinct employees of one month and the index of that month's category
			/// item.
			/// </summary>
			private class MonthData
			{
				public int ItemKey;
				public ArrayList EmployeeIDs = new ArrayList();
				public ArrayList SecondaryItems = new ArrayList();
				
				public MonthData(int itemKey)
				{
					ItemKey = itemKey;
				}
				
				public void Add(string employee, int employeeID)
				{
					// An employee with several leaves in one month is listed once.
					if (EmployeeIDs.Contains(employeeID)) return;
					EmployeeIDs.Add(employeeID);
					SecondaryItems.Add(new ListItem(employee, employeeID));
				}
			}
			
		}

		/// <summary>
		/// While hidden the node is not removed; the tree is flagged as stale instead.
		/// </summary>
		private void DeletePersonNode(int personID)
		{
			if (Visible)
			{
				if (m_oPersonNodeHash.Contains(personID))
				{
					TreeNode oNode = (TreeNode) m_oPersonNodeHash[personID];
					if (oNode != null)
					{
						oNode.Remove();
					}
					m_oPersonNodeHash.Remove(personID);
				}
			}
			else
			{
				Dirty = true;
			}
		}
		
		public void Requery(UserFieldEnum field, RequeryUserFieldReasonEnum reason)
		{
			if (field == UserFieldEnum.Division)
			{
				// reason is a flag set, so one call can both relabel and reload.
				if ((reason & RequeryUserFieldReasonEnum.LabelChanged) != 0)
				{
					ctlSelectPersonView1.SetDivisionLabel(m_oGlobal.CompanySettings.DivisionLabel);
				}
				if ((reason & RequeryUserFieldReasonEnum.ItemsChanged) != 0)
				{
					RequeryIfDivisionView();
				}
			}
		}
		
		/// <summary>
		/// Selects the node under the pointer for any button, so the context menu acts on the node
		/// clicked.
		/// </summary>
		private void tvNav_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Select the node that was clicked on
			TreeNode oNode = tvNav.GetNodeAt(e.X, e.Y);
			NullableInt nPersonID;
			if (oNode != null)
			{
				nPersonID = (NullableInt) oNode.Tag;
				tvNav.SelectedNode = oNode;
			}
			else
			{
				nPersonID = new NullableInt();
			}

			// Gray out options if nothing was selected
			foreach (MenuItem oMenu in contextMenu1.MenuItems)
			{
				// All menu items are hidden when the click is on empty space or a folder node.
				oMenu.Visible = ! nPersonID.IsNull;
			}
		}

		private void mnuDelete_Click(object sender, System.EventArgs e)
		{
			TreeNode oNode = tvNav.SelectedNode;
			if (oNode != null)
			{
				NullableInt nPersonID = (NullableInt) oNode.Tag;
				if (! nPersonID.IsNull)
				{
					DeleteAndRefresh(nPersonID.ID);
				}
			}
		}

		private void OpenSelection(object sender, System.EventArgs e)
		{
			OpenSelection(PersonTabEnum.General);
		}

		private void mnuInsurance_Click(object sender, System.EventArgs e)
		{
			OpenSelection(PersonTabEnum.Benefits);
		}

		private void menuItem3_Click(object sender, System.EventArgs e)
		{
			OpenSelection(PersonTabEnum.Leave);
		}
		
		private void mnuDegrees_Click(object sender, System.EventArgs e)
		{
		}

		private void mnuContact_Click(object sender, System.EventArgs e)
		{
			OpenSelection(PersonTabEnum.Contact);
		}

		/// <summary>
		/// If the person is open in a visible window, Fire is done through that window; otherwise
		/// through the people grid.
		/// </summary>
		private void mnuTerminate_Click(object sender, System.EventArgs e)
		{
			TreeNode oNode = tvNav.SelectedNode;
			if (oNode != null)
			{
				NullableInt nPersonID = (NullableInt) oNode.Tag;
				frmPerson oForm = FindPersonForm(nPersonID.ID);
				if (oForm != null)
				{
					oForm.BringToFront();
					oForm.Fire();
				}
				else
				{
					m_oPeopleGrid.Fire(nPersonID.ID);
				}
			}
		}
		
		/// <summary>
		/// Returns the first visible frmPerson among the parent form's MDI children showing this
		/// person, or null.
		/// </summary>
		private frmPerson FindPersonForm(int personID)
		{
			foreach (System.Windows.Forms.Form oForm in ParentForm.MdiChildren)
			{
				if (oForm.Visible && oForm is frmPerson)
				{
					frmPerson oPersonForm = (frmPerson) oForm;
					if (oPersonForm.PersonID == personID)
					{
						return oPersonForm;
					}
				}
			}
			return null;
		}

		private void mnuEmployeeCopyFolder_Click(object sender, System.EventArgs e)
		{
			TreeNode oNode = tvNav.SelectedNode;
			if (oNode != null)
			{
				NullableInt nPersonID = (NullableInt) oNode.Tag;
				if (! nPersonID.IsNull)
				{
					// The node text is passed along with the ID in building the folder path.
					string sPath = m_oGlobal.CompanyFolder.CopyPathToClipboardNoMessage(m_oGlobal.UserSettings, nPersonID.ID, oNode.Text);
					Messages.ShowCopiedPathMessage(m_oGlobal.UserSettings, ParentForm, sPath);
				}
			}
		}

		private void mnuOpenFolder_Click(object sender, System.EventArgs e)
		{
			TreeNode oNode = tvNav.SelectedNode;
			if (oNode != null)
			{
				NullableInt nPersonID = (NullableInt) oNode.Tag;
				if (! nPersonID.IsNull)
				{
					m_oGlobal.CompanyFolder.OpenFolderPerson(nPersonID.ID, oNode.Text, m_oGlobal.UserSettings.DeleteEmptyUnlistedSubfolders);
				}
			}
		}
		
		private void mnuPersonalInfo_Click(object sender, System.EventArgs e)
		{
			OpenSelection(PersonTabEnum.PersonalInfo);
		}
		
		private void mnuImmigration_Click(object sender, System.EventArgs e)
		{
			OpenSelection(PersonTabEnum.PersonalInfo);
		}

		private void mnuTimecards_Click(object sender, System.EventArgs e)
		{
			OpenSelection(PersonTabEnum.Timecards);
		}

		private void mnuEquipment_Click(object sender, System.EventArgs e)
		{
			OpenSelection(PersonTabEnum.Equipment);
		}

		private void mnuCommunications_Click(object sender, System.EventArgs e)
		{
			OpenSelection(PersonTabEnum.Reviews);
		}
		
		private void mnuReviews_Click(object sender, System.EventArgs e)
		{
			OpenSelection(PersonTabEnum.Reviews);
		}

		private void mnuPreviousEmployers_Click(object sender, System.EventArgs e)
		{
			OpenSelection(PersonTabEnum.General);
		}
		
		private void mnuSuccession_Click(object sender, System.EventArgs e)
		{
		}

		private void mnuOther_Click(object sender, System.EventArgs e)
		{
			OpenSelection(PersonTabEnum.Other);
		}
		
		/// <summary>
		/// Does nothing when no person node is selected.
		/// </summary>
		private void OpenSelection(PersonTabEnum tab)
		{
			NullableInt nPersonID = SelectedPersonID;
			if (! nPersonID.IsNull)
			{
				m_fnOpenPerson(nPersonID.ID, tab);
			}
		}
		/// <summary>
		/// Empty when nothing is selected; otherwise holds the selected node's Tag value, which is
		/// empty for folders.
		/// </summary>
		private NullableInt SelectedPersonID
		{
			get
			{
				TreeNode oNode = tvNav.SelectedNode;
				NullableInt nPersonID = new NullableInt();
				if (oNode != null)
				{
					((NullableInt) oNode.Tag).CopyTo(nPersonID);
				}
				return nPersonID;
			}
		}
		
	}
}
