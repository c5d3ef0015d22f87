/*
 * Person window tabs with fixed numbers 0 to 19, plus a delegate type that carries a person ID
 * together with one of those tabs.
 */
namespace TorreRix
{
	public enum PersonTabEnum
	{ 
		General = 0,
		Compensation = 1,
		Succession = 2,
		Personal = 3 ,
		PersonalContact = 4 , 
		Career = 5,
		Leave = 6 , 
		Timecards = 7 , 
		COBRA = 8 ,   
		Equipment = 9,
		Communication = 10,
		Reviews = 11 ,
		PreviousEmployers = 12 ,
		Degrees = 13 ,
		Tests = 14 ,
		Security = 15,   
		EmergencyContacts = 16 ,
		Skills = 17 ,
		Other = 18 ,
		ExitChecklists = 19
	}

	public delegate void IntPersonTabDelegate( int personID, PersonTabEnum tab );

}
