/*
 * Delegate signatures for opening a person tab or employee time span.
 */
using System;
using WellaRia;

namespace QuaroTo
{
	public delegate void IntPersonTabDelegate(int personID, PersonTabEnum tab);

	public delegate void OpenTimeForEmployeeDelegate(int employeeID, DateTime start, DateTime stop);
}
