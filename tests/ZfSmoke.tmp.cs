using System;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using DataDynamics.ActiveReports.Document;
using QuaroTo;
using Global = QuaroTo.Global;
using WellaRia;
using WelleFen;
using Xunit;

namespace InstantHR.Tests
{
    public class ZfSmoke
    {
        static Global NewGlobal()
        {
            Global global = new Global();
            global.SetConnectionString(TestDatabase.ConnectionString, "");
            using (SqlConnection connection = global.OpenConnection())
                global.Reconnect(connection);
            global.UserSettings = new UserSettings();
            global.Syncs = new RequerySyncs(global.UserSettings);
            return global;
        }
        static T Find<T>(Control parent) where T : Control
        {
            foreach (Control control in parent.Controls)
            {
                T found = control as T ?? Find<T>(control);
                if (found != null) return found;
            }
            return null;
        }
        static void Preview(Form form) { var b = form.Controls.OfType<Button>().First(x => x.Text.Contains("Preview")); b.PerformClick(); }
        static string[] Texts(Form main)
        {
            Form viewer = main.MdiChildren.Last();
            return Find<DataDynamics.ActiveReports.Viewer.Viewer>(viewer).Document.Pages.Cast<Page>()
                .SelectMany(p => p.Items.Cast<Page.Item>()).Where(i => i.Text != null).Select(i => i.Text).ToArray();
        }

        [Fact]
        public void Year()
        {
            using (SqlConnection connection = TestDatabase.Open())
            using (Form main = new Form { IsMdiContainer = true })
            {
                using (var form = new ZenlaBex.frmFilterYear())
                {
                    form.Shown += delegate { Preview(form); };
                    // plan 1 may be empty; add a holiday
                    new Holiday { HolidayText = "Smoke Day", Month = 3, Day = 4, Year = NullableInt.Null }.Insert(connection, 1);
                    form.ShowDialog(main, NewGlobal());
                }
                Console.WriteLine("YEAR: " + string.Join("|", Texts(main)));
            }
        }

        [Fact]
        public void Levels()
        {
            using (SqlConnection connection = TestDatabase.Open())
            using (Form main = new Form { IsMdiContainer = true })
            {
                int typeID = new OccurrenceType { Type = TestDatabase.Unique("Late"), Abbreviation = "L" }.Insert(connection);
                int employee = Employees.Insert(connection, "", "Lou", "", TestDatabase.Unique("Lvl"), "", "");
                new Occurrence { EmployeeID = employee, TypeID = typeID, Date = DateTime.Today, Expires = NullableDate.Null, Weight = 2.5M, Note = "" }.Insert(connection);
                using (var form = new ZenlaBex.frmFilterAdvancedOccurrences2())
                {
                    form.Shown += delegate { Find<SelriVel.ctlSelectOccurrenceType>(form).SelectedInt = typeID; Preview(form); };
                    form.ShowDialog(main, NewGlobal(), FilterCriteriaEmployees.Active2);
                }
                Console.WriteLine("LEVELS: " + string.Join("|", Texts(main)));
            }
        }

        [Fact]
        public void TasksAndBday()
        {
            using (SqlConnection connection = TestDatabase.Open())
            using (Form main = new Form { IsMdiContainer = true })
            {
                int owner = Employees.Insert(connection, "", "Tess", "", TestDatabase.Unique("Owner"), "", "");
                int taskID = Tasks.Insert(connection, new Task { OwnerID = owner, CreatorID = owner, Text = "Smoke task", CreatedDay = DateTime.Today });
                new TaskOccurrence { Due = DateTime.Today }.Insert(connection, taskID);
                using (var form = new ZenlaBex.frmTaskFilter())
                {
                    form.Shown += delegate { Preview(form); };
                    form.ShowDialog(main, main, NewGlobal(), new NullableInt(), false, false);
                }
                Console.WriteLine("TASKS: " + string.Join("|", Texts(main)));
                int trainingID = Trainings.Insert(connection, TestDatabase.Unique("Induction"));
                PersonXTrainings.Insert(connection, new PersonXTraining { TrainingID = trainingID, Began = DateTime.Today, Completed = new NullableDate(DateTime.Today), Hours = 2 }, owner);
                bool auth; var tbl = PersonXTrainings.ListPeopleWithTrainingAsTable(connection, trainingID, true, out auth);
                Console.WriteLine("TRAINROWS " + tbl.Rows.Count + " " + auth + " " + string.Join(",", tbl.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName)));
                try { var r = new ZenlaBex.rptTrainingPeople(); r.Run(tbl, "x"); } catch (Exception e) { Console.WriteLine("TRAINEX " + e); }
                using (var form = new ZenlaBex.frmFilterAdvancedMMBday())
                {
                    form.Shown += delegate { Preview(form); };
                    form.ShowDialog(main, NewGlobal(), null);
                }
                Console.WriteLine("BDAY: " + string.Join("|", Texts(main)));
                if (auth) return;
                using (var form = new ZenlaBex.frmFilterTrainingListEmployees())
                {
                    form.Shown += delegate { Find<SelriVel.ctlSelectTraining>(form).SelectedInt = trainingID; Preview(form); };
                    form.ShowDialog(main, NewGlobal());
                }
                Console.WriteLine("TRAIN: " + string.Join("|", Texts(main)));
                using (var form = new ZenlaBex.frmFilterAdvancedMMAnniversary())
                {
                    form.Shown += delegate { Preview(form); };
                    form.ShowDialog(main, NewGlobal(), null);
                }
                Console.WriteLine("ANNIV: " + string.Join("|", Texts(main)));
            }
        }
    }
}
