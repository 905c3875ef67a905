using System;

namespace CleanMyPC
{
    /// <summary>
    /// The program's start.
    /// </summary>
    public static partial class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
        }
    }
}
