/*
 * The interfaces the events list in their base lists. No caller reaches an event through them, so
 * they declare nothing; each event's own class holds its members.
 */
namespace UltEvents
{
    public interface IUltEventBase { }

    public interface IUltEvent<T0> { }

    public interface IUltEvent<T0, T1> { }
}
