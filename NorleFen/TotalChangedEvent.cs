/*
 * Carries a new decimal total to subscribers through a matching event handler delegate.
 */
namespace NorleFen
{
	public class TotalChangedEventArgs : System.EventArgs
	{
		public decimal Total;

		public TotalChangedEventArgs(decimal total)
		{
			this.Total = total;
		}
	}

	public delegate void TotalChangedEventHandler(object sender, TotalChangedEventArgs args);
}
