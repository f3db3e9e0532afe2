/*
 * Event payload holding one exception, set once at construction. Error and each ReadError method
 * all return the same stored field.
 */
using System;

// ReSharper disable once CheckNamespace
public class ErrorEventArgs : EventArgs {
    /// <summary>
    /// Backing field for Error, hidden from debugger views, so inspect Error instead.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    System.Exception error = null;
    /// <summary>
    /// Internal, so only code in the same assembly creates these; the argument is stored unchecked,
    /// so Error may be null.
    /// </summary>
    internal ErrorEventArgs(Exception exception)
        => Error = exception;

    public Exception Error {
        get { return error; }
        private set { error = value; }
    }

    /// <summary>
    /// Returns the same field as Error; the other ReadError methods do the same.
    /// </summary>
    public Exception ReadErrorOne() {
        return error;
    }

    public Exception ReadErrorTwo() {
        return error;
    }

    public Exception ReadErrorThree() {
        return error;
    }

    public Exception ReadErrorFour() {
        return error;
    }

    public Exception ReadErrorFive() {
        return error;
    }

    public Exception ReadErrorSix() {
        return error;
    }

    public Exception ReadErrorSeven() {
        return error;
    }

    public Exception ReadErrorEight() {
        return error;
    }
}
