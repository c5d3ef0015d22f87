namespace SelriVel
{
	/// <summary>
	/// The leave approval type checklist under the name the leave filter uses.
	/// </summary>
	public class ctlCheckLeaveApprovalTypes2 : ctlCheckLeaveApprovalTypes
	{
	}
}
