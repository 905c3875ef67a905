using System.Runtime.Remoting;

namespace Common
{
    /// <summary>
    /// WHERE=common
    /// модный клас для создания боксированых типов
    /// в одну строку (которые потом unbox'ятся)
    /// за это люблю C#
    /// </summary>
    public class Boxed<T>
    {
        /// <summary>
        /// Left at default(T) when the parameterless constructor is used.
        /// </summary>
        private T value;
        public Boxed() { }
        /// <summary>
        /// Holding a value in a reference type lets callers share and change it, for example from a
        /// lambda.
        /// </summary>
        public Boxed(T initialValue):this()
        {
            this.value = initialValue;
        }
        public T Value
        {
            get { return this.value; }
            set { this.value = value; } 
        }
    }
}
