using System;

namespace WelleFen
{
	/// <summary>
	/// The exception that is thrown when a record is not in the correct format.
	/// This can be the result of having mis-matched quotes within a quoted
	/// delimited value.
	/// </summary>

public class ParseException:Exception
{
    public ParseException(string message, string line, int pos, int row) : base(MyBuildMessage(message,line,pos,row))
    {
    }

    private static string MyBuildMessage(string message, string line, int pos, int row)
    {
        // The message shows up to 20 characters before the faulting position and up to 10 after
        // it. The faulting character is marked with ">>>" before it and "<<<" after it.
        int startPos = pos-20;
        if (startPos < 0)
            startPos = 0;
        int afterPos = pos+1;
        int endPos = afterPos + 9;
        // The end is clamped to the last index so that the Substring call cannot run past the end
        // of the line.
        if (endPos >= line.Length)
            endPos = line.Length - 1;
            

        message = message + " Row " + row.ToString() + ". \"" + line.Substring(startPos,pos-startPos) + " >>> " + line[pos];
        if (endPos > afterPos)
            message = message + " <<< " + line.Substring(afterPos,endPos-afterPos+1);
        message = message + "\". ";
        return message;
    }
}
}
