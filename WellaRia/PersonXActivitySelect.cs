namespace WellaRia
{
	using WellaRia;

	/// <summary>
	/// Created by CreateXObject.pl, and modified by hand to make derived from Insert
	/// </summary>
	public class PersonXActivitySelect : PersonXActivityX
	{
		public string Creator;
		public string Regarding;
	} // PersonXActivitySelect
} // WellaRia
