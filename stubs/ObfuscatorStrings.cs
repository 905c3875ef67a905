// Stand-in of the obfuscator's runtime string classes (A.ce184c0457aa6066436297f70c2a8e3ca and L).
// The originals decode hidden strings; these stand-ins decode nothing: the first hands back the
// number as text, so each number still gives one distinct name, and L hands back its argument
// unchanged.
namespace A
{
    public static class ce184c0457aa6066436297f70c2a8e3ca
    {
        public static string cc66d88d31806e4b79aee7f101e3721bb(int number)
        {
            return number.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}

public static class L
{
    public static string L156607242(string text)
    {
        return text;
    }
}
