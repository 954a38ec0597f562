using System;

namespace Daldelio.Core.Numbers
{
    /// <summary>
    /// Provides <see cref="int"/> ranged randomized incremental cycling.
    /// </summary>
    public sealed class RandomInt32RangeCycler : IRangeCycler<int>
    {
        /// <summary>
        /// A single Random is shared by all instances using the default algorithm and is created on
        /// first use.
        /// </summary>
        internal static Random _random;

        private readonly Func<IRange<int>, int> _randomAlgorithm;
        private readonly IRange<int> _range;
        private int _currentValue;
        private int _nextValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="RandomInt32RangeCycler"/> class using the default random generator.
        /// </summary>
        /// <param name="range">The value range.</param>
        public RandomInt32RangeCycler(IRange<int> range)
            : this(range, r =>
                            {
                                if (_random == null)
                                    _random = new Random();
                                // The upper bound of NextInt64 is exclusive, so it is one past
                                // Maximum, taken as a long to hold int.MaxValue + 1.
                                return (int)_random.NextInt64(r.Minimum, (long)r.Maximum + 1);
                            })
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RandomInt32RangeCycler"/> class.
        /// </summary>
        /// <param name="range">The value range.</param>
        /// <param name="randomAlgorithm">The random number generator algorithm.</param>
        public RandomInt32RangeCycler(IRange<int> range, Func<IRange<int>, int> randomAlgorithm)
        {
            ThrowIf.Null(() => range);
            ThrowIf.Null(() => randomAlgorithm);

            _range = range;
            _randomAlgorithm = randomAlgorithm;
            // Reset takes the value Next returns, and a fresh draw in its place when it lies
            // outside the range. The first value it sees is the field default 0, and it also primes
            // the next value.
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
        /// Gets the next randomly generated value within the instance's value range.
        /// </summary>
        /// <returns>The next value within range.</returns>
        public int Next()
        {
            // The next value is drawn one step ahead so that Peek and Next always agree.
            var nextValue = _nextValue;
            _currentValue = nextValue;
            _nextValue = _randomAlgorithm(Range);
            return nextValue;
        }

        /// <summary>
        /// Gets the next value that would normally be returned on <see cref="Next()"/>. 
        /// </summary>
        /// <returns>The next value.</returns>
        public int Peek()
        {
            return _nextValue;
        }

        /// <summary>
        /// Restores the initial cycle.
        /// </summary>
        public void Reset()
        {
            Reset(Next());
        }

        /// <summary>
        /// Restores the initial cycle.
        /// </summary>
        /// <param name="initialValue">The initial value of the cycle.</param>
        public void Reset(int initialValue)
        {
            // Unlike the ordered cycler, an out-of-range value here is replaced by a fresh random
            // draw.
            if (Range.IsInRange(initialValue))
                _currentValue = initialValue;
            else
                _currentValue = Next();
        }
    }
}
