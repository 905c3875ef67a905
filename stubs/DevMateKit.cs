// Stand-in of the outside activation SDK (DevMateKit), which no package registry serves. Only
// what the program calls: FindDelegate finds no delegate, so nothing is ever activated.
using System;

namespace DevMateKit.DMActivation.API
{
    public class ActivationFramework
    {
        private static readonly ActivationFramework _current = new ActivationFramework();

        public static ActivationFramework Current
        {
            get { return _current; }
        }

        /// <summary>
        /// The SDK hands out its checks as delegates by id; this stand-in has none.
        /// </summary>
        public Delegate FindDelegate(int id)
        {
            return null;
        }
    }
}
