/*
 * Holds a standard task and its key, plus two display strings filled from the select results.
 */
namespace WellaRia
{
	public class StandardTaskSelect : StandardTaskX
	{
		public string DueText;
		public string OwnerText;

	}
}
