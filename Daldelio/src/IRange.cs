/*
 * Read-only bounds of a range plus a membership test whose ends can each be excluded.
 */
namespace Daldelio
{
    public interface IRange<T>
    {
        T Minimum { get; }

        T Maximum { get; }

        bool IsInRange(T value, bool isMinimumIncluded = true, bool isMaximumIncluded = true);
    }
}
