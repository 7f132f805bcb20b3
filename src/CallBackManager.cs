using System;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace RepoFileClient
{
  /// <summary>
  /// Управляет сервисом обратного вызова (CallBackService)
  /// </summary>
  public class CallBackManager
  {
    /// <summary>
    /// Адрес сервиса обратного вызова (задается при инициализации сервиса)
    /// </summary>
    public string ServiceAddress { get { return serviceUrl; } }

    /// <summary>
    /// Инициализировал?
    /// </summary>
    public bool isInited { get { return inited; } }
    /// <summary>
    /// Зарегистрировать сервис обратного вызова
    /// </summary>
    /// <param name="hostUrl">URL для регистрации сервиса, которстму сервер будет слать вызов</param>
    public bool RegisterCallback(string hostUrl, out string error)
    {
      error = String.Empty;
      bool result = false;
      try
      {
        // A malformed URL throws here and is reported without touching inited or serviceUrl.
        Uri baseAddress = new Uri(hostUrl);

        host = new ServiceHost(typeof(CallbackService), new Uri[] { baseAddress });
        // The limit is set before Open, while the host can still be configured.
        host.ManualFlowControlLimit = 200000000;
      }
      catch (Exception ex)
      {
        error = "Исключение при инициализации сервиса обратного вызова: " + ex.Message.Replace("\r\n", "");
        return false;
      }

      try
      {
        host.Open();
        result = true;
      }
      catch (Exception ex)
      {
        // An open failure whose inner message contains "already" is treated as success, so the URL
        // is kept as registered even though this host did not open.
        if (ex.InnerException == null || !ex.InnerException.Message.Contains("already"))
        {
          error = ex.Message.Replace("\r\n", "");
          result = false;
        }
        else
          result = true;
      }
      // serviceUrl is kept only on success, so ServiceAddress is empty whenever isInited is false.
      inited = result;
      if (inited)
        serviceUrl = hostUrl;
      else
        serviceUrl = String.Empty;
      return result;
    }

    public void UnRegisterCallback()
    {
      try
      {
        // Close errors are swallowed so state is always reset; if host was never created this
        // throws and is swallowed too.
        host.Close();
      }
      catch
      {}

      inited = false;
      serviceUrl = String.Empty;
    }

    private string serviceUrl = String.Empty;
    private bool inited;
    private ServiceHost host;
  }

}
