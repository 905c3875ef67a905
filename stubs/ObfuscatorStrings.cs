// Stand-in of the obfuscator's runtime string class (A.ce184c0457aa6066436297f70c2a8e3ca). The
// original decodes a string by its number; this stand-in decodes nothing and hands back the
// number as text, so each number still gives one distinct name.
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
