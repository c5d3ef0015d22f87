namespace TorreRix
{
	/// <summary>
	/// Implemented by views that reload in full when notified.
	/// </summary>
	public interface IRequery
	{
		/// <summary>
		/// Requery
		/// </summary>
		void Requery();
	}
}
