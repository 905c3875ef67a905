using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace Common
{
    /// <summary>
    /// Tells which of the known places opened a window, from the calls on the stack.
    /// </summary>
    public static class StackTraceTasks
    {
        /// <summary>
        /// The first invoker ("Type/member", or a member alone) whose type and member are on the
        /// current stack; empty when none is.
        /// </summary>
        public static string GetKnownInvoker(List<string> invokers)
        {
            StackFrame[] frames = new StackTrace().GetFrames() ?? new StackFrame[0];
            foreach (string invoker in invokers)
            {
                string[] parts = invoker.Split('/');
                string type = parts.Length > 1 ? parts[0] : null;
                string member = parts[parts.Length - 1];
                foreach (StackFrame frame in frames)
                {
                    MethodBase method = frame.GetMethod();
                    if (method == null || !method.Name.Contains(member))
                        continue;
                    if (type == null || (method.DeclaringType != null && method.DeclaringType.Name == type))
                        return invoker;
                }
            }
            return string.Empty;
        }
    }
}
