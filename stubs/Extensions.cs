// Extensions.cs
//
// Stand-in for the outside library's geometry helpers (see README.md). Screen coordinates: y
// grows downward, so a positive angle turns clockwise on the screen, as GDI's angles do.

using System;
using System.Drawing;

namespace WobbrockLib.Extensions
{
	public static class GeotrigEx
	{
		public static double Degrees2Radians( double degrees )
		{
			return degrees * Math.PI / 180.0;
		}

		public static double Radians2Degrees( this double radians )
		{
			return radians * 180.0 / Math.PI;
		}

		public static double Distance( PointF a, PointF b )
		{
			double dx = b.X - a.X, dy = b.Y - a.Y;
			return Math.Sqrt( dx * dx + dy * dy );
		}

		public static PointF RotatePoint( PointF point, PointF center, double radians )
		{
			double dx = point.X - center.X, dy = point.Y - center.Y;
			double cos = Math.Cos( radians ), sin = Math.Sin( radians );
			return new PointF( (float)( center.X + dx * cos - dy * sin ), (float)( center.Y + dx * sin + dy * cos ) );
		}
	}
}
