// TimeEx.cs
//
// Stand-in for the outside library's clock (see README.md).

using System;

namespace WobbrockLib
{
	public static class TimeEx
	{
		/// <summary>
		/// The time now in 100 ns ticks.
		/// </summary>
		public static long NowTicks
		{
			get { return DateTime.UtcNow.Ticks; }
		}
	}
}
