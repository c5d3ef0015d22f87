/*
 * Names a fixed set of preset invoice filters and builds each one as an InvoiceFilter with
 * criteria and display text. MyGetStandard holds the only mapping from enum value to text and
 * criteria. The public constructor applies that mapping to itself, while GetStandardText runs it
 * on a throwaway instance and keeps only the text. The IListItem members expose the enum value as
 * the key and the text for lists.
 */
using System;

namespace WellaRia
{
	using System;

	using WelleFen;

	/// <summary>
	/// This enumeates the standard invoice filters.
	/// </summary>
	public enum InvoiceStandardFilterEnum
	{
		// Due filters
		DueToday,
		DueWithin30,
		Overdue1to30,
		Overdue31to45,
		Overdue46to90,
		Overdue91,
		AllInvoices,
		OpenInvoices,
		ClosedInvoices,

		// Created filters
		CreatedToday,
		Created0to7,
		Created0to30,
		Created0to90
	}

	/// <summary>
	/// This class is a convenient method of filtering invoices that have metical meaning, separate from their
	/// selection parameters.
	/// </summary>
	public class InvoiceFilterStandard : InvoiceFilter, WelleFen.IListItem
	{
		/// <summary>
		/// Set only by the public constructor; changing it later does not change the criteria or
		/// the text.
		/// </summary>
		public InvoiceStandardFilterEnum Selection;

		private string m_tText;

		public override string ToString()
		{
			return this.Text;
		}

		#region IListItem Members

		int IListItem.Key
		{
			get
			{
				return (int)Selection;
			}
		}

		public string Text
		{
			get
			{
				return m_tText;
			}
			set
			{
				m_tText = value;
			}
		}

		#endregion

		/// <summary>
		/// Leaves Selection at its default value and Text null; only GetStandardText uses it.
		/// </summary>
		private InvoiceFilterStandard()
		{
		}

		public InvoiceFilterStandard(InvoiceStandardFilterEnum selection)
		{
			Selection = selection;
			string text;
			MyGetStandard(selection, this, out text);
			m_tText = text;
		}

		public static string GetStandardText(InvoiceStandardFilterEnum selection)
		{
			InvoiceFilterStandard filter = new InvoiceFilterStandard();
			string text;
			MyGetStandard(selection, filter, out text);
			return text;
		}

		/// <summary>
		/// Date ranges are taken relative to DateTime.Today at call time, so a filter built
		/// yesterday keeps yesterday's window. For example, Overdue31to45 spans 45 to 31 days ago,
		/// so an invoice due 40 days ago falls inside it.
		/// </summary>
		private static void MyGetStandard(InvoiceStandardFilterEnum selection, InvoiceFilterStandard filter, out string text)
		{
			switch (selection)
			{
				case InvoiceStandardFilterEnum.DueToday:
					text = "Due Today";
					filter.Paid.Lower();
					filter.DueStart = DateTime.Today;
					filter.DueStop = DateTime.Today;
					break;
				case InvoiceStandardFilterEnum.DueWithin30:
					text = "Due within 30 days";
					filter.Paid.Lower();
					filter.DueStart = DateTime.Today;
					filter.DueStop = DateTime.Today.AddDays(30);
					break;
				case InvoiceStandardFilterEnum.Overdue1to30:
					text = "Overdue, 1-30 days";
					filter.Paid.Lower();
					filter.DueStart = DateTime.Today.AddDays(-30);
					filter.DueStop = DateTime.Today.AddDays(-1);
					break;
				case InvoiceStandardFilterEnum.Overdue31to45:
					text = "Overdue, 31-45 days";
					filter.Paid.Lower();
					filter.DueStart = DateTime.Today.AddDays(-45);
					filter.DueStop = DateTime.Today.AddDays(-31);
					break;
				case InvoiceStandardFilterEnum.Overdue46to90:
					text = "Overdue, 46-90 days";
					filter.Paid.Lower();
					filter.DueStart = DateTime.Today.AddDays(-90);
					filter.DueStop = DateTime.Today.AddDays(-46);
					break;
				case InvoiceStandardFilterEnum.Overdue91:
					text = "Overdue, 91+ days";
					filter.Paid.Lower();
					// This is the only due case that leaves the start open, reaching back to the
					// earliest date.
					filter.DueStart = DateTime.MinValue;
					filter.DueStop = DateTime.Today.AddDays(-91);
					break;
				case InvoiceStandardFilterEnum.AllInvoices:
					text = "All invoices";
					break;
				case InvoiceStandardFilterEnum.OpenInvoices:
					text = "Open/not fully paid invoices";
					filter.Paid.Lower();
					break;
				case InvoiceStandardFilterEnum.ClosedInvoices:
					text = "Closed/fully paid invoices";
					filter.Paid.Raise();
					break;
				// The created cases set only CreatedStart and leave CreatedStop at MaxValue, so
				// the range has no upper end, and Paid stays unfiltered.
				case InvoiceStandardFilterEnum.CreatedToday:
					text = "Created today";
					filter.CreatedStart = DateTime.Today;
					break;
				case InvoiceStandardFilterEnum.Created0to7:
					text = "Created, 0-7 days ago";
					filter.CreatedStart = DateTime.Today.AddDays(-7);
					break;
				case InvoiceStandardFilterEnum.Created0to30:
					text = "Created, 0-30 days ago";
					filter.CreatedStart = DateTime.Today.AddDays(-30);
					break;
				case InvoiceStandardFilterEnum.Created0to90:
					text = "Created, 0-90 days ago";
					filter.CreatedStart = DateTime.Today.AddDays(-90);
					break;
				// A value outside the declared members, such as one cast from an int, throws here.
				default:
					throw new System.ApplicationException("Unhandled InvoiceStandardFilterEnum case " + ((int)selection).ToString());
			}
		}
	}
}
