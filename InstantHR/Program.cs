using System;
using System.Windows.Forms;

using WellaRia;

namespace InstantHR
{
	/// <summary>
	/// InstantHRMain.exe: logs on, then opens the main window.
	/// </summary>
	public class Program
	{
		static void ShowError(object sender, System.Threading.ThreadExceptionEventArgs e)
		{
			PrisaTia.StandardMsgs.Err(TALLETRAUtilities.GetErrorMessage(e.Exception));
			// Mono marks a form's close events raised before Closing runs and clears the mark only when
			// Closing cancels: after an error thrown out of Closing (a failed save) the form never raised
			// Closing or Closed again, so a dialog closed later left the owner it disabled disabled.
			System.Reflection.FieldInfo closeRaised = typeof(Form).GetField("close_raised", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			if (closeRaised != null)
				foreach (Form form in Application.OpenForms)
					closeRaised.SetValue(form, false);
		}

		// Mono's message box takes the letter I for its third button, Ignore, without checking that it has
		// one (MessageBoxForm.ProcessDialogChar): on a message of one or two buttons the letter threw out of
		// the message's loop, which then never enabled again the windows it had disabled (and at Log On the
		// program ended). The letter is dropped there, as the framework's message box ignores it.
		class MessageLetters : IMessageFilter
		{
			public bool PreFilterMessage(ref Message m)
			{
				Control control = m.Msg == 0x102 && char.ToUpper((char)(int)m.WParam) == 'I' ? Control.FromHandle(m.HWnd) : null;
				Control box = control == null ? null : control.TopLevelControl;
				return box != null && box.GetType().Name == "MessageBoxForm" && box.Controls.Count < 3;
			}
		}

		// Mono's number box (UpDownBase) docks its text box to fill the box and its spin buttons to the right, and
		// docks the last added first: the text box, added last, filled the whole box and the buttons lay over its
		// right end, where a number aligned to the right was drawn unseen. At a message to the text box it is
		// put first, so the buttons dock first and the text box fills the room they leave.
		// Mono's box also leaves its ChangingText set when it puts up the number it already shows (at its EndInit, or
		// a number the program sets), and counts the next key typed as no edit: a spin right after typing stepped from
		// the number put up. At a key it is cleared, as the framework clears it after each text set.
		class NumberBoxes : IMessageFilter
		{
			static readonly System.Reflection.PropertyInfo changingText = typeof(UpDownBase).GetProperty("ChangingText", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

			public bool PreFilterMessage(ref Message m)
			{
				Control box = Control.FromHandle(m.HWnd);
				if (box is TextBox && box.Parent is UpDownBase)
				{
					if (box.Parent.Controls.GetChildIndex(box) > 0)
						box.BringToFront();
					if (m.Msg == 0x100 || m.Msg == 0x102)
						changingText.SetValue(box.Parent, false, null);
				}
				return false;
			}
		}

		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			// Errors the program leaves to the framework show as its own error message; the program goes on.
			Application.ThreadException += ShowError;
			Application.AddMessageFilter(new MessageLetters());
			Application.AddMessageFilter(new NumberBoxes());
			UserSettings2 settings2 = UserSettings2.Load();
			string connectionString;
			bool sspi;
			string password;
			using (frmLogon logon = new frmLogon())
			{
				if (!logon.ShowDialog(settings2))
					return;
				connectionString = logon.ConnectionString;
				sspi = logon.SSPI;
				password = logon.Password;
			}
			frmMain main = new frmMain();
			main.Init(connectionString, settings2, sspi, password);
			// frmMain.Show restores the saved windows; Application.Run alone would call the base Show.
			main.Show();
			// Under Mono an error raised while a key is handled leaves Application.Run instead of
			// reaching the handler: show it the same way and run on while the main window is open.
			for (;;)
			{
				try
				{
					Application.Run(main);
					break;
				}
				catch (Exception e)
				{
					if (main.IsDisposed)
						throw;
					PrisaTia.StandardMsgs.Err(TALLETRAUtilities.GetErrorMessage(e));
				}
			}
			// Force Client Update: the bootstrap (InstantHR.exe) checks for an update at its next start
			// once its last check is long past.
			if (main.ForceUpdate)
			{
				settings2.AutoUpdate = true;
				settings2.Save();
			}
		}
	}
}
