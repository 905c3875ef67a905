// Stand-in: the old namespace names of the Unity container that the program's files import
// (Microsoft.Practices.Unity, Microsoft.Practices.ObjectBuilder2). The container itself is the
// Unity package (namespaces Unity, Unity.Lifetime); this file only declares the old names and the
// ForEach extension that the files call from ObjectBuilder2.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.Unity
{
}

namespace Microsoft.Practices.ObjectBuilder2
{
    public static class EnumerableExtensions
    {
        public static void ForEach<TItem>(this IEnumerable<TItem> sequence, Action<TItem> action)
        {
            foreach (var item in sequence)
            {
                action(item);
            }
        }
    }
}
