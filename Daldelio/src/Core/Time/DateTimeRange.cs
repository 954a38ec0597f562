/*
 * Holds a fixed span of DateTime values and tests membership with either end included or excluded.
 * Omitted bounds default to DateTime.MinValue and DateTime.MaxValue, so the parameterless form
 * spans every representable instant.
 */
using System;
using System.Diagnostics.Contracts;

namespace Daldelio.Core.Time
{
    public sealed class DateTimeRange : IRange<DateTime>
    {
        readonly DateTime _minimum;
        readonly DateTime _maximum;

        /// <summary>
        /// The bounds are stored as given; if minimum is after maximum, IsInRange is false for
        /// every value.
        /// </summary>
        public DateTimeRange(DateTime minimum, DateTime maximum)
        {
            _minimum = minimum;
            _maximum = maximum;
        }

        public DateTimeRange(DateTime minimum)
            : this(minimum, DateTime.MaxValue)
        { }

        public DateTimeRange()
            : this(DateTime.MinValue)
        { }

        public DateTime Minimum { get { return _minimum; } }
        public DateTime Maximum { get { return _maximum; } }

        /// <summary>
        /// Both ends are included by default. Excluding an end moves that bound inward by one
        /// tick, so only the bound itself is rejected.
        /// </summary>
        public bool IsInRange(DateTime value, bool isMinimumIncluded = true, bool isMaximumIncluded = true)
        {
            // Shifting a bound past the DateTime limits makes AddTicks throw
            // ArgumentOutOfRangeException, e.g. an excluded minimum of DateTime.MaxValue.
            return value >= (isMinimumIncluded ? _minimum : _minimum.AddTicks(1))
                && value <= (isMaximumIncluded ? _maximum : _maximum.AddTicks(-1));
        }

        public override string ToString() { 
            return "[{0}: Minimum={1}, Maximum={2}]".FormatWith(
                GetType().ToFriendlyName(),
                ToStringHelper.For(this, x => x.Minimum.ToShortDateString()),
                ToStringHelper.For(this, x => x.Maximum.ToShortDateString())
            );
        }
    }
}
