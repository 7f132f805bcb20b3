/*
 * Tests single rules of the client without the repository service: file type codes and encodings,
 * auto-request content, directory path forms, the SecureString2 transform, zip round trips,
 * callback registration state and proxy setup. Private members are reached through the reflection
 * helpers Call and Field. Each MessageProcessing is finished in a finally block so a failed
 * assertion still releases it.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using Xunit;

namespace RepoFileClient.Tests
{
    public class RuleTests
    {
        [Fact]
        public void TypeCodeAndEncodingFollowTheExtension()
        {
            var processing = new MessageProcessing();
            try
            {
                // Only a three-digit extension is taken as the type. "a.xml", a name without a
                // dot, and ".500", which is only an extension, all fall back to "000".
                Func<string, string> code = name => (string)Call(processing, "GetFileExtension", name);
                Assert.Equal("100", code("a.100"));
                Assert.Equal("000", code("a.xml"));
                Assert.Equal("000", code("noextension"));
                Assert.Equal("000", code(".500"));

                // Types 104 and 300 map to Encoding.Unicode (UTF-16), while 000 and 900 map to
                // UTF-8.
                Func<string, Encoding> encoding = type => (Encoding)Call(processing, "GetAppropriateEncoding", type);
                Assert.Equal(Encoding.Unicode, encoding("104"));
                Assert.Equal(Encoding.Unicode, encoding("300"));
                Assert.Equal(Encoding.UTF8, encoding("000"));
                Assert.Equal(Encoding.UTF8, encoding("900"));
            }
            finally
            {
                processing.Finish();
            }
        }

        [Fact]
        public void AutoRequestTakesTheIdAndNeverOverwrites()
        {
            // The folder path ends in a backslash, so file names are simply appended to it.
            var dir = Config.GetFullDirectoryPath(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "rfc-" + Guid.NewGuid().ToString("N"))).FullName);
            var processing = new MessageProcessing();
            try
            {
                // From a reply of "id = 7", the request doc_autorequest.100 holds "7". A later
                // reply with 8 leaves it unchanged, and a reply without an id writes nothing.
                processing.DoAutoRequest(Encoding.UTF8.GetBytes("id = 7"), "UTF-8", dir, "doc", "100");
                Assert.Equal("7", File.ReadAllText(dir + "doc_autorequest.100"));

                processing.DoAutoRequest(Encoding.UTF8.GetBytes("id = 8"), "UTF-8", dir, "doc", "100");
                Assert.Equal("7", File.ReadAllText(dir + "doc_autorequest.100"));

                processing.DoAutoRequest(Encoding.UTF8.GetBytes("rejected"), "UTF-8", dir, "other", "100");
                Assert.False(File.Exists(dir + "other_autorequest.100"));

                // For type 001 the file holds the given text as it stands.
                processing.DoAutoRequest(Encoding.UTF8.GetBytes("GetAllOrganizationList"), "UTF-8", dir, "orgs", "001");
                Assert.Equal("GetAllOrganizationList", File.ReadAllText(dir + "orgs_autorequest.001"));
            }
            finally
            {
                processing.Finish();
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ConfigPathRules()
        {
            // A trailing backslash is added when missing and never doubled. File paths come back
            // unchanged.
            Assert.Equal("C:\\data\\out\\", Config.GetFullDirectoryPath("C:\\data\\out"));
            Assert.Equal("C:\\data\\out\\", Config.GetFullDirectoryPath("C:\\data\\out\\"));
            Assert.Equal("\\\\server\\share\\", Config.GetFullDirectoryPath("\\\\server\\share"));
            Assert.Equal("C:\\data\\config.xml", Config.GetFullFilePath("C:\\data\\config.xml"));
            // A relative path is joined to the exe's folder (up to its last backslash).
            Assert.EndsWith("out\\", Config.GetFullDirectoryPath("out"));
            Assert.EndsWith("config.xml", Config.GetFullFilePath("config.xml"));
        }

        [Fact]
        public void SecureString2BothWays()
        {
            string error;
            // true encodes and false decodes, so "abc" and "ace" map onto each other, and empty
            // input stays empty.
            Assert.Equal("ace", DigitalSignatureWrapper.SecureString2("abc", true, out error));
            Assert.Equal("abc", DigitalSignatureWrapper.SecureString2("ace", false, out error));
            Assert.Equal("", DigitalSignatureWrapper.SecureString2("", true, out error));
        }

        [Fact]
        public void ArchiveHelperRoundTrip()
        {
            // Non-ASCII text checks that zipping and unzipping keep the characters intact.
            Assert.Equal("<документ/>", ArchiveHelper.Unzip(ArchiveHelper.Zip("<документ/>")));
        }

        [Fact]
        public void CallBackManagerRegisterAndUnregisterStates()
        {
            string error;
            var manager = new CallBackManager();
            // Unregistering before any registration must not throw.
            manager.UnRegisterCallback();

            // A bad URL returns false with a message, and the manager stays uninitialised with an
            // empty address.
            Assert.False(manager.RegisterCallback("not a url", out error));
            Assert.NotEqual("", error);
            Assert.False(manager.isInited);
            Assert.Equal("", manager.ServiceAddress);

            var url = "http://127.0.0.1:" + RepositoryFixture.FreePort() + "/CallbackService.svc";
            // A free loopback port lets registration open the listener. It succeeds, the manager
            // is marked initialised and the address is stored.
            Assert.True(manager.RegisterCallback(url, out error), error);
            Assert.True(manager.isInited);
            Assert.Equal(url, manager.ServiceAddress);

            manager.UnRegisterCallback();
            Assert.False(manager.isInited);
            Assert.Equal("", manager.ServiceAddress);
        }

        [Fact]
        public void ManageProxyBranches()
        {
            string error;
            var wrapper = new WebServiceWrapper();
            // With no proxy, the address is ignored and _proxy stays null.
            Assert.True(wrapper.ManageProxy(new WebServiceSettings { isUseProxy = false, ProxyAddress = "ignored" }, out error));
            Assert.Null(Field(wrapper, "_proxy"));

            Assert.True(wrapper.ManageProxy(new WebServiceSettings { isUseProxy = true, isSystemCred = true }, out error));
            // System credentials reuse the process-wide WebRequest.DefaultWebProxy instance
            // itself.
            Assert.Same(WebRequest.DefaultWebProxy, Field(wrapper, "_proxy"));

            Assert.True(wrapper.ManageProxy(new WebServiceSettings { isUseProxy = true, ProxyAddress = "127.0.0.1", ProxyPort = 8888, ProxyLogin = "user", ProxyPassword = "secret", UserDomain = "dom" }, out error));
            var proxy = (WebProxy)Field(wrapper, "_proxy");
            Assert.Equal(new Uri("http://127.0.0.1:8888/"), proxy.Address);
            var credential = (NetworkCredential)proxy.Credentials;
            Assert.Equal("user|secret|dom", credential.UserName + "|" + credential.Password + "|" + credential.Domain);

            // A host name with spaces cannot form a URI, so setup fails with a message.
            Assert.False(wrapper.ManageProxy(new WebServiceSettings { isUseProxy = true, ProxyAddress = "bad host name", ProxyPort = 1 }, out error));
            Assert.NotEqual("", error);

            // ServicePointManager.Expect100Continue is process-wide, so it is checked right after
            // each Init: isFix417 turns it off, and leaving the flag off turns it back on.
            Assert.True(wrapper.Init(new WebServiceSettings { ServiceEndPoint = "http://127.0.0.1:1/", isFix417 = true }, out error), error);
            Assert.False(ServicePointManager.Expect100Continue);
            Assert.True(wrapper.Init(new WebServiceSettings { ServiceEndPoint = "http://127.0.0.1:1/", isFix417 = false }, out error), error);
            Assert.True(ServicePointManager.Expect100Continue);
        }

        /// <summary>
        /// Only private instance methods are found, and an exception thrown inside comes back
        /// wrapped in TargetInvocationException.
        /// </summary>
        private static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        private static object Field(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }
    }
}
