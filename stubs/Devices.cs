// Devices.cs
//
// Plain stand-ins for Windows' global mouse and keyboard hooks, synthetic mouse input and sound
// playing (see README.md). No global hook exists on these machines: while a hook is installed,
// moves are seen anywhere on the screen by watching Cursor.Position with a Windows Forms timer,
// and clicks and keys are seen in this program's own windows through a message filter.

using System;
using System.Drawing;
using System.IO;
using System.Media;
using System.Windows.Forms;

namespace WobbrockLib.Devices
{
	public abstract class Hook : IMessageFilter
	{
		private bool _active;

		public bool IsActive
		{
			get { return _active; }
		}

		public virtual void Install()
		{
			if( !_active )
				Application.AddMessageFilter( this );
			_active = true;
		}

		public virtual void Uninstall()
		{
			Application.RemoveMessageFilter( this );
			_active = false;
		}

		public abstract bool PreFilterMessage( ref Message m );
	}

	public class LowLevelMouseHook : Hook
	{
		private const int WM_LBUTTONUP = 0x202, WM_RBUTTONUP = 0x205, WM_MBUTTONUP = 0x208, WM_XBUTTONUP = 0x20C;

		private readonly Timer _timer = new Timer();
		private Point _last;

		public event EventHandler<MouseEventArgs> HookMouseMove;
		public event EventHandler<MouseEventArgs> HookMouseClick;

		public LowLevelMouseHook( string name )
		{
			_timer.Interval = 10;
			_timer.Tick += OnTick;
		}

		public override void Install()
		{
			_last = Cursor.Position;
			_timer.Start();
			base.Install();
		}

		public override void Uninstall()
		{
			_timer.Stop();
			base.Uninstall();
		}

		private void OnTick( object sender, EventArgs e )
		{
			Point pt = Cursor.Position;
			if( pt != _last && HookMouseMove != null )
				HookMouseMove( this, new MouseEventArgs( MouseButtons.None, 0, pt.X, pt.Y, 0 ) );
			_last = pt;
		}

		/// <summary>
		/// Reports a click, in screen coordinates, when its button is released.
		/// </summary>
		public override bool PreFilterMessage( ref Message m )
		{
			MouseButtons button = MouseButtons.None;
			if( m.Msg == WM_LBUTTONUP ) button = MouseButtons.Left;
			else if( m.Msg == WM_RBUTTONUP ) button = MouseButtons.Right;
			else if( m.Msg == WM_MBUTTONUP ) button = MouseButtons.Middle;
			else if( m.Msg == WM_XBUTTONUP )
				button = ( ( (long)m.WParam >> 16 ) & 0xFFFF ) == 1 ? MouseButtons.XButton1 : MouseButtons.XButton2;

			if( button != MouseButtons.None && HookMouseClick != null )
			{
				Point pt = Cursor.Position;
				HookMouseClick( this, new MouseEventArgs( button, 1, pt.X, pt.Y, 0 ) );
			}
			return false;
		}
	}

	public class LowLevelKeyboardHook : Hook
	{
		private const int WM_KEYDOWN = 0x100, WM_SYSKEYDOWN = 0x104;

		public event EventHandler<KeyEventArgs> HookKeyDown;

		public LowLevelKeyboardHook( string name )
		{
		}

		public override bool PreFilterMessage( ref Message m )
		{
			if( ( m.Msg == WM_KEYDOWN || m.Msg == WM_SYSKEYDOWN ) && HookKeyDown != null )
				HookKeyDown( this, new KeyEventArgs( (Keys)(int)(long)m.WParam | Control.ModifierKeys ) );
			return false;
		}
	}

	public static class MouseEx
	{
		public static void MoveTo( int x, int y )
		{
			Cursor.Position = new Point( x, y );
		}

		/// <summary>
		/// There are no synthetic clicks on these machines, so this does nothing.
		/// </summary>
		public static void Click( MouseButtons button )
		{
		}
	}

	public static class SoundEx
	{
		/// <summary>
		/// Reads the manifest resource named relative to type's namespace.
		/// </summary>
		public static byte[] LoadSoundResource( Type type, string name )
		{
			using( Stream stream = type.Assembly.GetManifestResourceStream( type, name ) )
			{
				byte[] data = new byte[stream.Length];
				stream.Read( data, 0, data.Length );
				return data;
			}
		}

		/// <summary>
		/// Plays the WAV data; not where there is no sound device, as Mono's SoundPlayer then
		/// spins for ever in a thread of its own.
		/// </summary>
		public static void PlaySound( byte[] sound )
		{
			if( Directory.Exists( "/dev/snd" ) )
				new SoundPlayer( new MemoryStream( sound ) ).Play();
		}
	}
}
