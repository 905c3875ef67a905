using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using CleanMyPC;
using Common;
using CleanMyPC.Common;

namespace CleanMyPC.Patching
{
    /// <summary>
    // Класс, выполняющий дополнительные действия при обновлении программы до более новой версии
    /// </summary>
    public class Patcher
    {
        // список патчей для каждой из предыдущих версий    
        // В этом списке должны быть указаны патчи для всех версий программы, выпущенных до текущей версии. 
        // Класс перебирает этот список и вызывает для каждой из интересующих версий
        // необходимый метод.
        private List<CleanMyPCVersionInfo> CleanMyPCVersionInfos = new List<CleanMyPCVersionInfo>();
        // Версия программы, предварительно сохранённая в файле настроек
        private Version settingsProgVer;
        // Дополнительно для передачи из патчера в программу
        private Dictionary<string, object> extendedInfo = new Dictionary<string,object>();
        
        /// <summary>
        /// Registers one patch per release that changed the settings file. DoPatch sorts the list
        /// before applying it, but the constructor and EnsureNeedPatch take the last added entry as
        /// the newest version. New entries must therefore go at the end.
        /// </summary>
        public Patcher()
        {
            CleanMyPCVersionInfo tempInfo;
            Version verPatch = new Version(1, 0, 7);
            // This entry always succeeds and changes nothing. A file older than 1.0.7 passes
            // through it and then receives every later patch.
            tempInfo = new CleanMyPCVersionInfo(verPatch, (vI) => { return true; });
            this.CleanMyPCVersionInfos.Add(tempInfo);

            verPatch = new Version(1, 0, 8);
            tempInfo = new CleanMyPCVersionInfo(verPatch, (vI) => { return PatchSettingsFile(vI); });
            this.CleanMyPCVersionInfos.Add(tempInfo);

            verPatch = new Version(1, 0, 22);
            tempInfo = new CleanMyPCVersionInfo(verPatch, (vI) => { return PatchSettingsFile(vI); });
            this.CleanMyPCVersionInfos.Add(tempInfo);

            verPatch = new Version(1, 0, 49);
            tempInfo = new CleanMyPCVersionInfo(verPatch, (vI) => { return PatchForFourtyNine(vI); });
            this.CleanMyPCVersionInfos.Add(tempInfo);

            verPatch = new Version(1, 5, 0);
            tempInfo = new CleanMyPCVersionInfo(verPatch, (vI) => { return PatchForDemoToTrial(vI); });
            this.CleanMyPCVersionInfos.Add(tempInfo);


            verPatch = new Version(1, 5, 2);
            tempInfo = new CleanMyPCVersionInfo(verPatch, (vI) => { return PatchForOneFiveTwo(vI); });
            this.CleanMyPCVersionInfos.Add(tempInfo);


            verPatch = new Version(1, 5, 3);
            tempInfo = new CleanMyPCVersionInfo(verPatch, (vI) => { return PatchSettingsFile(vI); });
            this.CleanMyPCVersionInfos.Add(tempInfo);

            // внимание! Минимальная версия из последнего указанного патча должна быть не больше чем текущая версия, в противном
            // случае произойдёт ошибка при очередном обновлении!
            this.settingsProgVer = this.CleanMyPCVersionInfos[this.CleanMyPCVersionInfos.Count - 1].CleanMyPCVersion;
        }

        /// <summary>
        /// Holds values that patches add (see PatchForFourtyNine) for the program to read after
        /// patching. The same dictionary instance is returned on every call.
        /// </summary>
        public Dictionary<string, object> ExtendedInfo
        {
            get
            {
                return this.extendedInfo;
            }
        }

        //проверяет нужно ли патчить файл настроек
        public bool EnsureNeedPatch()
        {
            // GetObject may move a newer reserve copy over the main file as a side effect. A
            // missing or unreadable file loads as null, which means nothing is patched.
            UserSettings userSettings = GetObject(UserSettings.PathToSave);

            if (userSettings == null)
                return false;

            Version CleanMyPCVersion = CleanMyPCVersionInfos[CleanMyPCVersionInfos.Count - 1].CleanMyPCVersion;

            bool needPatch = false;

            // Проверям, необходим ли патч: патч может вообще не понадобиться в случае если актуальная версия не
            // изменилась: например 1.0 + 0009 = 1.0 + 0010
            try
            {
                // The target's revision is appended only when it has one. Every registered version
                // has three parts, so Revision is -1 and nothing is appended: a stored "1.0.49"
                // parses to 1.0.49, which is below 1.5.3, so a patch is needed. If parsing throws,
                // settingsProgVer keeps its previous value (the target, right after construction)
                // and false is returned.
                this.settingsProgVer = new Version(userSettings.Version + (CleanMyPCVersion.Revision >= 0 ? Resources.AssemblyVersionSeparator + CleanMyPCVersion.Revision : ""));
                // Missing parts count as -1, so a stored "1.5" is below 1.5.0 and still gets that
                // patch.
                if (this.settingsProgVer < CleanMyPCVersion)
                {
                    needPatch = true;
                }
            }
            catch
            {
            }

            return needPatch;
        }

        //выполняет патчинг файла настроек, вызывая методы патчинга для каждой из версий
        public bool DoPatch()
        {
            Program.InternalLog("Do settings patch");

            // сортируем патчи по возрастанию - для удобства
            this.CleanMyPCVersionInfos.Sort((verInfo1, verInfo2) => verInfo1.CleanMyPCVersion.CompareTo(verInfo2.CleanMyPCVersion));

            // находим индекс, начиная с которого следует попробовать, перебирая методы патчинга
            int i = 0;

            // Skip every patch at or below the version the file was last written for. i ends at
            // the first newer entry, or at Count when none is newer.
            for (; i < this.CleanMyPCVersionInfos.Count; i++)
            {
                if (this.CleanMyPCVersionInfos[i].CleanMyPCVersion > this.settingsProgVer)
                {
                    break;
                }
            }

            bool retVal = true;
            // вызываем все найденные методы патчей, в т.ч. последний для текущей версии
            for (; i < this.CleanMyPCVersionInfos.Count; i++)
            {
                Program.InternalLog("Apply " + this.CleanMyPCVersionInfos[i].CleanMyPCVersion + " ...");

                // Patches run in ascending order and stop at the first one that returns false;
                // later ones are not attempted. Example: a file at 1.0.22 receives 1.0.49, 1.5.0,
                // 1.5.2 and 1.5.3 in turn.
                if (!(retVal = this.CleanMyPCVersionInfos[i].PatchFromPreviouse(this.CleanMyPCVersionInfos[i])))
                {
                    Program.InternalLog("Apply " + this.CleanMyPCVersionInfos[i].CleanMyPCVersion + " !!! FAIL");
                    break;
                }
                else
                {
                    Program.InternalLog("Apply " + this.CleanMyPCVersionInfos[i].CleanMyPCVersion + " ... OK");
                }
                
                // Advance only after success, so each patch sees the version the file was last
                // signed for.
                this.settingsProgVer = this.CleanMyPCVersionInfos[i].CleanMyPCVersion;
            }

            Program.InternalLog("Do settings patch ... END");

            return retVal;
        }

        #region Загрузка и сохранение файла пользовательских настроек
        /// <summary>
        /// Загружает настройки из последнего рабочего файла
        /// </summary>
        public static UserSettings GetObject(string xmlFileName)
        {
            UserSettings userSettings = null;
            Stream objStream = null;
            try
            {
                string fileXml = xmlFileName;
                // Processes other than the common one write to the reserve folder (see
                // SaveObject). Whichever of the two files is newer wins.
                string fileBak = XmlParser<UserSettings>.GetReserveFolderPath() + Path.DirectorySeparatorChar + Path.GetFileName(xmlFileName);

                if (File.Exists(fileBak))
                {
                    var swap = false;
                    try
                    {
                        // File.GetLastWriteTime returns a date in 1601 for a missing file. A
                        // backup with no main file beside it therefore counts as newer and is
                        // moved into place.
                        swap = File.GetLastWriteTime(fileBak) > File.GetLastWriteTime(fileXml);
                        if (swap)
                        {
                            File.Delete(fileXml);
                            File.Move(fileBak, fileXml);
                        }
                        else
                        {
                            // The main file is as new or newer, so the stale backup is dropped.
                            File.Delete(fileBak);
                        }
                    }
                    catch
                    {
                        // If the swap was chosen but the delete or move failed, read the backup
                        // where it lies.
                        if (swap)
                            fileXml = fileBak;
                    }
                }

                // FileShare.ReadWrite lets the read succeed while another process holds the file
                // open for writing. Any failure from here on yields null.
                objStream = File.Open(fileXml, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                userSettings = GetObjectCore(objStream);
            }
            catch (Exception)
            {
                // ошибку игнорируем, так как этот момент не критичен
                // (будут взяты дефолтные настройки)
            }
            finally
            {
                try
                {
                    if (objStream != null)
                    objStream.Close();
                }
                catch{}
            }
            return userSettings;
        }

        private static UserSettings GetObjectCore(Stream objStream)
        {
            UserSettings retSett = null;
            Type settingsType = typeof(UserSettings);
            XmlSerializer xmlSerializer = new XmlSerializer(settingsType);

            XmlReader xmlReader = null;
            Stream mStream = new MemoryStream();

            try
            {
                bool isCoded = false;
                // isCoded может извлечь свойство как из базового класса, так и класса наследника
                isCoded = (bool)settingsType.BaseType.GetProperty("Crypt").GetValue(Activator.CreateInstance(settingsType), null);

                if (isCoded)
                {
                    mStream = XmlDecoder.DecryptStream(objStream);
                }
                else
                {
                    mStream = objStream;
                }

                // Rewind first, since the binary reader starts at the current position.
                mStream.Seek(0, SeekOrigin.Begin);
                // First try the binary XML format that SaveObjectCore writes.
                xmlReader = XmlDictionaryReader.CreateBinaryReader(mStream, XmlDictionaryReaderQuotas.Max);

                try
                {
                    retSett = (UserSettings)xmlSerializer.Deserialize(xmlReader);
                }
                catch (Exception e)
                {
                    // Fallback for a file in plain text XML: rewind the file stream itself and
                    // parse it as text. If this fails too, the exception reaches GetObject, which
                    // returns null.
                    objStream.Position = 0;
                    xmlReader = XmlReader.Create(objStream);
                    retSett = (UserSettings)xmlSerializer.Deserialize(xmlReader);
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }

            finally
            {
                if (xmlReader != null)
                    xmlReader.Close();
            }
            return retSett;
        }
        
        /// <summary>
        /// Сохраняем объект в xml файла, который задаётся аргументом
        /// </summary>
        /// <param name="SettingsObj"></param>
        /// <param name="xmlFileName"></param>
        public static void SaveObject(Object SettingsObj, String xmlFileName)
        {
            MemoryStream objStream = null;
            try
            {
                objStream = SaveObjectCore(SettingsObj);
                // A null stream means serialization failed. Nothing is written and the existing
                // file stays as it was.
                if (objStream != null)
                {
                    // The common process writes the main file directly. Any other process writes
                    // to the reserve folder, and GetObject moves that copy over the main file once
                    // it is newer.
                    if (XmlParser<UserSettings>.IsCommonProcess)
                        XmlDecoder.SaveStreamtoFile(objStream, xmlFileName);
                    else
                    {
                        var resDir = XmlParser<UserSettings>.GetReserveFolderPath();
                        if (!Directory.Exists(resDir))
                        {
                            var di = Directory.CreateDirectory(resDir);
                        }

                        XmlDecoder.SaveStreamtoFile(objStream, resDir + Path.DirectorySeparatorChar + Path.GetFileName(xmlFileName));
                    }
                }
            }
            catch (Exception)
            {
                // ошибку игнорируем, так как этот момент не критичен
                // ситуация исправится при следующем перезапуске программы
                return;
            }
            finally
            {
                if (objStream != null)
                {
                    objStream.Close();
                }
            }
        }

        private static MemoryStream SaveObjectCore(Object SettingsObj)
        {
            Type settingsType = SettingsObj.GetType();

            XmlWriter XmlWrite = null;
            MemoryStream mStream = new MemoryStream();
            // Binary XML writer, matching the reader GetObjectCore tries first.
            XmlWrite = XmlDictionaryWriter.CreateBinaryWriter(mStream);

            try
            {
                XmlSerializer XmlWriter = new XmlSerializer(settingsType);
                if (XmlWrite != null)
                {
                    XmlWriter.Serialize(XmlWrite, SettingsObj);
                }

                try
                {
                    // If IsCoded cannot be read or encryption throws, the unencrypted stream is
                    // returned and saved as is.
                    if ((bool)settingsType.BaseType.GetProperty("Crypt").GetValue(Activator.CreateInstance(settingsType), null))
                    {
                        mStream = XmlDecoder.EncryptStream(mStream);
                    }
                }
                catch
                {
                   
                }

                return mStream;

            }
            catch (Exception e)
            {
                // Null tells SaveObject to skip writing.
                return null;
            }
            finally
            {
                if (XmlWrite != null) XmlWrite.Close();
            }
        }
    #endregion

        /// <summary>
        /// Пересчитывает цифровую подпись файла пользовательских настроек. Необходимое действие - если изменены
        /// именя существующих, добавлены или удалены пользовательских настройки
        /// </summary>
        /// <param name="verInfo"></param>
        /// <returns></returns>
        private bool PatchSettingsFile(CleanMyPCVersionInfo verInfo)
        {
            // Returns true only if the settings load, carry a SignatureH property and are saved
            // again; any exception yields false. SaveObject swallows its own errors, so true does
            // not prove the file was written.
            UserSettings the_settings = GetObject(UserSettings.PathToSave);
            bool retval = false;
            if (the_settings == null)
            {
                retval = false;
                return retval;
            }

            // Рассчитываем хеш-код для установленной в файле настроек версии программы
            // Считается, что если файл настроек присутствует, то должна была пройти верификация целостности файла,
            // и уже знаем, подписан ли файл хеш-кодом
            try
            {
                Type settingsType = typeof(UserSettings);

                PropertyInfo hashPropInfo;
                // Only hashPropInfo from this call decides whether the file is re-signed; the hash
                // itself is replaced below.
                string tmpHashCode = ComputeHash(this.settingsProgVer, settingsType, the_settings, out hashPropInfo);

                if (hashPropInfo != null)
                {
                    // перерассчитываем хеш-код под версию программы текущего патча
                    // процедура осуществляется перед записью файла настроек
                    hashPropInfo = null;
                    // Sign for the patch's version, so properties whose CreatedInVersion is at or
                    // below it are covered.
                    tmpHashCode = ComputeHash(verInfo.CleanMyPCVersion, settingsType, the_settings, out hashPropInfo);

                    hashPropInfo.SetValue(the_settings, tmpHashCode, null);
                    SaveObject(the_settings, UserSettings.PathToSave);
                    retval = true;
                }
                else
                {
                    retval = false;
                }
            }
            catch
            {
            }
            return retval;
        }

        private string ComputeHash(Version settingsProgVer, Type SettingsType, UserSettings settings, out PropertyInfo hProp)
        {
            // ~BindingFlags.Static keeps every other flag, including DeclaredOnly and NonPublic.
            // Only instance properties declared on the given type itself, of any visibility, are
            // hashed; inherited ones are not.
            List<PropertyInfo> properties = new List<PropertyInfo>(SettingsType.GetProperties(~BindingFlags.Static));
            // для последовательного создания хеша сортируем пользовательские настроек по их именам 
            properties.Sort((p1, p2) => p1.Name.CompareTo(p2.Name));

            List<byte> bts = new List<byte>();

            // Without a SignatureH property nothing is hashed: hProp stays null and the method
            // returns null.
            hProp = properties.Find(prop => prop.Name == "SignatureH");

            if (hProp != null)
            {
                foreach (PropertyInfo prop in properties)
                {
                    // The signature never covers itself.
                    bool needToSkip = (prop == hProp);

                    // вычисляем доступные для сохранения пользовательские настройки в соответствии с версией программы
                    // всё это требуется для устранения ошибки несоответствия посчитанного хэша на этапе верификации

                    if (!needToSkip)
                    {
                        object[] attrs = prop.GetCustomAttributes(false);
                        foreach (object attr in attrs)
                        {
                            if (attr is XmlIgnoreAttribute)
                            {
                                needToSkip = true;
                                break;
                            }
                            else if (attr is XmlArrayAttribute)
                            {
                                needToSkip = true;
                                break;
                            }

                            CreatedInVersionAttribute createdInVersionAtt = attr as CreatedInVersionAttribute;
                            // A property newer than the version being signed for is left out. A
                            // file hashed for 1.0.22 excludes a property marked CreatedInVersion
                            // 1.5.0.
                            if (createdInVersionAtt != null && createdInVersionAtt.Version > settingsProgVer)
                            {
                                needToSkip = true;
                                break;
                            }
                        }
                    }


                    if (needToSkip)
                        continue;

                    // Values are lowercased with the current culture, trimmed and appended as
                    // UTF-16 with no separator. So "A " and "a" hash alike, "ab"+"c" equals
                    // "a"+"bc", and a null value adds nothing.
                    bts.AddRange(Encoding.Unicode.GetBytes(Convert.ToString(prop.GetValue(settings, null)).ToLower().Trim()));
                }

                byte[] data = bts.ToArray();

                // следующий список деления массива байт должен соответствовать списку в VerifySignature,
                // иначе хеш-код будет рассчитываться не в тех блоках и несоответствовать
                var breakPos = data.Length / 2;

                MD5CryptoServiceProvider md5Crypt = new MD5CryptoServiceProvider();
                SHA1CryptoServiceProvider sha1Crypt = new SHA1CryptoServiceProvider();
                
                // Base64 of the 16-byte MD5 (24 characters) followed by Base64 of the 20-byte SHA1
                // (28 characters), 52 characters in all.
                return Convert.ToBase64String(md5Crypt.ComputeHash(data, 0, breakPos)) +
                    Convert.ToBase64String(sha1Crypt.ComputeHash(data, breakPos, data.Length - breakPos));
            }

            return null;
        }

        /// <summary>
        /// Выполняет патчинг для версии 1.0.49
        /// До версии 1.0.49 есть ошибка: не сохраняется подпись пользовательского файла настроек. 
        /// Поэтому при запуске программы просто перезаписываем файл - чтобы в нём присутствовала подпись.
        /// </summary>
        /// <param name="verInfo"></param>
        /// <returns></returns>
        private bool PatchForFourtyNine(CleanMyPCVersionInfo verInfo)
        {
            // Dictionary.Add throws on an existing key. Running this patch twice on one Patcher
            // therefore returns false without re-signing.
            bool retval = true;
            try
            {
                // добавляем значение в c словарь; котоырй будет применён в главном окне программы
                this.extendedInfo.Add("UsagePocessTimeAnalizAccumul", true);
                // вызываем обычный патч
                retval = PatchSettingsFile(verInfo);
            }
            catch
            {
                retval = false;
            }

            return retval;
        }

        /// <summary>
        /// В CMPC, начиная с версии 1.5, изменилось значение ShowWelcomeScreen - по умолчанию
        /// начинаем показывать экран пробной версии.
        /// В патче принудительный установливаем ShowWelcomeScreen в true
        /// </summary>
        /// <param name="verInfo"></param>
        private bool PatchForDemoToTrial(CleanMyPCVersionInfo verInfo)
        {
            // Same steps as PatchSettingsFile, plus forcing ShowWelcomeScreen on.
            UserSettings the_settings = GetObject(UserSettings.PathToSave);
            bool retval = false;
            if (the_settings == null)
            {
                retval = false;
                return retval;
            }

            // Рассчитываем хеш-код для установленной в файле настроек версии программы
            // Считается, что если файл настроек присутствует, то должна была пройти верификация целостности файла,
            // и уже знаем, подписан ли файл хеш-кодом
            try
            {
                Type settingsType = typeof(UserSettings);

                PropertyInfo hashPropInfo;
                string tmpHashCode = ComputeHash(this.settingsProgVer, settingsType, the_settings, out hashPropInfo);

                if (hashPropInfo != null)
                {
                    // Set before the new hash is computed, so the signature matches the saved
                    // value.
                    the_settings.ShowWelcomeScreen = true;

                    // перерассчитываем хеш-код под версию программы текущего патча
                    // процедура осуществляется перед записью файла настроек
                    hashPropInfo = null;
                    tmpHashCode = ComputeHash(verInfo.CleanMyPCVersion, settingsType, the_settings, out hashPropInfo);

                    hashPropInfo.SetValue(the_settings, tmpHashCode, null);
                    SaveObject(the_settings, UserSettings.PathToSave);
                    retval = true;
                }
                else
                {
                    retval = false;
                }
            }
            catch
            {
            }
            return retval;
        }


        private bool PatchForOneFiveTwo(CleanMyPCVersionInfo verInfo)
        {
            Program.InternalLog("PatchForOneFiveTwo");

            bool retVal = false;

            // Holds for the only entry registered with this method.
            if (verInfo.CleanMyPCVersion == new Version(1, 5, 2))
            {
                Program.InternalLog("PatchForOneFiveTwo start");

                UserSettings the_settings = GetObject(UserSettings.PathToSave);

                if (the_settings == null)
                {
                    Program.InternalLog("PatchForOneFiveTwo in current version... nothing to do");
                    retVal = false;
                    return retVal;
                }

                // Nothing in the file is changed. The result is true whenever the settings load,
                // and the file keeps its signature until the 1.5.3 patch re-signs it.
                try
                {
                    retVal = true;
                }
                catch
                {
                    retVal = false;
                }

            }


            return retVal;
        }
    }
}
