// Painter.cs
//
// Draws a recognizer's state on the writing square: the corner regions asked for, the stroke's
// corner points joined by lines, what the stroke makes so far and the words offered in the
// corners. Also opens the character chart, which draws every entry of the alphabet as its
// stroke.

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using WobbrockLib.Types;

namespace EdgeWrite.Desktop
{
	public class Painter
	{
		public enum PointConnectionStyle
		{
			None,
			ConnectLines
		}

		private readonly Recognizer _ew;

		public EwRegion Regions;                     // corner regions to outline
		public PointConnectionStyle PointConnection;
		public float PointRadius;
		public bool DrawResult;                      // draw what the stroke makes so far
		public Font ResultFont;
		public Color ResultColor;
		public PointF CenterResultAt;
		public Font WordFont;
		public Color LockedWordColor;
		public Color UnlockedWordColor;

		public Painter( Recognizer ew )
		{
			_ew = ew;
		}

		public void Paint( Graphics g )
		{
			for( int corner = (int)EwRegion.SW; corner <= (int)EwRegion.NW; corner <<= 1 )
			{
				if( ( (int)Regions & corner ) != 0 )
				{
					RectangleR r = _ew.GetDeflatedCorner( (EwRegion)corner );
					g.DrawRectangle( Pens.Gray, r.X, r.Y, r.Width, r.Height );
				}
			}

			// the stroke's corners, oldest first
			List<PointF> points = new List<PointF>();
			for( ulong seq = _ew.Sequence; seq != 0; seq >>= 4 )
				points.Insert( 0, _ew.GetDeflatedCorner( (EwRegion)( seq & (ulong)EwRegion.Full ) ).Centroid );
			if( PointConnection == PointConnectionStyle.ConnectLines && points.Count > 1 )
				g.DrawLines( Pens.Black, points.ToArray() );
			foreach( PointF pt in points )
				g.FillEllipse( Brushes.Black, pt.X - PointRadius, pt.Y - PointRadius, PointRadius * 2, PointRadius * 2 );

			if( DrawResult )
			{
				string entry = _ew.Peek().Entry;
				if( entry != "\0" )
					DrawCentered( g, entry.Length == 1 ? Recognizer.NameOf( entry[0] ) : entry, ResultFont, ResultColor, CenterResultAt );
			}

			for( int corner = (int)EwRegion.SW; corner <= (int)EwRegion.NW; corner <<= 1 )
			{
				string word = _ew.WordAt( (EwRegion)corner );
				if( word != null )
				{
					bool locked = _ew.IsWordChosen && _ew.LastCorner == (EwRegion)corner;
					DrawCentered( g, word, WordFont, locked ? LockedWordColor : UnlockedWordColor, _ew.GetDeflatedCorner( (EwRegion)corner ).Centroid );
				}
			}
		}

		/// <summary>
		/// Draws the text centred at the point, kept inside the writing square.
		/// </summary>
		private void DrawCentered( Graphics g, string text, Font font, Color color, PointF at )
		{
			SizeF size = g.MeasureString( text, font );
			RectangleR plane = _ew.Plane;
			float x = Math.Max( plane.X, Math.Min( at.X - size.Width / 2, plane.Right - size.Width ) );
			using( Brush brush = new SolidBrush( color ) )
				g.DrawString( text, font, brush, x, at.Y - size.Height / 2 );
		}

		/* Character chart ******************************************* */
		private const int Columns = 6, CellWidth = 130, CellHeight = 34, Square = 22;

		public void ShowCharset( Form owner )
		{
			Form chart = new Form();
			chart.Text = "Character Chart";
			chart.AutoScroll = true;
			chart.ShowInTaskbar = false;
			chart.ClientSize = new Size( Columns * CellWidth + SystemInformation.VerticalScrollBarWidth, 600 );
			PictureBox picture = new PictureBox();
			picture.SizeMode = PictureBoxSizeMode.AutoSize;
			picture.Image = DrawCharset();
			chart.Controls.Add( picture );
			chart.Show( owner );
		}

		/// <summary>
		/// Each entry drawn as its stroke in a small square, its start marked, with the entry
		/// beside it; grouped by mode.
		/// </summary>
		private static Bitmap DrawCharset()
		{
			int rows = 0;
			foreach( Dictionary<ulong, char> table in Recognizer.Alphabet )
				rows += 1 + ( table.Count + Columns - 1 ) / Columns;
			Bitmap bmp = new Bitmap( Columns * CellWidth, rows * CellHeight );
			using( Graphics g = Graphics.FromImage( bmp ) )
			using( Font font = new Font( FontFamily.GenericSansSerif, 9.0f ) )
			using( Font bold = new Font( FontFamily.GenericSansSerif, 10.0f, FontStyle.Bold ) )
			{
				g.Clear( Color.White );
				int y = 0;
				for( int mode = 0; mode < Recognizer.Alphabet.Length; mode++ )
				{
					g.DrawString( ( (EwMode)mode ).ToString() + " mode", bold, Brushes.Blue, 4, y + 8 );
					y += CellHeight;
					int i = 0;
					foreach( KeyValuePair<ulong, char> entry in Recognizer.Alphabet[mode] )
					{
						int x = ( i % Columns ) * CellWidth + 6, top = y + ( i / Columns ) * CellHeight + 6;
						DrawStroke( g, entry.Key, new Rectangle( x, top, Square, Square ) );
						g.DrawString( Recognizer.NameOf( entry.Value ), font, Brushes.Black, x + Square + 6, top + 4 );
						i++;
					}
					y += ( ( i + Columns - 1 ) / Columns ) * CellHeight;
				}
			}
			return bmp;
		}

		private static void DrawStroke( Graphics g, ulong sequence, Rectangle square )
		{
			g.DrawRectangle( Pens.LightGray, square );
			List<Point> points = new List<Point>();
			for( ; sequence != 0; sequence >>= 4 )
			{
				EwRegion corner = (EwRegion)( sequence & (ulong)EwRegion.Full );
				points.Insert( 0, new Point(
					( corner == EwRegion.SW || corner == EwRegion.NW ) ? square.Left : square.Right,
					( corner == EwRegion.NW || corner == EwRegion.NE ) ? square.Top : square.Bottom ) );
			}
			if( points.Count > 1 )
				g.DrawLines( Pens.Black, points.ToArray() );
			g.FillEllipse( Brushes.Red, points[0].X - 3, points[0].Y - 3, 6, 6 );
		}
	}
}
