using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Extensibility;
using Jalteren.VisiTools.VisiToolsToolbar_Addin;
using Microsoft.Office.Core;
using Microsoft.Win32;
using Visio = Microsoft.Office.Interop.Visio;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace VisiTools.Tests
{
	/// <summary>
	/// The add-in's surroundings in a test: the tools registered as the add-in reads them, and the
	/// stand-in Visio that loads it through Connect. Disposing it removes the registry keys.
	/// </summary>
	internal sealed class Host : IDisposable
	{
		private const string BaseKey = @"Software\Jalteren\VisiTools_2003";
		private static readonly string Folder = Path.GetDirectoryName(new Uri(typeof(Host).Assembly.CodeBase).LocalPath);
		public static readonly string ToolFile = Path.Combine(Folder, "TestTool.exe");

		public readonly Visio.Application Visio = new Visio.Application();
		public Connect AddIn;
		private Array m_custom = new object[0];

		public Host()
		{
			foreach (string run in Directory.GetFiles(Folder, "TestTool.*.ran"))
				File.Delete(run);
			Registry.LocalMachine.CreateSubKey(BaseKey).Close();
		}

		public Host Setting(string name, int value)
		{
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(BaseKey))
				key.SetValue(name, value);
			return this;
		}

		public Host Tool(string description, string executionString, string fileName)
		{
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(BaseKey + "\\" + executionString))
			{
				key.SetValue("Description", description);
				key.SetValue("Execution String", executionString);
				key.SetValue("Type", 1);
				key.SetValue("FileName", fileName);
			}
			return this;
		}

		public Host Load()
		{
			AddIn = new Connect();
			AddIn.OnConnection(Visio, ext_ConnectMode.ext_cm_AfterStartup, AddIn, ref m_custom);
			AddIn.OnStartupComplete(ref m_custom);
			return this;
		}

		public void Unload()
		{
			AddIn.OnBeginShutdown(ref m_custom);
			AddIn.OnDisconnection(ext_DisconnectMode.ext_dm_UserClosed, ref m_custom);
		}

		public CommandBars Bars
		{
			get { return (CommandBars)Visio.CommandBars; }
		}

		/// <summary>The popup of that caption in the menu bar, or null.</summary>
		public CommandBarPopup Menu(string caption)
		{
			return Bars["Menu Bar"].Controls.Cast<CommandBarControl>().OfType<CommandBarPopup>().FirstOrDefault(popup => popup.Caption == caption);
		}

		public static List<string> Captions(CommandBarControls controls)
		{
			return controls.Cast<CommandBarControl>().Select(control => control.Caption).ToList();
		}

		public static CommandBarControl Find(CommandBarControls controls, string caption)
		{
			return controls.Cast<CommandBarControl>().Single(control => control.Caption == caption);
		}

		/// <summary>How often the test tool has run, once the runs started have had time to end.</summary>
		public static int ToolRuns(int expected)
		{
			for (int wait = 0; wait < 100 && Runs() < expected; wait++)
				Thread.Sleep(100);
			Thread.Sleep(500);
			return Runs();
		}

		private static int Runs()
		{
			return Directory.GetFiles(Folder, "TestTool.*.ran").Length;
		}

		public void Dispose()
		{
			Registry.LocalMachine.DeleteSubKeyTree(BaseKey, false);
			Registry.CurrentUser.DeleteSubKeyTree(BaseKey, false);
		}
	}

	/// <summary>
	/// Answers each dialog that opens while it lives, as a user would, and keeps what each showed:
	/// its type, its title and the texts of its controls, grid cells included.
	/// </summary>
	internal sealed class Dialogs : IDisposable
	{
		private readonly System.Windows.Forms.Timer m_timer = new System.Windows.Forms.Timer();
		private readonly Action<Form> m_answer;
		private readonly List<Form> m_answered = new List<Form>();
		public readonly List<string> Shown = new List<string>();

		public Dialogs(Action<Form> answer)
		{
			m_answer = answer;
			m_timer.Interval = 100;
			m_timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms.Cast<Form>().Where(form => form.Visible && !m_answered.Contains(form)).ToList())
				{
					m_answered.Add(form);
					Shown.Add(form.GetType().Name + ": " + form.Text + "\n" + Texts(form));
					m_answer(form);
				}
			};
			m_timer.Start();
		}

		/// <summary>Presses the dialog's button of that text.</summary>
		public static void Press(Form form, string text)
		{
			Controls(form).OfType<Button>().First(button => button.Text.Replace("&", string.Empty) == text).PerformClick();
		}

		public static IEnumerable<Control> Controls(Control parent)
		{
			foreach (Control control in parent.Controls)
			{
				yield return control;
				foreach (Control child in Controls(control))
					yield return child;
			}
		}

		private static string Texts(Form form)
		{
			List<string> texts = new List<string>();
			foreach (Control control in Controls(form))
			{
				texts.Add(control.Text);
				DataGridView grid = control as DataGridView;
				if (grid != null)
					foreach (DataGridViewRow row in grid.Rows)
						texts.Add(string.Join(" ", row.Cells.Cast<DataGridViewCell>().Select(cell => cell.FormattedValue)));
			}
			return string.Join("\n", texts);
		}

		public void Dispose()
		{
			m_timer.Dispose();
		}
	}
}
