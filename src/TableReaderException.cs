/*
 * Exception carrying the line and column where table reading failed, with an optional message
 * built by string.Format from msg and args.
 */
using System;
using UnityEngine;

public class TableReaderException : Exception
{
    public TableReaderException(int line, int column)
    {
        Line = line;
        Column = column;
    }

    public TableReaderException(int line, int column, string msg, params object[] args)
        : base(string.Format(msg, args))
    {
        Line = line;
        Column = column;
    }

    public int Line { get; private set; }

    public int Column { get; private set; }
}
