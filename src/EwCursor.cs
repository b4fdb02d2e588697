// EwCursor.cs
//
// Subclass of VirtualCursor that places its image relative to its hotspot according
// to the region it is assigned to, so that in a corner it stays aligned inside that
// corner, and in the center it is centered on its hotspot.

using System.Windows.Forms;
using System.Drawing;

namespace EdgeWrite.Desktop
{
	/// <summary>
	/// Cursor whose image position is computed from its hotspot and assigned region, keeping the
	/// image inside a corner or centered.
	/// </summary>
	public class EwCursor : VirtualCursor
	{
		// EwCursor instance data
		private EwRegion _ewCorner; // always a corner

		public EwCursor( string rsc ) : base( rsc )
		{
			_ewCorner = EwRegion.None;
		}
		public EwCursor( string rsc, EwRegion hotspot ) : base( rsc )
		{
			_ewCorner = hotspot;
		}
		public EwCursor( string rsc, EwRegion hotspot, int x, int y ) : base( rsc )
		{
			_ewCorner = hotspot;
			// MoveTo is virtual, so this runs after _ewCorner is set and uses the corner
			// placement.
			this.MoveTo( x, y );
		}

		public EwCursor( System.Windows.Forms.Cursor type ) : base( type )
		{
			// default: none
			_ewCorner = EwRegion.None;
		}
		public EwCursor( System.Windows.Forms.Cursor type, EwRegion hotspot ) : base( type )
		{
			_ewCorner = hotspot;
		}
		public EwCursor( System.Windows.Forms.Cursor type, EwRegion hotspot, int x, int y ) : base( type )
		{
			_ewCorner = hotspot;
			this.MoveTo( x, y );
		}

		// our Point -> int-based MoveTo() calls the int-based version
		public override void MoveTo( Point pt )
		{
			this.MoveTo( pt.X, pt.Y );
		}

		public override void MoveTo( int x, int y )
		{
			// Each corner case here must mirror the matching case in HotSpot so that moving to a
			// point and reading HotSpot give back that point.
			switch( this._ewCorner )
			{
				case EwRegion.Northeast: // allow us to align cursor in the corner
					this.X = x;
					this.Y = y;
					break;
				case EwRegion.Southeast: // allow us to align cursor in the corner
					this.X = x - this.Width;
					this.Y = y;
					break;
				case EwRegion.Southwest: // allow us to align cursor in the corner
					this.X = x - this.Width;
					this.Y = y - this.Height;
					break;
				case EwRegion.Northwest: // allow us to align cursor in the corner
					this.X = x;
					this.Y = y - this.Height;
					break;
				case EwRegion.Center: // for the circle of death and expansion
					// Integer halving plus one; HotSpot subtracts the same one, e.g. a 15-wide
					// image at x=100 gives X=94 and hotspot 100.
					this.X = x - this.Width / 2 + 1;
					this.Y = y - this.Height / 2 + 1;
					break;
				default: // unexpected case
					this.X = x;
					this.Y = y;
					break;
			}
		}

		// EWRITE CURSOR HOTSPOT
		public override Point HotSpot
		{
			get
			{
				Point hotspot = Point.Empty;
				switch( this._ewCorner )
				{
					case EwRegion.Northeast:   // hotspot is NW
						hotspot = new Point( this.X, this.Y );
						break;
					case EwRegion.Southeast:   // hotspot is NE
						hotspot = new Point( this.X + this.Width, this.Y );
						break;
					case EwRegion.Southwest:   // hotspot is SE
						hotspot = new Point( this.X + this.Width, this.Y + this.Height );
						break;
					case EwRegion.Northwest:   // hotspot is SW
						hotspot = new Point( this.X, this.Y + this.Height );
						break;
					case EwRegion.Center:   // circle-of-death cursor hotspot is center
						// Inverse of the Center placement in MoveTo.
						hotspot = new Point( this.X + this.Width / 2 - 1, this.Y + this.Height / 2 - 1 );
						break;
					default:
						hotspot = new Point( this.X, this.Y );
						break;
				}
				return hotspot;
			}
		}
	}
}
