/*
 * Fields are public and mutable with no checks; Predicate may be null.
 */
using System;


class FilterOptions
{
    public Func < Row, bool > Predicate;
    public float Weight;
    public AnimationBehaviour Group;
    public Row Item;
    public int Limit;
}
