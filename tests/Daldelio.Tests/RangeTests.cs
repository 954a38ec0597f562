/*
 * Pins down range and cycler behaviour. It covers inclusive and exclusive bound checks on
 * Int32Range and DateTimeRange, and the wrap-around stepping of Int32RangeCycler. It also covers
 * the look-ahead and reset rules of RandomInt32RangeCycler, and selecting dates of a DateTimeRange
 * by day of week or predicate. The random cycler gets a queue in place of a random source, so
 * every draw is known in advance.
 */
namespace Daldelio.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Daldelio.Core;
    using Daldelio.Core.Numbers;
    using Daldelio.Core.Time;
    using Xunit;

    public class RangeTests
    {
        [Fact]
        public void Int32RangeHonoursIncludedAndExcludedBounds()
        {
            var range = new Int32Range(1, 5);

            Assert.True(range.IsInRange(1));
            Assert.True(range.IsInRange(5));
            Assert.False(range.IsInRange(1, isMinimumIncluded: false));
            Assert.False(range.IsInRange(5, isMaximumIncluded: false));
            // Excluding both bounds still admits interior values such as 4.
            Assert.True(range.IsInRange(4, false, false));
            Assert.False(range.IsInRange(6));
        }

        [Fact]
        public void DateTimeRangeExcludesOnlyTheBoundItself()
        {
            var minimum = new DateTime(2026, 12, 7, 10, 0, 0);
            var maximum = new DateTime(2026, 12, 13, 18, 0, 0);
            var range = new DateTimeRange(minimum, maximum);

            Assert.True(range.IsInRange(minimum));
            Assert.True(range.IsInRange(maximum));
            Assert.False(range.IsInRange(minimum, isMinimumIncluded: false));
            Assert.False(range.IsInRange(maximum, isMaximumIncluded: false));
            // Excluding a bound drops only the exact bound value: one tick past it counts as
            // inside.
            Assert.True(range.IsInRange(minimum.AddTicks(1), isMinimumIncluded: false));
            Assert.True(range.IsInRange(maximum.AddTicks(-1), isMaximumIncluded: false));
            Assert.False(range.IsInRange(minimum.AddTicks(-1)));
            // ToString shows only the short date of each bound, so the times 10:00 and 18:00 do
            // not appear.
            Assert.Equal("[DateTimeRange: Minimum={0}, Maximum={1}]".FormatWith(minimum.ToShortDateString(), maximum.ToShortDateString()), range.ToString());
        }

        [Fact]
        public void Int32RangeCyclerWrapsAroundBothWays()
        {
            var cycler = new Int32RangeCycler(new Int32Range(1, 3));

            // Next returns the current value and then advances. After 3 it wraps to 1, which Peek
            // reports without moving.
            Assert.Equal(new[] { 1, 2, 3 }, new[] { cycler.Next(), cycler.Next(), cycler.Next() });
            Assert.Equal(1, cycler.Peek());
            Assert.Equal(1, cycler.Next());
            Assert.Equal(2, cycler.Current);

            cycler.Reset(2);
            // From 2, three Previous calls give 2, 1 and then 3, wrapping below the minimum to the
            // maximum.
            Assert.Equal(new[] { 2, 1, 3 }, new[] { cycler.Previous(), cycler.Previous(), cycler.Previous() });
            cycler.Reset(1);
            Assert.Equal(new[] { 1, 1, 1 }, new[] { cycler.Previous(), cycler.Peek(), cycler.Next() });
            cycler.Reset(3);
            Assert.Equal(new[] { 3, 3 }, new[] { cycler.Next(), cycler.Previous() });

            // A reset value outside 1..3 falls back to the minimum instead of throwing.
            cycler.Reset(9);
            Assert.Equal(1, cycler.Current);
            cycler.Next();
            // Reset without an argument goes back to the minimum, so Next yields 1 again.
            cycler.Reset();
            Assert.Equal(1, cycler.Next());

            // A range whose minimum exceeds its maximum holds no value; the cycler falls back to the minimum.
            Assert.Equal(5, new Int32RangeCycler(new Int32Range(5, 3)).Current);
        }

        [Fact]
        public void RandomInt32RangeCyclerPeeksAheadAndRedrawsOutOfRangeResets()
        {
            var draws = new Queue<int>(new[] { 5, 7, 2, 8, 4 });
            // The draw function ignores its argument and hands out the queued values in order: 5,
            // 7, 2, 8, 4.
            var cycler = new RandomInt32RangeCycler(new Int32Range(1, 9), r => draws.Dequeue());

            // The field default 0 lies outside 1..9, so construction draws again.
            Assert.Equal(5, cycler.Current);
            // Peek draws 7 ahead of time, and Next then returns that same 7 without a further
            // draw. The later Peek yielding 2 shows the queue was not touched again.
            Assert.Equal(7, cycler.Peek());
            Assert.Equal(7, cycler.Next());
            Assert.Equal(7, cycler.Current);

            cycler.Reset(3);
            Assert.Equal(3, cycler.Current);
            Assert.Equal(2, cycler.Peek());

            // 42 lies outside 1..9, so Current becomes 2, the value the previous Peek had already
            // drawn. The queue still holds 8 and 4.
            cycler.Reset(42);
            Assert.Equal(2, cycler.Current);
            // Reset without a value draws afresh and gets 8, and Peek then takes the last queued
            // value, 4.
            cycler.Reset();
            Assert.Equal(8, cycler.Current);
            Assert.Equal(4, cycler.Peek());
        }

        [Fact]
        public void RandomInt32RangeCyclerDrawsUpToTheMaximumIncluded()
        {
            var small = new RandomInt32RangeCycler(new Int32Range(1, 3));
            // Two hundred draws over 1..3 must hit every value, including the maximum, so the
            // upper bound is inclusive.
            var values = Enumerable.Range(0, 200).Select(i => small.Next()).Distinct().OrderBy(v => v);
            Assert.Equal(new[] { 1, 2, 3 }, values);

            var open = new RandomInt32RangeCycler(new Int32Range(int.MaxValue - 1));
            // Checks that int.MaxValue itself is reachable, a bound where adding one to the
            // maximum would overflow.
            Assert.Contains(int.MaxValue, Enumerable.Range(0, 100).Select(i => open.Next()));
        }

        [Fact]
        public void CyclerAsEnumerableFollowsNext()
        {
            var cycler = new Int32RangeCycler(new Int32Range(1, 3));

            // AsEnumerable advances the cycler itself, so after five values Next continues with 3.
            Assert.Equal(new[] { 1, 2, 3, 1, 2 }, cycler.AsEnumerable().Take(5));
            Assert.Equal(3, cycler.Next());
        }

        [Fact]
        public void Int32RangeAsEnumerableListsBothEnds()
        {
            Assert.Equal(new[] { 3, 4, 5 }, new Int32Range(3, 5).AsEnumerable());
            // A range whose minimum exceeds its maximum lists no values.
            Assert.Empty(new Int32Range(5, 3).AsEnumerable());
        }

        [Fact]
        public void GetDaysSelectsTheDatesOfTheRange()
        {
            // Monday 7 to Sunday 13 December 2026; the time of day is dropped from the dates.
            var range = new DateTimeRange(new DateTime(2026, 12, 7, 9, 30, 0), new DateTime(2026, 12, 13, 23, 0, 0));
            Func<int, DateTime> day = d => new DateTime(2026, 12, d);

            Assert.Equal(new[] { day(7), day(8), day(9), day(10), day(11) }, range.GetWeekdays());
            Assert.Equal(new[] { day(12), day(13) }, range.GetWeekendDays());
            Assert.Equal(new[] { day(9) }, range.GetDays(DayOfWeek.Wednesday));
            // Duplicates and order in the day list do not matter: matching dates come once each,
            // in date order.
            Assert.Equal(new[] { day(7), day(11) }, range.GetDays(new[] { DayOfWeek.Friday, DayOfWeek.Monday, DayOfWeek.Monday }));
            // The predicate sees each date of the range; here only the even days 8, 10 and 12
            // match.
            Assert.Equal(new[] { day(8), day(10), day(12) }, range.GetDays(d => d.Day % 2 == 0));
            // A null day list yields an empty result instead of throwing.
            Assert.Empty(range.GetDays((IEnumerable<DayOfWeek>)null));
        }
    }
}
