/*
 * Looks up a text key, ignoring case under the current culture, in one of two key/value
 * collections and returns true only when the first matching entry has a non-null value, handing
 * that value back through the out parameter.
 */
namespace Common
{
  using System.Linq;

  public partial class LanguagesHelper
  {
    public static bool CheckPossibleLanguageFlagNames(string text, out string value)
    {
      value = string.Empty;
      var val = PossibleLanguageFlagNames.FirstOrDefault(item => string.Equals(item.Key, text, System.StringComparison.CurrentCultureIgnoreCase));
      try
      {
        // With no match, FirstOrDefault returns the default element; value then takes its Value,
        // or stays empty if reading it threw, and the method returns false.
        value = val.Value;
        if (val.Value != null)
        {
          return true;
        }
      }
      catch (System.Exception ex)
      {
        System.Console.WriteLine(ex);
      }
      return false;
    }

    public static bool CheckPossibleLanguageNames(string text, out string value)
    {
      value = string.Empty;
      var val = PossibleLanguageNames.FirstOrDefault(item => string.Equals(item.Key, text, System.StringComparison.CurrentCultureIgnoreCase));
      try
      {
        value = val.Value;
        if (val.Value != null)
        {
          return true;
        }
      }
      catch (System.Exception ex)
      {
        System.Console.WriteLine(ex);
      }
      return false;
    }
  }
}
