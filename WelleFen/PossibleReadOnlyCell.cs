/*
 * Holds one grid cell's raw Value with its row and column IDs and a declared target Type.
 * CastedValue converts Value to that Type on every read. The class also serves as an IComparer
 * that orders cells by the string form of their Value, which comes from the ToString override at
 * the end. The comparer reads only its two arguments, so any instance can sort other cells.
 */
using System;

namespace WelleFen
{
	public class PossibleReadOnlyCell : System.Collections.IComparer
	{
		/// <summary>
		/// Raw content. The conversion code handles DateTime, int, bool, NullableInt, NullableDate,
		/// null and DBNull here, and any other value whose type fits Type.
		/// </summary>
		public object Value;
		public string NullText = null;
		public CellBehaviorEnum Behavior;
		public string MessageOnWriteAttempt;
		public int RowID;
		public int ColumnID;
		/// <summary>
		/// Target type for CastedValue. When it is null, Value is returned unconverted.
		/// </summary>
		public Type Type;
		/// <summary>
		/// Cells are ordered by the text of their Value, not by number. For example, "10" sorts
		/// before "9".
		/// </summary>
		int System.Collections.IComparer.Compare(object x, object y)
		{
			PossibleReadOnlyCell xp = x as PossibleReadOnlyCell;
			PossibleReadOnlyCell yp = y as PossibleReadOnlyCell;
			// Anything that is not a cell compares as equal.
			if (xp==null || yp == null)
				return 0;

			// String.CompareTo compares using the current culture, so the order of non-numeric
			// text can depend on the thread's culture settings.
			return  xp.ToString().CompareTo(yp.ToString());
		}
		
		/// <summary>
		/// A new object is built on each read for the NullableInt and NullableDate targets, so two
		/// reads never return the same instance. A combination that no branch handles throws
		/// instead of returning a value.
		/// </summary>
		public object CastedValue
		{
            get
            {
                object o;
                // Converts Value into the declared Type. The order of the branches matters: the
                // date and null cases must be tested before the generic assignability check.
                if (this.Type == null)
                    o = this.Value;
                else
                    if (this.Value is DateTime && this.Type == typeof(int))
                    {
                        // The boxed result is the day count from the helper, not the DateTime, so
                        // a reader expecting a date gets an int.
                        o = NullableDate.ConvertDateTimeToDaysPast1900((DateTime)this.Value);
                    }
                    else
                        if (this.Value is DateTime && this.Type == typeof(NullableDate))
                        {
                            // The boxed DateTime is passed through as an object to the
                            // NullableDate constructor.
                            o = new NullableDate(this.Value);
                        }
                        else
                            if ((this.Value == null || this.Value == System.DBNull.Value) && this.Type == typeof(NullableDate))
                            {
                                // A null or DBNull value gives a null NullableDate when Type is
                                // NullableDate.
                                o = new NullableDate();
                            }
                            else
                                if (this.Value is DateTime && this.Type == typeof(NullableInt))
                                {
                                    // ID gets the same day count as the plain int target, so int
                                    // and NullableInt targets agree for the same date.
                                    o = new NullableInt();
                                    ((NullableInt)o).ID = NullableDate.ConvertDateTimeToDaysPast1900((DateTime)this.Value);
                                }
                                else
                                    if ((this.Value == null || this.Value == System.DBNull.Value)
                                        && this.Type == typeof(NullableInt))
                                    {
                                        // ID is never assigned in this branch, so the result keeps
                                        // whatever state the NullableInt constructor gives it.
                                        o = new NullableInt();
                                    }
                                    else
                                        if (this.Value is int && this.Type == typeof(NullableInt))
                                        {
                                            o = new NullableInt();
                                            ((NullableInt)o).ID = (int)this.Value;
                                        }
                                        else
                                            if (this.Value is NullableInt && this.Type == typeof(NullableInt))
                                            {
                                                // A copy is returned, so a caller that changes the
                                                // result leaves Value unchanged.
                                                o = new NullableInt();
                                                ((NullableInt)this.Value).CopyTo((NullableInt)o);
                                            }
                                            else
                                                if (this.Value is NullableDate && this.Type == typeof(NullableInt))
                                                {
                                                    // The cast is safe here because the branch condition
                                                    // has already tested Value is NullableDate. nd.Date
                                                    // is read only when the date is not null.
                                                    NullableDate nd = (NullableDate)this.Value;

                                                    o = new NullableInt();
                                                    // A null date gives a null NullableInt.
                                                    if (!nd.IsNull)
                                                    {
                                                        ((NullableInt)o).ID = NullableDate.ConvertDateTimeToDaysPast1900(nd.Date);
                                                    }
                                                }
                                                else
                                                    if (this.Type == typeof(bool))
                                                    {
                                                        // A boolean Value is kept; of ints only 1 gives true.
                                                        // Any other int, null or DBNull gives false.
                                                        if (this.Value is bool ? (bool)this.Value : this.Value is int && (int)this.Value == 1)
                                                        {
                                                            // For example, Value 1 or true gives true. Value 2,
                                                            // the string "true", or null gives false, because
                                                            // only bool and int are inspected.
                                                            o = true;
                                                        }
                                                        else
                                                        {
                                                            o = false;
                                                        }
                                                    }
                                                    else
                                                        if (this.Type.IsAssignableFrom(this.Value.GetType()))
                                                        {
                                                            // Value is returned as the same reference. A null
                                                            // Value reaching this test throws
                                                            // NullReferenceException from GetType. A DBNull
                                                            // Value passes only when Type is DBNull or object.
                                                            o = this.Value;
                                                        }
                                                        else
                                                        {
                                                            // The message names the target type but not the type
                                                            // of Value.
                                                            throw new System.ApplicationException("Unhandled type " + this.Type.ToString());
                                                        }

                return o;
            }
		}

		/// <summary>
		/// Sorting with the comparer calls this method on both cells, so the sort order follows
		/// each Value's own ToString.
		/// </summary>
		public override string ToString()
		{
			// A null Value throws here, and the comparer above calls this method.
			return Value.ToString();
		}
	}
}
