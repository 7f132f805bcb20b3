/*
 * Wraps the generated SOAP client for the repository service. Init first builds proxy settings
 * through ManageProxy, then creates the client, applies the proxy when asked, and sets the
 * process-wide Expect100Continue flag and the endpoint URL. The send methods turn any exception
 * into an error message and return an empty string or empty array, so callers test the result
 * instead of catching. Init must succeed before any send, and DeInit drops the client again.
 */
using System;
using System.Net;

namespace RepoFileClient
{
    /// <summary>
    /// isUseProxy switches the proxy fields on; isSystemCred then uses the system proxy and the
    /// logged-on user's credentials instead of the address, port and login fields.
    /// </summary>
    public struct WebServiceSettings
    {
        public string ServiceEndPoint;
        public string ProxyAddress;
        public int ProxyPort;
        public string ProxyLogin;
        public string ProxyPassword;
        public string UserDomain;
        public bool isPreAuth;
        public bool isSystemCred;
        public bool isUseProxy; 
        public bool isFix417;
    }

    public class WebServiceWrapper
    {
        bool inited;

        /// <summary>
        /// Filled by ManageProxy and handed to repo by Init.
        /// </summary>
        IWebProxy _proxy;
        ICredentials _cred;

        WebReference.RepositoryService repo;

        public bool isInited
        {
            get { return inited; }
        }

        public WebServiceWrapper()
        {
        }

        /// <summary>
        /// With no proxy, nothing is set, and any earlier _proxy and _cred stay as they were.
        /// Otherwise a NetworkCredential gets only the login parts that are non-empty, and
        /// WebProxy(address, port) builds an http URI from them; a host it cannot parse throws and
        /// comes back as false with error set.
        /// </summary>
        public bool ManageProxy(WebServiceSettings settings, out string error)
        {
            error = string.Empty;
            if (!settings.isUseProxy)
            {
                return true;
            }
            if (settings.isSystemCred)
            {
                // The system proxy gets the current user's default credentials; this branch
                // returns true without any step that is caught.
                _proxy = WebRequest.DefaultWebProxy;
                _cred = CredentialCache.DefaultCredentials;
                _proxy.Credentials = _cred;
                return true;
            }
            _cred = new NetworkCredential();

            try
            {
                if (!string.IsNullOrEmpty(settings.ProxyLogin))
                {
                    ((NetworkCredential)_cred).UserName = settings.ProxyLogin;
                }
                if (!string.IsNullOrEmpty(settings.ProxyPassword))
                {
                    ((NetworkCredential)_cred).Password = settings.ProxyPassword;
                }
                if (!string.IsNullOrEmpty(settings.UserDomain))
                {
                    ((NetworkCredential)_cred).Domain = settings.UserDomain;
                }

                _proxy = new WebProxy(settings.ProxyAddress, settings.ProxyPort);
                _proxy.Credentials = _cred;
                return true;
            }
            catch (Exception ex)
            {
                error = ex.Message.Replace("\r\n", "");
                return false;
            }

        }

        /// <summary>
        /// The proxy, credentials and PreAuthenticate are applied only when isUseProxy is set;
        /// otherwise the client keeps its own defaults.
        /// </summary>
        public bool Init(WebServiceSettings Settings, out string error)
        {
            error = string.Empty;
            if (!ManageProxy(Settings, out error))
            {
                inited = false;
                return inited;
            }

            try
            {
                repo = new WebReference.RepositoryService();
                if (Settings.isUseProxy)
                {
                    repo.Proxy = _proxy;
                    repo.Credentials = _cred;
                    repo.PreAuthenticate = Settings.isPreAuth;
                }

                // Expect100Continue is a static ServicePointManager setting, so it changes every
                // HTTP request the process makes, not just this client. Turning it off stops
                // sending the Expect: 100-continue header, which some servers and proxies answer
                // with HTTP 417.
                if (Settings.isFix417)
                {
                    try
                    {
                        System.Net.ServicePointManager.Expect100Continue = false;
                    }
                    catch
                    {
                    }
                }
                else
                {
                    try
                    {
                        System.Net.ServicePointManager.Expect100Continue = true;
                    }
                    catch
                    {
                    }
                }
                repo.Url = Settings.ServiceEndPoint;

                inited = true;
            }
            catch (Exception ex)
            {
                error = ex.Message.Replace("\r\n", "");
                inited = false;
            }

            return inited;
        }

        /// <summary>
        /// Only the static Expect100Continue setting remains; a send after this throws inside its
        /// try and returns an error instead.
        /// </summary>
        public bool DeInit()
        {
            inited = false;
            repo = null;
            _proxy = null;
            _cred = null;

            return true;
        }

        /// <summary>
        /// Sends with an empty callback address, unlike the default case of SendGeneralMessage.
        /// </summary>
        public string SendSignedDocument(byte[] documentData, out string error)
        {
            error = string.Empty;
            string res = string.Empty;
            try
            {
                res = repo.SaveSignedFpml(string.Empty, documentData);
            }
            catch (Exception ex1)
            {
                error = ex1.Message;
            }
            return res;
        }

        public string GetOrganizations(byte[] documentData, out string error)
        {
            error = string.Empty;
            string res = string.Empty;
            try
            {
                res = repo.GetAllOrganizationsXml(documentData);
            }
            catch (Exception ex1)
            {
                error = ex1.Message;
            }
            return res;
        }

        /// <summary>
        /// The three-digit type picks the operation; 100 to 104 all call GetMessageInfoByID with
        /// the last digit as the second argument, e.g. 102 passes 2. Any other type, including 000,
        /// goes to SaveSignedFpml with the callback address.
        /// </summary>
        public string SendGeneralMessage(byte[] documentData, string typeOfMessage, string callbackUrl, out string error)
        {
            error = string.Empty;
            string res = string.Empty ;
            try
            {
                switch (typeOfMessage)
                {
                    case "001":
                        res = repo.GetAllOrganizationsXml(documentData);
                        break;
                    case "100":
                        res = repo.GetMessageInfoByID(documentData, 0, true);
                        break;
                    case "101":
                        res = repo.GetMessageInfoByID(documentData, 1, true);
                        break;
                    case "102":
                        res = repo.GetMessageInfoByID(documentData, 2, true);
                        break;
                    case "103":
                        res = repo.GetMessageInfoByID(documentData, 3, true);
                        break;
                    case "104":
                        res = repo.GetMessageInfoByID(documentData, 4, true);
                        break;
                    case "200":
                        res = repo.GetStatement(documentData);
                        break;
                    case "300":
                        res = repo.GetStatusByNumDoc(documentData);
                        break;
                    case "900":
                        res = repo.GetStatusErrorMsgByID(documentData);
                        break;
                    default:
                        res = repo.SaveSignedFpml(callbackUrl, documentData);
                        break;
                }
                
            }
            catch (Exception ex1)
            {
                error = ex1.Message;
            }
            return res;
        }

        public byte[][] SendDocumentsRequest(byte[] documentData, DateTime startDate, DateTime endDate, string fromCode, out string error)
        {
            error = string.Empty;
            // Starting from an empty array means a thrown call yields zero parts plus error, which
            // ProcessMassRequest records in complete.xml.
            byte[][] res = new byte[0][];
            try
            {
                res = repo.GetXmlMessages(documentData, startDate, true, endDate, true, fromCode);
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            return res;
        }
    }
}
