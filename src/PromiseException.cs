/*
 * Exception type for promise errors, with or without a message.
 */
using System;


public class PromiseException : Exception
{
    public PromiseException ( string message ) : base ( message )
    {
    }

    public PromiseException ()
        {
        }
}
