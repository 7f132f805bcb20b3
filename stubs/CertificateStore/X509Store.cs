// Stand-in for the Windows certificate store: Mono's X509Store gives certificates without their
// private keys, so nothing found in it can sign. Compiled into the program only when it is not
// built on Windows (see src/RepoFileClient.csproj). It holds the certificates, with their private
// keys, of the PFX files (empty password) in one folder per location and store name:
//   CurrentUser:  ~/.config/RepoFileClient/certs/CurrentUser/<store name>
//   LocalMachine: /usr/share/RepoFileClient/certs/LocalMachine/<store name>
using System.IO;

namespace System.Security.Cryptography.X509Certificates
{
    public sealed class X509Store
    {
        private readonly string folder;
        private X509Certificate2Collection certificates = new X509Certificate2Collection();

        public X509Store(StoreName storeName, StoreLocation storeLocation)
        {
            var root = Environment.GetFolderPath(storeLocation == StoreLocation.CurrentUser
                ? Environment.SpecialFolder.ApplicationData : Environment.SpecialFolder.CommonApplicationData);
            folder = Path.Combine(root, "RepoFileClient", "certs", storeLocation.ToString(), storeName.ToString());
        }

        public X509Certificate2Collection Certificates
        {
            get { return certificates; }
        }

        public void Open(OpenFlags flags)
        {
            certificates = new X509Certificate2Collection();
            if (!Directory.Exists(folder))
                return;
            foreach (var file in Directory.GetFiles(folder, "*.pfx"))
                certificates.Add(new X509Certificate2(file, string.Empty, X509KeyStorageFlags.Exportable));
        }

        public void Close()
        {
            certificates = new X509Certificate2Collection();
        }
    }
}
