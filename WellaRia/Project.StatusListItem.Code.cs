/*
 * Extends the shared list item with a flag that tells whether the status is a terminated one.
 */
namespace WellaRia
{
	public class StatusListItem : WelleFen.ListItem
	{
		public bool Terminated;
	}
}
