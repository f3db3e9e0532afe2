/*
 * Fields are public and mutable with no checks; Predicate may be null.
 */
using System;


class FilterOptions
{
    public Func < Row, bool > Predicate;
    public float StartTime;
    public AnimationBehaviour Promise;
    public Row TimeData;
    public int StartFrame;
}
