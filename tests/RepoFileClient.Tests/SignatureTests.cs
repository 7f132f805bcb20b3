/*
 * Checks that DigitalSignatureWrapper signs with the user's certificate found by serial number and
 * accepts replies signed only by the repository certificate. The certs folder is found by walking
 * up to the folder holding RepoFileClient.slnx. Its paths and the user serial are shared with the
 * fixture and Pass. Sign builds the CMS messages the tests feed to the wrapper.
 */
using System.IO;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Xunit;

namespace RepoFileClient.Tests
{
    public class SignatureTests
    {
        // stubs/make-certs.sh makes these (the user's PFX in the certificate store stand-in's folder).
        internal const string UserSerial = "1A2B3C4D5E6F";
        /// <summary>
        /// The path is worked out once, when the class is first used.
        /// </summary>
        internal static readonly string Certs = Path.Combine(RepoRoot(), "stubs", "certs");

        [Fact]
        public void SignsWithTheUsersCertificateFromTheStore()
        {
            var wrapper = InitedWrapper();
            string error;
            // The result must be an encoded CMS with the content inside. It is decoded and checked
            // with CheckSignature(true), which checks the signature only and skips chain
            // validation, then the content and the signer's serial are compared.
            var signed = wrapper.CreateSignedData(Encoding.UTF8.GetBytes("<doc/>"), out error);

            Assert.Equal("", error);
            var cms = new SignedCms();
            cms.Decode(signed);
            cms.CheckSignature(true);
            Assert.Equal("<doc/>", Encoding.UTF8.GetString(cms.ContentInfo.Content));
            Assert.Equal(UserSerial, cms.SignerInfos[0].Certificate.SerialNumber);
        }

        [Fact]
        public void DecodeAcceptsOnlyTheRepositoryCertificate()
        {
            var wrapper = InitedWrapper();
            string error;

            var content = wrapper.DecodeSignedData(Sign("repo.pfx", "reply"), out error);
            Assert.Equal("", error);
            Assert.Equal("reply", Encoding.UTF8.GetString(content));

            // Content signed with the user's key instead yields null and a CERTMISMATCH error.
            Assert.Null(wrapper.DecodeSignedData(Sign("user.pfx", "reply"), out error));
            Assert.Contains(ResourceProvider.GetString("CERTMISMATCH"), error);
        }

        [Fact]
        public void InitWithUnknownSerialNumberFails()
        {
            string error;
            // An unknown serial yields exactly the CERTNOTFOUND message.
            Assert.False(new DigitalSignatureWrapper().Init("0BADC0DE", Path.Combine(Certs, "repo.cer"), true, out error));
            Assert.Equal(ResourceProvider.GetString("CERTNOTFOUND"), error);
        }

        internal static DigitalSignatureWrapper InitedWrapper()
        {
            var wrapper = new DigitalSignatureWrapper();
            string error;
            var settings = new DigitalSignatureWrapperSettings { UserCertNum = UserSerial, RepoCertPath = Path.Combine(Certs, "repo.cer"), isUserCert = true };
            Assert.True(wrapper.Init(settings, out error), error);
            return wrapper;
        }

        internal static byte[] Sign(string pfx, string text)
        {
            // false means the signature is not detached, so the text travels inside the message.
            var cms = new SignedCms(new ContentInfo(Encoding.UTF8.GetBytes(text)), false);
            // The PFX files are opened with an empty password.
            cms.ComputeSignature(new CmsSigner(new X509Certificate2(Path.Combine(Certs, pfx), "")));
            return cms.Encode();
        }

        private static string RepoRoot()
        {
            var dir = new DirectoryInfo(System.AppDomain.CurrentDomain.BaseDirectory);
            // The walk climbs one parent folder at a time from the output folder; if no solution
            // file is found, Parent ends as null and the loop throws.
            while (!File.Exists(Path.Combine(dir.FullName, "RepoFileClient.slnx")))
                dir = dir.Parent;
            return dir.FullName;
        }
    }
}
