// Windows.cs
//
// Plain stand-ins for the user32 calls and the system mouse setting that the program uses (see
// README.md). These machines have no Windows: each call is answered from this program's own
// forms, the active form being the foreground window. There is no system menu.

using System;
using System.Windows.Forms;

namespace WobbrockLib.Windows
{
	public static class Win32
	{
		public const uint WM_CANCELMODE = 0x001F, WM_SYSCOMMAND = 0x0112;
		public const uint SC_MINIMIZE = 0xF020, SC_RESTORE = 0xF120;
		public const uint TPM_NONOTIFY = 0x0080, TPM_RETURNCMD = 0x0100;

		public struct RECT
		{
			public static readonly RECT Empty;
			public int left, top, right, bottom;
		}

		public static IntPtr GetForegroundWindow()
		{
			Form form = Form.ActiveForm;
			return form == null ? IntPtr.Zero : form.Handle;
		}

		public static bool SetForegroundWindow( IntPtr hwnd )
		{
			Form form = Control.FromHandle( hwnd ) as Form;
			if( form == null )
				return false;
			form.Activate();
			return true;
		}

		public static bool GetWindowRect( IntPtr hwnd, ref RECT rect )
		{
			Control control = Control.FromHandle( hwnd );
			if( control == null )
				return false;
			rect.left = control.Left;
			rect.top = control.Top;
			rect.right = control.Right;
			rect.bottom = control.Bottom;
			return true;
		}

		public static bool IsRectEmpty( ref RECT rect )
		{
			return rect.right <= rect.left || rect.bottom <= rect.top;
		}

		public static bool IsWindow( IntPtr hwnd )
		{
			return Control.FromHandle( hwnd ) != null;
		}

		public static IntPtr GetMenu( IntPtr hwnd )
		{
			Form form = Control.FromHandle( hwnd ) as Form;
			return form == null || form.Menu == null ? IntPtr.Zero : form.Menu.Handle;
		}

		/// <summary>
		/// SC_MINIMIZE and SC_RESTORE set the form's WindowState; other messages do nothing here.
		/// </summary>
		public static IntPtr SendMessage( IntPtr hwnd, uint msg, uint wParam, IntPtr lParam )
		{
			Form form = Control.FromHandle( hwnd ) as Form;
			if( form != null && msg == WM_SYSCOMMAND )
			{
				if( wParam == SC_MINIMIZE )
					form.WindowState = FormWindowState.Minimized;
				else if( wParam == SC_RESTORE )
					form.WindowState = FormWindowState.Normal;
			}
			return IntPtr.Zero;
		}

		public static IntPtr GetSystemMenu( IntPtr hwnd, bool revert )
		{
			return IntPtr.Zero;
		}

		/// <summary>
		/// There is no system menu, so nothing is chosen.
		/// </summary>
		public static uint TrackPopupMenuEx( IntPtr hmenu, uint flags, int x, int y, IntPtr hwnd, IntPtr tpm )
		{
			return 0;
		}
	}

	public static class ControlPanelEx
	{
		private static uint _gain = 10;

		/// <summary>
		/// The system mouse speed; here only a value kept.
		/// </summary>
		public static uint MouseGain
		{
			get { return _gain; }
			set { _gain = value; }
		}
	}
}
