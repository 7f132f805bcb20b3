using System.ServiceModel;

namespace RepoFileClient
{
  /// <summary>
  /// Функция реализующая прием данных от сервиса обратного вызова
  /// </summary>
  internal class CallbackService : ICallback
  {
    /// <summary>
    /// Handlers are static, so every host instance raises the same event.
    /// </summary>
    public delegate void CallbackHandler(string sinputData);
    public static event CallbackHandler CallbackReceived;

    public string SendData(string inputData)
    {
      // With no subscriber the notification is dropped but the server still gets "OK".
      if (CallbackReceived != null)
        CallbackReceived(inputData);
      return "OK";
    }
  }
}
