using System;

namespace CleanMyPC.Windows
{
    /// <summary>
    /// Rounds the counts the limitation window puts in its texts.
    /// </summary>
    public static class SizeToLimitTextsConverter
    {
        /// <summary>
        /// Below 10 as it is, below 100 to tens, then to the hundreds and so on (137 gives 100,
        /// 2480 gives 2000): a round "about" figure.
        /// </summary>
        public static long RoundOff(long value)
        {
            if (value < 10)
                return value;
            long step = (long)Math.Pow(10, Math.Floor(Math.Log10(value)));
            return value / step * step;
        }
    }
}
