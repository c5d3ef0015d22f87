using System;
using WellaRia;

namespace QuaroTo
{
	/// <summary>
	/// Bit flags; a change to both items and label is sent as 3.
	/// </summary>
	[Flags()]
	public enum RequeryUserFieldReasonEnum
	{
		None = 0,
		/// <summary>
		/// requery UserField changed, this will refresh the list of items
		/// </summary>
		ItemsChanged = 1,
		/// <summary>
		/// the label of the UserField has changed, requery this info
		/// </summary>
		LabelChanged = 2
	}

	/// <summary>
	/// The field argument selects which user field changed, so implementers can ignore fields they
	/// do not show.
	/// </summary>
	public interface IRequeryUserField
	{
		/// <summary>
		/// requering userfields requery, should requery only lists that need it
		/// </summary>
		/// <param name="reasonMask"></param>
		void Requery(UserFieldEnum field, RequeryUserFieldReasonEnum reasonMask);
	}
}
