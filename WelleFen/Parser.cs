using System;
using System.Collections;
using System.Text;

namespace WelleFen
{
	/// <summary>
	/// A parser for CSV data
	/// </summary>
	public class Parser
	{
		/// <summary>
		/// Parse the text, already split into lines at \n boundaries. It handles blank lines,
		/// missing trailing blanks, quotes and commas within quotes 
		/// correctly.
		/// </summary>
		public static string[][] ParseCSV(string[] lines, char delimiter)
		{
			ArrayList allLinesResult = new ArrayList(lines.Length);
			int rows = 0;
			int maxColumns = -1;
			bool missMatchedColumns = false;


			for(int i = 0; i<lines.Length; i++)
			{
				// ParseLine can advance i past the lines that a quoted field spans. The loop's i++
				// then moves to the next record.
				string[] lineResult = ParseLine(lines, delimiter, ref i);
				int thisLineColumns = lineResult.Length;

				if (maxColumns < 0)
				{
					maxColumns = thisLineColumns;
				}
				else
				{
					// maxColumns starts from the first record. Any record of a different length
					// sets the flag that triggers padding.
					if (thisLineColumns != maxColumns)
						missMatchedColumns = true;

					if (thisLineColumns > maxColumns)
					{
						maxColumns = thisLineColumns;
					}
				}
				allLinesResult.Add(lineResult);
				rows++;
			}

			if (missMatchedColumns)
			{
				string[][] ret = new string[rows][];
				//need to resize all lines to match 
				rows = 0;
				foreach (string[] line in allLinesResult)
				{

					// Short records are padded with "" so that every row has maxColumns cells. For
					// example, rows of 3 and 5 fields both become 5.
					ret[rows] = new string[maxColumns];
					for (int i = 0; i < maxColumns; i++)
					{
						if (i < line.Length)
						{
							ret[rows][i] = line[i];
						}
						else
						{
							ret[rows][i] = "";
						}
					}
					rows++;
				}
				return ret;
			} 
			else
			{
				// When every record already has the same length, the parsed arrays are returned
				// without copying.
				return (string[][])allLinesResult.ToArray(typeof(string[]));
			}
		}

		/// <summary>
		/// Parse one line to account for embedded delimiters within quoted strings and embedded quotes within quoted strings.
		/// </summary>
		/// <param name="lines">The total list of lines, an array</param>
		/// <param name="delimiter">The character delimiter (delimiters don't have to be commas)</param>
		/// <param name="lineIndex">The current index. May pass a pointer to this to be incremented if the string appears to be split across lines.</param>
		/// <returns>The string split on delimiters.</returns>
		private static string[] ParseLine(string[] lines, char delimiter, ref int lineIndex)
		{

            /*
     Field,,"one,two",three,"""four""","fi""ve" 
 
     Results in...
 
     Field
     <blank>
     one,two
     three
     "four"
     fi"ve

             */

			Int32 p; 
			string[] ret;

			String r = lines[lineIndex];

			ArrayList vParts; 
			vParts= new ArrayList(); 

			// Walk through the string looking for feasable tokens, build them as we go, until
			// we find a delimiter, if in quotes ignore delimiter until a closing quote is seen,
			// dance around the quote logic and two quotes testing for possible delimiter and end of string.

			TokenState state = TokenState.SearchingForBeginning;
			PushTokenAction action;
			StringBuilder sb = new StringBuilder();

			bool fRepeat = true;

			while (fRepeat)
			{
				// p restarts at 0 for each continuation line, while sb keeps the text of the
				// quoted field carried over from the line before.
				for(p=0; p<r.Length; p++) 
				{
					char ch = r[p];
					action = PushTokenAction.None;

					switch (state) 
					{
						case TokenState.SearchingForBeginning:
							if(ch == '"') 
							{
								state = TokenState.InQuotes;
							} 
							else if(ch == delimiter) 
							{
								// A delimiter seen before any content pushes an empty field, so
								// ",," gives "".
								action = PushTokenAction.PushWithoutTrim;
							} 
							else if(!char.IsWhiteSpace(ch)) 
							{
								sb.Append(ch);
								state = TokenState.Normal;
							}
							break;

						case TokenState.Normal: //unquoted token
							if (ch == delimiter)
							{
								// Unquoted fields are trimmed. Quoted fields keep their spaces
								// exactly.
								action = PushTokenAction.PushWithTrim;
							}
							else
							{
								sb.Append(ch);
							}
							break;

						case TokenState.InQuotes:
							if (ch == '"')
							{
								state = TokenState.PossibleEndQuote;
							}
							else
							{
								sb.Append(ch);
							}
							break;

						case TokenState.PossibleEndQuote:
							// A doubled quote inside quotes stands for one literal quote
							// character.
							if (ch == '"')
							{
								sb.Append(ch);
								state = TokenState.InQuotes;
							}
							else if (ch == delimiter)
							{
								action = PushTokenAction.PushWithoutTrim;
							}
							else  if (char.IsWhiteSpace(ch))
							{
								state = TokenState.ClosedQuotes; //closed field ending with quoted value, expecting delimiter now
							}
							else
							{
								// The row number is lineIndex+1, so it is 1-based for the message.
								throw new ParseException("Field cannot contain non white space after closing quote. ",r,p,lineIndex+1);
							}
							break;
						case TokenState.ClosedQuotes:
							if (ch == delimiter) 
							{
								action = PushTokenAction.PushWithoutTrim;
							}
							else if (!char.IsWhiteSpace(ch))
							{
								throw new ParseException("Field cannot contain non white space after closing quote. ",r,p,lineIndex+1);
							}
							break;

					}
					if (action != PushTokenAction.None)
					{
						String s = sb.ToString();
						if (action == PushTokenAction.PushWithTrim)
						{
							s = s.Trim();
						}
						

						vParts.Add(s);

						sb = new StringBuilder();
						state = TokenState.SearchingForBeginning;
					}
				}
				// Reaching the end of a line in these states ends the last field. An empty line
				// gives a single "" field.
				if (state==TokenState.Normal || state==TokenState.SearchingForBeginning)
				{
                    //trim the token i.e.
                    //Field,  wee
                    //results in wee undefined, rather than wee followed by spaces.
					vParts.Add(sb.ToString().Trim()); 
					fRepeat = false;
				}
				else if (state==TokenState.ClosedQuotes || state == TokenState.PossibleEndQuote)
				{
					vParts.Add(sb.ToString()); 
					fRepeat = false;
				}
				else if (lineIndex<lines.Length-1)
				{
					//CRLF in value that is properly terminated with closing quote.
                    sb.Append('\n');
                    lineIndex = lineIndex + 1;
					r = lines[lineIndex];
					fRepeat = true;
				}
				else
				{
					// If the last line ends with a quote still open, the partial field is kept and
					// no exception is thrown.
					vParts.Add(sb.ToString()); 
					fRepeat = false;
				}

			}
			ret = (string[])vParts.ToArray(typeof(string));
			return ret;
		}
		/// <summary>
		/// The states that the cell can be in while being parser.
		/// </summary>
		enum TokenState
		{
			SearchingForBeginning = 0,
			Normal = 1,
			InQuotes = 2,
			PossibleEndQuote = 3,
			ClosedQuotes = 4
		}
		/// <summary>
		/// Actions to take on a cell when it gets pushed into the string.
		/// </summary>
		enum PushTokenAction
		{
			None = 0,
			PushWithTrim = 1,
			PushWithoutTrim = 2
		}
	}
}
