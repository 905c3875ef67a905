namespace Alvario.Modules.Uninstall.InstalledProgram
{
    /// <summary>
    /// One named property read for an installed program, as text.
    /// </summary>
    public class AppPropertyInfo
    {
        public AppPropertyInfo(string name, string value, string category)
        {
            Name = name;
            Value = value;
            Category = category;
        }

        public string Name { get; }

        public string Value { get; }

        public string Category { get; }
    }
}
