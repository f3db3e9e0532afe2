/*
 * An exception whose retry, fatal and code values are fixed at construction, while Origin and
 * Detail can be set later.
 */
using System;

public class RecordException : Exception
{
    public bool IsRetryable { get; private set; }

    public bool IsFatal { get; private set; }

    public long ErrorCode { get; private set; }

    public string Origin { get; set; }

    public string Detail { get; set; }

    /// <summary>
    /// Only the five-argument constructor sets the flags and code; the others leave them false and
    /// zero.
    /// </summary>
    public RecordException()
    {
    }

    public RecordException(string message) : base(message)
    {
    }

    public RecordException(string format, params object[] args) : base(string.Format(format, args))
    {
    }

    public RecordException(string message, bool isRetryable, bool isFatal, long errorCode, string origin) : base(message)
    {
        IsRetryable = isRetryable;
        IsFatal = isFatal;
        ErrorCode = errorCode;
        Origin = origin;
    }
}
