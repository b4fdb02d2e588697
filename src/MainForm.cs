// MainForm.cs
//
// The program's main form: it owns the writing window, gives the program its taskbar button,
// hides the writing window while minimized and shows it again when restored, and shows nothing
// of its own. Closing it ends the program; the writing window's place and the options are saved
// then and come back at the next start.

using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace EdgeWrite.Desktop
{
	public class MainForm : System.Windows.Forms.Form
	{
		private const int WM_INITMENUPOPUP = 0x0117;

		private EwForm _ewForm;

		/// <summary>
		/// Raised when Windows shows this form's system menu.
		/// </summary>
		public event EventHandler SystemMenuShown;

		/// <summary>
		/// The file that the writing window is saved to, in the user's application-data folder.
		/// </summary>
		public static string SettingsFile
		{
			get
			{
				string folder = Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData );
				Directory.CreateDirectory( folder ); // Mono does not create it for SpecialFolderOption.Create
				return Path.Combine( folder, "EwDesktop.dat" );
			}
		}

		public MainForm()
		{
			// nothing of its own to show
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.Manual;
			Location = new Point( -32000, -32000 );
			Size = new Size( 1, 1 );
			Text = "EwDesktop";

			_ewForm = EwForm.Deserialize( SettingsFile );
			if( _ewForm == null )
				_ewForm = new EwForm();
			ShowInTaskbar = _ewForm.MainFormQueryTaskbar;
		}

		protected override void OnLoad( EventArgs e )
		{
			base.OnLoad( e );
			_ewForm.Owner = this;
			_ewForm.AutoScale = false; // its size comes from the radius, not from the font
			_ewForm.Show();
		}

		protected override void OnResize( EventArgs e )
		{
			base.OnResize( e );
			ShowWritingWindow();
		}

		/// <summary>
		/// Mono raises no Resize when a minimized form is restored, but the form is activated.
		/// </summary>
		protected override void OnActivated( EventArgs e )
		{
			base.OnActivated( e );
			ShowWritingWindow();
		}

		private void ShowWritingWindow()
		{
			if( _ewForm != null && _ewForm.Owner == this )
				_ewForm.Visible = ( WindowState != FormWindowState.Minimized );
		}

		protected override void OnFormClosing( FormClosingEventArgs e )
		{
			_ewForm.Serialize( SettingsFile );
			base.OnFormClosing( e );
		}

		protected override void OnFormClosed( FormClosedEventArgs e )
		{
			_ewForm.Close(); // the writing window goes with the program
			base.OnFormClosed( e );
		}

		protected override void WndProc( ref Message m )
		{
			// the high word of lParam is set for the system menu
			if( m.Msg == WM_INITMENUPOPUP && ( (long)m.LParam >> 16 ) != 0 && SystemMenuShown != null )
				SystemMenuShown( this, EventArgs.Empty );
			base.WndProc( ref m );
		}

		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run( new MainForm() );
		}
	}
}
