/*
 * Groups per-day used-leave items into date-range blocks, kept in lists keyed by their type hash,
 * where a block's days share one seconds value. Add passes each item through MyAdd, which extends
 * a neighbouring block or opens a new one, and then MergeBlocks resolves overlaps and bridges
 * short gaps. Items returns the blocks sorted by start date, and Save expands them back into one
 * row per non-skipped day. PPE values and the earliest date are recorded from the incoming items.
 */
using System;
using System.Data.SqlClient;
using WellaRia;
using System.Collections;

namespace PrivaFen
{
	/// <summary>
	/// UsedLeaveItemBlockCollection verknüpft aufeinanderfolgende UsedLeaveItems.
	/// Das sind also die Urlaube, die man auch auf dem Urlaubsantrag sieht.
	/// </summary>
	public class UsedLeaveItemBlockCollection
	{		
		#region members
		/// <summary>
		/// Earliest item date seen by MyAdd; stays MaxValue until an item arrives.
		/// </summary>
		private DateTime m_dtFirstChange = DateTime.MaxValue;
		private Hashtable m_oHash = new Hashtable();
		/// <summary>
		/// Day to PPE value; the first item seen for a day keeps its value.
		/// </summary>
		private Hashtable m_oPPE = new Hashtable();

		public UsedLeaveItem LastDay = null;
		#endregion //members

		#region methoden

		public void Remove(UsedLeaveItemBlock block)
		{
			ArrayList list = (ArrayList)m_oHash[block.GetHashForTypes()];
			if (list != null)
			{
				list.Remove(block);
			}	
		}

		public void Add(UsedLeaveItem[] items)
		{
			foreach (UsedLeaveItem item in items)
			{	
				MyAdd(item);
			}

			MergeBlocks();

			// LastDay is the last array element as passed, not necessarily the latest date.
			int count = items.Length - 1;
			if (count >= 0)
			{
				LastDay = items[count];
			}
		}

		public bool GetStartStop(out DateTime start, out DateTime stop)
		{
			start = DateTime.MaxValue;
			stop = DateTime.MinValue;
			
			if (m_oHash.Count == 0)
			{
				return false;
			}
			
			foreach (ArrayList list in m_oHash.Values)
			{
				foreach (UsedLeaveItemBlock b in list)
				{
					if (b.Date < start)
					{
						start = b.Date;
					}
					if (b.Stop > stop)
					{
						stop = b.Stop;
					}
				}				
			}
			return true;
		}
		
		public void Clear()
		{
			m_oHash.Clear();
			m_oPPE.Clear();
		}

		public UsedLeaveItemBlock[] Items()
		{
			ArrayList list = new ArrayList();
			foreach (ArrayList blockList in m_oHash.Values)
			{
				foreach (UsedLeaveItemBlock block in blockList)
				{
					MyAddBlockToSortedList(block, list);
				}
			}
			return (UsedLeaveItemBlock[])list.ToArray(typeof(UsedLeaveItemBlock));
		}

		/// <summary>
		/// Inserts before the first block whose start is on or after this one, so a block with an
		/// equal start date goes in front of the ones already placed.
		/// </summary>
		private void MyAddBlockToSortedList(UsedLeaveItemBlock block, ArrayList list)
		{
			int i = 0;
			foreach (UsedLeaveItemBlock b in list)
			{
				if (block.Date <= b.Date)
				{
					list.Insert(i, block);
					return;
				}
				i++;
			}
			list.Add(block);						
		}

		public DateTime Save(SqlTransaction transaction, int leaveID)
		{
			// Existing rows are deleted first; a single item per block is reused, with only Date
			// and PPE rewritten for each day.
			UsedLeaveItems.DeleteAll(transaction, leaveID);
			
			foreach (UsedLeaveItemBlock block in Items())
			{
				UsedLeaveItem item = new UsedLeaveItem();
				block.CopyTo(item);
				for (DateTime day = block.Date; day <= block.Stop; day = day.AddDays(1))
				{
					if ( ! block.m_oSkippedDays.Contains(day))
					{	
						item.PPE = (WelleFen.NullableDate)m_oPPE[day];
						item.Date = day;
						item.Insert(transaction, leaveID);
					}					
				}
			}
			return m_dtFirstChange;
		}

		public DateTime FirstChange 
		{
			get { return m_dtFirstChange; }
		}

		public void AcceptChanges()
		{
		}

		#region MyMergeBlocks

		private void MergeBlocks()
		{
			// Overlaps are resolved until none remain before gaps are bridged; each pass stops
			// after one change because it edits the list it iterates.
			while (MyMergeBlocks2())
			{
			}

			while (MyMergeBlocks3())
			{	
			}			
		}

		/// <summary>
		/// MyMergeBlocks3() erweitert aufeinanderfolgende Blöcke, deren
		/// Zeitwerte identisch sind.
		/// Die Tage zwischen zwei Blöcken werden dann zu skippedDays
		/// </summary>
		private bool MyMergeBlocks3()
		{
			foreach (ArrayList list in m_oHash.Values)
			{
				for (int i = 0; i < list.Count; i++)
				{
					UsedLeaveItemBlock list_i = (UsedLeaveItemBlock)list[i];
					for (int j = 0; j < list.Count; j++)
					{
						if (i != j)
						{
							UsedLeaveItemBlock list_j = (UsedLeaveItemBlock)list[j];
							// Joins blocks with equal seconds when j starts one to four days after
							// i stops: i ending on the 2nd and j running from the 5th to the 6th
							// gives i ending on the 6th, with the 3rd and 4th skipped.
							if (list_i.Seconds == list_j.Seconds && 
								list_j.Date > list_i.Stop && 
								list_j.Date <= list_i.Stop.AddDays(4))
							{
								// die Tage dazwischen bekommen ein Häkchen
								for (DateTime day = list_i.Stop.AddDays(1); day < list_j.Date; day = day.AddDays(1))
								{
									list_i.AddSkippedDay(day);
								}
								list_i.Stop = list_j.Stop;

								// Die Häkchen vom zweiten aufs erste Item übertragen
								list_i.AddSkippedDays(list_j.m_oSkippedDays);
										
								
								// item 2 wird entfernt
								list.RemoveAt(j);
							
								return true;
							}
						}
					}
				}				
			}
			return false;
		}

		/// <summary>
		/// MyMergeBlocks2() ist sonderbarerweise dafür zuständig, Überlappungen
		/// aufzulösen.
		/// </summary>
		private bool MyMergeBlocks2()
		{			
			foreach (ArrayList list in m_oHash.Values)
			{
				for (int i = 0; i < list.Count; i++)
				{					
					UsedLeaveItemBlock list_i = (UsedLeaveItemBlock)list[i];

					for (int j = 0; j < list.Count; j++)
					{
						if (i != j)
						{
							UsedLeaveItemBlock list_j = (UsedLeaveItemBlock)list[j];
							// Identical ranges: seconds are summed into i and j is dropped.
							if (list_i.Date == list_j.Date && list_i.Stop == list_j.Stop)
							{
								list_i.Seconds += list_j.Seconds;
								list.RemoveAt(j);
								return true;
							}
							else if (list_i.Date < list_j.Date)
							{
								// i starts earlier and ends inside j: with i 1–5 at 2h and j 3–8
								// at 3h, a new block covers 3–5 at 5h, i becomes 1–2 and j becomes
								// 6–8.
								if (list_i.Stop >= list_j.Date && 
									list_i.Stop < list_j.Stop)
								{
									UsedLeaveItemBlock a = new UsedLeaveItemBlock();
									list_j.CopyTo(a);
									a.Stop = list_i.Stop;
									a.Seconds += list_i.Seconds;
									MyAddBlock(a);

									list_i.Stop = list_j.Date.AddDays(-1);
									list_j.Date = a.Stop.AddDays(1);									
									return true;
								}
								else if (list_i.Stop == list_j.Stop)
								{
									// Both ranges end on the same day: with i 1–5 at 2h and j 3–5
									// at 3h, i becomes 1–2, and j keeps 3–5 at 5h and is appended
									// again through MyAddBlock.
									list_i.Stop = list_j.Date.AddDays(-1);									
									list_j.Seconds += list_i.Seconds;
									list.RemoveAt(j);
									MyAddBlock(list_j);
									return true;
								}

							}

						}
					}
				}
			}
			return false;
		}

		#endregion // MyMergeBlocks


		public void Add(UsedLeaveItemBlock block)
		{
			MyAddBlock(block);
			MergeBlocks();
		}

		private void MyAddBlock(UsedLeaveItemBlock block)
		{
			Int32 typeMask = block.GetHashForTypes();
			ArrayList list = (ArrayList)m_oHash[typeMask];
			if (list == null)
			{
				list = new ArrayList();
				m_oHash[typeMask] = list;
			}
			list.Add(block);			
		}

		private UsedLeaveItemBlock MyAdd(UsedLeaveItem item)
		{
			if (item.Date < m_dtFirstChange)
			{
				m_dtFirstChange = item.Date;
			}

			if ( ! m_oPPE.Contains(item.Date))
			{
				m_oPPE[item.Date] = item.PPE;
			}

			UsedLeaveItemBlock block = null;

			Int32 typeMask = item.GetHashForTypes();
			
			ArrayList list = (ArrayList)m_oHash[typeMask];
			if (list != null)
			{
				foreach (UsedLeaveItemBlock b in list)
				{
					// One-day margin lets adjacent days extend a block: a block from the 3rd to
					// the 5th accepts items from the 2nd through the 6th.
					DateTime startOfb = b.Date.AddDays(- 1);
					DateTime endOfb = b.Stop.AddDays(1);

					DateTime testDate = item.Date;

					if (b.Seconds == item.Seconds && 
						testDate >= startOfb &&
						testDate <= endOfb)
					{
						block = b;
						break;
					}
				}
			}
			else
			{
				list = new ArrayList();
				m_oHash[typeMask] = list;
			}

			if (block == null)
			{
				block = new UsedLeaveItemBlock();
				item.CopyTo(block);
				block.Stop = item.Date;
				list.Add(block);
			}
			else if (block.Stop < item.Date)
			{
				block.Stop = item.Date;
			}
			else if (block.Date > item.Date)
			{
				block.Date = item.Date;
			}
			else if (block.m_oSkippedDays.Contains(item.Date))
			{
				block.m_oSkippedDays.Remove(item.Date);				
			}
			else if (block.Stop == item.Date && block.Date == item.Date) // Das haben wir schon
			{
				block.Seconds += block.Seconds;
				return block;
			}
			else
			{	
				// The day is already covered at this seconds value, so the block skips it and the
				// item is re-added with the summed seconds: day 3 at 2h inside a 2h block moves on
				// to a 4h block.
				block.AddSkippedDay(item.Date);
				item.Seconds += block.Seconds;
				return MyAdd(item);
			}
			return block;
		}
		#endregion //methods
	}
}
