// Reach.cs
//
// Test helpers: reaching the program's private members as the program's own events do, pumping
// the message loop, and answering a modal dialog while it is shown.

using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace EdgeWrite.Desktop.Tests
{
	static class Reach
	{
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		public static object Call( object o, string method, params object[] args )
		{
			return o.GetType().GetMethod( method, Any ).Invoke( o, args );
		}

		public static T Get<T>( object o, string field )
		{
			return (T)o.GetType().GetField( field, Any ).GetValue( o );
		}

		public static void Click( object form, string menuItem )
		{
			Get<MenuItem>( form, menuItem ).PerformClick();
		}

		public static void Pump( int times = 10 )
		{
			for( int i = 0; i < times; i++ )
			{
				Application.DoEvents();
				Thread.Sleep( 20 );
			}
		}

		/// <summary>
		/// Runs open, which shows a modal dialog, and hands the dialog to answer once it is up.
		/// </summary>
		public static void Answer( Action open, string title, Action<Form> answer )
		{
			using( System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer() )
			{
				timer.Interval = 100;
				timer.Tick += delegate
				{
					Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault( f => f.Modal && f.Visible && f.Text == title );
					if( dialog != null )
					{
						timer.Stop();
						answer( dialog );
					}
				};
				timer.Start();
				open();
			}
		}
	}
}
