namespace Daldelio.Core.Numbers
{
    /// <summary>
    /// Provides <see cref="int"/> range data.
    /// </summary>
    public sealed class Int32Range : IRange<int>
    {
        /// <summary>
        /// Nothing enforces minimum &lt;= maximum. With minimum greater than maximum, no value is
        /// ever in range.
        /// </summary>
        private readonly int _minimum;
        private readonly int _maximum;

        /// <summary>
        /// Initializes a new instance of the <see cref="Int32Range"/> class.
        /// </summary>
        /// <param name="minimum">The minimum value of the range.</param>
        /// <param name="maximum">The maximum value of the range.</param>
        public Int32Range(int minimum, int maximum)
        {
            _minimum = minimum;
            _maximum = maximum;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Int32Range"/> class, 
        /// where the maximum value is <see cref="int.MaxValue"/>.
        /// </summary>
        /// <param name="minimum">The minimum.</param>
        // ReSharper disable once MemberCanBePrivate.Global
        public Int32Range(int minimum)
            : this(minimum, int.MaxValue)
        {            
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Int32Range"/> class, 
        /// where the maximum value is <see cref="int.MaxValue"/> and the minimum value is <see cref="int.MinValue"/>.
        /// </summary>
        public Int32Range()
            : this(int.MinValue)
        {
        }

        /// <summary>
        /// Gets the mimum value of the range.
        /// </summary>
        /// <value>
        /// The mimum value of the range.
        /// </value>
        public int Minimum
        {
            get { return _minimum; }
        }

        /// <summary>
        /// Gets the maximum value of the range.
        /// </summary>
        /// <value>
        /// The maximum value of the range.
        /// </value>
        public int Maximum
        {
            get { return _maximum; }
        }

        /// <summary>
        /// Determines whether the specified value is in the range.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="isMinimumIncluded">if set to <c>true</c>, <paramref name="value"/> can match the minimum, otherwise only greater values would match.</param>
        /// <param name="isMaximumIncluded">if set to <c>true</c>, <paramref name="value"/> can match the maximum, otherwise only lesser values would match.</param>
        /// <returns>
        ///   <c>true</c> if the specified value is in range; otherwise, <c>false</c>.
        /// </returns>
        public bool IsInRange(int value, bool isMinimumIncluded = true, bool isMaximumIncluded = true)
        {
            // An excluded bound shifts by one. For 1..5 with both bounds excluded, only 2..4 pass,
            // and with both included, 1..5 pass.
            return value >= (isMinimumIncluded ? _minimum : _minimum + 1) && value <= (isMaximumIncluded ? _maximum : _maximum - 1);
        }
    }
}
