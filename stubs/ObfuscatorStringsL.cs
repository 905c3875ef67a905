// Stand-in of the obfuscator's runtime string class L. The original decodes the hidden text it
// is given; this stand-in decodes nothing and hands back its argument unchanged.
public static class L
{
    public static string L156607242(string text)
    {
        return text;
    }
}
