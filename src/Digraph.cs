// Digraph.cs
//
// Implements a ranking based on digraphs. Given the preceding character, Rank() returns
// how likely a letter is to follow it; lower ranks are more likely. Each row of the table
// lists the letters in order of likelihood after one preceding letter, after a space, or
// by default when the preceding character is neither.
//
// Non-letters rank after all letters: white space, then digits, punctuation, symbols and
// other characters. Rank() returns int.MaxValue for a letter not found in the table and
// for the null character.

using System;

namespace EdgeWrite.Desktop
{
	public class Digraph
	{
		private const int NumLetters = 26;     // 26 possible letters of the alphabet
		private const int SpaceIndex = 26;     // 27th first letter is space
		private const int DefaultIndex = 27;   // 28th first letter is a default ranking to break ties

		/// <summary>
		/// Rows 0-25 are indexed by the preceding letter, row 26 by a space and row 27 by anything
		/// else; each row must list all 26 capitals once.
		/// </summary>
		private static readonly char[,] _digraphs = new char[,]
		{
		   {'N', 'R', 'T', 'S', 'L', 'D', 'I', 'Y', 'C', 'V', 'M', 'K', 'B', 'G', 'P', 'U', 'F', 'W', 'X', 'Z', 'H', 'J', 'A', 'E', 'O', 'Q'}, // A
		   {'E', 'U', 'O', 'A', 'L', 'R', 'I', 'J', 'S', 'B', 'Y', 'T', 'M', 'V', 'W', 'C', 'D', 'F', 'G', 'H', 'K', 'N', 'P', 'Q', 'X', 'Z'}, // B
		   {'H', 'A', 'O', 'E', 'K', 'T', 'L', 'R', 'I', 'U', 'C', 'Y', 'S', 'N', 'Q', 'B', 'D', 'F', 'G', 'J', 'M', 'P', 'V', 'W', 'X', 'Z'}, // C
		   {'E', 'I', 'O', 'A', 'S', 'R', 'U', 'Y', 'D', 'L', 'G', 'V', 'F', 'T', 'N', 'W', 'B', 'J', 'M', 'C', 'H', 'K', 'P', 'Q', 'X', 'Z'}, // D
		   {'R', 'N', 'D', 'A', 'S', 'E', 'L', 'T', 'Y', 'M', 'C', 'V', 'I', 'W', 'F', 'P', 'X', 'G', 'O', 'K', 'H', 'Q', 'B', 'U', 'Z', 'J'}, // E
		   {'O', 'I', 'R', 'E', 'A', 'T', 'F', 'L', 'U', 'S', 'Y', 'M', 'B', 'C', 'D', 'G', 'H', 'J', 'K', 'N', 'P', 'Q', 'V', 'W', 'X', 'Z'}, // F
		   {'E', 'H', 'O', 'R', 'I', 'A', 'U', 'L', 'S', 'N', 'G', 'T', 'Y', 'B', 'M', 'W', 'C', 'D', 'F', 'J', 'K', 'P', 'Q', 'V', 'X', 'Z'}, // G
		   {'E', 'A', 'I', 'O', 'T', 'R', 'U', 'Y', 'S', 'W', 'L', 'P', 'H', 'M', 'B', 'C', 'D', 'F', 'G', 'J', 'K', 'N', 'Q', 'V', 'X', 'Z'}, // H
		   {'N', 'T', 'S', 'L', 'C', 'R', 'D', 'M', 'G', 'E', 'V', 'O', 'K', 'F', 'P', 'A', 'Z', 'X', 'B', 'U', 'Q', 'I', 'H', 'J', 'W', 'Y'}, // I
		   {'U', 'O', 'E', 'I', 'A', 'B', 'C', 'D', 'F', 'G', 'H', 'J', 'K', 'L', 'M', 'N', 'P', 'Q', 'R', 'S', 'T', 'V', 'W', 'X', 'Y', 'Z'}, // J
		   {'E', 'I', 'N', 'S', 'L', 'Y', 'O', 'U', 'A', 'M', 'P', 'B', 'C', 'D', 'F', 'G', 'H', 'J', 'K', 'Q', 'R', 'T', 'V', 'W', 'X', 'Z'}, // K
		   {'E', 'L', 'I', 'O', 'A', 'D', 'Y', 'S', 'U', 'T', 'F', 'K', 'P', 'M', 'W', 'V', 'R', 'G', 'C', 'B', 'N', 'H', 'J', 'Q', 'X', 'Z'}, // L
		   {'E', 'A', 'O', 'I', 'U', 'P', 'S', 'B', 'M', 'Y', 'F', 'L', 'N', 'T', 'C', 'D', 'G', 'H', 'J', 'K', 'Q', 'R', 'V', 'W', 'X', 'Z'}, // M
		   {'D', 'G', 'E', 'T', 'O', 'S', 'I', 'Y', 'A', 'C', 'L', 'K', 'N', 'U', 'J', 'F', 'H', 'Q', 'V', 'B', 'R', 'W', 'X', 'M', 'P', 'Z'}, // N
		   {'U', 'R', 'N', 'M', 'T', 'W', 'O', 'L', 'S', 'P', 'V', 'K', 'D', 'I', 'F', 'B', 'A', 'C', 'Y', 'E', 'G', 'Z', 'J', 'X', 'H', 'Q'}, // O
		   {'E', 'L', 'O', 'A', 'R', 'I', 'U', 'P', 'S', 'T', 'H', 'Y', 'W', 'C', 'F', 'B', 'D', 'G', 'J', 'K', 'M', 'N', 'Q', 'V', 'X', 'Z'}, // P
		   {'U', 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'V', 'W', 'X', 'Y', 'Z'}, // Q
		   {'E', 'O', 'S', 'I', 'A', 'T', 'Y', 'D', 'N', 'U', 'L', 'R', 'M', 'G', 'K', 'C', 'V', 'H', 'F', 'B', 'P', 'W', 'J', 'Q', 'X', 'Z'}, // R
		   {'T', 'E', 'H', 'I', 'O', 'A', 'U', 'S', 'P', 'K', 'L', 'C', 'Y', 'W', 'M', 'N', 'B', 'Q', 'G', 'D', 'F', 'J', 'R', 'V', 'X', 'Z'}, // S
		   {'H', 'E', 'O', 'A', 'I', 'S', 'R', 'T', 'U', 'Y', 'W', 'L', 'C', 'B', 'G', 'N', 'D', 'F', 'M', 'Z', 'J', 'K', 'P', 'Q', 'V', 'X'}, // T
		   {'T', 'R', 'S', 'N', 'L', 'G', 'C', 'M', 'E', 'I', 'B', 'P', 'D', 'A', 'F', 'Y', 'O', 'Z', 'Q', 'X', 'H', 'J', 'K', 'U', 'V', 'W'}, // U
		   {'E', 'I', 'O', 'A', 'Y', 'U', 'B', 'C', 'D', 'F', 'G', 'H', 'J', 'K', 'L', 'M', 'N', 'P', 'Q', 'R', 'S', 'T', 'V', 'W', 'X', 'Z'}, // V
		   {'A', 'H', 'I', 'E', 'O', 'N', 'R', 'S', 'L', 'D', 'T', 'B', 'U', 'K', 'C', 'F', 'G', 'J', 'M', 'P', 'Q', 'V', 'W', 'X', 'Y', 'Z'}, // W
		   {'T', 'P', 'A', 'I', 'C', 'E', 'U', 'O', 'B', 'D', 'F', 'G', 'H', 'J', 'K', 'L', 'M', 'N', 'Q', 'R', 'S', 'V', 'W', 'X', 'Y', 'Z'}, // X
		   {'O', 'E', 'S', 'I', 'P', 'A', 'B', 'L', 'T', 'W', 'G', 'H', 'M', 'U', 'C', 'D', 'F', 'J', 'K', 'N', 'Q', 'R', 'V', 'X', 'Y', 'Z'}, // Y
		   {'E', 'Z', 'L', 'A', 'S', 'Y', 'I', 'O', 'B', 'C', 'D', 'F', 'G', 'H', 'J', 'K', 'M', 'N', 'P', 'Q', 'R', 'T', 'U', 'V', 'W', 'X'}, // Z
		   {'T', 'A', 'W', 'S', 'H', 'F', 'B', 'M', 'C', 'O', 'L', 'P', 'D', 'R', 'N', 'G', 'Y', 'E', 'I', 'K', 'U', 'V', 'J', 'Q', 'Z', 'X'}, // SPACE
		   {'E', 'T', 'A', 'O', 'I', 'N', 'S', 'H', 'R', 'D', 'L', 'C', 'U', 'M', 'W', 'F', 'G', 'Y', 'P', 'B', 'V', 'K', 'J', 'X', 'Q', 'Z'}, // DEFAULT
		};

		// returns the rank of the letter thiz in the digraph starting with letter last
		public static int Rank( char last, char thiz )
		{
			if( Char.IsLetter( thiz ) )
			{
				// force upcase for lookup
				thiz = Char.ToUpper( thiz );

				// last char was a letter
				if( Char.IsLetter( last ) && Char.ToUpper( last ) >= 'A' && Char.ToUpper( last ) <= 'Z' )
				{
					last = Char.ToUpper( last );

					for( int l = 0; l < NumLetters; ++l )
					{
						// Row index comes from the upper-case letter, so 'A' maps to row 0 and 'Z'
						// to row 25; the range check above keeps non-ASCII letters out of this
						// indexing.
						if( _digraphs[last - 'A', l] == thiz )
						{
							// The column is the rank: after 'Q', 'U' sits in column 0 and returns
							// 0.
							return l;
						}
					}
				}
				// last char was a space
				else if( last == ' ' )
				{
					for( int l = 0; l < NumLetters; ++l )
					{
						if( _digraphs[SpaceIndex, l] == thiz )
						{
							return l;
						}
					}
				}
				// assume last was punctuation, symbol, digit, or null; use default
				else
				{
					for( int l = 0; l < NumLetters; ++l )
					{
						if( _digraphs[DefaultIndex, l] == thiz )
						{
							return l;
						}
					}
				}

				// could not find in digraph
				Console.WriteLine( "Character pair {0}-->{1} not found in Digraph.Rank.", last, thiz );
				// Reached when thiz is a letter outside A-Z, since every row holds each of A-Z
				// exactly once.
				return Int32.MaxValue;
			}
			else if( Char.IsWhiteSpace( thiz ) )
			{
				// Non-letters get ranks just below int.MaxValue so they sort after every letter
				// rank (0-25), in the order white space, digits, punctuation, symbols, other.
				return Int32.MaxValue - 5;
			}
			else if( Char.IsDigit( thiz ) )
			{
				return Int32.MaxValue - 4;
			}
			else if( Char.IsPunctuation( thiz ) )
			{
				return Int32.MaxValue - 3;
			}
			else if( Char.IsSymbol( thiz ) )
			{
				return Int32.MaxValue - 2;
			}
			else if( thiz == '\0' )
			{
				// The null character ranks with unfound letters, after every other character.
				return Int32.MaxValue;
			}
			else
			{
				return Int32.MaxValue - 1;
			}
		}
	}
}
