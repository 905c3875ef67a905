using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Globalization;

namespace Alvario.Common.Helper
{
    /// <summary>
    /// Менеджер работы с регионами
    /// </summary>
    /// <remarks>
    /// http://msdn.microsoft.com/en-us/library/windows/desktop/dd318128%28v=vs.85%29.aspx
    /// http://msdn.microsoft.com/en-us/library/windows/desktop/dd318149%28v=vs.85%29.aspx
    /// http://msdn.microsoft.com/en-us/library/windows/desktop/dd318127%28v=vs.85%29.aspx
    /// http://msdn.microsoft.com/en-us/library/windows/desktop/dd319086%28v=vs.85%29.aspx
    /// 
    /// http://www.loc.gov/standards/iso639-2/php/code_list.php
    /// http://ru.wikipedia.org/wiki/ISO_3166-1
    /// </remarks>
    public class CountryManager
    {
        /// <summary>
        /// Values of the Win32 GEO_ISO2 geotype and the GEOCLASS_NATION geo class.
        /// </summary>
        private const int GeoIso2 = 0x00000004;
        private const int GeoclassNation = 0x00000010;

        [DllImport("kernel32.dll")]
        private static extern int GetUserGeoID(int geoId);

        [DllImport("kernel32.dll")]
        private static extern int GetUserDefaultLCID();

        [DllImport("kernel32.dll")]
        private static extern int GetGeoInfo(int geoid, int GeoType, System.Text.StringBuilder lpGeoData, int cchData, int langid);

        /// <summary>
        /// Классический конструктор
        /// </summary>
        public CountryManager()
        {
        }

        /// <summary>
        /// Проверка наличие Uicultureinfo пользователя в списке
        /// </summary>
        /// <param name="countryLciDs">Коллекция культурных информаций</param>
        /// <returns><strong>True</strong> - налицие в списке</returns>
        public virtual bool CheckInstalledUiCultureByCountryList(int[] countryLciDs)
        {
            // Compares against the UI culture the system was installed with, not the current
            // user's UI culture. A null array throws ArgumentNullException.
            return countryLciDs.Any(item => item == CultureInfo.InstalledUICulture.LCID);
        }

        /// <summary>
        /// Проверка региона
        /// </summary>
        /// <param name="countriesGeoIso2">Список стран, для проверки</param>
        /// <returns><strong>True</strong> - налицие в списке</returns>
        public virtual bool CheckLocationCountryByList(string[] countriesGeoIso2)
        {
            // A null or empty list means there is no restriction, so every location passes.
            if (countriesGeoIso2 == null || countriesGeoIso2.Length == 0)
            {
                return true;
            }
            
            // Reads the nation chosen in the user's Windows region setting. This is separate from
            // the language and input layouts.
            var geoId = GetUserGeoID(GeoclassNation);

            var geoIso2 = GetGeoIso2(geoId);

            // The comparison ignores case, so "us" matches "US".
            return countriesGeoIso2.Any(item => item.Equals(geoIso2, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Получить двубуквенное обозначение страны
        /// </summary>
        /// <param name="geoId">ИД страны</param>
        /// <returns>Найденный результат</returns>
        private static string GetGeoIso2(int geoId)
        {
            int localeId = GetUserDefaultLCID();
            // Room for 50 characters, well above a two-letter code and its terminator.
            var result = new System.Text.StringBuilder(50);
            
           var r = GetGeoInfo(geoId, GeoIso2, result, result.Capacity, localeId);

            return result.ToString();
        }
    }
}
