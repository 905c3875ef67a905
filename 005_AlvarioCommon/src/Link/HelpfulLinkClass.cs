using System;

namespace Alvario.Common.Link
{    
    /// <summary>
    /// Класс который помогает работать с фунциями перехода по сылкам    
    /// </summary>
    public class HelpfulLinkClass
    {
        /// <summary>
        /// Классический конструктор
        /// </summary>
        public HelpfulLinkClass()
        {
        }

        /// <summary>
        /// Открыть ссылку
        /// </summary>
        /// <param name="lnk">ссылка</param>
        /// <returns></returns>
        public static bool SafeStartBrowserLink(string lnk)
        {
            // Process.Start hands the link to the shell, which opens it with the default handler.
            try
            {
                System.Diagnostics.Process.Start(lnk);
                return true;
            }
            catch
            {
                // If that throws, the link is passed to Internet Explorer under Program Files. The
                // method returns false only when both starts throw.
                try
                {
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles) + @"\Internet Explorer\iexplore.exe", lnk));
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }
    }
}
