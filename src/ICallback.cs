/*
 * WCF contract with one request-reply operation that takes and returns a string.
 */
using System.Net.NetworkInformation;
using System.ServiceModel;

namespace RepoFileClient
{
    [ServiceContract]
    public interface ICallback
    {
        [OperationContract(IsOneWay = false)]
        string SendData(string data);
    }
}
