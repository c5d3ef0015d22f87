/*
 * Benefit list row adding its ID and whether it is TDRP.
 */
namespace WellaRia
{
	public class BenefitSelect : Benefit
	{
		public bool TDRP;
		public int BenefitID;
	}
}
