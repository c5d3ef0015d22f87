/*
 * Keeps an ordered list of DateRange items and caches three arrays built from it: the ranges
 * themselves and their start and stop times. Every mutating method here clears those caches so the
 * next ToArray, ToStartArray or ToStopArray call rebuilds them from the list, while Reverse
 * reorders the list and keeps or rebuilds the caches in the same order.
 */
using System;
using System.Collections;

namespace WelleFen
{
	public class DateRangeCollection : CollectionBase
	{
		private DateTime[] m_oStartArray = null;
        private DateTime[] m_oStopArray = null;
        private DateRange[] m_oArray = null;

        public void Add(DateTime start, DateTime stop)
        {
            Add(new DateRange(start, stop));
        }

		public void Add(DateRange range)
		{
			this.List.Add(range);
			m_oStartArray = null;
			m_oStopArray = null;
			m_oArray = null;
		}

		public DateRange this[int index]
		{
			get 
			{
				return (DateRange)this.List[index];
			}
		}

		public void Insert(int index, DateTime start, DateTime stop)
		{
			Insert(index, new DateRange(start, stop));
		}

		public void Insert(int index, DateRange range)
		{
			this.List.Insert(index, range);
			m_oStartArray = null;
			m_oStopArray = null;
			m_oArray = null;
		}

		/// <summary>
		/// Seeds all three caches up front, keeping the passed array itself as the range cache
		/// rather than a copy of it.
		/// </summary>
		public DateRangeCollection(DateRange[] ranges)
		{
			m_oArray = ranges;

			m_oStartArray = new DateTime[ranges.Length];
			m_oStopArray = new DateTime[ranges.Length];
			int i = 0;
			foreach (DateRange r in ranges)
			{
				this.List.Add(r);
				m_oStartArray[i] = r.Start;
				m_oStopArray[i] = r.Stop;
				i++;
			}
		}

		public DateRangeCollection()
		{
		}

		protected override void OnClearComplete()
		{
			m_oStartArray = null;
			m_oStopArray = null;
			m_oArray = null;
		}

        public DateTime[] ToStartArray()
		{
			if (m_oStartArray == null)
				FillArrays();
			return m_oStartArray;
		}

        public DateTime[] ToStopArray()
		{
			if (m_oStartArray == null)
				FillArrays();
			return m_oStopArray;
		}

		private void FillArrays()
		{
			m_oStartArray = new DateTime[this.List.Count];
			m_oStopArray = new DateTime[this.List.Count];
			int i = 0;
			foreach (DateRange r in this.List)
			{
				m_oStartArray[i] = r.Start;
				m_oStopArray[i] = r.Stop;
				i++;
			}
		}

		public void RemoveAt(int index)
		{
			m_oArray = null;
			m_oStartArray = null;
			m_oStopArray = null;
			this.List.RemoveAt(index);
		}

		/// <summary>
		/// Hands back the cached array itself, so callers share one instance until a change clears
		/// it.
		/// </summary>
		public DateRange[] ToArray()
		{
			if (m_oArray == null)
			{
				m_oArray = new DateRange[this.List.Count];
				this.List.CopyTo(m_oArray, 0);
			}
			return m_oArray;
		}

		public void Reverse()
		{
			if (m_oArray == null)
			{
				// Walks the list forward while counting c down, so with three items the first
				// lands in slot 2 and the last in slot 0; the list is then refilled from that
				// reversed array.
				int c = this.List.Count;
				m_oArray = new DateRange[c];
				m_oStartArray = new DateTime[c];
				m_oStopArray = new DateTime[c];
				foreach (DateRange r in this.List)
				{
					c--;
					m_oArray[c] = r;
					m_oStartArray[c] = r.Start;
					m_oStopArray[c] = r.Stop;
				}
				this.InnerList.Clear();
				foreach (DateRange r in m_oArray)
				{
					this.List.Add(r);
				}
			}
			else
			{
				if (m_oStartArray == null)
					FillArrays();
				DateRange hold;
				// Swaps mirrored pairs in the list and in all caches; with five items Count / 2 is
				// 2, so 0 and 4 then 1 and 3 swap and the middle item stays put.
				for(int i=0; i<this.List.Count / 2; i++)
				{
					int j = this.List.Count - 1 - i;
					hold = m_oArray[i];
					m_oArray[i] = m_oArray[j];
					m_oArray[j] = hold;
					this.List[i] = m_oArray[i];
					this.List[j] = m_oArray[j];
					
					DateTime d = m_oStartArray[i];
                    m_oStartArray[i] = m_oStartArray[j];
					m_oStartArray[j] = d;

					d = m_oStopArray[i];
                    m_oStopArray[i] = m_oStopArray[j];
					m_oStopArray[j] = d;
				}
			}
		}
	}
}
