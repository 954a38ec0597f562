namespace Daldelio.Core.Numbers
{
    /// <summary>
    /// Provides <see cref="int"/> ranged incremental cycling, resumes returning to the minimum when hitting the maximum.
    /// </summary>
    public sealed class Int32RangeCycler : IRangeCycler<int>
    {
        private readonly IRange<int> _range;
        private int _currentValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="Int32RangeCycler"/> class.
        /// </summary>
        /// <param name="range">The value range.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="range" /> is null.</exception>
        public Int32RangeCycler(IRange<int> range)
        {
            ThrowIf.Null(() => range);

            _range = range;
            // Starts the cycle at the range minimum.
            Reset();
        }

        /// <summary>
        /// Gets the value range.
        /// </summary>
        /// <value>
        /// The value range.
        /// </value>
        public IRange<int> Range
        {
            get { return _range; }
        }

        /// <summary>
        /// Gets the current value.
        /// </summary>
        /// <value>
        /// The current value.
        /// </value>
        public int Current
        {
            get { return _currentValue; }
        }

        /// <summary>
        /// Gets the next incremented value within the instance's value range.
        /// When the next value is out of range, the range cycle is automatically restarted.
        /// </summary>
        /// <returns>The next value within range.</returns>
        public int Next()
        {
            // The value is returned before it is incremented. For 1..3, calls yield 1, 2, 3, 1, 2,
            // …, and after 3 is returned the current value is 4, which triggers the reset; so does
            // 0, left by Previous returning 1.
            if (!Range.IsInRange(_currentValue))
                Reset();
            return _currentValue++;
        }

        /// <summary>
        /// Gets the previous decremented value within the instance's value range.
        /// When the previous value is out of range, the range cycle is automatically restarted in reverse from the maximum.
        /// </summary>
        /// <returns>The previous value within range.</returns>
        public int Previous()
        {
            // This mirrors Next. For 1..3 starting at 2, calls yield 2, 1, 3, 2, …
            if (!Range.IsInRange(_currentValue))
                Reset(Range.Maximum);
            return _currentValue--;
        }

        /// <summary>
        /// Gets the next value that would normally be returned on <see cref="Next()"/>. 
        /// </summary>
        /// <returns>The next value.</returns>
        public int Peek()
        {
            // Works on a copy, so peeking never changes the cycle's state.
            int peek = _currentValue;
            if (!Range.IsInRange(peek))
                peek = Range.Minimum;
            return peek++;
        }

        /// <summary>
        /// Restores the initial cycle.
        /// </summary>
        public void Reset()
        {
            Reset(Range.Minimum);
        }

        /// <summary>
        /// Restores the initial cycle.
        /// </summary>
        /// <param name="initialValue">The initial value of the cycle.</param>
        public void Reset(int initialValue)
        {
            // An initial value outside the range falls back to the minimum.
            if (Range.IsInRange(initialValue))
                _currentValue = initialValue;
            else
                _currentValue = Range.Minimum;
        }
    }
}
