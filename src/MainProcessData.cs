/*
 * Defines the wrapper kinds that MessageProcessing can shut down one at a time, and the folder,
 * encoding and switch settings that drive each file pass.
 */
namespace RepoFileClient
{
    public enum WrapperType
    {
        DIGITAL_SIGNATURE = 0,
        WEB_SERVICE = 1,
        CALLBACK_SERVICE = 2
    }

    public struct MainProcessData
    {
        public string InputDir;
        public string OutputDir;
        public string SentDir;
        public string OutputFilesEncoding;
        public string InputFilesEncoding;
        public bool isShowBeforeSend;
        public bool isRollDate;
        public bool isAuto100Request;
        public bool isMoveRejected;
    }
}
