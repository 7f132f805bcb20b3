/*
 * Holds the certificate settings passed to the digital signature wrapper's Init.
 */
namespace RepoFileClient
{
    public struct DigitalSignatureWrapperSettings
    {
        public string UserCertNum;
        public string RepoCertPath;
        public bool isUserCert;
    }
}
