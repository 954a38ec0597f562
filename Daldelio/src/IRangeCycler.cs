/*
 * Steps through values of a range, with peeking ahead and resetting to a start value.
 */
namespace Daldelio
{
    public interface IRangeCycler<T>
    {
        IRange<T> Range { get; }

        T Current { get; }

        T Next();

        T Peek();

        void Reset();

        void Reset(T initialValue);
    }
}
