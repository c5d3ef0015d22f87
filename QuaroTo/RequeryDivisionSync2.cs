using System;
using System.Collections;

namespace QuaroTo
{
	/// <summary>
	/// The job of this  class is to allow any number of objects to subscribe to Division requeries
	/// and be notified using a subscriber pattern. This is important to allow Division selectors
	/// to synchronize with each other; so that when one changes the others will all also change.
	/// Also, this solves trouble with objects that create form documents on other threads,
	/// requiring us to check whether a form is disposed before Requerying.
	/// </summary>
	public class RequeryDivisionSync2 
	{
		private System.Collections.ArrayList m_oSync = new System.Collections.ArrayList();
	
		public RequeryDivisionSync2()
		{}

		public void Subscribe(IRequeryDivision item)
		{
			// Contains keeps each subscriber listed once, so it is notified once per requery.
			if (!m_oSync.Contains(item))
			{
				m_oSync.Add(item);
			}
		}

		public void Unsubscribe(IRequeryDivision item)
		{
			if (m_oSync.Contains(item))
			{
				m_oSync.Remove(item);
			}
		}

		// Called when a division change event occurs.
		// Passes it on to all listeners who aren't disposed
		public void Requery (RequeryDivisionReasonEnum reasonMask)
		{
			ArrayList oRemove = new ArrayList();

			// Disposed subscribers are collected and removed only after the loop, because removing
			// from the ArrayList while enumerating it would throw.
			foreach (object oItem in m_oSync)
			{
				try
				{
					((IRequeryDivision) oItem).Requery(reasonMask);
				}
				catch (ObjectDisposedException)
				{
					// A subscriber whose form has already been disposed is dropped; any other
					// exception still propagates and stops notifying the rest.
					oRemove.Add(oItem);
				}
			}

			foreach (object oItem in oRemove)
			{
				m_oSync.Remove(oItem);
			}
		}
	}

	public interface IRequeryDivision
	{
		void Requery(RequeryDivisionReasonEnum reasonMask);
	}

	/// <summary>
	/// Flags lets both reasons be combined into one mask, value 3.
	/// </summary>
	[FlagsAttribute]
	public enum RequeryDivisionReasonEnum
	{
		DivisionsChanged = 1,
		DivisionLabelChanged = 2
	}
}
