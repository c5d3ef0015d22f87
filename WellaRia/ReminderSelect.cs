/*
 * A reminder row extended with owner initials and nullable regarding initials.
 */
namespace WellaRia {
	public class ReminderSelect : Reminder {
		public string OwnerInitials;
		public WelleFen.NullableString RegardingInitials;
	}

}
