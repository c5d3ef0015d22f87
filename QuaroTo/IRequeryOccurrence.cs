using System;

namespace QuaroTo
{
	/// <summary>
	/// Bit flags; an occurrence change together with a type change gives 3.
	/// </summary>
	[Flags()]
	public enum RequeryOccurrenceReasonEnum
	{
		/// <summary>
		/// requery occurrence changed
		/// </summary>
		OccurrenceChanged = 1,
		OccurrenceTypeChanged = 2
	}

	public interface IRequeryOccurrence
	{
		/// <summary>
		/// requering occurrence requery, should requery only lists that need it
		/// </summary>
		/// <param name="reasonMask"></param>
		void Requery(RequeryOccurrenceReasonEnum reasonMask);
	}
}
