// Stand-in for the remote repository web service (SOAP, WCF basicHttpBinding on the real side),
// which cannot be had here. A small working replacement, not the real service: it verifies every
// signed request, keeps the documents it receives in memory (number, time received, sender,
// content, status) and answers from them; every string reply is UTF-8 text signed with the
// repository certificate (certificate included), base64-encoded.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace RepositoryServiceStub
{
    [ServiceContract(Namespace = "http://tempuri.org/")]
    public interface IRepositoryService
    {
        [OperationContract] string SaveSignedFpml(string callbackUrl, byte[] data);
        [OperationContract] string GetAllOrganizationsXml(byte[] data);
        [OperationContract] string GetMessageInfoByID(byte[] data, int type);
        [OperationContract] string GetStatement(byte[] data);
        [OperationContract] string GetStatusByNumDoc(byte[] data);
        [OperationContract] string GetStatusErrorMsgByID(byte[] data);
        [OperationContract] byte[][] GetXmlMessages(byte[] data, DateTime start, DateTime end, string code);
    }

    /// <summary>The program's callback service contract (src/ICallback.cs).</summary>
    [ServiceContract(Namespace = "http://tempuri.org/")]
    public interface ICallback
    {
        [OperationContract] string SendData(string data);
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class RepositoryService : IRepositoryService
    {
        private class Document
        {
            public int Number;
            public DateTime Received;
            public string Sender;
            public string Content;
            public string Status;
            public string Error;
        }

        private readonly X509Certificate2 repoCert;
        private readonly XDocument organizations;
        private readonly List<Document> documents = new List<Document>();

        private RepositoryService(X509Certificate2 repoCert, XDocument organizations)
        {
            this.repoCert = repoCert;
            this.organizations = organizations;
        }

        public static ServiceHost Start(string url, string repoPfx, string organizationsFile)
        {
            var service = new RepositoryService(new X509Certificate2(repoPfx, string.Empty), XDocument.Load(organizationsFile));
            var host = new ServiceHost(service, new Uri(url));
            var binding = new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue };
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            host.AddServiceEndpoint(typeof(IRepositoryService), binding, string.Empty);
            host.Open();
            return host;
        }

        public string SaveSignedFpml(string callbackUrl, byte[] data)
        {
            string sender;
            var document = new Document { Received = DateTime.Now, Content = Encoding.UTF8.GetString(Verify(data, "SaveSignedFpml", out sender)), Status = "ACCEPTED", Error = string.Empty };
            document.Sender = sender;
            try { new XmlDocument().LoadXml(document.Content); }
            catch (XmlException ex) { document.Status = "REJECTED"; document.Error = ex.Message; }
            lock (documents)
            {
                document.Number = documents.Count + 1;
                documents.Add(document);
            }
            if (!string.IsNullOrEmpty(callbackUrl))
                ThreadPool.QueueUserWorkItem(_ => Notify(callbackUrl, document));
            return Reply("id = " + document.Number);
        }

        public string GetAllOrganizationsXml(byte[] data)
        {
            string sender;
            Verify(data, "GetAllOrganizationsXml", out sender);
            return Reply(organizations.Root.ToString());
        }

        /// <summary>type: 0 current status, 1 acknowledgement, 2 status advice, 3 trade difference report, 4 statement of rejected</summary>
        public string GetMessageInfoByID(byte[] data, int type)
        {
            string sender;
            var number = Text(Encoding.Unicode, Verify(data, "GetMessageInfoByID " + type, out sender));
            var document = Find(number);
            if (document == null)
                return Reply(NotFound(number));
            switch (type)
            {
                case 0:
                    return Reply(Status(document).ToString());
                case 1:
                    return Reply(new XElement("acknowledgement", new XAttribute("id", document.Number), new XAttribute("received", document.Received.ToString("s")), new XAttribute("sender", document.Sender)).ToString());
                case 2:
                    return Reply(new XElement("statusAdvice", new XAttribute("id", document.Number), new XAttribute("status", document.Status), document.Error).ToString());
                case 3:
                    return Reply(TradeDifferenceReport(document).ToString());
                case 4:
                    return Reply(new XElement("statementOfRejected", new XAttribute("sender", document.Sender),
                        Documents().Where(d => d.Sender == document.Sender && d.Status == "REJECTED").Select(d => new XElement("status", new XAttribute("id", d.Number), new XAttribute("error", d.Error), d.Status))).ToString());
                default:
                    throw new FaultException("Unknown message info type " + type);
            }
        }

        public string GetStatement(byte[] data)
        {
            string sender;
            Verify(data, "GetStatement", out sender);
            return Reply(new XElement("statement", new XAttribute("sender", sender), Documents().Where(d => d.Sender == sender).Select(Status)).ToString());
        }

        public string GetStatusByNumDoc(byte[] data)
        {
            string sender;
            var numDoc = Text(Encoding.Unicode, Verify(data, "GetStatusByNumDoc", out sender));
            return Reply(new XElement("documents", new XAttribute("numDoc", numDoc), Documents().Where(d => d.Content.Contains(numDoc)).Select(Status)).ToString());
        }

        public string GetStatusErrorMsgByID(byte[] data)
        {
            string sender;
            var number = Text(Encoding.UTF8, Verify(data, "GetStatusErrorMsgByID", out sender));
            var document = Find(number);
            return Reply(document == null ? NotFound(number) : document.Error);
        }

        public byte[][] GetXmlMessages(byte[] data, DateTime start, DateTime end, string code)
        {
            string sender;
            Verify(data, "GetXmlMessages", out sender);
            return Documents().Where(d => d.Sender == code && d.Received >= start && d.Received <= end).Select(d => RepoFileClient.ArchiveHelper.Zip(d.Content)).ToArray();
        }

        private byte[] Verify(byte[] data, string operation, out string sender)
        {
            var cms = new SignedCms();
            try
            {
                cms.Decode(data);
                cms.CheckSignature(true);
            }
            catch (CryptographicException ex)
            {
                Console.WriteLine(operation + ": the signature does not verify");
                throw new FaultException("The request's signature does not verify: " + ex.Message);
            }
            var subject = cms.SignerInfos[0].Certificate.Subject;
            var organization = organizations.Root.Elements("organization").FirstOrDefault(o => (string)o.Attribute("subject") == subject);
            sender = organization != null ? (string)organization.Attribute("code") : subject;
            Console.WriteLine(operation + " from " + sender);
            return cms.ContentInfo.Content;
        }

        private string Reply(string text)
        {
            var cms = new SignedCms(new ContentInfo(Encoding.UTF8.GetBytes(text)), false);
            cms.ComputeSignature(new CmsSigner(repoCert) { IncludeOption = X509IncludeOption.EndCertOnly });
            return Convert.ToBase64String(cms.Encode());
        }

        private void Notify(string callbackUrl, Document document)
        {
            try
            {
                var factory = new ChannelFactory<ICallback>(new BasicHttpBinding(), callbackUrl);
                factory.CreateChannel().SendData(Reply(Status(document).ToString()));
                factory.Close();
                Console.WriteLine("callback to " + callbackUrl + ": status of " + document.Number);
            }
            catch (Exception ex)
            {
                Console.WriteLine("callback to " + callbackUrl + " failed: " + ex.Message);
            }
        }

        private Document[] Documents()
        {
            lock (documents)
                return documents.ToArray();
        }

        private Document Find(string number)
        {
            int n;
            if (!int.TryParse(number, out n))
                return null;
            return Documents().FirstOrDefault(d => d.Number == n);
        }

        /// <summary>
        /// A number or document reference sent as text, without padding, byte order mark or line end.
        /// </summary>
        private static string Text(Encoding encoding, byte[] content)
        {
            return encoding.GetString(content).Trim('\0', '\uFEFF', ' ', '\r', '\n');
        }

        private static string NotFound(string number)
        {
            return new XElement("error", "Document " + number + " not found").ToString();
        }

        private static XElement Status(Document document)
        {
            return new XElement("status", new XAttribute("id", document.Number), new XAttribute("received", document.Received.ToString("s")), document.Status);
        }

        /// <summary>
        /// The leaf elements whose values differ from the sender's previous document.
        /// </summary>
        private XElement TradeDifferenceReport(Document document)
        {
            var previous = Documents().LastOrDefault(d => d.Sender == document.Sender && d.Number < document.Number);
            var report = new XElement("tradeDifferenceReport", new XAttribute("id", document.Number));
            if (previous == null)
                return report;
            report.Add(new XAttribute("comparedWith", previous.Number));
            var now = Leaves(document.Content);
            var before = Leaves(previous.Content);
            foreach (var path in now.Keys.Union(before.Keys))
            {
                string value, previousValue;
                now.TryGetValue(path, out value);
                before.TryGetValue(path, out previousValue);
                if (value != previousValue)
                    report.Add(new XElement("difference", new XAttribute("path", path), new XAttribute("value", value ?? ""), new XAttribute("previous", previousValue ?? "")));
            }
            return report;
        }

        private static Dictionary<string, string> Leaves(string xml)
        {
            var leaves = new Dictionary<string, string>();
            try
            {
                foreach (var element in XDocument.Parse(xml).Descendants().Where(e => !e.HasElements))
                    leaves[string.Join("/", element.AncestorsAndSelf().Reverse().Select(e => e.Name.LocalName))] = element.Value;
            }
            catch (XmlException)
            {
            }
            return leaves;
        }
    }
}
