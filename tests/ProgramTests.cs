// ProgramTests.cs
//
// The program as its Main starts it: a MainForm that owns the writing window, driven through
// the window's menu items, dialogs and events.

using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using NUnit.Framework;
using static EdgeWrite.Desktop.EwRegion;

namespace EdgeWrite.Desktop.Tests
{
	/// <summary>
	/// End-to-end tests of the program as its Main starts it: each test makes a fresh MainForm,
	/// waits for the writing window it owns, and drives that window through menu items, modal
	/// dialogs and private event handlers reached by reflection. Each test first deletes the
	/// settings file, so it starts from defaults, and the teardown closes and disposes whichever
	/// MainForm is current. Settings and logs go under a temporary folder named by the process id,
	/// set once before any test. Options changes pass through the real dialog, so Cancel and error
	/// paths run as a user would see them.
	/// </summary>
	[TestFixture]
	public class ProgramTests
	{
		string _folder;
		MainForm _main;
		EwForm _ewf;

		[OneTimeSetUp]
		public void UseOwnSettingsFolder()
		{
			// The process id keeps parallel runs apart, and the variable must be set before the
			// first MainForm is made.
			_folder = Path.Combine( Path.GetTempPath(), "ewtests" + Process.GetCurrentProcess().Id );
			Environment.SetEnvironmentVariable( "XDG_CONFIG_HOME", _folder );
		}

		[SetUp]
		public void Start()
		{
			// Removing the saved settings makes each test start from defaults instead of the
			// previous test's state.
			File.Delete( MainForm.SettingsFile );
			StartProgram();
		}

		void StartProgram()
		{
			_main = new MainForm();
			_main.Show();
			// Pumping lets the shown MainForm create its owned window; the writing window is taken
			// to be the first form it owns.
			Reach.Pump();
			_ewf = (EwForm)_main.OwnedForms[0];
		}

		[TearDown]
		public void Stop()
		{
			_main.Close();
			_main.Dispose();
		}

		/// <summary>
		/// Both properties read the private field anew on each use, so they reflect any object the
		/// program replaced after an options change.
		/// </summary>
		Recognizer Ew { get { return Reach.Get<Recognizer>( _ewf, "_ew" ); } }
		OptionsForm.Options O { get { return Reach.Get<OptionsForm.Options>( _ewf, "_o" ); } }

		void SetOptions( Action<Form> edit, string button = "OK" )
		{
			// Answer arms its timer before the click, because the Options dialog is modal and the
			// click returns only after the dialog closes; edit and the button press run inside
			// that timer tick.
			Reach.Answer( () => Reach.Click( _ewf, "Options" ), "Options", f =>
			{
				edit( f );
				( (Button)f.Controls[button] ).PerformClick();
			} );
		}

		static void Set( Form f, string control, object value )
		{
			Control c = f.Controls[control];
			// The value's type must match the control: bool for a check box, int for a numeric
			// box, string for anything else, or the cast throws.
			if( c is CheckBox ) ( (CheckBox)c ).Checked = (bool)value;
			else if( c is NumericUpDown ) ( (NumericUpDown)c ).Value = (int)value;
			else c.Text = (string)value;
		}

		/// <summary>
		/// SW, then NW, NE quickly (a slip through NW), then SE: meant as SW NE SE, 'a'.
		/// </summary>
		void WriteWithSlip()
		{
			Reach.Call( _ewf, "CaptureMouse" );
			// Ticks are 100 ns, so NW comes 1 s after SW, NE only 0.1 s after NW, and SE 0.4 s
			// after NE.
			long t = DateTime.UtcNow.Ticks;
			Reach.Call( _ewf, "MoveToCorner", t, SW, Point.Empty );
			Reach.Call( _ewf, "MoveToCorner", t + 10000000L, NW, Point.Empty );
			Reach.Call( _ewf, "MoveToCorner", t + 11000000L, NE, Point.Empty );
			Reach.Call( _ewf, "MoveToCorner", t + 15000000L, SE, Point.Empty );
		}

		[Test]
		public void StartShowsTheWritingWindowAndExitSavesItsPlace()
		{
			Assert.IsTrue( _ewf.Visible );
			Assert.AreSame( _main, _ewf.Owner );
			Assert.IsTrue( _main.ShowInTaskbar );
			_ewf.Location = new Point( 100, 120 );
			Reach.Pump();
			// The place is read back after pumping, so the comparison uses wherever the window
			// actually settled.
			Point place = _ewf.Location;
			Reach.Click( _ewf, "Exit" );
			Reach.Pump();
			Assert.IsFalse( _main.Visible );
			Assert.IsFalse( Reach.Get<NotifyIcon>( _ewf, "Systray" ).Visible );
			Assert.IsTrue( File.Exists( MainForm.SettingsFile ) );

			// StartProgram is called directly rather than through Start, so the settings file
			// written on exit is kept and read again.
			StartProgram();
			Assert.AreEqual( place, _ewf.Location );
		}

		[Test]
		public void MinimizeHidesTheWritingWindowAndRestoreShowsIt()
		{
			Reach.Click( _ewf, "Minimize" );
			Reach.Pump();
			Assert.AreEqual( FormWindowState.Minimized, _main.WindowState );
			Assert.IsFalse( _ewf.Visible );
			Reach.Call( _ewf, "Systray_MouseUp", null, new MouseEventArgs( MouseButtons.Left, 1, 0, 0, 0 ) );
			Reach.Pump();
			Assert.IsTrue( _ewf.Visible );
		}

		[Test]
		public void AboutShowsIconAndText()
		{
			string text = null;
			Image icon = null;
			Reach.Answer( () => Reach.Click( _ewf, "About" ), "About", f =>
			{
				text = f.Controls["Info"].Text;
				icon = ( (PictureBox)f.Controls["Picture"] ).Image;
				f.Close();
			} );
			Assert.IsNotEmpty( text );
			Assert.IsNotNull( icon );
		}

		[Test]
		public void NotepadOpensAndClosesTheStandIn()
		{
			Reach.Click( _ewf, "Notepad" );
			Process notepad = Reach.Get<Process>( _ewf, "_noteProc" );
			Assert.IsFalse( notepad.HasExited );
			notepad.WaitForInputIdle( 10000 );
			Thread.Sleep( 3000 ); // its window is up
			Reach.Click( _ewf, "Notepad" );
			Assert.IsTrue( notepad.WaitForExit( 10000 ) );
		}

		[Test]
		public void DraggingMovesTheWindow()
		{
			// The grab point is taken before the drag, since the window moves during it; the
			// expected place is that screen point less 11 on each axis.
			Point grab = _ewf.PointToScreen( new Point( 30, 40 ) );
			Reach.Call( _ewf, "EwForm_MouseDown", null, new MouseEventArgs( MouseButtons.Left, 1, 10, 10, 0 ) );
			Reach.Call( _ewf, "EwForm_MouseMove", null, new MouseEventArgs( MouseButtons.Left, 0, 30, 40, 0 ) );
			Reach.Call( _ewf, "EwForm_MouseUp", null, new MouseEventArgs( MouseButtons.Left, 1, 30, 40, 0 ) );
			Assert.AreEqual( new Point( grab.X - 11, grab.Y - 11 ), _ewf.Location );
		}

		[Test]
		public void ChartGestureReleasesAndShowsTheWholeAlphabet()
		{
			Reach.Call( _ewf, "CaptureMouse" );
			// 16680 is 0x4128, one hex digit per corner as in 0x142 for SW NE SE: NE=4, SW=1,
			// SE=2, NW=8.
			Ew.Sequence = 16680; // NE SW SE NW
			Reach.Call( _ewf, "OnTimer", null, EventArgs.Empty );
			Reach.Pump();
			Assert.IsFalse( Reach.Get<bool>( _ewf, "_captured" ) );
			Form chart = Application.OpenForms.Cast<Form>().Single( f => f.Text == "Character Chart" );
			int entries = Recognizer.Alphabet.Sum( t => t.Count );
			Assert.AreEqual( 282, entries );
			// With 282 entries, 282 / 6 * 30 = 47 * 30 = 1410 pixels, so the chart image must be
			// taller than that.
			Assert.Greater( ( (PictureBox)chart.Controls[0] ).Image.Height, entries / 6 * 30 );
			chart.Close();
		}

		[Test]
		public void OptionsOkAppliesWhatChangedAndCancelChangesNothing()
		{
			SetOptions( f => { Set( f, "Radius", 80 ); Set( f, "NoAccents", true ); Set( f, "Topmost", false ); } );
			// A radius of 80 gives a 240 by 240 window.
			Assert.AreEqual( new Size( 240, 240 ), _ewf.Size );
			Assert.IsTrue( Ew.DisableAccents );
			Assert.IsFalse( _ewf.TopMost );

			SetOptions( f => Set( f, "Radius", 90 ), "Cancel" );
			Assert.AreEqual( 80, O.Radius );
			Assert.AreEqual( new Size( 240, 240 ), _ewf.Size );
		}

		[Test]
		public void OptionsSurviveSerializeAndDeserialize()
		{
			SetOptions( f => { Set( f, "NoAccents", true ); Set( f, "Rotation", 30 ); Set( f, "HotUpperRight", true ); Set( f, "LogFolder", "/tmp" ); } );
			string file = Path.Combine( _folder, "saved.dat" );
			_ewf.Serialize( file );
			EwForm back = EwForm.Deserialize( file );
			OptionsForm.Options o = Reach.Get<OptionsForm.Options>( back, "_o" );
			// Every public field of the options is compared, named in the failure message, so a
			// newly added field is checked too.
			foreach( var field in typeof( OptionsForm.Options ).GetFields() )
				Assert.AreEqual( field.GetValue( O ), field.GetValue( o ), field.Name );
			Assert.IsTrue( Reach.Get<Recognizer>( back, "_ew" ).DisableAccents );
			back.Dispose();

			File.WriteAllText( file, "not a saved window" );
			Assert.IsNull( EwForm.Deserialize( file ) );
		}

		[Test]
		public void QuickDiagonalThroughACornerIsReadByDigraphRank()
		{
			WriteWithSlip();
			Assert.AreEqual( 0x142UL, Ew.Sequence ); // 'a' ranks before 'n' (SW NW NE SE)
			Reach.Call( _ewf, "OnTimer", null, EventArgs.Empty );
			Assert.AreEqual( 'a', Reach.Get<char>( _ewf, "_lastChar" ) );
			Assert.IsFalse( Ew.HasCorners );
		}

		[Test]
		public void LogsHoldCornersSlipsHypothesesAndRecognitions()
		{
			string logs = Path.Combine( _folder, "logs" );
			Directory.CreateDirectory( logs );
			SetOptions( f => { Set( f, "ActivateLogs", true ); Set( f, "LogFolder", logs ); } );
			WriteWithSlip();
			Reach.Call( _ewf, "OnTimer", null, EventArgs.Empty );
			// Closing before reading the files makes sure they have been written out.
			_main.Close(); // exiting closes the logs

			// Single requires exactly one log of each kind in the folder.
			XElement app = XDocument.Load( Directory.GetFiles( logs, "*.(app).xml" ).Single() ).Root;
			XElement dll = XDocument.Load( Directory.GetFiles( logs, "*.(dll).xml" ).Single() ).Root;
			Assert.AreEqual( 4, app.Elements( "corner" ).Count() );
			Assert.AreEqual( NW.ToString(), app.Element( "slip" ).Attribute( "region" ).Value );
			Assert.IsTrue( app.Elements( "rec" ).Any( r => (string)r.Attribute( "entry" ) == "n" && (string)r.Attribute( "chosen" ) == "False" ) );
			Assert.IsTrue( app.Elements( "rec" ).Any( r => (string)r.Attribute( "entry" ) == "a" && (string)r.Attribute( "chosen" ) == "True" ) );
			Assert.AreEqual( "a", app.Element( "stroke" ).Attribute( "entry" ).Value );
			Assert.AreEqual( "0x142", dll.Element( "recognize" ).Attribute( "sequence" ).Value );
		}

		[Test]
		public void UnwritableLogFolderShowsTheErrorAndLoggingStaysOff()
		{
			string title = null;
			// The outer Answer waits for the error dialog, which comes up while the inner one is
			// pressing OK on the Options dialog.
			Reach.Answer( () => SetOptions( f => { Set( f, "ActivateLogs", true ); Set( f, "LogFolder", "/proc/none" ); } ), "Log Error", f =>
			{
				title = f.Text;
				f.Close();
			} );
			Assert.AreEqual( "Log Error", title );
			Assert.IsFalse( O.ActivateLogs );
			Assert.IsFalse( Reach.Get<Logger>( _ewf, "_log" ).IsOpen );
		}

		[Test]
		public void WordsStartFromTheOptionsAndAMissingFileLeavesThemOff()
		{
			SetOptions( f => Set( f, "ActivateWords", true ) );
			Assert.IsTrue( Ew.IsWordEngineStarted );
			SetOptions( f => Set( f, "ActivateWords", false ) );
			Assert.IsFalse( Ew.IsWordEngineStarted );
			SetOptions( f => { Set( f, "ActivateWords", true ); Set( f, "VfreqFile", "missing.vfreq" ); } );
			Assert.IsFalse( O.ActivateWords );
		}
	}
}
