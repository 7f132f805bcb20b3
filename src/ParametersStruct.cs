/*
 * Flat record of every user setting: language, the three folders, endpoint and timer interval,
 * certificate choice, file encodings, processing switches, proxy details, and callback address and
 * port. Its groups carry the same kinds of values as MainProcessData, WebServiceSettings and
 * DigitalSignatureWrapperSettings, plus the language and callback fields that those structs lack.
 */
namespace RepoFileClient
{
    public struct ParametersStruct
    {
        public string Language;
        public string InputDir;
        public string OutputDir;
        public string SentDir;
        public string EndPoint;
        public int TimerInterval;
        public string CertNum;
        public string RepositoryCertFile;
        public bool isUserCert;
        public string InputFilesEncoding;
        public string OutputFilesEncoding;
        public bool isDateRolling;
        public bool isShowFileToClientBeforeProcessing;
        public bool isAuto100Request;
        public bool isMoveRejected;
        public string ProxyAddress;
        public int ProxyPort;
        public string ProxyLogin;
        public string ProxyPassword;
        public string ProxyDomain;
        public bool isProxyAccess;
        public bool isProxyPreAuth;
        public bool isUseDefaultProxySettings;
        public bool isFix417Error;
        public string callbackIPAddress;
        public int callbackPort;
        public bool isRegisterCallback;
    }
}
