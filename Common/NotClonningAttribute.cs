using System;

namespace Common
{
    /// <summary>
    ///  этот атрибут указывает на то, член структуры не нужно копировать и передовать на клиент
    /// (например пароли, сертификаты и т.д. которые сохраняются в БД)
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public sealed class NotClonningAttribute : Attribute
    {

    }
    /// <summary>
    ///  этот атрибут указывает на то, что клас содержит методы для кастомного клоинирования
    /// (например для шифрованя данных)
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public sealed class ImlementsCustomClonningAttribute : Attribute
    {

    }
    /// <summary>
    ///  этот атрибут указывает на то, член структуры не нужно клонировать, а тольо посылать актуальное состояние
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public sealed class NotSentAttribute : Attribute
    {

    }
    /// <summary>
    /// Marks a property with the version it first appeared in, so clones can take it into account.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public sealed class CreatedInVersionAttribute : Attribute
    {
        #region Fields (1)

        public Version Version { get; set; }
      
        #endregion Fields

        #region Constructors (1)

        /// <summary>
        /// The string must parse as System.Version, for example "2.1.0"; null or a badly formed
        /// string throws here.
        /// </summary>
        public CreatedInVersionAttribute(string version)
        {
            this.Version = new Version(version);
        }

        #endregion Constructors

        #region Methods (1)

        // Public Methods (1) 

        public override string ToString()
        {
            // Gives the attribute type name followed by the version, for example "... - 2.1.0".
            return base.ToString() + " - " + Version;
        }

        #endregion Methods
    }
}
