namespace TalriRex
{
	/// <summary>
	/// What a group HSA/HRA entry does, as chosen on ctlHRAs0function.
	/// </summary>
	public enum GroupHSAActionEnum
	{
		NewEntry,
		Reimburse,
		Edit
	}
}
