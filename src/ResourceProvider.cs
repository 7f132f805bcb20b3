using System.IO;
using System.Resources;

namespace RepoFileClient
{
    /// <summary>
    /// Отдает строки из ресурсного файла выбранного языка (res_rus.resx или res_eng.resx)
    /// </summary>
    public static class ResourceProvider
    {
        private static ResourceManager manager = Create("res_rus.resx");

        /// <summary>
        /// Выбрать ресурсный файл, например "res_eng.resx"
        /// </summary>
        public static void Init(string resourceFile)
        {
            manager = Create(resourceFile);
        }

        /// <summary>
        /// Строка по ключу; null, если ключа нет
        /// </summary>
        public static string GetString(string key)
        {
            return manager.GetString(key);
        }

        private static ResourceManager Create(string resourceFile)
        {
            // Файлы встроены в сборку как RepoFileClient.res_rus и RepoFileClient.res_eng
            return new ResourceManager("RepoFileClient." + Path.GetFileNameWithoutExtension(resourceFile), typeof(ResourceProvider).Assembly);
        }
    }
}
