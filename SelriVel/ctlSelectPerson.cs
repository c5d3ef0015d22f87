/*
 * Provides a person picker: a combo box that, as the user types, fills its drop-down with people
 * whose employee number, display text or full name starts with the typed text, after any allowed
 * <None>, <All> and <Unspecified> entries. People are loaded asynchronously through the shared
 * PeopleSync. Requery starts the load and disables the combo, and timerRequery polls until the
 * load is done, then rebuilds the sorted lists and hashtables that Search uses for binary prefix
 * lookups. The current choice lives in m_oSelection, which holds either a person key or one of the
 * special options, and SelectedID, SelectedInt and the Select methods change it. Init must run
 * before Requery; committed changes reach SelectionChangeCommitted later, from timer1, and are
 * suppressed while m_fEnableSelectedIndexChanged is false.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using System.Drawing.Drawing2D;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace SelriVel
{
	/// <summary>
	/// Summary description for ctlSelectPerson.
	/// </summary>
	public partial class ctlSelectPerson : UserControl
	{
        #region PersonListItem2
        /// <summary>
        /// A PersonListItem with an extra option: Default means the item stands for a real person,
        /// and any other value marks one of the special entries.
        /// </summary>
        private class PersonListItem2 : PersonListItem
        {
            /// <summary>
            /// Resets the option as well, so a cleared item reads as an ordinary person entry until
            /// an option or key is set on it.
            /// </summary>
            public override void Clear()
            {
                base .Clear();
                m_iOption = SelectPersonOptionEnum.Default;
            }
            public bool None
            {
                get
                {
                    return m_iOption == SelectPersonOptionEnum.None;
                }
            }
            public bool All
            {
                get
                {
                    return m_iOption == SelectPersonOptionEnum.All;
                }
            }
            public bool Unspecified
            {
                get
                {
                    return m_iOption == SelectPersonOptionEnum.Unspecified;
                }
            }
            public SelectPersonOptionEnum Option
            {
                get
                {
                    return m_iOption;
                }
                set
                {
                    m_iOption = value;
                }
            }
            /// <summary>
            /// A plain PersonListItem carries no option, so after its fields are copied in, the
            /// option is forced back to Default.
            /// </summary>
            public void Copy(PersonListItem item)
            {
                item.CopyTo(this);
                m_iOption = SelectPersonOptionEnum.Default;
            }
            /// <summary>
            /// Copies the option first and then the base person fields; Clone builds on this to
            /// take a full snapshot.
            /// </summary>
            public void CopyTo(PersonListItem2 target)
            {
                target.Option = m_iOption;
                base .CopyTo(target);
            }
            SelectPersonOptionEnum m_iOption = SelectPersonOptionEnum.Default;
            /// <summary>
            /// Starts with the same "&lt;Refresh&gt;" placeholder text that GetPersonFromPersonID
            /// returns for a person not yet cached.
            /// </summary>
            public PersonListItem2() : base ()
            {
                Text = "<Refresh>";
            }
            public bool IsSpecial()
            {
                return m_iOption != SelectPersonOptionEnum.Default;
            }
            /// <summary>
            /// A special option renders in angle brackets, so All gives "&lt;All&gt;", the same
            /// strings that FillItems puts in the list and MyValidate parses back.
            /// </summary>
            public override string ToString()
            {
                if (m_iOption != SelectPersonOptionEnum.Default)
                {
                    return "<" + m_iOption.ToString() + ">";
                }
                else
                {
                    return Text;
                }
            }
            /// <summary>
            /// Two special items are equal when they share an option, and two Default items are
            /// equal when their keys match. A special item never equals a person. The handlers use
            /// this to tell whether MyValidate really changed the selection.
            /// </summary>
            public bool Equals(PersonListItem2 item)
            {
                bool fRet;
                if (item.None && None == true)
                {
                    fRet = true;
                }
                else if (item.All && All == true)
                {
                    fRet = true;
                }
                else if (item.Unspecified && Unspecified == true)
                {
                    fRet = true;
                }
                else if (item.Option == SelectPersonOptionEnum.Default && Option == SelectPersonOptionEnum.Default && Key == item.Key)
                {
                    fRet = true;
                }
                else
                {
                    fRet = false;
                }
                return fRet;
            }
            /// <summary>
            /// Gives an independent copy, so a handler can compare the selection before and after
            /// MyValidate mutates m_oSelection in place.
            /// </summary>
            public PersonListItem2 Clone()
            {
                PersonListItem2 item = new PersonListItem2();
                CopyTo(item);
                return item;
            }
        }  
        #endregion

	    #region Variables

		private System.ComponentModel.IContainer components;
		private PrisaTia.ComboBox2 cboPerson;
		private System.Windows.Forms.PictureBox pictureBox1;
		/// <summary>
		/// The current choice. It is only mutated and never replaced, which is why handlers
		/// snapshot it with Clone before changing it.
		/// </summary>
		PersonListItem2 m_oSelection = new PersonListItem2();
		/// <summary>
		/// The sorted lists hold lowercase keys, and SortItems keeps them in order for the binary
		/// search in Search. Each KeyedBy hashtable maps the same strings to their PersonListItem;
		/// ID keys are decimal strings. m_oSortedTextIndexKeyedByKey maps a person key to the index
		/// ArrayList.Add returned when it was inserted; this file reads only its keys and Count.
		/// </summary>
		ArrayList m_oSortedFullName = new ArrayList();
		ArrayList m_oSortedText = new ArrayList();
		ArrayList m_oSortedNumbers = new ArrayList();
		ArrayList m_oSortedIDs = new ArrayList();
		Hashtable m_oSortedTextIndexKeyedByKey = new Hashtable();
		Hashtable m_oKeyedByFullName = new Hashtable();
		Hashtable m_oKeyedByText = new Hashtable();
		Hashtable m_oKeyedByNumber = new Hashtable();
		Hashtable m_oKeyedByID = new Hashtable();
		/// <summary>
		/// The number of special entries enabled in the mask (0 to 3). FillItems puts them in
		/// front, so this is also the combo index of the first person entry.
		/// </summary>
		int m_iFirstIndex = 0;
		/// <summary>
		/// Text and caret captured in KeyDown so that KeyPress can rebuild the text itself.
		/// </summary>
		int m_iSelectionStart;
		int m_iSelectionLength;
		string m_tText;
		/// <summary>
		/// Kept so that Dispose can unsubscribe the same delegate instance that Init subscribed.
		/// </summary>
		RequeryPeopleDelegate m_fnRequery;
		public bool Initialized = false;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Timer timerRequery;
		/// <summary>
		/// Flags for which special entries are allowed, plus the Employee and Manager role bits.
		/// </summary>
		WellaRia.SelectPersonOptionEnum m_iOptionMask;
		/// <summary>
		/// Gates RaiseSelectionChangeCommitted; cleared during programmatic changes so they do not
		/// look like user commits.
		/// </summary>
		bool m_fEnableSelectedIndexChanged = true;
		bool m_fRaisedFirstRequery = false;
		/// <summary>
		/// The filter Match applies. True keeps people with an active role in m_iRoleMask, False
		/// keeps those without one, and Null keeps everyone.
		/// </summary>
		WelleFen.TriState m_oActive = WelleFen.TriState.True;
		/// <summary>
		/// Derived from the option mask. It picks the shared load in AsyncRequeryHash and is
		/// compared with each item's ActiveRoleMask.
		/// </summary>
		PersonRoleEnum m_iRoleMask;
		/// <summary>
		/// Lowercase names and texts that have occurred more than once; every later item with one
		/// of these gets a number suffix.
		/// </summary>
		ArrayList m_oDuplicateNames = new ArrayList();
		ArrayList m_oDuplicateTexts = new ArrayList();
        /// <summary>
        /// A person to open once timer1 fires; set from the find dialog.
        /// </summary>
        WelleFen.NullableInt m_oOpenPersonID = WelleFen.NullableInt.Null;


		#endregion

		#region Constructors/Destructors/Loading

		public ctlSelectPerson()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Forces at least one of Employee or Manager, so a mask of None|All gains Employee. It
		/// then recomputes the role mask and counts the special bits, so None|Unspecified gives
		/// m_iFirstIndex 2. It does not rebuild the combo items.
		/// </summary>
		WellaRia.SelectPersonOptionEnum OptionMask
		{
			set
			{
				m_iOptionMask = value;

				if ((m_iOptionMask & (SelectPersonOptionEnum.Employee   |   SelectPersonOptionEnum.Manager)) == 0)
				{
					m_iOptionMask |= SelectPersonOptionEnum.Employee;
				}

				m_iRoleMask = frmPersonFind2.GetRoleMask(m_iOptionMask);

				m_iFirstIndex = 0;
				if ((m_iOptionMask & SelectPersonOptionEnum.None) != 0)
				{
					m_iFirstIndex++;
				}
				if ((m_iOptionMask & SelectPersonOptionEnum.All) != 0)
				{
					m_iFirstIndex++;
				}
				if ((m_iOptionMask & SelectPersonOptionEnum.Unspecified) != 0)
				{
					m_iFirstIndex++;
				}
			}
		}

		public int PreferredHeight
		{
			get
			{
				return cboPerson.PreferredHeight;
			}
		}

		/// <summary>
		/// A null ID maps to the first allowed special label, checked in the order None, All,
		/// Unspecified, or to "&lt;Refresh&gt;" when none is allowed. Any other ID is looked up by
		/// its decimal string, and "&lt;Refresh&gt;" comes back while that person is not cached,
		/// for example before the load completes.
		/// </summary>
		public string GetPersonFromPersonID(WelleFen.NullableInt personID)
		{
			string tRet;

			if (personID.IsNull)
			{
				if ((m_iOptionMask & SelectPersonOptionEnum.None) != 0)
				{
					tRet = "<None>";
				}
				else if ((m_iOptionMask & SelectPersonOptionEnum.All) != 0)
				{
					tRet = "<All>";
				}
				else if ((m_iOptionMask & SelectPersonOptionEnum.Unspecified) != 0)
				{
					tRet = "<Unspecified>";
				}
				else
				{
					tRet = "<Refresh>";
				}
			}
			else
			{
				object oItem = m_oKeyedByID[personID.ID.ToString()];

				if (oItem == null)
				{
					tRet = "<Refresh>";
				}
				else
				{
					tRet = ((PersonListItem)oItem).Text;
				}
			}

			return tRet;
		}

		#endregion

		#region Events


		/// <summary>
		/// Raises only when the selection actually changed. RaiseSelectionChangeCommitted also
		/// checks m_fEnableSelectedIndexChanged, so index changes made inside SelectedInt stay
		/// silent.
		/// </summary>
		private void cboPerson_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			PersonListItem2 oBegin = m_oSelection.Clone();

			MyValidate();

			if (!oBegin.Equals(m_oSelection))
			{
				RaiseSelectionChangeCommitted();
			}
		}

		/// <summary>
		/// An empty list drops down showing just the special entries; FillItems with empty text
		/// adds no people.
		/// </summary>
		private void cboPerson_DropDown(object sender, System.EventArgs e)
		{
			if (cboPerson.Items.Count == 0 && m_iOptionMask != SelectPersonOptionEnum.Default)
			{
				FillItems(SelectPersonOptionEnum.Default, "", true);
			}
		}
		
		private void MyValidate()
		{
			// With no items there is nothing to validate, so the selection stays as it was.
			if (cboPerson.Items.Count == 0) return;

			object oItem = cboPerson.SelectedItem;

			if (oItem is string)
			{
				string tItem = (string)oItem;

				if (tItem.ToLower() == "<all>")
				{
					m_oSelection.Option = SelectPersonOptionEnum.All;
				}
				else if (tItem.ToLower() == "<none>")
				{
					m_oSelection.Option = SelectPersonOptionEnum.None;
				}
				else
				{
					m_oSelection.Option = SelectPersonOptionEnum.Unspecified;
				}

				cboPerson.Text = tItem;
				// Puts the caret at the end with nothing highlighted.
				cboPerson.Select(Int32.MaxValue, 0);
			}
			else if (oItem is PersonListItem)
			{
                PersonListItem item = (PersonListItem)oItem;

				m_oSelection.Copy(item);

				cboPerson.Text = item.Text;
				cboPerson.Select(Int32.MaxValue, 0);
			}
			else if (m_oSelection != null)
			{
				cboPerson.Text = m_oSelection.ToString();
				cboPerson.Select(Int32.MaxValue, 0);
			}
			else
			{
				if ((m_iOptionMask & WellaRia.SelectPersonOptionEnum.None) != 0)
				{
					SelectNone();
				}
				else if ((m_iOptionMask & WellaRia.SelectPersonOptionEnum.Unspecified) != 0)
				{
					SelectUnspecified();
				}
				else
				{
					SelectAny();
				}
			}

		}

		/// <summary>
		/// If the user leaves with typed text but no chosen item, one is picked. The pick is index
		/// 0, which may be a special entry, unless the text is a case-insensitive prefix of the
		/// first person's text, full name, key or employee number. With mask None, items
		/// "&lt;None&gt;" and "Smith, Ann", typing "sm" picks index 1 and typing "zz" picks
		/// "&lt;None&gt;".
		/// </summary>
		private void cboPerson_Leave(object sender, System.EventArgs e)
		{
            PersonListItem2 oBegin = m_oSelection.Clone();

			if (cboPerson.SelectedIndex < 0 && cboPerson.Items.Count > 0)
			{
				int index = 0;

				if (cboPerson.Items.Count > m_iFirstIndex)
				{
					object oItem = cboPerson.Items[m_iFirstIndex];

					if (oItem is PersonListItem)
					{
						PersonListItem item = (PersonListItem)oItem;
						string first = item.Text.ToLower();
						string key =  cboPerson.Text.ToLower();

						// An empty typed text matches any entry, because Substring(0, 0) is "".
						if (first.Length >= key.Length && key == first.Substring(0, key.Length))
						{
							index = m_iFirstIndex;
						}
						else
						{
							first = item.FullName.ToLower();

							if (first.Length >= key.Length && key == first.Substring(0, key.Length))
							{
								index = m_iFirstIndex;
							}
							else
							{
								first = item.Key.ToString();

								if (first.Length >= key.Length && key == first.Substring(0, key.Length))
								{
									index = m_iFirstIndex;
								}
								else
								{
									first = item.EmployeeNumber.ToLower();

									if (first.Length >= key.Length && key == first.Substring(0, key.Length))
									{
										index = m_iFirstIndex;
									}
								}
							}
						}
					}
				}

				cboPerson.SelectedIndex = index;
			}

			MyValidate();

			if (!oBegin.Equals(m_oSelection))
			{
				RaiseSelectionChangeCommitted();
			}
		}

		[ReadOnly(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string SelectedText
		{
			// The visible text, which may be typed text that MyValidate has not yet checked.
			get { return cboPerson.Text; }
		}

		[ReadOnly(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsNoneSelected
		{
			get
			{
				return m_oSelection.None;
			}
		}

		[ReadOnly(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsUnspecified
		{
			get
			{
				return m_oSelection.Unspecified;
			}
		}

		[ReadOnly(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsAnySelected
		{
			get
			{
				return m_oSelection.All;
			}
		}

		/// <summary>
		/// The callback subscribed to PeopleSync in Init. If the shared load for this role mask has
		/// not completed, it simply requeries and keeps the selection. A deleted person who is
		/// cached is removed from every index, and no full requery follows. An added person is
		/// fetched and inserted, and then, as with any other reason, a null person or an uncached
		/// deletion, a full requery runs.
		/// </summary>
		private void Requery(RequeryPeopleReasonEnum reason, WelleFen.ListItem person)
		{
			// The load state that PeopleSync hands out for this connection string and role mask.
			AsyncRequeryPeople oState = m_oGlobal.Syncs.PeopleSync.AsyncRequeryHash(m_oGlobal.ConnectionString, m_iRoleMask);
			
			if (oState.State != AsyncRequeryPeopleStateEnum.Completed)
			{
				Requery(this.SelectedID, m_iOptionMask);
			}
			else			
			{
				bool useReturnedItems = true;

				if (person != null)
				{
					if (reason == RequeryPeopleReasonEnum.Deleted)
					{
						string key = person.Key.ToString();

						if (m_oKeyedByID.Contains(key))
						{
							PersonListItem item = (PersonListItem)m_oKeyedByID[key];

							m_oSortedFullName.Remove(item.FullName.ToLower());
							m_oKeyedByFullName.Remove(item.FullName.ToLower());
							m_oSortedText.Remove(item.Text.ToLower());
							m_oKeyedByText.Remove(item.Text.ToLower());
							m_oSortedTextIndexKeyedByKey.Remove(item.Key);
							m_oSortedIDs.Remove(item.Key.ToString());
							m_oKeyedByID.Remove(item.Key.ToString());
							m_oSortedNumbers.Remove(item.EmployeeNumber.ToLower());
							m_oKeyedByNumber.Remove(item.EmployeeNumber.ToLower());
							useReturnedItems = false;
						}

						// The deleted person was the one selected. With no special options this is
						// an error; otherwise the list is refilled and a null ID selects an
						// allowed special entry.
						if (m_oSelection.Option == SelectPersonOptionEnum.Default && m_oSelection.Key == person.Key)
						{
							if (m_iOptionMask == WellaRia.SelectPersonOptionEnum.Default)
							{
                                throw new WelleFen.FriendlyException("A currently selected person was deleted.");
							}
							else
							{
								FillItems(SelectPersonOptionEnum.Default, "", false);
                                this.SelectedID = WelleFen.NullableInt.Null;
							}
						}
					}
					else if (reason == RequeryPeopleReasonEnum.Added)
					{
						AddItem(person.Key);
						SortItems();
					}
				}
				
				if (useReturnedItems)
				{
					Requery(this.SelectedID, m_iOptionMask);
				}
			}
		}

        /// <summary>
        /// Loads one person on a connection the using block disposes. If found, the person is added
        /// and all lists are re-sorted; the return value tells whether the person was found.
        /// </summary>
        private bool AddItem(int personID)
        {
            PersonListItem item;

            using (SqlConnection conn = m_oGlobal.OpenConnection())
            {
                item = People.SelectAsPersonListItem(conn, personID);
            }

            if (item != null)
            {
                AddItem(item);
                SortItems();
            }

            return item != null;
        }

		/// <summary>
		/// The getter returns the stored key whatever the option; SelectedID is the one that
		/// reports null for special selections.
		/// </summary>
		[ReadOnly(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectedInt
		{
			get
			{
				return m_oSelection.Key;
			}
			set
			{
                Debug.AssertIfNull(m_oGlobal, "m_oGlobal");

				// Before the load completes, the setter only records the key; timerRequery_Tick
				// applies it through SelectedID once the people are loaded.
				AsyncRequeryPeople oState = m_oGlobal.Syncs.PeopleSync.AsyncRequeryHash(m_oGlobal.ConnectionString, m_iRoleMask);

				if (oState.State != AsyncRequeryPeopleStateEnum.Completed)
				{
					m_oSelection.Clear();
					m_oSelection.Key = value;			
				}
				else
				{
					bool oldValue = m_fEnableSelectedIndexChanged;
					m_fEnableSelectedIndexChanged = false;
					try
					{
						bool found = false;
						string key = value.ToString();

						// A person missing from the cache is fetched from the database before the
						// setter gives up on the ID.
						found = m_oKeyedByID.Contains(key);
						if (!found)
						{
							found = AddItem(value);
						}

						if (found)
						{
							object oItem = m_oKeyedByID[key];
							PersonListItem item = (PersonListItem)oItem;


                            // suspend layout & flicker prevention
                            cboPerson.SuspendLayout();

                            try
                            {
				                cboPerson.Text = "";
                                // Lists the matches for the person's text without dropping the
                                // list down, so the chosen entry is visible if the user opens it.
                                FillItems(SelectPersonOptionEnum.Default, item.Text, false);
							    cboPerson.Text = item.Text;
							    cboPerson.Select(Int32.MaxValue, 0);
                            }
                            finally
                            {
                                cboPerson.ResumeLayout();
                            }

							m_oSelection.Copy(item);
						}
						else if (m_iOptionMask != SelectPersonOptionEnum.Default)
						{
                            this.SelectedID = WelleFen.NullableInt.Null;
						}
						else
						{
                            throw new WelleFen.FriendlyException("A currently selected person was deleted.");
						}
					}
					finally
					{
						// Restored in finally, so an exception above still re-enables change
						// events.
						m_fEnableSelectedIndexChanged = oldValue;
					}
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public WelleFen.NullableInt SelectedID
		{
			get
			{
				// Null for any special option, otherwise the person key.
				return new WelleFen.NullableInt(m_oSelection.Option != SelectPersonOptionEnum.Default, m_oSelection.Key);
			}
			set
			{
				// A null ID selects the first allowed special entry, checked in the order None,
				// Unspecified, All. If none is allowed and the load has completed, nothing
				// changes. Before completion only the option is recorded, and the combo text is
				// left alone until timerRequery_Tick re-applies it.
				if (value.IsNull)
				{
					AsyncRequeryPeople oState = m_oGlobal.Syncs.PeopleSync.AsyncRequeryHash(m_oGlobal.ConnectionString, m_iRoleMask);

					if (oState.State == AsyncRequeryPeopleStateEnum.Completed)
					{
						if ((m_iOptionMask & WellaRia.SelectPersonOptionEnum.None) != 0)
						{
							
							SelectNone();
						}
						else if ((m_iOptionMask & WellaRia.SelectPersonOptionEnum.Unspecified) != 0)
						{
							SelectUnspecified();
						}
						else if ((m_iOptionMask & WellaRia.SelectPersonOptionEnum.All) != 0)
						{
							SelectAny();
						}
					}
					else
					{
						m_oSelection.Clear();
						if ((m_iOptionMask & WellaRia.SelectPersonOptionEnum.None) != 0)
						{
							m_oSelection.Option = SelectPersonOptionEnum.None;
						}
						else if ((m_iOptionMask & WellaRia.SelectPersonOptionEnum.Unspecified) != 0)
						{
							m_oSelection.Option = SelectPersonOptionEnum.Unspecified;
						}
						else if ((m_iOptionMask & WellaRia.SelectPersonOptionEnum.All) != 0)
						{
							m_oSelection.Option = SelectPersonOptionEnum.All;
						}	
					}
				}
				else
				{
					this.SelectedInt = value.ID;
				}
			}
		}

		private QuaroTo.Global m_oGlobal;

		public void Init(QuaroTo.Global global)
		{
			Init(global, true);
		}

		/// <summary>
		/// Stores the Global and subscribes the requery callback. It must precede Requery and any
		/// set of SelectedID or SelectedInt, all of which use m_oGlobal. Passing false for
		/// tabEnable makes the combo ignore Tab in command-key preprocessing.
		/// </summary>
		public void Init(QuaroTo.Global global, bool tabEnable)
		{
            this.cboPerson.IgnorePreProcessMessageCmdKeyForTab = !tabEnable;
			
			m_oGlobal = global;
			m_fnRequery = new RequeryPeopleDelegate(Requery);
			
			m_oGlobal.Syncs.PeopleSync.Subscribe(m_fnRequery);
			Initialized = true;
		}

		/// <summary>
		/// Sets the mask and records the wanted selection. A null ID becomes Unspecified or All if
		/// allowed, otherwise None. It then disables the combo, starts the shared load and polls
		/// for it every 250 ms; the selection is shown only when the load finishes.
		/// </summary>
		public   void Requery(WelleFen.NullableInt personID, WellaRia.SelectPersonOptionEnum optionMask)
		{
			this.OptionMask = optionMask;

			if (m_oGlobal == null)
			{
				throw new ApplicationException("ctlSelectPerson.Requery called before Init.");
			}

			m_oSelection.Clear();
			if (personID.IsNull)
			{
				if ((optionMask & WellaRia.SelectPersonOptionEnum.Unspecified) != 0)
				{
					m_oSelection.Option = SelectPersonOptionEnum.Unspecified;
				}
				else if ((optionMask & WellaRia.SelectPersonOptionEnum.All) != 0)
				{
					m_oSelection.Option = SelectPersonOptionEnum.All;
				}
				else
				{
					m_oSelection.Option = SelectPersonOptionEnum.None;
				}
			}
			else
			{
				m_oSelection.Key = personID.ID;
			}
			
			cboPerson.Enabled = false;
			AsyncRequeryPeople oState = m_oGlobal.Syncs.PeopleSync.AsyncRequeryHash(m_oGlobal.ConnectionString, m_iRoleMask);
			oState.Start();
			timerRequery.Interval = 250;
			timerRequery.Enabled = true;
		}
        /// <summary>
        /// The timer fires once per tick: it stops itself and re-enables itself when it needs
        /// another poll.
        /// </summary>
        private void timerRequery_Tick(object sender, System.EventArgs e)
		{
            timerRequery.Enabled = false;

            // A tick that arrives after disposal has started does nothing.
            if (Disposing)
            {
                return;
            }

            AsyncRequeryPeople current = m_oGlobal.Syncs.PeopleSync.AsyncRequeryHash(m_oGlobal.ConnectionString, m_iRoleMask);

            if (current.State == QuaroTo.AsyncRequeryPeopleStateEnum.Running)
            {
                // While the load is running the interval doubles once, from 250 to 500 ms, and
                // then stays at 500.
                if (timerRequery.Interval < 500)
                {
                    timerRequery.Interval *= 2;
                }

                timerRequery.Enabled = true;
                return;
            }

            Exception exception = current.Exception;

            if (exception != null)
            {
                // The stored exception is cleared before rethrowing, so the next poll of the
                // shared state does not throw it again.
                current.Exception = null;
                throw new ApplicationException(exception.Message, exception);
            }

            // Ready means the load has not started yet, so this tick starts it and keeps polling.
            if (current.State == AsyncRequeryPeopleStateEnum.Ready)
            {
                current.Start();
                timerRequery.Interval = 250;
                timerRequery.Enabled = true;
                return;
            }			

			Requery(current.Items);

			// A special selection was recorded but the mask allows no special entry, for example
			// Requery with a null ID and an Employee-only mask. With no current person,
			// SelectPreviousActiveEmployee scans forward from the first entry for an active
			// employee. If none is found, Unspecified is added to the mask and selected.
			if (m_oSelection.Option != SelectPersonOptionEnum.Default && (m_iOptionMask & (SelectPersonOptionEnum.None | SelectPersonOptionEnum.All | SelectPersonOptionEnum.Unspecified)) ==  0)
			{
				SelectPreviousActiveEmployee();

				if (m_oSelection.Option != SelectPersonOptionEnum.Default)
				{
					this.OptionMask = m_iOptionMask | SelectPersonOptionEnum.Unspecified;
					this.SelectedID = WelleFen.NullableInt.Null;					
				}
			}
			else
			{
                // The load has completed, so going through SelectedID now updates the combo text
                // and list as well.
                this.SelectedID = new WelleFen.NullableInt(m_oSelection.Option != SelectPersonOptionEnum.Default, m_oSelection.Key);
			}
			
			cboPerson.Enabled = true;

			// Raised once per control, after the first completed load.
			if (!m_fRaisedFirstRequery)
			{
				if (RequeriedFirstTime != null)
				{
					RequeriedFirstTime(this, new System.EventArgs());
				}
				m_fRaisedFirstRequery = true;
			}
		}

		public event System.EventHandler RequeriedFirstTime;

        /// <summary>
        /// Runs the deferred commit event, then opens the Info tab of any person the find dialog
        /// asked to open, and clears that request so it runs only once.
        /// </summary>
        private void timer1_Tick(object sender, System.EventArgs e)
		{
			timer1.Enabled = false;

			SelectionChangeCommitted(this, new EventArgs());

			// show person
			if (m_oOpenPersonID.IsNull == false)
			{
				m_oGlobal.FnOpenPerson(m_oOpenPersonID.ID, WellaRia.PersonTabEnum.Info);
                m_oOpenPersonID.IsNull = true;
			}
		}

		/// <summary>
		/// Sets the option and text directly without rebuilding the list. None joins the mask if
		/// missing, so later FillItems calls include "&lt;None&gt;".
		/// </summary>
		public void SelectNone()
		{
			m_oSelection.Option = SelectPersonOptionEnum.None;
			cboPerson.Text = "<None>";
			cboPerson.Select(Int32.MaxValue, 0);
            if ((m_iOptionMask & SelectPersonOptionEnum.None) == 0)
            {
                this.OptionMask = m_iOptionMask | SelectPersonOptionEnum.None;
            }
        }

        /// <summary>
        /// Drops the option from the mask and empties the list, which the next drop-down or
        /// keystroke rebuilds. The current selection is not changed.
        /// </summary>
        public void RemoveOption(SelectPersonOptionEnum option)
        {
            this.OptionMask = m_iOptionMask & ~option;
            this.cboPerson.Items.Clear();
        }

		public void SelectAny()
		{
			m_oSelection.Option = SelectPersonOptionEnum.All;
			cboPerson.Text = "<All>";
			cboPerson.Select(Int32.MaxValue, 0);
			if ((m_iOptionMask & SelectPersonOptionEnum.All) == 0)
			{
				this.OptionMask = m_iOptionMask | SelectPersonOptionEnum.All;
			}
        }

		public void SelectUnspecified()
		{
			m_oSelection.Option = SelectPersonOptionEnum.Unspecified;
			cboPerson.Text = "<Unspecified>";
			cboPerson.Select(Int32.MaxValue, 0);
			if ((m_iOptionMask & SelectPersonOptionEnum.Unspecified) == 0)
			{
				this.OptionMask = m_iOptionMask | SelectPersonOptionEnum.Unspecified;
			}
        }

		public event System.EventHandler SelectionChangeCommitted;

		/// <summary>
		/// An event-handler-shaped overload, so the raise can be wired to another control's event.
		/// </summary>
		void RaiseSelectionChangeCommitted(object sender, EventArgs e)
		{
			RaiseSelectionChangeCommitted();
		}

		/// <summary>
		/// Raises only when enabled and when a handler is attached. Enabling timer1 defers the
		/// event to a later tick, and several calls before that tick yield a single event.
		/// </summary>
		void RaiseSelectionChangeCommitted()
		{
			if (m_fEnableSelectedIndexChanged)
			{
				if (SelectionChangeCommitted != null)
				{
					// Changed from an Invoke to an Async event, because  
					// opening a person tab made this fire twice
					timer1.Enabled = true;
				}
			}
		}

		[ReadOnly(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public WelleFen.TriState Active
		{
			get
			{
				return m_oActive;
			}
			set
			{
				m_oActive = value;
			}
		}

		/// <summary>
		/// Rebuilds every index from scratch, adding all items first and sorting once at the end,
		/// then raises RequeriedEmployees.
		/// </summary>
		private void Requery(PersonListItem[] items)
		{
			m_oSortedFullName.Clear();
			m_oKeyedByFullName.Clear();
			m_oSortedText.Clear();
			m_oSortedTextIndexKeyedByKey.Clear();
			m_oKeyedByText.Clear();
			m_oSortedIDs.Clear();
			m_oKeyedByID.Clear();
			m_oSortedNumbers.Clear();
			m_oKeyedByNumber.Clear();

			m_oDuplicateNames.Clear();
			m_oDuplicateTexts.Clear();

			foreach (PersonListItem item in items)
			{
				AddItem(item);
			}

			SortItems();

			if (RequeriedEmployees != null)
			{
				RequeriedEmployees(this, new EventArgs());
			}
		}

		public event System.EventHandler RequeriedEmployees;

		/// <summary>
		/// Adds the employee number in parentheses, or the key when there is no number. "Ann Lee"
		/// with number 42 becomes "Ann Lee (42)", and with no number and key 7 it becomes "Ann Lee
		/// (7)".
		/// </summary>
		private string AddEmployeeNumberToName(string t, PersonListItem item)
		{
			if (item.EmployeeNumber.Length > 0)
			{
				t = t + " (" + item.EmployeeNumber + ")";
			}
			else
			{
				t = t + " (" + item.Key.ToString() + ")";
			}

			return t;
		}

		/// <summary>
		/// Only items whose ActiveRoleMask equals the role mask exactly go into the name and text
		/// indexes; every item goes into the ID and number indexes. On a repeated name, the earlier
		/// item is suffixed and re-keyed, and the name is recorded so that this item and any later
		/// ones are suffixed too. Two "Ann Lee" items with numbers 1 and 2 end up as "Ann Lee (1)"
		/// and "Ann Lee (2)". The item objects themselves are changed.
		/// </summary>
		private void AddItem(PersonListItem item)
		{
			string text;
			if (item.ActiveRoleMask == m_iRoleMask)
			{
				text = item.FullName.ToLower();

				if (m_oKeyedByFullName.Contains(text))
				{
					PersonListItem item2 = (PersonListItem)m_oKeyedByFullName[text];

					item2.FullName = AddEmployeeNumberToName(item2.FullName, item2);
					m_oDuplicateNames.Add(text);

					string key = item2.FullName.ToLower();

					m_oKeyedByFullName.Remove(text);
					m_oKeyedByFullName[key] = item2;
					m_oSortedFullName.Remove(text);
					m_oSortedFullName.Add(key);
				}

				if (m_oDuplicateNames.Contains(text))
				{
					item.FullName = AddEmployeeNumberToName(item.FullName, item);
				}

				text = item.Text.ToLower();

				if (m_oKeyedByText.Contains(text))
				{
					PersonListItem item2 = (PersonListItem)m_oKeyedByText[text];

					item2.Text = AddEmployeeNumberToName(item2.Text, item2);
					m_oDuplicateTexts.Add(text);

					string key = item2.Text.ToLower();

					m_oKeyedByText.Remove(text);
					m_oKeyedByText[key] = item2;
					m_oSortedText.Remove(text);
					m_oSortedTextIndexKeyedByKey.Remove(item2.Key);
					// ArrayList.Add returns the index the renamed key was stored at.
					m_oSortedTextIndexKeyedByKey[item2.Key] = m_oSortedText.Add(key);
				}

				if (m_oDuplicateTexts.Contains(text))
				{
					item.Text = AddEmployeeNumberToName(item.Text, item);
				}

				text = item.FullName.ToLower();

				m_oSortedFullName.Add(text);
				m_oKeyedByFullName[text] = item;
				text = item.Text.ToLower();
				m_oKeyedByText[text] = item;
				m_oSortedTextIndexKeyedByKey[item.Key] = m_oSortedText.Add(text);
			}

			// IDs are indexed as decimal strings, so typing "1" prefix-matches 1, 10, 12 and so
			// on.
			text = item.Key.ToString();

			m_oSortedIDs.Add(text);
			m_oKeyedByID[text] = item;

			// People without an employee number are left out of the number index.
			if (item.EmployeeNumber.Length > 0)
			{
				m_oSortedNumbers.Add(item.EmployeeNumber.ToLower());
				m_oKeyedByNumber[item.EmployeeNumber.ToLower()] = item;
			}
		}

		/// <summary>
		/// Search's binary search needs each list sorted with the same string comparison it uses
		/// itself, String.CompareTo, so any add must be followed by this before matching.
		/// </summary>
		void SortItems()
		{
			m_oSortedIDs.Sort();
			m_oSortedNumbers.Sort();
			m_oSortedText.Sort();
			m_oSortedFullName.Sort();
		}

		/// <summary>
		/// Builds the wanted list: the allowed special entries except the excluded one, then the
		/// matches for the text. The combo items are replaced only when the list differs, and then
		/// the caret is kept, clamped to the text length, and the selected item is cleared. The
		/// drop-down opens only when requested and not empty.
		/// </summary>
		void FillItems(WellaRia.SelectPersonOptionEnum exclude, string text, bool dropDown)
		{
			ArrayList items = new ArrayList();

			if (exclude != WellaRia.SelectPersonOptionEnum.None && (m_iOptionMask & WellaRia.SelectPersonOptionEnum.None) != 0)
			{
                items.Add("<None>");
			}

			if (exclude != WellaRia.SelectPersonOptionEnum.All && (m_iOptionMask & WellaRia.SelectPersonOptionEnum.All) != 0)
			{
                items.Add("<All>");
			}

			if (exclude != WellaRia.SelectPersonOptionEnum.Unspecified && (m_iOptionMask & SelectPersonOptionEnum.Unspecified) != 0)
			{
                items.Add("<Unspecified>");
			}

			if (text.Length > 0)
			{
				items.AddRange(this.Match(text));
			}

			bool same;

			if (items.Count != cboPerson.Items.Count)
			{
				same = false;
			}
			else
			{
				same = true;

				for (int i = 0; i < items.Count; i++)
				{
					if (items[i].Equals(cboPerson.Items[i]) == false)
					{
						same = false;
						break;
					}
				}
			}

			if (same == false)
			{
				// The list is closed before its items are swapped; the last line reopens it when
				// asked.
				cboPerson.DroppedDown = false;
				int start = cboPerson.SelectionStart;
				int length = cboPerson.SelectionLength;
				cboPerson.Items.Clear();
				cboPerson.Items.AddRange(items.ToArray());
				if (start > text.Length)
				{
					start = text.Length;
				}
				cboPerson.SelectionStart = start;
				cboPerson.SelectionLength = length;
				cboPerson.SelectedItem = null;
			}

			cboPerson.DroppedDown = ((dropDown == true) && (cboPerson.Items.Count > 0));
		}

		/// <summary>
		/// Up or Down opens a closed, non-empty list instead of moving through it. If the list is
		/// already open with nothing selected, the first entry is selected.
		/// </summary>
		private void cboPerson_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up)
			{
				if (cboPerson.DroppedDown == false && cboPerson.Items.Count > 0)
				{
					cboPerson.DroppedDown = true;
					e.Handled = true;
				}
				else if (cboPerson.SelectedIndex < 0 && cboPerson.Items.Count > 0)
				{
					cboPerson.SelectedIndex = 0;
					e.Handled = true;
				}
			}

			// I was recording values in the Key Press, but
			// it was being called after the keypress was handled
			// through some means, causing text to be updated
			// out of sequence.

			m_tText = cboPerson.Text;

			m_iSelectionStart = cboPerson.SelectionStart;
			m_iSelectionLength = cboPerson.SelectionLength;
		}

		/// <summary>
		/// Printable characters are inserted by hand, replacing the selected text. "smith" with
		/// selection start 1 and length 1, typed 'x', gives "s" + "x" + "ith" = "sxith" with the
		/// caret at 2. The list is refilled with matches and dropped down, and the key is marked
		/// handled so the combo does not insert it a second time.
		/// </summary>
		private void cboPerson_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar >= (char)32)
			{
				string text;

				int index = m_iSelectionStart;
				if (index < 0)
				{
					text = m_tText;
				}
				else
				{
					text = "";
				}

				if (index > 0)
				{
					if (index <= m_tText.Length)
					{
						text = m_tText.Substring(0, index);
					}
				}

				text += e.KeyChar;

				int start = text.Length;

				if (index > 0)
				{
					index += m_iSelectionLength;

					if (index > 0)
					{
						if (index < m_tText.Length)
						{
							text += m_tText.Substring(index);
						}
					}
				}

				// to prevent flickering, suspend the layout
				cboPerson.SuspendLayout();

				try
				{
					m_tText = "";
					FillItems(SelectPersonOptionEnum.Default, text, true);
					cboPerson.Text = text;
					cboPerson.SelectionStart = start;
					cboPerson.SelectionLength = 0;
				}
				finally
				{
					cboPerson.ResumeLayout();
				}

				e.Handled = true;
			}
		}

		/// <summary>
		/// Moves forward, wrapping around, through the sorted text order to the next person with an
		/// active Employee role. With no current indexed person, the search starts at the last
		/// entry and moves backward.
		/// </summary>
		public void SelectNextActiveEmployee()
		{
            WelleFen.NullableInt id = this.SelectedID;

			int pos;
			
			if (id.IsNull || m_oSortedTextIndexKeyedByKey.Contains(id.ID) == false)
			{
				pos = m_oSortedText.Count - 1;
				this.SelectNextPreviousActiveEmployee(pos, -1);
			}
			else
			{
				// Finds the current person's position through its lowercase text in the sorted
				// list.
				pos = m_oSortedText.IndexOf(((PersonListItem)m_oKeyedByID[id.ID.ToString()]).Text.ToLower());
				pos += 1;
				this.SelectNextPreviousActiveEmployee(pos, 1);
			}
		}

		public void SelectPreviousActiveEmployee()
		{
            WelleFen.NullableInt id = this.SelectedID;

			int pos;
			
			// With no current indexed person, the search starts at the first entry and moves
			// forward.
			if (id.IsNull || m_oSortedTextIndexKeyedByKey.Contains(id.ID) == false)
			{
				pos = 0;
				this.SelectNextPreviousActiveEmployee(pos, 1);
			}
			else
			{
				pos = m_oSortedText.IndexOf(((PersonListItem)m_oKeyedByID[id.ID.ToString()]).Text.ToLower());
				pos -= 1;
				this.SelectNextPreviousActiveEmployee(pos, -1);
			}
		}

		/// <summary>
		/// Steps from i by increment, wrapping at both ends, for at most one step per text-indexed
		/// person, and selects the first one with the Employee role. From i = 3 in a list of 3,
		/// stepping +1 wraps to 0. An empty list returns at once, and if no employee is found the
		/// selection stays unchanged.
		/// </summary>
		private void SelectNextPreviousActiveEmployee(int i, int increment)
		{
			int count = m_oSortedTextIndexKeyedByKey.Count;
			PersonListItem item = null;

			do
			{
				if (i < 0)
				{
					i = m_oSortedText.Count - 1;
				}
				else if (i >= m_oSortedText.Count)
				{
					i = 0;
				}

				if (i >= m_oSortedText.Count) return;

				item = (PersonListItem)m_oKeyedByText[m_oSortedText[i]];
				i += increment;
				count -= 1;
			} 
			while (count > 0 && ((item.ActiveRoleMask & PersonRoleEnum.Employee) == 0));

			if (item != null)
			{
				if ((item.ActiveRoleMask & PersonRoleEnum.Employee) != 0)
				{
					this.SelectedInt = item.Key;
				}
			}
		}

		/// <summary>
		/// Prefix-searches numbers, texts and full names, merging the hits in a hashtable keyed by
		/// Text so a person found by several indexes appears once. Results come out in Text order.
		/// When there are two or fewer hits, they are all kept whatever the Active filter. The cap
		/// lets exactly MaxDropDownItems entries through, for example 8 when the maximum is 8.
		/// </summary>
		private PersonListItem[] Match(string key)
		{
			ArrayList aRet = new ArrayList();

			if (key.Length > 0)
			{
				Hashtable matches = new Hashtable();

				Search(m_oSortedNumbers, m_oKeyedByNumber, key, matches);
				Search(m_oSortedText, m_oKeyedByText, key, matches);
				Search(m_oSortedFullName, m_oKeyedByFullName, key, matches);
                
                ArrayList keys = new ArrayList(matches.Keys);
				keys.Sort();
				object objItem;
				PersonListItem item;
				int count = 1;
				bool add;

				foreach (object okey in keys)
				{
					objItem = matches[okey];
					item = (PersonListItem)objItem;

					if (m_oActive.IsNull())
					{
						add = true;
					}
					else if (m_oActive.IsTrue())
					{
						add = (item.ActiveRoleMask & m_iRoleMask) != PersonRoleEnum.None;
					}
					else
					{
						add = (item.ActiveRoleMask & m_iRoleMask) == PersonRoleEnum.None;
					}

					if (add || matches.Count <= 2)
					{
						aRet.Add(objItem);

						if (count >= cboPerson.MaxDropDownItems) break;
						count++;
					}
				}
			}

			return (PersonListItem[])aRet.ToArray(typeof(WellaRia.PersonListItem));
		}


		/// <summary>
		/// Opens the find dialog, prefilled with the current person's text or empty for a special
		/// selection. On OK it applies the dialog's choice, and a person pick also records the
		/// person to open after timer1. Events stay suppressed throughout, and a single commit
		/// event is raised afterwards if OK was pressed.
		/// </summary>
		private void pictureBox1_Click(object sender, System.EventArgs e)
		{
            bool fDidSomething = false;
            using (frmPersonFind2 frm = new frmPersonFind2())
            {
                string tFind ="";

                if (m_oSelection.IsSpecial() == false)
                {
                    tFind = this.m_oSelection.Text;
                }

                bool oldValue = m_fEnableSelectedIndexChanged;

                m_fEnableSelectedIndexChanged = false;
                try
                {
                    frm.ShowDialog(this, m_oGlobal, m_iOptionMask, false, m_oSelection.Unspecified, m_oSelection.None, m_oSelection.All, tFind);
                    if (frm.DialogResult == DialogResult.OK)
                    {
                        if (frm.IsNoneSelected)
                        {
                            SelectNone();
                        }
                        else if (frm.IsAnySelected)
                        {
                            SelectAny();
                        }
                        else if (frm.IsUnspecifiedSelected)
                        {
                            SelectUnspecified();
                        }
                        else
                        {
                            this.SelectedInt = frm.PersonID;
                            frm.OpenPersonID.CopyTo(m_oOpenPersonID);
                        }

                        fDidSomething = true;
                    }
                }
                finally
                {
                    m_fEnableSelectedIndexChanged = oldValue;
                }
            }

            if (fDidSomething)
            {
                RaiseSelectionChangeCommitted();
            }
		}


		/// <summary>
		/// Binary-searches a sorted lowercase list for any entry whose first key-length characters
		/// equal the key, then scans backward and forward from that hit to collect its neighbours
		/// with the same prefix. For ["adams","smith","smyth","stone"] and key "sm", the middle
		/// index 1 gives "sm" at once. The backward scan stops at "ad", and the forward scan adds
		/// "smyth" and stops at "st".
		/// </summary>
		private void Search(ArrayList list, Hashtable hash, string key, Hashtable results)
		{
			if (list.Count == 0) return;

			key = key.ToLower();
			int first = 0;
			int last = list.Count - 1;
			int index;
			string txt = "";

			do
			{
				index = ((last - first) / 2) + first;
				txt = (string)list[index];

				// Entries are cut to the key's length so that a prefix compares equal to the key.
				if (txt.Length > key.Length)
				{
					txt = txt.Substring(0, key.Length);
				}

				if (key.CompareTo(txt) < 0)
				{
					last = index - 1;
				}
				else
				{
					first = index + 1;
				}

				// Stops once the range has closed around index without finding a match.
				if (first >= index && last <= index) break;
			}
			while (txt != key);

			if (txt == key)
			{
				PersonListItem item = (PersonListItem)hash[list[index]];

				results[item.Text] = item;

				int i = index - 1;
				while (i >= 0 && txt == key)
				{
					txt = (string)list[i];

					if (txt.Length > key.Length)
					{
						txt = txt.Substring(0, key.Length);
					}

					if (txt == key)
					{
						item = (PersonListItem)hash[list[i]];

						results[item.Text] = item;
                        
                        i--;
					}
				}

				i = index + 1;
				while (i < list.Count)
				{
					txt = (string)list[i];

					if (txt.Length > key.Length)
					{
						txt = txt.Substring(0, key.Length);
					}

					if (txt != key) break;

					item = (PersonListItem)hash[list[i]];

					results[item.Text] = item;

					i++;
				}
			}
		}

		/// <summary>
		/// Unsubscribes the requery delegate so the shared PeopleSync no longer calls back into a
		/// disposed control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (m_oGlobal != null || m_fnRequery != null)
				{
					m_oGlobal.Syncs.PeopleSync.Unsubscribe(m_fnRequery);
				}

				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		private void cboPerson_VisibleChanged(object sender, System.EventArgs e)
		{
			// Change the selection when the control is made visible, for the vertical alignment
			// Except don't muck with it if it's not visible
			if (cboPerson.Visible && !cboPerson.Focused)
			{
				cboPerson.Select(Int32.MaxValue, 0);
			}
		}
	}
}
