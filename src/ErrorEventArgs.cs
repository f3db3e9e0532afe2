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
    System.Exception k = null;
    /// <summary>
    /// Internal, so only code in the same assembly creates these; the argument is stored unchecked,
    /// so Error may be null.
    /// </summary>
    internal ErrorEventArgs(Exception PromiseOfCrossDomainPromise)
        => Error = PromiseOfCrossDomainPromise;

    public Exception Error {
        get { return k; }
        private set { k = value; }
    }

    /// <summary>
    /// Returns the same field as Error; the other ReadError methods do the same.
    /// </summary>
    public Exception ReadErrorOne() {
        return k;
    }

    public Exception ReadErrorTwo() {
        return k;
    }

    public Exception ReadErrorThree() {
        return k;
    }

    public Exception ReadErrorFour() {
        return k;
    }

    public Exception ReadErrorFive() {
        return k;
    }

    public Exception ReadErrorSix() {
        return k;
    }

    public Exception ReadErrorSeven() {
        return k;
    }

    public Exception ReadErrorEight() {
        return k;
    }
}
