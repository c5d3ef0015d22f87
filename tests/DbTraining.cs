/*
 * Exercises courses, credits, qualifications, reviews, succession, checklists, communications and
 * recruiting through the business-object calls, with each test on its own connection and uniquely
 * named rows. Every test wraps its checks in try/finally and calls the matching Delete methods
 * afterwards, so the employees and lookup rows it made are removed even when an assertion throws.
 * Most tests end with a change the database refuses, and Shown reduces that refusal to the message
 * a user would read.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using WelleFen;
using WellaRia;
using Xunit;

namespace InstantHR.Tests
{
    // Courses and credits, employees' courses, qualifications on the person window (certifications,
    // licences, trainings, tests, education), reviews, succession, checklists, communications,
    // recruiting and their report queries, through the business objects the screens use, against
    // the SQL Server stand-in and db/60-64.
    public class DbTraining
    {
        static int AddEmployee(SqlConnection connection, string first)
        {
            // Inserts an employee with a first name and a unique last name, and returns the ID the
            // tests key on.
            return Employees.Insert(connection, "", first, "", TestDatabase.Unique("Train"), "", "");
        }

        // The message the program shows for a refused change.
        static string Shown(Exception refused)
        {
            // The refusal is formatted from its inner SqlException when one is found. Otherwise
            // the exception itself is formatted, and the outer out value goes unused.
            string outer;
            Exception sql = Data.GetInnerSqlException(refused, out outer);
            return TALLETRAUtilities.GetErrorMessage(sql ?? refused);
        }

        static int AddCreditType(SqlConnection connection, string type, string abbreviation)
        {
            // CreditType.Insert needs a transaction. It is committed before the ID is returned so
            // later calls can use the bare connection. If Insert throws, disposing the uncommitted
            // SqlTransaction rolls it back.
            using (SqlTransaction transaction = connection.BeginTransaction())
            {
                int id = new CreditType { Type = TestDatabase.Unique(type), Abbreviation = abbreviation }.Insert(transaction);
                transaction.Commit();
                return id;
            }
        }

        static int AddCourse(SqlConnection connection, int typeID, string name, string abbreviation)
        {
            // The course is created active, and the listings pass TriState.True.
            Course course = new Course { TypeID = typeID, CourseText = TestDatabase.Unique(name), AbbreviatedName = abbreviation, Active = true };
            return course.Insert(connection);
        }

        [Fact]
        public void CoursesKeepTheirDefaultCreditsAndACreditTypeTwiceIsRefused()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int typeID = CourseTypes.Insert(connection, TestDatabase.Unique("Safety"));
                int hours = AddCreditType(connection, "Hours", "h");
                int units = AddCreditType(connection, "Units", "CEU");
                try
                {
                    int firstAid = AddCourse(connection, typeID, "Burns", "BU");
                    int fireDrill = AddCourse(connection, typeID, "Alarms", "AL");
                    // Only the BU course gets default credits: 1.5 of hours and 0.25 of units. The
                    // AL course has none, so its credit list must be empty.
                    new CourseCredit { CreditTypeID = hours, Credits = 1.5m }.Insert(connection, firstAid);
                    new CourseCredit { CreditTypeID = units, Credits = 0.25m }.Insert(connection, firstAid);

                    CourseSelect[] courses = Courses.ListWithType(connection, NullableInt.Int(typeID), TriState.True);
                    // AL is expected before BU, so courses[1] is the BU course, whose type name is
                    // checked next.
                    Assert.Equal(new[] { "AL", "BU" }, courses.Select(c => c.AbbreviatedName).ToArray());
                    Assert.Equal(CourseTypes.GetCourseTypeFromCourseTypeID(connection, typeID), courses[1].Type);
                    CourseCreditSelect[] credits = CourseCredits.ListForCourse(connection, firstAid);
                    Assert.Equal(1.5m, credits.Single(c => c.CreditTypeID == hours).Credits);
                    Assert.Equal("CEU", credits.Single(c => c.CreditTypeID == units).AbbreviatedCreditType);
                    Assert.Empty(CourseCredits.ListForCourse(connection, fireDrill));

                    // A second hours credit on the same course is refused.
                    Exception refused = Assert.ThrowsAny<Exception>(() => new CourseCredit { CreditTypeID = hours, Credits = 2 }.Insert(connection, firstAid));
                    Assert.StartsWith("You entered two default credits for the same type.", Shown(refused));
                }
                finally
                {
                    // NullableInt.Null names no replacement type when the course type is deleted.
                    CourseTypes.Delete(connection, typeID, NullableInt.Null);
                    CreditTypes.Delete(connection, hours, NullableInt.Null);
                    CreditTypes.Delete(connection, units, NullableInt.Null);
                }
            }
        }

        [Fact]
        public void AnEmployeesCoursesShowTheirCompletionsAndCreditsAndACreditTypeTwiceIsRefused()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int typeID = CourseTypes.Insert(connection, TestDatabase.Unique("Skills"));
                int hours = AddCreditType(connection, "Hours", "h");
                int employeeID = AddEmployee(connection, "Cora");
                try
                {
                    int welding = AddCourse(connection, typeID, "Welding", "WLD");
                    int forklift = AddCourse(connection, typeID, "Forklift", "FRK");
                    DateTime expires = DateTime.Today.AddYears(1);
                    // Insert returns the employee-course ID. The completion event and the credits
                    // hang off that ID, not off the course ID.
                    int weldingID = new EmployeeCourse { Required = true, Expires = new NullableDate(expires) }.Insert(connection, employeeID, welding);
                    new EmployeeCourse { Required = true }.Insert(connection, employeeID, forklift);
                    DateTime completed = DateTime.Today.AddDays(-3);
                    // The welding record gets an approved, verified completion three days ago
                    // costing 120. Forklift gets none, so its LastCompleted must be null.
                    new EmployeeCourseEvent { Completed = completed, Cost = 120m, Location = "Shop", Comment = "", Status = EmployeeCourseEventStatusEnum.Approved, Verified = true }
                        .Insert(connection, weldingID);
                    new EmployeeCourseCredit { CreditTypeID = hours, Credits = 6m }.Insert(connection, weldingID);

                    EmployeeCourseFilter filter = new EmployeeCourseFilter();
                    // The filter's EmployeeID is set through its ID property; everything else in
                    // the filter is left at its default.
                    filter.EmployeeID.ID = employeeID;
                    EmployeeCourseSelect[] listed = filter.List(connection);
                    Assert.Equal(2, listed.Length);
                    EmployeeCourseSelect weld = listed.Single(c => c.CourseID == welding);
                    Assert.Equal(completed, weld.LastCompleted.Date);
                    Assert.True(listed.Single(c => c.CourseID == forklift).LastCompleted.IsNull);
                    Assert.Equal(120m, EmployeeCourseEvents.ListForEmployeeCourse(connection, weldingID).Single().Cost);

                    // With ExcludeEntriesThatMetRequirements, the completed welding record drops
                    // out and only the forklift row remains in the table.
                    filter.Flags = EmployeeCourseFilterFlagEnum.ListCreditsInOtherRecordset | EmployeeCourseFilterFlagEnum.ExcludeEntriesThatMetRequirements;
                    DataTable unmet = filter.ListAsTable(connection);
                    Assert.Equal(forklift, (int)unmet.Rows.Cast<DataRow>().Single()["CourseID"]);

                    // A second hours credit on the same employee course is refused.
                    Exception refused = Assert.ThrowsAny<Exception>(() => new EmployeeCourseCredit { CreditTypeID = hours, Credits = 1m }.Insert(connection, weldingID));
                    Assert.StartsWith("You entered two credits for the same type.", Shown(refused));
                }
                finally
                {
                    Employees.Delete(connection, employeeID);
                    CourseTypes.Delete(connection, typeID, NullableInt.Null);
                    CreditTypes.Delete(connection, hours, NullableInt.Null);
                }
            }
        }

        // Training > Course Types > Delete on a type in use: its courses are named, then moved with their records.
        [Fact]
        public void ACourseTypeInUseNamesItsCoursesAndMovesThemToAnotherWithTheirRecords()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int oldType = CourseTypes.Insert(connection, TestDatabase.Unique("Old"));
                int newType = CourseTypes.Insert(connection, TestDatabase.Unique("New"));
                int employeeID = AddEmployee(connection, "Otto");
                try
                {
                    Course ladders = new Course { TypeID = oldType, CourseText = TestDatabase.Unique("Ladders"), AbbreviatedName = "LAD", Active = true };
                    int courseID = ladders.Insert(connection);
                    new EmployeeCourse { Required = true }.Insert(connection, employeeID, courseID);
                    // DeleteTest returns the name of the course that uses the old type, and "" for
                    // the unused new type.
                    Assert.Equal(ladders.CourseText, CourseTypes.DeleteTest(connection, oldType));
                    Assert.Equal("", CourseTypes.DeleteTest(connection, newType));

                    // Deleting with a replacement type moves the course. Afterwards it lists under
                    // the new type, and the employee's course record still points at the same
                    // course ID.
                    CourseTypes.Delete(connection, oldType, NullableInt.Int(newType));
                    Assert.Equal(courseID, Courses.ListWithType(connection, NullableInt.Int(newType), TriState.True).Single().CourseID);
                    EmployeeCourseFilter filter = new EmployeeCourseFilter();
                    filter.EmployeeID.ID = employeeID;
                    Assert.Equal(courseID, filter.List(connection).Single().CourseID);
                }
                finally
                {
                    Employees.Delete(connection, employeeID);
                    // If the move already ran, the old type is gone before this call. Otherwise
                    // the call removes it now.
                    CourseTypes.Delete(connection, oldType, NullableInt.Null);
                    CourseTypes.Delete(connection, newType, NullableInt.Null);
                }
            }
        }

        [Fact]
        public void CertificationsAndLicencesAreHeldByAPersonAndADuplicateCertificationIsRefused()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                string cpr = TestDatabase.Unique("CPR");
                int cprID = Certifications.Insert(connection, cpr);
                int hazmatID = Certifications.Insert(connection, TestDatabase.Unique("Hazmat"));
                int licenseID = Licenses.Insert(connection, TestDatabase.Unique("Nursing"));
                int employeeID = AddEmployee(connection, "Nell");
                try
                {
                    DateTime done = DateTime.Today.AddMonths(-2);
                    // Both certifications are marked completed two months ago, verified, and
                    // expiring two years after completion.
                    foreach (int certificationID in new[] { cprID, hazmatID })
                        new PersonXCertification { CertificationID = certificationID, Completed = done, Verified = true, Comments = "",
                            Renewed = NullableDate.Null, Expires = new NullableDate(done.AddYears(2)) }.Insert(connection, employeeID);
                    new PersonXLicense { LicenseID = licenseID, Completed = done, Comments = "", Jurisdiction = "OR",
                        Renewed = NullableDate.Null, Expires = NullableDate.Null }.Insert(connection, employeeID);

                    PersonXCertificationSelect[] held = PersonXCertifications.List(connection, employeeID);
                    // The expected order sorts the two IDs by what Certifications.Select gives for
                    // each.
                    Assert.Equal(new[] { cprID, hazmatID }.OrderBy(i => Certifications.Select(connection, i)), held.Select(h => h.CertificationID));
                    Assert.True(held[0].Verified);
                    // CompletedMax is a day before the completion date, so nothing matches.
                    Assert.Empty(new CertificationFilter { PersonID = NullableInt.Int(employeeID), CompletedMax = done.AddDays(-1) }.List(connection));
                    PersonXLicenseSelect license = PersonXLicenses.List(connection, employeeID).Single();
                    Assert.Equal("OR", license.Jurisdiction);
                    Assert.True(license.Expires.IsNull);

                    // Inserting the same certification name again is refused.
                    Exception refused = Assert.ThrowsAny<Exception>(() => Certifications.Insert(connection, cpr));
                    Assert.StartsWith("You entered a certification name that already exists.", Shown(refused));
                }
                finally
                {
                    Employees.Delete(connection, employeeID);
                    Certifications.Delete(connection, cprID);
                    Certifications.Delete(connection, hazmatID);
                    Licenses.Delete(connection, licenseID);
                }
            }
        }

        [Fact]
        public void TrainingsAndTestsAreRecordedForAPersonAndABlankTrainingIsRefused()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int onboardingID = Trainings.Insert(connection, TestDatabase.Unique("Onboarding"));
                int ladderID = Trainings.Insert(connection, TestDatabase.Unique("Ladder"));
                // The name is qualified because, inside namespace InstantHR.Tests, a plain Tests
                // would resolve to that namespace.
                int typingID = WellaRia.Tests.Insert(connection, TestDatabase.Unique("Typing"));
                int employeeID = AddEmployee(connection, "Toby");
                try
                {
                    DateTime began = DateTime.Today.AddDays(-10);
                    new PersonXTraining { TrainingID = onboardingID, Began = began, Completed = new NullableDate(began.AddDays(2)), Hours = 16m, Comments = "" }
                        .Insert(connection, employeeID);
                    // The second training began five days later and has no completion date.
                    new PersonXTraining { TrainingID = ladderID, Began = began.AddDays(5), Hours = 2m, Comments = "half day" }.Insert(connection, employeeID);
                    new PersonXTest { TestID = typingID, Taken = began, Score = "72 wpm" }.Insert(connection, employeeID);

                    PersonXTrainingSelect[] trainings = PersonXTrainings.List(connection, employeeID);
                    // The later-begun training is expected first, so trainings[0] is the one
                    // without a completion date and trainings[1] is the 16-hour one.
                    Assert.Equal(new[] { ladderID, onboardingID }, trainings.Select(t => t.TrainingID).ToArray());
                    Assert.True(trainings[0].Completed.IsNull);
                    Assert.Equal(16m, trainings[1].Hours);
                    Assert.Equal("72 wpm", PersonXTests.List(connection, employeeID).Single().Score);

                    // A single space counts as blank and is refused.
                    Exception refused = Assert.ThrowsAny<Exception>(() => Trainings.Insert(connection, " "));
                    Assert.StartsWith("The Training field cannot be left blank.", Shown(refused));
                }
                finally
                {
                    Employees.Delete(connection, employeeID);
                    Trainings.Delete(connection, onboardingID);
                    Trainings.Delete(connection, ladderID);
                    WellaRia.Tests.Delete(connection, typingID);
                }
            }
        }

        [Fact]
        public void EducationAndContinuingEducationAreRecordedAndACourseIsRequired()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int employeeID = AddEmployee(connection, "Edna");
                try
                {
                    // The first school stores a GPA of 3.5 with a null major GPA. The second has
                    // GPAIsNull set, which the list reads back.
                    PersonXEducations.Insert(connection, new PersonXEducation { Years = 4, Completed = new NullableDate(new DateTime(2010, 5, 20)), Location = "Eugene",
                        Degree = "BS", University = TestDatabase.Unique("State"), GPA = 3.5m, MajorGPAIsNull = true, Scale = 4m, Comment = "" }, employeeID);
                    PersonXEducations.Insert(connection, new PersonXEducation { Years = 2, Completed = NullableDate.Null, Location = "Salem", Degree = "MS",
                        University = "Tech", GPAIsNull = true, MajorGPAIsNull = true, Scale = 4m, Comment = "", Verified = true }, employeeID);
                    PersonXEducationContinuing course = new PersonXEducationContinuing { Credits = 1.5m, Completed = DateTime.Today.AddDays(-1),
                        Location = "Online", Course = "Ethics", Grade = "A", Comment = "" };
                    // The same object is inserted, then renamed and given 2 credits and inserted
                    // again. That makes two rows whose credits total 1.5 + 2 = 3.5.
                    PersonXEducationContinuings.Insert(connection, course, employeeID);
                    course.Course = "Law";
                    course.Credits = 2m;
                    PersonXEducationContinuings.Insert(connection, course, employeeID);

                    PersonXEducationSelect[] schools = PersonXEducations.List(connection, employeeID);
                    Assert.Equal(2, schools.Length);
                    Assert.Equal(3.5m, schools.Single(s => s.Degree == "BS").GPA);
                    Assert.True(schools.Single(s => s.Degree == "MS").GPAIsNull);
                    Assert.Equal(3.5m, PersonXEducationContinuings.List(connection, employeeID).Sum(c => c.Credits));

                    // With the course emptied, the third insert is refused with exactly this text.
                    course.Course = "";
                    Exception refused = Assert.ThrowsAny<Exception>(() => PersonXEducationContinuings.Insert(connection, course, employeeID));
                    Assert.Equal("You must specify a course.", Shown(refused));
                }
                finally
                {
                    Employees.Delete(connection, employeeID);
                }
            }
        }

        [Fact]
        public void ReviewsAreRecordedWithTheirTypeAndRatingAndADuplicateRatingIsRefused()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int typeID = EmployeeReviewTypes.Insert(connection, TestDatabase.Unique("Annual"));
                string exceeds = TestDatabase.Unique("Exceeds");
                int ratingID = EmployeeReviewRatings.Insert(connection, exceeds);
                int bossID = AddEmployee(connection, "Rhea");
                int employeeID = AddEmployee(connection, "Rudy");
                try
                {
                    DateTime last = DateTime.Today.AddDays(-30);
                    // The first review is dated a year before the last. The object is then reused
                    // with the date moved and ChangedSalary set, giving a second review.
                    EmployeeReview review = new EmployeeReview { DayPast1900 = last.AddYears(-1), TypeID = typeID, RatingID = ratingID,
                        ReviewedByEmployeeID = bossID, Comment = "steady" };
                    EmployeeReviews.Insert(connection, review, employeeID);
                    review.DayPast1900 = last;
                    review.ChangedSalary = true;
                    int lastID = EmployeeReviews.Insert(connection, review, employeeID);

                    EmployeeReviewSelect[] reviews = EmployeeReviews.List(connection, employeeID);
                    // Reviews are listed newest first, and each row shows its rating's text.
                    Assert.Equal(new[] { last, last.AddYears(-1) }, reviews.Select(r => r.DayPast1900).ToArray());
                    Assert.Equal(exceeds, reviews[0].Rating);
                    Assert.True(EmployeeReviews.Select(connection, lastID).ChangedSalary);

                    // Inserting the same rating text twice is refused.
                    Exception refused = Assert.ThrowsAny<Exception>(() => EmployeeReviewRatings.Insert(connection, exceeds));
                    Assert.StartsWith("An employee's review rating must be unique.", Shown(refused));
                }
                finally
                {
                    Employees.Delete(connection, employeeID);
                    Employees.Delete(connection, bossID);
                    EmployeeReviewTypes.Delete(connection, typeID);
                    EmployeeReviewRatings.Delete(connection, ratingID);
                }
            }
        }

        [Fact]
        public void SuccessorsAreListedByStageAndAnEmployeeCannotSucceedHimself()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int readyID = EmployeeSuccessorStages.Insert(connection, TestDatabase.Unique("Ready now"));
                int employeeID = AddEmployee(connection, "Sam");
                int firstID = AddEmployee(connection, "Sue");
                int secondID = AddEmployee(connection, "Sid");
                try
                {
                    // Two successors are added at the same stage for one employee.
                    EmployeeSuccessors.Insert(connection, new EmployeeSuccessor { EmployeeID = employeeID, SuccessorID = firstID, StageID = readyID });
                    EmployeeSuccessors.Insert(connection, new EmployeeSuccessor { EmployeeID = employeeID, SuccessorID = secondID, StageID = readyID });

                    EmployeeSuccessorSelect[] successors = EmployeeSuccessors.ListSuccessorsForEmployee(connection, employeeID);
                    // The expected order sorts the successor IDs by People.GetListAsFromPersonID.
                    // The reverse lookup then finds the employee from the second successor.
                    Assert.Equal(new[] { firstID, secondID }.OrderBy(id => People.GetListAsFromPersonID(connection, id)), successors.Select(s => s.SuccessorID));
                    Assert.Equal(employeeID, EmployeeSuccessors.ListEmployeesForSuccessor(connection, secondID).Single().EmployeeID);

                    // Naming the employee as their own successor is refused.
                    Exception refused = Assert.ThrowsAny<Exception>(() =>
                        EmployeeSuccessors.Insert(connection, new EmployeeSuccessor { EmployeeID = employeeID, SuccessorID = employeeID, StageID = readyID }));
                    Assert.Equal("The current employee and his successor cannot be the same person.", Shown(refused));
                }
                finally
                {
                    Employees.Delete(connection, employeeID);
                    Employees.Delete(connection, firstID);
                    Employees.Delete(connection, secondID);
                    EmployeeSuccessorStages.Delete(connection, readyID);
                }
            }
        }

        [Fact]
        public void ChecklistsAreKeptForTheCompanyAndEachEmployeeAndABlankItemIsRefused()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                string badge = TestDatabase.Unique("Badge");
                // The company items are given orders 1 and 2.
                int badgeID = ChecklistNewHires.Insert(connection, new ChecklistItem { Check = badge, Order = 1 });
                int laptopID = ChecklistNewHires.Insert(connection, new ChecklistItem { Check = TestDatabase.Unique("Laptop"), Order = 2 });
                int employeeID = AddEmployee(connection, "Nina");
                try
                {
                    // Other company items may exist, so only these two are kept. They must come
                    // back in badge-then-laptop order.
                    Assert.Equal(new[] { badgeID, laptopID }, ChecklistNewHires.List(connection).Where(i => i.CheckID == badgeID || i.CheckID == laptopID).Select(i => i.CheckID));
                    // Each company item is copied into the employee's own checklist, and only the
                    // badge is marked completed today.
                    foreach (ChecklistItemX item in ChecklistNewHires.List(connection).Where(i => i.CheckID == badgeID || i.CheckID == laptopID))
                        EmployeeChecklistNewHires.Insert(connection, new EmployeeChecklistNewHire { EmployeeID = NullableInt.Int(employeeID), Check = item.Check,
                            Order = item.Order, Completed = item.CheckID == badgeID ? new NullableDate(DateTime.Today) : NullableDate.Null });
                    // The exit checklist entry is inserted directly for the employee with no
                    // completion date.
                    new EmployeeChecklistExit { EmployeeID = NullableInt.Int(employeeID), Check = "Return keys", Order = 1, Completed = NullableDate.Null }.Insert(connection);

                    EmployeeChecklistNewHireSelect[] mine = EmployeeChecklistNewHires.List(connection, employeeID);
                    // The employee's list has the badge first with today's completion and the
                    // laptop second with none.
                    Assert.Equal(badge, mine[0].Check);
                    Assert.Equal(DateTime.Today, mine[0].Completed.Date);
                    Assert.True(mine[1].Completed.IsNull);
                    Assert.Equal("Return keys", EmployeeChecklistExits.List(connection, employeeID).Single().Check);

                    // An item with an empty check is refused with exactly this text.
                    Exception refused = Assert.ThrowsAny<Exception>(() => ChecklistNewHires.Insert(connection, new ChecklistItem { Check = "", Order = 3 }));
                    Assert.Equal("A checklist item was left blank. Delete the item and try again.", Shown(refused));
                }
                finally
                {
                    Employees.Delete(connection, employeeID);
                    // The company-item deletes take a transaction and are committed together once
                    // both have run.
                    using (SqlTransaction transaction = connection.BeginTransaction())
                    {
                        ChecklistNewHires.Delete(transaction, badgeID);
                        ChecklistNewHires.Delete(transaction, laptopID);
                        transaction.Commit();
                    }
                }
            }
        }

        [Fact]
        public void CommunicationsAreListedNewestFirstAndABlankNoteIsRefused()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int employeeID = AddEmployee(connection, "Cole");
                try
                {
                    DateTime day = DateTime.Today.AddDays(-5);
                    // Two notes are added two days apart under the same subject.
                    EmployeeCommunications.Insert(connection, new EmployeeCommunication { DayPast1900 = day, Note = "Asked about parking", Subject = "Parking" }, employeeID);
                    EmployeeCommunications.Insert(connection, new EmployeeCommunication { DayPast1900 = day.AddDays(2), Note = "Parking pass issued", Subject = "Parking" }, employeeID);

                    EmployeeCommunicationSelect[] notes = EmployeeCommunications.List(connection, employeeID);
                    // The later note is expected first, and the distinct subjects include
                    // "Parking".
                    Assert.Equal(new[] { "Parking pass issued", "Asked about parking" }, notes.Select(n => n.Note).ToArray());
                    Assert.Contains("Parking", EmployeeCommunications.ListDistinctSubjects(connection));

                    // An empty note is refused with exactly this text.
                    Exception refused = Assert.ThrowsAny<Exception>(() =>
                        EmployeeCommunications.Insert(connection, new EmployeeCommunication { DayPast1900 = day, Note = "", Subject = "Parking" }, employeeID));
                    Assert.Equal("The note field cannot be left blank.", Shown(refused));
                }
                finally
                {
                    Employees.Delete(connection, employeeID);
                }
            }
        }

        [Fact]
        public void ApplicantsMoveThroughStagesWithARecruiterAndADuplicateApplicantIsRefused()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                string last = TestDatabase.Unique("Appl");
                // The stage, the recruiter and both applicants share the unique last name in last,
                // so the lists below can be filtered by that prefix.
                int stageID = ApplicantStages.Insert(connection, new ApplicantStage { StageText = TestDatabase.Unique("Interview"), Order = 5 });
                int recruiterID = Recruiters.Insert(connection, "", "Rita", "", last, "");
                int annID = Applicants.Insert(connection, "", "Ann", "", last, "");
                int bobID = Applicants.Insert(connection, "", "Bob", "", last, "");
                try
                {
                    Applicant ann = Applicants.Select(connection, annID);
                    // The recruiter update and the applicant update share one transaction and
                    // commit together. RecruiterID and PhoneInterview each have an IsNull flag
                    // that is cleared along with the value.
                    using (SqlTransaction transaction = connection.BeginTransaction())
                    {
                        Recruiters.Update(transaction, new Recruiter { Company = "Hire Co", Active = true }, recruiterID);
                        ann.StageID = stageID;
                        ann.RecruiterID = recruiterID;
                        ann.RecruiterIDIsNull = false;
                        ann.PayExpectationMin = 40000m;
                        ann.PayExpectationMax = 50000m;
                        ann.PhoneInterview = DateTime.Today;
                        ann.PhoneInterviewIsNull = false;
                        Applicants.Update(transaction, ann, annID);
                        transaction.Commit();
                    }

                    // The select shows the stage text, the recruiter as "last, first" and the
                    // interview date. The second applicant was never updated and still reads
                    // RecruiterIDIsNull true.
                    ApplicantSelect selected = Applicants.Select(connection, annID);
                    Assert.Equal(ApplicantStages.Select(connection, stageID).StageText, selected.Stage);
                    Assert.Equal(last + ", Rita", selected.Recruiter);
                    Assert.Equal(DateTime.Today, selected.PhoneInterview);
                    Assert.True(Applicants.Select(connection, bobID).RecruiterIDIsNull);
                    // Applicants are listed as "last, first" under the shared prefix, first name
                    // order within it.
                    Assert.Equal(new[] { last + ", Ann", last + ", Bob" }, Applicants.List(connection, true).Select(i => i.Text).Where(t => t.StartsWith(last)));
                    Assert.Equal("Hire Co", Recruiters.List(connection, true).Single(r => r.Key == recruiterID).Company);
                    Assert.Contains("Hire Co", Recruiters.ListCompanies(connection));

                    // Inserting a person with the same names again is refused.
                    Exception refused = Assert.ThrowsAny<Exception>(() => Applicants.Insert(connection, "", "Bob", "", last, ""));
                    Assert.StartsWith("You entered a duplicate person.", Shown(refused));
                }
                finally
                {
                    Applicants.Delete(connection, annID);
                    Applicants.Delete(connection, bobID);
                    Recruiters.Delete(connection, recruiterID);
                    ApplicantStages.Delete(connection, stageID);
                }
            }
        }

        [Fact]
        public void ReportQueriesCoverTheBatchAndSayWhetherTheUserMayReadIt()
        {
            using (SqlConnection connection = TestDatabase.Open())
            {
                int certificationID = Certifications.Insert(connection, TestDatabase.Unique("Forklift"));
                int trainingID = Trainings.Insert(connection, TestDatabase.Unique("Induction"));
                int holderID = AddEmployee(connection, "Hal");
                int otherID = AddEmployee(connection, "Ola");
                try
                {
                    // Only the first employee gets the certification and the training. The second
                    // has neither.
                    new PersonXCertification { CertificationID = certificationID, Completed = DateTime.Today.AddDays(-1), Comments = "",
                        Renewed = NullableDate.Null, Expires = NullableDate.Null }.Insert(connection, holderID);
                    new PersonXTraining { TrainingID = trainingID, Began = DateTime.Today.AddDays(-2), Completed = new NullableDate(DateTime.Today), Hours = 3m, Comments = "" }
                        .Insert(connection, holderID);
                    // The batch covers both employees, and each report below reads it.
                    int batchID = Batches.Prepare(connection, new[] { holderID, otherID });
                    bool authorized;

                    // Only the second employee lacks the certification, and authorized must come
                    // back true.
                    DataTable without = Certifications.ListEmployeesWithoutCertificationAsTable(connection, batchID, certificationID, DateTime.Today, out authorized);
                    Assert.True(authorized);
                    Assert.Equal(otherID, (int)without.Rows.Cast<DataRow>().Single()["PersonID"]);
                    // Likewise, only the second employee lacks the training.
                    DataTable untrained = PersonXTrainings.ListPeopleWithoutTrainingAsTable(connection, batchID, trainingID, true, DateTime.MinValue, DateTime.MaxValue,
                        NullableDate.Null, out authorized);
                    Assert.Equal(otherID, (int)untrained.Rows.Cast<DataRow>().Single()["PersonID"]);
                    // The summary covers all dates and hours from 0 to 99999. It holds one row
                    // with the first employee's 3 training hours, so the untrained employee gets
                    // no row.
                    DataTable hours = PersonXTrainings.SummarizeAsTable(connection, batchID, DateTime.MinValue, DateTime.MaxValue, 0m, 99999m, false, NullableDate.Null, false,
                        out authorized);
                    Assert.Equal(3m, (decimal)hours.Rows.Cast<DataRow>().Single()["Hours"]);
                }
                finally
                {
                    Employees.Delete(connection, holderID);
                    Employees.Delete(connection, otherID);
                    Certifications.Delete(connection, certificationID);
                    Trainings.Delete(connection, trainingID);
                }
            }
        }
    }
}
