using System;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace RepoFileClient
{
    /// <summary>
    /// Класс-обёртка для работы с цифровой подписью
    /// </summary>
    public class DigitalSignatureWrapper
    {
        X509Certificate2            ourCert;        // сертификат, идентифицирующий аптеку
        X509Certificate2            repoCert;       // открытый ключ репозитария
        bool                        inited;         // были ли проведена инициализация

        public bool isInited
        {
            get { return inited; }
        }

        /// <summary>
        /// Кодирование данных (с добавлением цифровой подписи)
        /// </summary>
        /// <param name="originData">Исходные данные</param>
        /// <returns>Закодированные данные</returns>
        public byte[] CreateSignedData(byte[] originData, out string error)
        {
            error = String.Empty;
            // сначала проверка, что всё инициализировано
            if (!inited) { error = ResourceProvider.GetString("NOTINITED"); return null; }

            var Content = new ContentInfo(originData);
            // The false argument keeps the content inside the container, so Encode carries the
            // data and DecodeSignedData can return it from ContentInfo.
            var Signed = new SignedCms(Content, false);
            var Signer = new CmsSigner { Certificate = ourCert };
            try
            {
                // Silent mode makes a key that needs user input fail with CryptographicException
                // instead of showing a prompt.
                Signed.ComputeSignature(Signer, true);
            }
            catch (System.Security.Cryptography.CryptographicException ex)
            {
                error = ex.Message.Replace("\r\n", "");
                return null;
            }

            return Signed.Encode();
        }

        /// <summary>
        /// Декодирование данных
        /// </summary>
        /// <param name="signedData">Закодированные данные</param>
        /// <returns>Исходные данные</returns>
        public byte[] DecodeSignedData(byte[] signedData, out string error)
        {
            // проверка сертификата
            if (!CheckCertificate(signedData, out error)) return null;

            // The data is decoded again here because CheckCertificate only compared the serial
            // number of the first embedded certificate and verified no signature.
            var signed = new SignedCms();
            try
            {
                // The repository certificate is passed as an extra store. With the second argument
                // true, only the signatures are verified, not certificate validity or chain.
                signed.Decode(signedData);
                // проверка самой подписи (цепочка не проверяется, сертификат репозитария задан явно)
                signed.CheckSignature(new X509Certificate2Collection(repoCert), true);
            }
            catch (System.Security.Cryptography.CryptographicException ex)
            {
                error = ex.Message.Replace("\r\n", "");
                return null;
            }

            // все подписи должны быть сделаны сертификатом репозитария
            if (!IsSignedByRepo(signed)) { error = ResourceProvider.GetString("CERTMISMATCH"); return null; }

            error = String.Empty;
            return signed.ContentInfo.Content;
        }

        /// <summary>
        /// Проверка, что данные подписаны сертификатом репозитария
        /// </summary>
        private bool IsSignedByRepo(SignedCms signed)
        {
            // An empty signer list is rejected, as is a signer with no certificate. Thumbprints
            // are hex strings, so the comparison ignores case.
            if (signed.SignerInfos.Count == 0) return false;
            foreach (SignerInfo signer in signed.SignerInfos)
            {
                if (signer.Certificate == null ||
                    !String.Equals(signer.Certificate.Thumbprint, repoCert.Thumbprint, StringComparison.OrdinalIgnoreCase)) return false;
            }
            return true;
        }

        /// <summary>
        /// Проверка подписи сертификата
        /// </summary>
        /// <param name="signedData">Подписанные данные</param>
        /// <param name="error">Описание ошибки</param>
        /// <returns></returns>
        private bool CheckCertificate(byte[] signedData, out string error)
        {
            error = String.Empty;
            // GetCertificate overwrites error and leaves it empty on success. A decode failure
            // therefore yields its message followed by the mismatch text, while a wrong
            // certificate yields only the mismatch text.
            X509Certificate2 cert = GetCertificate(signedData, out error);
            // проверка соответствия подписи
            if (cert != null && cert.SerialNumber == repoCert.SerialNumber) return true;
            error += ResourceProvider.GetString("CERTMISMATCH");

            return false;
        }

        /// <summary>
        /// Выделить сертификат из закодированных данных
        /// </summary>
        /// <param name="signedData">Данные</param>
        /// <param name="error">Ошибка в случае каковой</param>
        /// <returns>Сертификат в случае успеха и null в случае неудачи</returns>
        public X509Certificate2 GetCertificate(byte[] signedData, out string error)
        {
            var signed = new SignedCms();
            try
            {
                signed.Decode(signedData);
            }
            catch (System.Security.Cryptography.CryptographicException ex)
            {
                error = ex.Message.Replace("\r\n", "");
                return null;
            }

            if (signed.Certificates.Count == 0) { error = ResourceProvider.GetString("CERTNOTFOUND"); return null; }

            error = String.Empty;
            // Only the first certificate in the embedded set is returned.
            return signed.Certificates[0];
        }

        /// <summary>
        /// Найти сертификат в хранилище
        /// </summary>
        /// <param name="findValue">Значение для поиска сертификата</param>
        public X509Certificate2 FindCertificate(bool isUserCert, X509FindType findType, string findValue, out string error)
        {
            error = String.Empty;
            var openLocation = (isUserCert ? StoreLocation.CurrentUser : StoreLocation.LocalMachine);
            var storeToOpen = StoreName.My;
            var store = new X509Store(storeToOpen, openLocation);
            try
            {
                store.Open(OpenFlags.ReadOnly);
                // Passing true returns only certificates that pass validation, so an expired or
                // untrusted certificate is reported as not found and Init fails.
                var certCol = store.Certificates.Find(findType, findValue, true);
                if (certCol.Count > 0) return certCol[0];
                else { error = ResourceProvider.GetString("CERTNOTFOUND"); return null; }
            }
            catch (Exception ex)
            {
                error = ex.Message.Replace("\r\n", "");
                return null;
            }
            finally
            {
                // The store is closed on every path, including the returns inside try.
                store.Close();
            }
        }

        /// <summary>
        /// Выбор сертификата из доступных
        /// </summary>
        /// <returns></returns>
        public static string PickCertificateSerialNumber(bool isUserCert)
        {
            var openLocation = (isUserCert ? StoreLocation.CurrentUser : StoreLocation.LocalMachine);
            var storeToOpen = StoreName.My;
            var store = new X509Store(storeToOpen, openLocation);
            try
            {
                store.Open(OpenFlags.ReadOnly);
                // выбор сертификата
                try
                {
                    // If the user cancels, the returned collection is empty and indexing it
                    // throws. The catch then returns the NOTSET resource text instead of a serial
                    // number.
                    var chosenCert = X509Certificate2UI.SelectFromCollection(store.Certificates, ResourceProvider.GetString("CHOOSECERT"), ResourceProvider.GetString("CHOOSECERTEX"), X509SelectionFlag.SingleSelection)[0];
                    // если успешно, то
                    return chosenCert.SerialNumber;
                }
                catch
                {
                    return ResourceProvider.GetString("NOTSET");
                }
            }
            finally
            {
                store.Close();
            }
        }

        /// <summary>
        /// Выделение ру-сертификата из пурл и его проверка
        /// </summary>
        /// <param name="certNum">Номер сертификата, которым идентифицирует себя аптека</param>
        /// <param name="repoCertFile">Путь к ру-сертификату</param>
        /// <param name="isUserCert">True - открытый ключ текущего пользователя, false - открытый ключ локального компьютера.</param>
        /// <param name="error">Ошибка, если таковая будет</param>
        /// <returns>True в случае успеха, false в случае неудачи</returns>
        public bool Init(string certNum, string repoCertFile, bool isUserCert, out string error)
        {
            error = String.Empty;

            // если доступ к ру-сертификату невозможен, то облом
            try { repoCert = new X509Certificate2(Config.GetFullFilePath(repoCertFile)); }
            catch (Exception ex)
            {
                error += ex.Message.Replace("\r\n", "");
                inited = false;
                return false;
            }

            // выделение искомого сертификата из своего хранилища
            ourCert = FindCertificate(isUserCert, X509FindType.FindBySerialNumber, certNum, out error);
            // FindCertificate overwrites error, so on success it is empty. The flag becomes true
            // only when both certificates are loaded.
            if (ourCert != null) inited = true;
            else inited = false;

            return inited;
        }

        /// <summary>
        /// Выделение ру-сертификата из пурл и его проверка
        /// </summary>
        /// <param name="cfg">Настройки</param>
        /// <param name="error">Ошибка, если таковая будет</param>
        /// <returns>True в случае успеха, false в случае неудачи</returns>
        public bool Init(DigitalSignatureWrapperSettings cfg, out string error)
        {
            error = String.Empty;

            // если доступ к ру-сертификату невозможен, то облом
            try { repoCert = new X509Certificate2(Config.GetFullFilePath(cfg.RepoCertPath)); }
            catch (Exception ex)
            {
                error += ex.Message.Replace("\r\n", "");
                inited = false;
                return false;
            }

            // выделение искомого сертификата из своего хранилища
            ourCert = FindCertificate(cfg.isUserCert, X509FindType.FindBySerialNumber, cfg.UserCertNum, out error);
            if (ourCert != null) inited = true;
            else inited = false;

            return inited;
        }

        /// <summary>
        /// Выход из класса
        /// </summary>
        public void DeInit()
        {
            // Only the flag is cleared; the certificate fields keep their values until the next
            // Init.
            inited = false;
        }

        /// <summary>
        /// Шифрование/дешифрование строки
        /// </summary>
        /// <param name="inputStr">Строка</param>
        /// <param name="isEncoding">Что делать</param>
        /// <returns></returns>
        public static string SecureString(string inputStr, bool isEncoding, out string error)
        {
            error = String.Empty;

            var objCrypto = new System.Security.Cryptography.RijndaelManaged();

            var Key = Environment.UserDomainName + Environment.UserName;
            // The key is the domain and user name, padded with '#' or cut to
            // LegalKeySizes[0].MinSize / 8 characters. For Rijndael that minimum is 128 bits, so
            // "DOM" + "user" becomes "DOMuser#########", 16 characters. ASCII encoding keeps it at
            // 16 bytes. Text encrypted under one account decrypts only under the same domain and
            // user.
            Key = Key.PadRight(objCrypto.LegalKeySizes[0].MinSize / 8, '#');
            if (Key.Length > objCrypto.LegalKeySizes[0].MinSize / 8) Key = Key.Substring(0, objCrypto.LegalKeySizes[0].MinSize / 8);
            var Vector = Environment.MachineName;
            // The vector is the machine name, cut or padded the same way to 16 bytes. That matches
            // the default 128-bit block size and also ties the result to the machine.
            Vector = Vector.PadRight(objCrypto.LegalKeySizes[0].MinSize / 8, '#');
            if (Vector.Length > objCrypto.LegalKeySizes[0].MinSize / 8) Vector = Vector.Substring(0, objCrypto.LegalKeySizes[0].MinSize / 8);

            Encoding.Unicode.GetByteCount(inputStr);

            // Zero padding fills the last block with zero bytes, so decrypted text ends in '\0'
            // characters that are trimmed when reading.
            objCrypto.Padding = System.Security.Cryptography.PaddingMode.Zeros;

            System.Security.Cryptography.ICryptoTransform objTransform;
            System.Security.Cryptography.CryptoStream objStream;
            System.IO.StreamReader objReader;
            string Result;
            try
            {
                objTransform = (isEncoding
                                ? objCrypto.CreateEncryptor(Encoding.ASCII.GetBytes(Key), Encoding.ASCII.GetBytes(Vector))
                                : objCrypto.CreateDecryptor(Encoding.ASCII.GetBytes(Key), Encoding.ASCII.GetBytes(Vector)));
                // Both directions work on the UTF-16 bytes of the string. Encryption returns the
                // cipher bytes read back as UTF-16 text, and decryption feeds the UTF-16 bytes of
                // that text to the cipher.
                objStream = new System.Security.Cryptography.CryptoStream(new System.IO.MemoryStream(Encoding.Unicode.GetBytes(inputStr)),
                    objTransform, System.Security.Cryptography.CryptoStreamMode.Read);

                objReader = new System.IO.StreamReader(objStream, Encoding.Unicode);
                Result = (!isEncoding ? objReader.ReadToEnd().TrimEnd(new char[] { '\0' }) : objReader.ReadToEnd());
            }
            catch (Exception ex)
            {
                error = ex.Message.Replace("\r\n", "");
                Result = "";
            }

            return Result;
        }

        /// <summary>
        /// Шифрование/дешифрование строки (второй вариант)
        /// </summary>
        /// <param name="inputStr">Строка</param>
        /// <param name="isEncoding">Что делать</param>
        /// <returns></returns>
        public static string SecureString2(string inputStr, bool isEncoding, out string error)
        {
            string BaseStr = String.Empty;
            error = String.Empty;

            try
            {
                if (String.IsNullOrEmpty(inputStr)) return "";

                // Each character is shifted by its index when encoding and shifted back when
                // decoding, so "abc" becomes "ace" and back again. The loop bound is the ASCII
                // byte count, which equals the character count because ASCII gives one byte per
                // character. A value outside the char range, such as decoding a character smaller
                // than its index, throws and is reported through error with an empty result.
                for (int i = 0; i < Encoding.ASCII.GetBytes(inputStr).Length; i++)
                    BaseStr += (isEncoding ? Convert.ToChar(Convert.ToInt16(inputStr[i]) + i) : Convert.ToChar(Convert.ToInt16(inputStr[i]) - i));

                return BaseStr;
            }
            catch (Exception ex)
            {
                error = ex.Message.Replace("\r\n", "");
                return "";
            }
        }
    }
}
