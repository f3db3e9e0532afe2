/*
 * The waits and the tick that TimerScheduler offers under its plain names.
 */
using System;

public interface ITimerScheduler
{
    IPromise2 WaitFor(float seconds);
    IPromise2 WaitUntil(Func<Row, bool> predicate);
    IPromise2 WaitWhile(Func<Row, bool> predicate);
    void AdvanceClock(float deltaTime);
    bool FailPendingEntry(IPromise2 promise);
}
