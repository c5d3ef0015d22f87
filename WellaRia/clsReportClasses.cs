/*
 * Describes the columns a custom report can show and stores a user's choice of shown, sorted and
 * descending columns. ReportColumnCollection is filled from a stored procedure (Requery) or by
 * manual Add, and indexes each column by name, by numeric ID and by group. ReportColumnSelections
 * holds the choices as IDs for runtime use, while ReportColumnPersistentSelections holds them as
 * column names; the two convert through the collection, dropping anything it lacks.
 * ReportTemplate3 and the ReportTemplate4 family add name, flags, basis and a positional Settings
 * list, where each subclass's Reset appends defaults at fixed indexes that its IsValid and typed
 * properties depend on. ReportTemplate4 saves by binary-serializing a copy of itself into an
 * insert or update stored procedure.
 */
namespace WellaRia
{
	using System;
	using System.IO;
	using System.Text;
	using System.Data;
	using System.Data.SqlClient;
	using System.Collections;
	using System.Runtime.Serialization.Formatters.Binary;
	using System.Windows.Forms;
	using WelleFen;

	/// <summary>
	/// Choices keyed by ReportColumn.FieldID; each array starts empty rather than null, so the
	/// methods below can enumerate them without checks.
	/// </summary>
	public class ReportColumnSelections
	{
		/// <summary>
		/// Array order is display order, and InsureSelection prepends to it; DescColumnIDs only has
		/// an effect for IDs that also appear in SortColumnIDs.
		/// </summary>
		public int[] SelectedColumnIDs = new int[0];
        public int[] SortColumnIDs = new int[0];
        public int[] DescColumnIDs = new int[0];

		/// <summary>
		/// IDs missing from reportColumns are dropped, and the rest keep their order, so a round
		/// trip through names can shorten the arrays.
		/// </summary>
		public void CopyTo(ReportColumnPersistentSelections settings, ReportColumnCollection reportColumns)
		{
			WelleFen.Debug.AssertIfNull(settings, "settings");
			WelleFen.Debug.AssertIfNull(reportColumns, "reportColumns");

			settings.SelectedColumns = reportColumns.GetColumnNamesFromColumnIDs(this.SelectedColumnIDs);
            settings.SortColumns = reportColumns.GetColumnNamesFromColumnIDs(this.SortColumnIDs);
            settings.DescColumns = reportColumns.GetColumnNamesFromColumnIDs(this.DescColumnIDs);
		}
        /// <summary>
        /// Insures that the column (or any of the aliases) is in the selection
        /// </summary>
        /// <param name="column"></param>
        /// <param name="reportColumns"></param>
        /// <param name="aliases"></param>
		public void InsureSelection(string column, ReportColumnCollection reportColumns, params string[] aliases)
		{
			WelleFen.Debug.AssertIfNull(column, "column");
			WelleFen.Debug.AssertIfNull(reportColumns, "reportColumns");

            // The indexer returns null for an unknown name, so an unknown primary column leaves
            // the selection untouched even if an alias exists.
            ReportColumn c = reportColumns[column];

            if (c == null)
                return;

            // The sorted copy exists only so BinarySearch works; SelectedColumnIDs itself keeps
            // its display order.
            ArrayList l = new ArrayList(this.SelectedColumnIDs);
            l.Sort();

            bool f = false;
            ReportColumn candidate = c;
            // Runs aliases.Length + 1 times: pass 0 tests the column itself and pass i tests
            // aliases[i-1]. With aliases {"A","B"}: pass 0 tests the column and loads A, pass 1
            // tests A and loads B, pass 2 tests B. An unknown alias yields a null candidate, which
            // is skipped.
            for (int i = 0; i <= aliases.Length; i++)
            {
                if (candidate != null && l.BinarySearch(candidate.FieldID) >= 0)
                {
                    f = true;
                    break;
                }
                // Guards the extra final pass so it tests the last alias without reading past the
                // end of the array.
                if (i < aliases.Length)
                    candidate = reportColumns[aliases[i]];
            }

            if (!f)
            {
                // Only the primary column is added, never an alias, and it goes first: {5, 9} with
                // FieldID 3 becomes {3, 5, 9}.
                ArrayList o = new ArrayList();
                o.Add(c.FieldID);
                o.AddRange(this.SelectedColumnIDs);
                this.SelectedColumnIDs = (int[])o.ToArray(typeof (int));
            }
		}

        /// <summary>
        /// Joins bracketed Column names (not captions) in SortColumnIDs order, e.g. "[A],[B] DESC",
        /// skipping IDs the collection lacks; returns an empty string when nothing matches.
        /// </summary>
        public string GetSortString(ReportColumnCollection reportColumns)
        {
			WelleFen.Debug.AssertIfNull(reportColumns, "reportColumns");

            ArrayList l = new ArrayList(this.DescColumnIDs);
            l.Sort();

            StringBuilder buffer = new StringBuilder();

            foreach (int id in this.SortColumnIDs)
            {
                if (reportColumns.Contains(id))
                {
                    ReportColumn c = reportColumns[id];
                    if (buffer.Length > 0)
                        buffer.Append(",");
                    buffer.Append("[");
                    buffer.Append(c.Column);
                    buffer.Append("]");
                    if (l.BinarySearch(id) >= 0)
                        buffer.Append(" DESC");
                }
            }
            return buffer.ToString();
        }

        /// <summary>
        /// Lists captions of the selected columns in selection order, adding ASC or DESC only for
        /// those that are also sort columns; a sort column that is not selected does not appear.
        /// Selected {1, 2}, sort {2}, desc {2} gives "Cap1, Cap2 DESC".
        /// </summary>
        public string GetDescription(ReportColumnCollection reportColumns)
        {
			WelleFen.Debug.AssertIfNull(reportColumns, "reportColumns");

            ArrayList d = new ArrayList(this.DescColumnIDs);
            ArrayList l = new ArrayList(this.SortColumnIDs);
            d.Sort();
            l.Sort();

            StringBuilder buffer = new StringBuilder(128);

            foreach (int id in this.SelectedColumnIDs)
            {
                if (reportColumns.Contains(id))
                {
                    if (buffer.Length > 0)
                        buffer.Append(", ");
                    ReportColumn c = reportColumns[id];
                    buffer.Append(c.Caption);
                    if (l.BinarySearch(id) >= 0)
                    {
                        if (d.BinarySearch(id) >= 0)
                            buffer.Append(" DESC");
                        else
                            buffer.Append(" ASC");
                    }
                }
            }

            // Falls back to "None" both when nothing is selected and when no selected ID is in the
            // collection.
            if (buffer.Length == 0)
                return "None";
            else
                return buffer.ToString();
        }
	}

	/// <summary>
	/// Name-keyed form of the selections; it is Serializable, so it travels inside the
	/// binary-serialized templates below.
	/// </summary>
	[Serializable]
	public class ReportColumnPersistentSelections
	{
        public string[] SelectedColumns;
        public string[] SortColumns;
        public string[] DescColumns;

		public ReportColumnPersistentSelections()
		{
			this.Reset();
		}

		/// <summary>
		/// Assigns the array references, so source and target share the same arrays afterward.
		/// </summary>
		public void CopyTo(ReportColumnPersistentSelections target)
		{
			target.SelectedColumns = this.SelectedColumns;
			target.SortColumns = this.SortColumns;
			target.DescColumns = this.DescColumns;
		}

		/// <summary>
		/// Names the collection does not know are silently dropped from each resulting array.
		/// </summary>
		public ReportColumnSelections GetColumnIDs(ReportColumnCollection reportColumns)
		{
			ReportColumnSelections result = new ReportColumnSelections();

			result.SelectedColumnIDs = reportColumns.GetColumnIDsFromColumnNames(this.SelectedColumns);
			result.SortColumnIDs = reportColumns.GetColumnIDsFromColumnNames(this.SortColumns);
			result.DescColumnIDs = reportColumns.GetColumnIDsFromColumnNames(this.DescColumns);

			return result;
		}

		/// <summary>
		/// At least one selected column is required, while the sort and descending arrays may be
		/// empty as long as they are not null.
		/// </summary>
		public virtual bool IsValid()
		{
			bool result = this.SelectedColumns != null && this.SelectedColumns.Length > 0 &&
				this.SortColumns != null &&
				this.DescColumns != null;

			return result;
		}
		
		/// <summary>
		/// Called from the constructor; because it is virtual, the most-derived override runs even
		/// while a base constructor is executing.
		/// </summary>
		public virtual void Reset()
		{
			this.SelectedColumns = new string[0];
			this.SortColumns = new string[0];
			this.DescColumns = new string[0];
		}
	}

	/// <summary>
	/// IComparer for ArrayList sorting of ReportColumn objects by the field chosen in SortColumn.
	/// </summary>
	public class ReportColumnComparer : IComparer
	{
        /// <summary>
        /// The ReportColumnFieldEnum to sort by.
        /// </summary>
		public ReportColumnFieldEnum SortColumn = ReportColumnFieldEnum.Order;
		/// <summary>
		/// Defaults to false (increasing order). True for decreasing order.
		/// </summary>
		public bool Descending;

		/// <summary>
		/// Anything that is not a ReportColumn compares as equal. Order and any unlisted enum value
		/// fall to the default case, so the tie-break alone decides. Descending negates the final
		/// result, which reverses tie order as well.
		/// </summary>
		public int Compare(object a, object b)
		{
            ReportColumn c = a as ReportColumn;
            ReportColumn d = b as ReportColumn;

			if (c == null || d == null)
				return 0;

            int compare;

			switch (this.SortColumn)
			{
				case ReportColumnFieldEnum.Caption: compare = c.Caption.CompareTo(d.Caption); break;
				case ReportColumnFieldEnum.Column: compare = c.Column.CompareTo(d.Column); break;
				case ReportColumnFieldEnum.Example: compare = c.Example.CompareTo(d.Example); break;
				case ReportColumnFieldEnum.Group: compare = c.Group.CompareTo(d.Group); break;
				case ReportColumnFieldEnum.FieldID: compare = c.FieldID.CompareTo(d.FieldID); break;
                default: compare = 0; break;
			}

            // in case of ties, use the column order
            if (compare == 0)
				compare = c.Order.CompareTo(d.Order);

            if (this.Descending)
                compare = -compare;

            return compare;
		}
	}

	public class ReportColumnCollection : CollectionBase
	{
		/// <summary>
		/// The name and ID tables and the group table are rebuilt together by MyAdd, so lookups by
		/// either key return the same instance.
		/// </summary>
		private Hashtable m_oExtendedColumnsHashedByColumnName = new Hashtable();
		private Hashtable m_oExtendedColumnsHashedByColumnID = new Hashtable();
		private Hashtable m_oGroupsHashedByName = new Hashtable();
		/// <summary>
		/// Group names in the order each group is first seen.
		/// </summary>
		private ArrayList m_oGroupsSorted = new ArrayList();
		/// <summary>
		/// Feeds both FieldID and Order for manually added columns; Requery does not reset it.
		/// </summary>
		private int m_iLastManualOrder = 1;

		internal ReportColumnCollection()
		{
			// this is internal so that clients cannot manually create instances of this class
		}

		/// <summary>
		/// The connection must already be open. Every index is cleared before reading, so a second
		/// call replaces the contents rather than appending to them. Order numbers rows from 0 in
		/// result order, and any failure is rethrown wrapped with the command's description.
		/// </summary>
		internal void Requery(SqlConnection openConnection, string storedProc)
		{
			this.m_oExtendedColumnsHashedByColumnID.Clear();
			this.m_oExtendedColumnsHashedByColumnName.Clear();
			this.m_oGroupsHashedByName.Clear();
			this.m_oGroupsSorted.Clear();

			base.List.Clear(); // without this, when the template queries, we end up with duplicates columns

			SqlCommand command = Data.CreateSqlCommand(storedProc, openConnection);

			try
			{
				using(IDataReader result = command.ExecuteReader())
				{
					int order = 0;
					// Ordinals are resolved once per result set; if a required column is missing,
					// GetOrdinal throws and the catch below wraps the exception.
					ReportColumnOrdinals ord = new ReportColumnOrdinals(result);

					while(result.Read())
					{
						ReportColumn column = new ReportColumn();
						ord.FillObjectFromReader(column, result, ref order);

						this.MyAdd(column);
					}
				}
			}
			catch(Exception e)
			{
				throw new ApplicationException(Debug.AddDescriptionToException(command, e), e);
			}
		}

        /// <summary>
        /// The first call gives FieldID 1 and Order 1, the next gives 2 and 2, and so on, because
        /// both values come from the same counter.
        /// </summary>
        public void Add(string column, string caption, string group, string example)
        {
            ReportColumn c = new ReportColumn();
            c.FieldID = this.m_iLastManualOrder;
            c.Column = column;
            c.Caption = caption;
            c.Group = group;
            c.Example = example;
            c.Order = this.m_iLastManualOrder++;
            this.MyAdd(c);
        }

		private class ReportColumnOrdinals
		{
			private int m_iColIDOrdinal;
			private int m_iNameOrdinal;
			private int m_iCaptionOrdinal;
			private int m_iExampleOrdinal;
			private int m_iGroupOrdinal;
			private int m_iFlagsOrdinal;

			public ReportColumnOrdinals(IDataReader reader)
			{
				m_iColIDOrdinal = reader.GetOrdinal("colID");
				m_iNameOrdinal = reader.GetOrdinal("Name");
				m_iCaptionOrdinal = reader.GetOrdinal("Caption");
				m_iExampleOrdinal = reader.GetOrdinal("Example");
				m_iGroupOrdinal = reader.GetOrdinal("Group");
				m_iFlagsOrdinal = reader.GetOrdinal("Flags");
			}

			/// <summary>
			/// Increments order through ref, so consecutive rows get 0, 1, 2…; Flags is cast
			/// straight from the integer column.
			/// </summary>
			public void FillObjectFromReader(ReportColumn schema, IDataReader reader, ref int order)
			{
				schema.Caption = reader.GetString(this.m_iCaptionOrdinal);
				schema.Column = reader.GetString(this.m_iNameOrdinal);
				schema.FieldID = reader.GetInt32(this.m_iColIDOrdinal);
				schema.Example = reader.GetString(this.m_iExampleOrdinal);
				schema.Flags = (ReportColumnCollectionFlagsEnum)reader.GetInt32(this.m_iFlagsOrdinal);
				schema.Group = reader.GetString(this.m_iGroupOrdinal);
				schema.Order = order++;
			}
		}

		/// <summary>
		/// A duplicate ID or name overwrites the hashtable entry, so lookups return the later
		/// column, but both are still added to the list and to their group. With Order values
		/// arriving in increasing order, first-seen group order equals ascending MinOrder, which is
		/// what Groups reports.
		/// </summary>
		private void MyAdd(ReportColumn column)
		{
			this.m_oExtendedColumnsHashedByColumnID[column.FieldID] = column;
			this.m_oExtendedColumnsHashedByColumnName[column.Column] = column;

			MyGroup group;

			if (this.m_oGroupsHashedByName.Contains(column.Group))
			{
				group = (MyGroup)this.m_oGroupsHashedByName[column.Group];
				if (column.Order < group.MinOrder)
					group.MinOrder = column.Order;
			}
			else
			{
				group = new MyGroup();
				group.Group = column.Group;
				group.MinOrder = column.Order;
				this.m_oGroupsHashedByName[column.Group] = group;
				this.m_oGroupsSorted.Add(group.Group);
			}

			group.Columns.Add(column);

			base.List.Add(column);
		}

		// hashed by common name
		// ex: OrdinaryWages
		public bool Contains(string columnName)
		{
			return this.m_oExtendedColumnsHashedByColumnName.Contains(columnName);
		}

		// returns column if it exists or null if not
		public ReportColumn this[string columnName]
		{
			get
			{
				return (ReportColumn)this.m_oExtendedColumnsHashedByColumnName[columnName];
			}
		}

		// hashed by numeric column ID
		// ex: 133223
		public bool Contains(int columnID)
		{
			return this.m_oExtendedColumnsHashedByColumnID.Contains(columnID);
		}

		// returns column if it exists or null if not
		public ReportColumn this[int columnID]
		{
			get
			{
				return (ReportColumn)this.m_oExtendedColumnsHashedByColumnID[columnID];
			}
		}

		// returns sorted by min order
		public string[] Groups
		{
			get
			{
				return (string[])this.m_oGroupsSorted.ToArray(typeof(string));
			}
		}

		/// <summary>
		/// Throws for an unknown group. The sorted array is built on first use and cached on the
		/// group, so later calls return the same array instance.
		/// </summary>
		public ReportColumn[] GetColumnsInGroup(string group)
		{
			if (!this.m_oGroupsHashedByName.Contains(group))
				throw new ApplicationException("Group " + group + " does not exist.");

			MyGroup g = (MyGroup)this.m_oGroupsHashedByName[group];

			if (g.SortedColumns == null)
			{
				// have to manually sort ourself.. :(
				int i;
				ArrayList sorted = new ArrayList();

				int tempn;
				foreach(ReportColumn column in g.Columns)
				{

					tempn = sorted.Count;

					// Scans from the end for an element with a larger Order and inserts before it.
					// When columns arrive in ascending Order, as Requery and Add produce, none is
					// larger, so each column is appended at the end.
					for(i = sorted.Count - 1; i >= 0; i--)
					{
						if (((ReportColumn)sorted[i]).Order > column.Order)
						{
							tempn = i;
							break;
						}
					}

					sorted.Insert(tempn, column);
				}

				g.SortedColumns = new ReportColumn[sorted.Count];

				i = 0;
				foreach(ReportColumn column in sorted)
					g.SortedColumns[i++] = column;

			}

			return g.SortedColumns;
		}

		/// <summary>
		/// Per-group state; SortedColumns stays null until GetColumnsInGroup first builds it.
		/// </summary>
		private class MyGroup
		{
			public string Group;
			public int MinOrder;
			public ArrayList Columns = new ArrayList();
			public ReportColumn[] SortedColumns = null;
		}

		/// <summary>
		/// Unknown IDs are skipped rather than failing, and passing a null array throws when its
		/// Length is read.
		/// </summary>
		public string[] GetColumnNamesFromColumnIDs(int[] columnIDs)
		{
            ArrayList c = new ArrayList(columnIDs.Length);

			foreach(int id in columnIDs)
				if (this.m_oExtendedColumnsHashedByColumnID.Contains(id))
				{
					ReportColumn column = (ReportColumn)this.m_oExtendedColumnsHashedByColumnID[id];
					c.Add(column.Column);
				}

			return (string[])c.ToArray(typeof (string));
        }

        public int[] GetColumnIDsFromColumnNames(string[] columns)
		{
            ArrayList c = new ArrayList(columns.Length);

			foreach(string col in columns)
				if (this.m_oExtendedColumnsHashedByColumnName.Contains(col))
				{
					ReportColumn column = (ReportColumn)this.m_oExtendedColumnsHashedByColumnName[col];
					c.Add(column.FieldID);
				}

			return (int[])c.ToArray(typeof (int));
		}
	}

	/// <summary>
	/// Column is the name key and FieldID the numeric key used by the collection; Order drives
	/// sorting inside groups and comparer tie-breaks.
	/// </summary>
	public class ReportColumn
	{
		public string Column;
		public string Caption;
		public string Group;
		public string Example;
		public int Order;
		public int FieldID;
		public ReportColumnCollectionFlagsEnum Flags;
	}

	/// <summary>
	/// Settings is a positional list: each subclass's Reset appends its default at the next index,
	/// and that subclass's properties and IsValid read the same index.
	/// </summary>
	[Serializable]
    public class ReportTemplate3 : ReportColumnPersistentSelections, IReportTemplateListItem, IListItem
	{
		public CustomReportBasisEnum BasisID;
		public CustomReportFlagEnum Flags;
        public CustomReportMenuEnum ParentMenuID;
        public int ReportID;
		protected ArrayList Settings;

		#region IListItem Members

		int IListItem.Key
		{
			get { return this.ReportID; }
		}

		string IListItem.Text
		{
			get { return this.Name; }
			set { this.Name = value; }
		}

		#endregion

		#region IReportTemplateListItem Members

		CustomReportBasisEnum IReportTemplateListItem.BasisID
		{
			get { return this.BasisID; }
		}

		string IReportTemplateListItem.Name
		{
			get { return this.Name; }
		}

		int IReportTemplateListItem.ReportID
		{
			get { return this.ReportID; }
		}

		bool IReportTemplateListItem.Default
		{
			get { return (this.Flags & CustomReportFlagEnum.Default) != 0; }
		}

		CustomReportMenuEnum IReportTemplateListItem.ParentMenuID
		{
			get { return this.ParentMenuID; }
		}

		#endregion

		/// <summary>
		/// The field initializer runs before any constructor body, so Name starts non-null.
		/// </summary>
		public string Name = "";

		/// <summary>
		/// The implicit base constructor has already called Reset, so Settings exists before CopyTo
		/// clears it. A copy that fails the virtual IsValid falls back to defaults.
		/// </summary>
		public ReportTemplate3(ReportTemplate3 source)
		{
			if (source == null)
			{
				this.Reset();
			}
			else
			{
				source.CopyTo(this);
			}

			if (!this.IsValid())
				this.Reset();
		}

		/// <summary>
		/// The base constructor already ran Reset, so Reset runs twice here.
		/// </summary>
		public ReportTemplate3() : base()
		{
			this.Reset();
		}

		public override bool IsValid()
		{
			bool result = base.IsValid();

            result = result && this.Name != null && this.Settings != null;

			return result;
		}

		/// <summary>
		/// Subclasses must override this method; the base version always throws.
		/// </summary>
		public virtual ReportColumnCollection GetReportColumnCollection(SqlConnection openConnection)
		{
			throw new ApplicationException("Override GetReportColumnCollection");
		}

		/// <summary>
		/// Read by Reset, so an override changes the default menu for new and reset templates.
		/// </summary>
		public virtual CustomReportMenuEnum GetDefaultParentMenuID()
		{
			return CustomReportMenuEnum.Modified;
		}

		public void SetFlag(CustomReportFlagEnum flag, bool raise)
		{
			// Round-trips through int because MathUtilities.SetFlag takes an int by ref.
			int f = (int)this.Flags;
			MathUtilities.SetFlag(ref f, (int)flag, raise);
			this.Flags = (CustomReportFlagEnum)f;
		}

		/// <summary>
		/// For a multi-bit flag this returns true if any one of its bits is set.
		/// </summary>
		public bool IsFlagSet(CustomReportFlagEnum flag)
		{
			return (this.Flags & flag) != 0;
		}
		
		/// <summary>
		/// base.Reset runs first, and Settings is replaced with an empty list before subclasses
		/// append, which fixes each subclass's slot index.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			this.Settings = new ArrayList();
			this.ParentMenuID = GetDefaultParentMenuID();
			this.BasisID = CustomReportBasisEnum.TabularEmployeeReport;
			this.Flags = (CustomReportFlagEnum)0;
		}

		/// <summary>
		/// Settings items are copied by reference, and target.Settings must already exist because
		/// it is cleared rather than replaced.
		/// </summary>
		public void CopyTo(ReportTemplate3 target)
		{
			Debug.AssertIfNull(target, "target");

			base.CopyTo(target);
			target.Name = this.Name;
			target.BasisID = this.BasisID;
			target.Flags = this.Flags;
			target.ReportID = this.ReportID;	// copy the ID so that the user does not end up generating dups
			target.ParentMenuID = this.ParentMenuID;	// copy the ID too, since this only gets changed via the custom rep manager and so we should be OK

            target.Settings.Clear();

			foreach(object o in this.Settings)
				target.Settings.Add(o);
        }

	}

	/// <summary>
	/// Adds a keyed settings table and output selections to the template; the temporary table is
	/// excluded from serialization.
	/// </summary>
	[Serializable]
    public class ReportTemplate4 : ReportTemplate3
	{
		public override void Reset()
		{
			base.Reset();
			this.SettingsHash = new Hashtable();
			this.m_oTempSettingsHash = new Hashtable();
			this.ReportOutputSelections = new ReportOutputSelections();
		}

		/// <summary>
		/// BinaryFormatter runs neither constructors nor field initializers, so a deserialized
		/// instance has null here.
		/// </summary>
		[NonSerialized] private Hashtable m_oTempSettingsHash = new Hashtable();
		
		public ReportOutputSelections ReportOutputSelections;

		protected Hashtable SettingsHash;

		protected Hashtable TempSettingsHash
		{
			get
			{
				return this.m_oTempSettingsHash;
			}
		}

		public ReportTemplate4()
			: base()
		{
			this.Reset();
		}

		/// <summary>
		/// Uses the ReportTemplate3 copy path, so only base fields come from source; SettingsHash
		/// and ReportOutputSelections come from the virtual Reset the base constructor runs.
		/// </summary>
		public ReportTemplate4(ReportTemplate3 source) : base(source)
		{
		}

		/// <summary>
		/// The implicit base constructor's Reset creates SettingsHash and ReportOutputSelections,
		/// which the asserts in CopyTo require on the target.
		/// </summary>
		public ReportTemplate4(ReportTemplate4 source)
		{
			if (source == null)
			{
				this.Reset();
			}
			else
			{
				source.CopyTo(this);
			}

			if (!this.IsValid())
				this.Reset();
		}

		public override bool IsValid()
		{
			bool result = base.IsValid();

			result = result && (this.SettingsHash != null)
				&& this.ReportOutputSelections != null && this.ReportOutputSelections.IsValid();

			return result;
		}

		/// <summary>
		/// SettingsHash values are shared by reference, while ReportOutputSelections is copied into
		/// the target's existing object.
		/// </summary>
		public void CopyTo(ReportTemplate4 target)
		{
			Debug.AssertIfNull(target, "target");
			Debug.AssertIfNull(target.ReportOutputSelections, "target.ReportOutputSelections");
			Debug.AssertIfNull(target.SettingsHash, "target.SettingsHash");

			base.CopyTo(target);
			this.ReportOutputSelections.CopyTo(target.ReportOutputSelections);

			target.SettingsHash.Clear();
			foreach(object key in this.SettingsHash.Keys)
				target.SettingsHash[key] = this.SettingsHash[key];
		}

        public override string ToString()
        {
            return this.Name;
        }

        public string Basis
        {
            get
            {
                return StringUtilities.FormatObjectName(this.BasisID.ToString());
            }
        }

		#region Save/update/insert

		private void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@template", SqlDbType.VarChar, 50).Value = this.Name;
			parameters.Add("@flags", SqlDbType.Int).Value = this.Flags;
			parameters.Add("@basis_id", SqlDbType.Int).Value = (int)this.BasisID;
			parameters.Add("@parent_menu_id", SqlDbType.Int).Value = (int)this.ParentMenuID;
			parameters.Add("@tag", SqlDbType.Int).Value = 0;

			ReportTemplate4 me = new ReportTemplate4();
			this.CopyTo(me);

			using (MemoryStream str = new MemoryStream(1024))
			{
				BinaryFormatter f = new BinaryFormatter();
				f.Serialize(str, me);
				parameters.Add("@fields_stream", SqlDbType.Image).Value = str.ToArray();
			}
		}

		public void Update(SqlConnection openConnection)
		{
			this.MyUpdate(Data.CreateSqlCommand("spReportTemplate3Update", openConnection));
		}

		/// <summary>
		/// Same as the connection overload, but runs inside the caller's transaction.
		/// </summary>
		public void Update(SqlTransaction transaction)
		{
			this.MyUpdate(Data.CreateSqlCommand("spReportTemplate3Update", transaction));
		}

		private void MyUpdate(SqlCommand command)
		{
			SqlParameterCollection parameters = command.Parameters;

			this.FillParameters(parameters);

			parameters.Add("@template_id", SqlDbType.Int).Value = this.ReportID;

			command.ExecuteNonQuery();
		}

		public int Insert(SqlConnection openConnection)
		{
			return this.MyInsert(Data.CreateSqlCommand("spReportTemplate3Insert", openConnection));
		}

		public int Insert(SqlTransaction transaction)
		{
			return this.MyInsert(Data.CreateSqlCommand("spReportTemplate3Insert", transaction));
		}

		/// <summary>
		/// The new ID is only returned and is not stored in ReportID, so the caller has to assign
		/// it. The cast throws if the procedure leaves the output parameter unset.
		/// </summary>
		private int MyInsert(SqlCommand command)
		{
			SqlParameterCollection parameters = command.Parameters;

			this.FillParameters(parameters);

			SqlParameter o = parameters.Add("@template_id", SqlDbType.Int);
			o.Direction = ParameterDirection.Output;

			command.ExecuteNonQuery();

            return (int)o.Value;
		}

		#endregion
	}

	/// <summary>
	/// Reserves Settings[0] for an employee filter.
	/// </summary>
	[Serializable]
	public class ReportTemplate4Employees : ReportTemplate4
	{
		public ReportTemplate4Employees(ReportTemplate4 source) : base(source)
		{
		}

		public ReportTemplate4Employees()
		{
		}

		public override void Reset()
		{
			base.Reset();
			// ReportTemplate3.Reset has just replaced Settings with an empty list, so the filter
			// lands at index 0.
			this.Settings.Add(FilterCriteriaEmployees.Active2);
		}

		public override bool IsValid()
		{
			// Checks its own slot before calling the base checks.
			bool result = this.Settings.Count > 0 && this.Settings[0] != null && this.Settings[0] is FilterCriteriaEmployees
				&& ((FilterCriteriaEmployees)this.Settings[0]).IsValid();

			result = result && base.IsValid();

			return result;
		}

		/// <summary>
		/// The getter cast throws if the slot holds another type, and the setter does no
		/// validation.
		/// </summary>
		public FilterCriteriaEmployees Filter
		{
			get
			{
				return (FilterCriteriaEmployees)this.Settings[0];
			}
			set
			{
				this.Settings[0] = value;
			}
		}
	}

	/// <summary>
	/// Reset chaining puts the filter at index 0 and the period at index 1.
	/// </summary>
	[Serializable]
	public class ReportTemplate4EmployeesPeriod : ReportTemplate4Employees
	{
		public ReportTemplate4EmployeesPeriod(ReportTemplate4 source)
			: base(source)
		{
		}

		public ReportTemplate4EmployeesPeriod()
		{
		}

		public override void Reset()
		{
			base.Reset();
			this.Settings.Add(new SelectedPeriod(PeriodRadioEnum.All));
		}

		public override bool IsValid()
		{
			// Needs at least two entries so that the Settings[1] read is in range.
			bool result = this.Settings.Count > 1 && this.Settings[1] != null && this.Settings[1] is SelectedPeriod;

			result = result && base.IsValid();

			return result;
		}

		public SelectedPeriod Period
		{
			get
			{
				return (SelectedPeriod)this.Settings[1];
			}
			set
			{
				this.Settings[1] = value;
			}
		}
	}

	/// <summary>
	/// Uses Settings[0] for a period instead of a filter.
	/// </summary>
	[Serializable]
	public class ReportTemplate4Period : ReportTemplate4
	{
		public ReportTemplate4Period(ReportTemplate4 source)
			: base(source)
		{
		}

		public ReportTemplate4Period()
		{
		}

		public override void Reset()
		{
			base.Reset();
			this.Settings.Add(new SelectedPeriodStandard(PeriodOptionEnum.Everything));
		}

		public override bool IsValid()
		{
			bool result = base.IsValid() && this.Settings.Count > 0 && this.Settings[0] != null && this.Settings[0] is SelectedPeriod;

			return result;
		}

		public SelectedPeriod Period
		{
			get
			{
				return (SelectedPeriod)this.Settings[0];
			}
			set
			{
				this.Settings[0] = value;
			}
		}
	}

    /// <summary>
    /// List entry exposing template metadata without the settings; ReportID maps to Key and Name
    /// maps to Text.
    /// </summary>
    public class ReportTemplate4ListItem : ListItem, IReportTemplateListItem
    {
        public CustomReportMenuEnum ParentMenuID;
        public CustomReportBasisEnum BasisID;
        public CustomReportFlagEnum Flags;

        #region IReportTemplateListItem Members

        bool IReportTemplateListItem.Default
        {
            get { return this.Default; }
        }

        CustomReportBasisEnum IReportTemplateListItem.BasisID
        {
            get { return this.BasisID; }
        }

        string IReportTemplateListItem.Name
        {
            get { return this.Text; }
        }

        int IReportTemplateListItem.ReportID
        {
            get { return this.Key; }
        }

        CustomReportMenuEnum IReportTemplateListItem.ParentMenuID
        {
            get { return this.ParentMenuID; }
        }

        #endregion

        public string ParentMenu
        {
            get
            {
                return StringUtilities.FormatObjectName(this.ParentMenuID.ToString());
            }
        }

        public string Basis
        {
            get
            {
                return StringUtilities.FormatObjectName(this.BasisID.ToString());
            }
        }

        /// <summary>
        /// The setter changes only the Default bit and leaves the other flags as they were.
        /// </summary>
        public bool Default
        {
            get
            {
                return (this.Flags & CustomReportFlagEnum.Default) != 0;
            }
            set
            {
                int f = (int)this.Flags;
                MathUtilities.SetFlag(ref f, (int)CustomReportFlagEnum.Default, value);
                this.Flags = (CustomReportFlagEnum)f;
            }
        }
        
    }
}
