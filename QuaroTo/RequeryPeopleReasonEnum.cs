/*
 * Reasons for requerying people lists; four distinct bits, and the aliases reuse them.
 */
using System.Windows.Forms;

namespace QuaroTo
{
	public enum RequeryPeopleReasonEnum
	{
		SingleInsert = 1,
		SingleDelete = 2,
		SingleUpdate = 4,
		MultipleChange = 8,
		Added = SingleInsert,
		AddedPerson = SingleInsert,
		Deleted = SingleDelete,
		DeletedPerson = SingleDelete,
	}
}
