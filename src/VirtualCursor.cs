// VirtualCursor.cs
//
// A cursor image that a form draws itself at a position of its own, apart from the system
// pointer.

using System;
using System.Drawing;
using System.Windows.Forms;

namespace EdgeWrite.Desktop
{
	public class VirtualCursor : IDisposable
	{
		private readonly Cursor _cursor;
		private int _x, _y;

		/// <summary>
		/// Loads the cursor from the manifest resource named relative to the namespace of the
		/// class made.
		/// </summary>
		public VirtualCursor( string rsc )
		{
			_cursor = new Cursor( GetType(), rsc );
		}

		public VirtualCursor( Cursor cursor )
		{
			_cursor = cursor;
		}

		public int X { get { return _x; } set { _x = value; } }
		public int Y { get { return _y; } set { _y = value; } }
		public int Width { get { return _cursor.Size.Width; } }
		public int Height { get { return _cursor.Size.Height; } }

		public virtual void MoveTo( Point pt )
		{
			MoveTo( pt.X, pt.Y );
		}

		public virtual void MoveTo( int x, int y )
		{
			_x = x;
			_y = y;
		}

		public virtual Point HotSpot
		{
			get { return new Point( _x, _y ); }
		}

		public void Draw( Graphics g )
		{
			_cursor.Draw( g, new Rectangle( _x, _y, Width, Height ) );
		}

		public void Dispose()
		{
			_cursor.Dispose();
		}
	}
}
