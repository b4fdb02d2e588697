// Types.cs
//
// Stand-in for the outside library's value types (see README.md): a running average and a
// floating-point rectangle, written from how the program calls them.

using System.Collections.Generic;
using System.Drawing;

namespace WobbrockLib.Types
{
	/// <summary>
	/// Running average of the last Size values added.
	/// </summary>
	public class AverageR
	{
		private readonly int _size;
		private readonly Queue<double> _values = new Queue<double>();
		private double _sum;

		public AverageR( int size )
		{
			_size = size;
		}

		public void Add( double value )
		{
			_values.Enqueue( value );
			_sum += value;
			if( _values.Count > _size )
				_sum -= _values.Dequeue();
		}

		public double Average
		{
			get { return _values.Count == 0 ? 0.0 : _sum / _values.Count; }
		}

		public void Clear()
		{
			_values.Clear();
			_sum = 0.0;
		}
	}

	/// <summary>
	/// Rectangle with floating-point bounds, made from a Rectangle where one is given.
	/// </summary>
	public struct RectangleR
	{
		public float X, Y, Width, Height;

		public RectangleR( float x, float y, float width, float height )
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}

		public static implicit operator RectangleR( Rectangle r )
		{
			return new RectangleR( r.X, r.Y, r.Width, r.Height );
		}

		public float Right { get { return X + Width; } }
		public float Bottom { get { return Y + Height; } }

		public PointF Center
		{
			get { return new PointF( X + Width / 2f, Y + Height / 2f ); }
		}

		/// <summary>
		/// The centre of mass, which for a rectangle is its centre.
		/// </summary>
		public PointF Centroid
		{
			get { return Center; }
		}

		public RectangleR Deflate( float dx, float dy )
		{
			return new RectangleR( X + dx, Y + dy, Width - 2 * dx, Height - 2 * dy );
		}
	}
}
