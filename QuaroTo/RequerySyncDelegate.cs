using System.Windows.Forms;
using WelleFen;
using PrisaTia;

namespace QuaroTo
{
	// --- delegates

	public delegate void RequerySyncDelegate(
		object sender,
		RequeryReasonEnum reason,
		IListItem item);
}
