/*
 * Moves request files from an outgoing folder to a repository service and saves the decoded
 * replies in an incoming folder. A worker thread waits on a ManualResetEvent that the timer or a
 * manual start sets, then makes one pass over the outgoing folder: each file is read and
 * re-encoded by its three-digit extension, optionally shown to the user, signed, sent, and its
 * reply decoded and written, after which the file moves to the sent folder. Extension 500 is a
 * bulk request whose zipped parts go into a per-request subfolder. Replies pushed through the
 * callback service take the same decode-and-save path.
 */
using System;
using System.Text;
using System.IO;
using System.Threading;

namespace RepoFileClient
{
    public class MessageProcessing
    {
        public delegate void InfoHandler(string info);
        /// <summary>
        /// Static, so every MessageProcessing instance reports to the same subscribers; with no
        /// subscriber, WriteLog drops the text.
        /// </summary>
        public static event InfoHandler ProcessingInfoReceived;

        public delegate bool ShowTextHandler(string messageData, string messageType);
        /// <summary>
        /// Raised with the file's decoded text and its extension before sending when
        /// isShowBeforeSend is set; returning false rejects the file. With no subscriber, files are
        /// sent without asking.
        /// </summary>
        public static event ShowTextHandler NeedUserVerification;

        private const string c_Delimeter = "-----------------------";
        /// <summary>
        /// Encoding names for GetEncoding: UTF-8 is used for XML-type files and as the text form of
        /// bulk requests, and Unicode is .NET's UTF-16 little-endian, used for the query extensions
        /// listed in GetAppropriateEncoding.
        /// </summary>
        private const string c_XMLEncodingName = "UTF-8";
        private const string c_NUMEncodingName = "Unicode";

        /// <summary>
        /// Copied in by InitProcessingWithParameters; before that its folder fields are null, so
        /// Directory.CreateDirectory throws, CheckDirectories returns false and the pass ends.
        /// </summary>
        private MainProcessData processingData;

        private WebServiceWrapper repositoryWrapper;
        private DigitalSignatureWrapper signatureWrapper;
        private CallBackManager callbackWrapper;

        private bool inited;
        /// <summary>
        /// inited tracks the folder settings and wrappersInited the wrappers; isInited needs both
        /// to be true.
        /// </summary>
        private bool wrappersInited;

        /// <summary>
        /// sendTimer only signals evt and the worker thread does the work, so ProcessFiles is only
        /// ever run by that one thread.
        /// </summary>
        private Timer sendTimer;
        private Thread workerThread;
        private ManualResetEvent evt;
        /// <summary>
        /// Makes ProcessFiles return at once if a pass is already running.
        /// </summary>
        private bool isProcessing;
        private bool m_stop;

        public bool isInited
        {
            get
            {
                return inited & wrappersInited;
            }
        }

        /// <summary>
        /// Starts the worker thread at once, before any settings exist; it stays blocked until evt
        /// is set. The timer is created without a schedule, so nothing fires until
        /// StartAutomaticProcessing.
        /// </summary>
        public MessageProcessing()
        {
            repositoryWrapper = new WebServiceWrapper();
            signatureWrapper = new DigitalSignatureWrapper();
            callbackWrapper = new CallBackManager();

            inited = false;
            wrappersInited = false;

            sendTimer = new Timer(ProcessTimer);
            isProcessing = false;
            m_stop = false;

            evt = new ManualResetEvent(false);
            // CallbackService.CallbackReceived is static, so each instance subscribes and decodes
            // every pushed reply.
            CallbackService.CallbackReceived += new CallbackService.CallbackHandler(CallbackService_CallbackReceived);
            workerThread = new Thread(OperationThread);
            workerThread.Start();
        }

        /// <summary>
        /// Only stores the settings; folders are checked and created at the start of each pass.
        /// </summary>
        public void InitProcessingWithParameters(MainProcessData startParams)
        {
            processingData = startParams;
            
            inited = true;
        }

        /// <summary>
        /// Initialises signature, web service, then callback, stopping at the first failure.
        /// Wrappers already initialised are skipped, so a retry after a failure redoes only the
        /// failed one and those after it. When isRegisterCallback is false, no callback is
        /// registered and the call still succeeds.
        /// </summary>
        public bool InitWrappersWithParameters(WebServiceSettings wsSettings, DigitalSignatureWrapperSettings dsSettings, bool isRegisterCallback, string CallbackUrl)
        {
            string error = string.Empty;

            if (!signatureWrapper.isInited)
            {
                if (!signatureWrapper.Init(dsSettings, out error))
                {
                    WriteLog(ResourceProvider.GetString("CRYPTOFAIL"), error);
                    wrappersInited = false;
                    return false;
                }
                // A successful Init may still hand back text in error, which is logged before the
                // success line.
                if (!String.IsNullOrEmpty(error))
                {
                    WriteLog(error);
                }
                WriteLog(ResourceProvider.GetString("CRYPTOSUCCESS"));
            }

            if (!repositoryWrapper.isInited)
            {
                if (!repositoryWrapper.Init(wsSettings, out error))
                {
                    WriteLog(ResourceProvider.GetString("WEBSERVICEFAILED"), error);
                    wrappersInited = false;
                    return false;
                }
                WriteLog(ResourceProvider.GetString("WEBSERVICESUCCESS"));
            }

            if (!callbackWrapper.isInited)
            {
                if (isRegisterCallback)
                {
                    if (!callbackWrapper.RegisterCallback(CallbackUrl, out error))
                    {
                        WriteLog(ResourceProvider.GetString("CALLBACKFAIL"), error);
                        wrappersInited = false;
                        return false;
                    }
                    WriteLog(ResourceProvider.GetString("CALLBACKSUCCESS"), CallbackUrl);
                }
            }
            wrappersInited = true;

            return true;
        }

        /// <summary>
        /// Shuts down one wrapper; wrappersInited is left as it was.
        /// </summary>
        public void DeInitWrapper(WrapperType typeOfWrapper)
        {
            switch (typeOfWrapper)
            {
                case WrapperType.WEB_SERVICE:
                    repositoryWrapper.DeInit();
                    break;
                case WrapperType.DIGITAL_SIGNATURE:
                    signatureWrapper.DeInit();
                    break;
                case WrapperType.CALLBACK_SERVICE:
                    callbackWrapper.UnRegisterCallback();
                    break;
            }
            WriteLog(ResourceProvider.GetString("WRAPPERUNREGISTERED"), typeOfWrapper.ToString());
        }

        /// <summary>
        /// queryInterval is in seconds: 60 gives Change(0, 60000), a pass signalled at once and
        /// then every minute. A negative interval makes Change throw, which returns false.
        /// </summary>
        public bool StartAutomaticProcessing(int queryInterval)
        {
            try
            {
                sendTimer.Change(0, queryInterval*1000);
                WriteLog(ResourceProvider.GetString("TIMERACTION"), ResourceProvider.GetString("STARTED"));
                return true;
            }
            catch
            {
                return false;
            }
        }

        public void StopAutomaticProcessing()
        {
            // Stops future ticks only; a pass already running finishes.
            sendTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Does not run the pass on the caller's thread; it only wakes the worker, so true comes
        /// back before any file is handled.
        /// </summary>
        public bool StartManualProcessing()
        {
            ProcessTimer(null);
            return true;
        }

        /// <summary>
        /// Reset comes before ProcessFiles, so a signal that arrives during a pass leaves evt set
        /// and causes exactly one more pass; several signals during one pass merge into that one.
        /// </summary>
        private void OperationThread(object o)
        {
            while (!m_stop)
            {
                evt.WaitOne(Timeout.Infinite);
                evt.Reset();
                ProcessFiles();
            }
        }

        /// <summary>
        /// The worker thread is aborted before the wrappers are shut down; any exception from Abort
        /// is ignored.
        /// </summary>
        public void Finish()
        {
            try
            {
                workerThread.Abort();
            }
            catch
            {
            }
            repositoryWrapper.DeInit();
            signatureWrapper.DeInit();
            callbackWrapper.UnRegisterCallback();
        }

        private void ProcessTimer(object o)
        {
            evt.Set();
        }

        /// <summary>
        /// Pushed replies have no source file, so the name is the receive time, e.g. 143005_120 for
        /// 14:30:05.120, and the extension cbf, which never triggers an automatic request.
        /// </summary>
        void CallbackService_CallbackReceived(string inputData)
        {
            WriteLog(ResourceProvider.GetString("CALLBACKDATARECEIVED"));
            ProcessReplyData(inputData, DateTime.Now.ToString("HHmmss_fff") , "cbf");
        }

        /// <summary>
        /// Each file ends one of three ways: moved to the sent folder after a successful call,
        /// moved there as rejected when isMoveRejected is set, or left in place for the next pass
        /// after a failed service call, a failed bulk write, or a rejection with isMoveRejected
        /// off.
        /// </summary>
        private void ProcessFiles()
        {
            if (isProcessing)
            {
                return;
            }
            isProcessing = true;

            if (!CheckDirectories())
            {
                isProcessing = false;
                return;
            }

            WriteLog(ResourceProvider.GetString("CHECKNEWFILES"));

            string error = string.Empty;
            string currentFileName = string.Empty;
            string currentFileNameWithExtension = string.Empty;
            string currentFileExtension = string.Empty;
            // Only files directly in OutputDir are taken; subfolders are ignored.
            string[] allFiles = Directory.GetFiles(processingData.OutputDir);
            
            WriteLog(ResourceProvider.GetString("FILESTOSEND"), allFiles.Length.ToString());

            if (allFiles.Length == 0)
            {
                isProcessing = false;
                return;
            }

            foreach (string file in allFiles)
            {
                WriteDelimeterToLog();
                WriteLog(ResourceProvider.GetString("FILEPROCESSING"), file);
                currentFileName = GetFileName(file);
                currentFileNameWithExtension = GetFileNameWithExtension(file);
                currentFileExtension = GetFileExtension(currentFileNameWithExtension);

                // Bytes come out in the encoding chosen by extension, not the file's own: a .101
                // file saved in the configured output encoding is sent as UTF-16.
                byte[] dataToSend = ReadDataFromFile(file, processingData.OutputFilesEncoding, GetAppropriateEncoding(currentFileExtension), out error);
                // ReadDataFromFile returns null with an error message when reading or converting
                // throws.
                if ((dataToSend == null) && (!String.IsNullOrEmpty(error)))
                {
                    WriteLog(ResourceProvider.GetString("ERROR"), error);
                    if (processingData.isMoveRejected)
                    {
                        moveFile(file, processingData.SentDir, processingData.isRollDate, currentFileNameWithExtension, out error);
                    }
                    continue;
                }

                // An empty file reads as a zero-length array with no error.
                if (dataToSend.Length == 0 && string.IsNullOrEmpty(error))
                {
                    WriteLog(ResourceProvider.GetString("NODATAINFILE"));
                    if (processingData.isMoveRejected)
                    {
                        moveFile(file, processingData.SentDir, processingData.isRollDate, currentFileNameWithExtension, out error);
                    }
                    continue;
                }

                if (processingData.isShowBeforeSend)
                {
                    if (NeedUserVerification != null)
                    {
                        // The text shown is decoded with the same encoding used for sending, so
                        // the user sees what will be signed.
                        if (!NeedUserVerification(GetAppropriateEncoding(currentFileExtension).GetString(dataToSend), currentFileExtension))
                        {
                            WriteLog(ResourceProvider.GetString("USERABORTED"));
                            if (processingData.isMoveRejected)
                            {
                                moveFile(file, processingData.SentDir, processingData.isRollDate, currentFileNameWithExtension, out error);
                            }
                            continue;
                        }
                    }
                }

                // Every extension except 500 is signed whole and sent through SendGeneralMessage,
                // which picks the service operation from the extension.
                if (currentFileExtension != "500")
                {
                    // A non-null result can still come with text in error; only null stops the
                    // file.
                    dataToSend = signatureWrapper.CreateSignedData(dataToSend, out error);
                    if (!String.IsNullOrEmpty(error))
                    {
                        WriteLog(error);
                    }
                    if (dataToSend == null)
                    {
                        WriteLog(ResourceProvider.GetString("SIGNERROR"), error);
                        if (processingData.isMoveRejected)
                        {
                            moveFile(file, processingData.SentDir, processingData.isRollDate, currentFileNameWithExtension, out error);
                        }
                        continue;
                    }

                    // The callback address is passed for every message type; SendGeneralMessage
                    // uses it only for types that fall through to SaveSignedFpml.
                    string dataForInput = repositoryWrapper.SendGeneralMessage(dataToSend, currentFileExtension, callbackWrapper.ServiceAddress, out error);
                    // SendGeneralMessage returns an empty string when the call throws; the file is
                    // then not moved, whatever isMoveRejected says, so it is sent again on the
                    // next pass.
                    if (dataForInput == string.Empty)
                    {
                        WriteLog(ResourceProvider.GetString("WEBSERVICECALLERROR"), error);
                        continue;
                    }
                    // Decoding and writing the reply log their own errors and do not stop the move
                    // below.
                    ProcessReplyData(dataForInput, currentFileName, currentFileExtension);
                    moveFile(file, processingData.SentDir, processingData.isRollDate, currentFileNameWithExtension, out error);
                }
                else
                {
                    // A 500 file reads as UTF-8, the encoding GetAppropriateEncoding gives it, and
                    // must hold four fields split by '|': start date, end date, a code and the
                    // payload to sign. A '|' inside the payload adds a field, and the file is then
                    // rejected.
                    string strToSplit = System.Text.Encoding.GetEncoding(c_XMLEncodingName).GetString(dataToSend);
                    string[] dataToSplit = strToSplit.Split(new Char[] { '|' });
                    DateTime dtt = DateTime.MinValue, dttEnd = DateTime.MaxValue;

                    if (dataToSplit.Length != 4)
                    {
                        WriteLog(ResourceProvider.GetString("WRONGFILEFORMAT"), currentFileNameWithExtension);
                        if (processingData.isMoveRejected)
                        {
                            moveFile(file, processingData.SentDir, processingData.isRollDate, currentFileNameWithExtension, out error);
                        }
                        continue;
                    }

                    // Both dates must parse with DateTime.TryParse under the current culture;
                    // otherwise the file is rejected as for a wrong field count.
                    if (DateTime.TryParse(dataToSplit[0], out dtt) && DateTime.TryParse(dataToSplit[1], out dttEnd))
                    {
                        // Only the payload field is signed; the dates and code travel as separate
                        // call arguments.
                        dataToSend = System.Text.Encoding.GetEncoding(c_XMLEncodingName).GetBytes(dataToSplit[3]);
                        dataToSend = signatureWrapper.CreateSignedData(dataToSend, out error);
                        if (!String.IsNullOrEmpty(error))
                        {
                            WriteLog(error);
                        }
                        if (dataToSend == null)
                        {
                            WriteLog(ResourceProvider.GetString("SIGNERROR"), error);
                            if (processingData.isMoveRejected)
                            {
                                moveFile(file, processingData.SentDir, processingData.isRollDate, currentFileNameWithExtension, out error);
                            }
                            continue;
                        }

                        byte[][] dataForInput = repositoryWrapper.SendDocumentsRequest(dataToSend, dtt, dttEnd, dataToSplit[2], out error);
                        // Parts that were received are still saved when the request reports an
                        // error. The error then goes into the completion marker. A part that cannot
                        // be written leaves the request in the outgoing folder for the next pass.
                        if (!ProcessMassRequest(dataForInput, currentFileName, currentFileExtension, error))
                        {
                            continue;
                        }
                        moveFile(file, processingData.SentDir, processingData.isRollDate, currentFileNameWithExtension, out error);
                    }
                    else
                    {
                        WriteLog(ResourceProvider.GetString("WRONGFILEFORMAT"), currentFileNameWithExtension);
                        if (processingData.isMoveRejected)
                        {
                            moveFile(file, processingData.SentDir, processingData.isRollDate, currentFileNameWithExtension, out error);
                        }
                        continue;
                    }
                }

                WriteLog(ResourceProvider.GetString("PROCESSINGCOMPLETE"), file);
            }
            isProcessing = false;
        }

        /// <summary>
        /// Each archive part is unzipped into its own file, 0.xml, 1.xml and so on, under a folder
        /// named after the request. A final complete.xml holds the part count and any error text.
        /// A failed write stops there, with no complete.xml, and returns false.
        /// </summary>
        private bool ProcessMassRequest(byte[][] data, string currentFileName, string currentFileExtension, string parentError)
        {
            // Parts that unzip to empty text are skipped but keep their index, so file numbers can
            // have gaps. The count in complete.xml is the number of parts received, e.g. 3 parts
            // with a service error give "3|Error: " followed by the message. A failed
            // SendDocumentsRequest yields no parts, so only complete.xml is written, starting
            // "0|Error: ".
            for (int i = 0; i < data.GetLength(0); i++)
            {
                string unzippedMessage = ArchiveHelper.Unzip(data[i]);
                if (!string.IsNullOrEmpty(unzippedMessage))
                {
                    if (!ProcessMassReplyData(unzippedMessage, currentFileName, i.ToString()))
                    {
                        return false;
                    }
                }
            }
            if (!string.IsNullOrEmpty(parentError))
            {
                return ProcessMassReplyData(data.GetLength(0) + "|Error: " + parentError, currentFileName, "complete");
            }
            else
            {
                return ProcessMassReplyData(data.GetLength(0) + "", currentFileName, "complete");
            }
        }

        private bool ProcessMassReplyData(string replyData, string currentFileName, string currIndex)
        {
            // The text becomes UTF-8 bytes, the form WriteInputFile expects, and lands under
            // InputDir, plus the date folder when rolling, in a subfolder named after the request
            // file, e.g. reqA\0.xml.
            byte[] dataToWrite = Encoding.UTF8.GetBytes(replyData);
            
            string error = string.Empty;
            string fileDirectory = string.Format("{0}{1}", GetDirectory(processingData.InputDir, processingData.isRollDate), currentFileName + "\\");
            // Writing part 0 first empties that subfolder, so a repeated request replaces the old
            // parts and complete.xml instead of mixing with them; delete errors are ignored.
            // Because this depends on index "0", it happens only when part 0 unzips to non-empty
            // text.
            if ((Directory.Exists(Path.GetDirectoryName(fileDirectory))) && currIndex == "0")
            {
                try
                {
                    foreach (string file in Directory.GetFiles(Path.GetDirectoryName(fileDirectory)))
                    {
                        try
                        {
                            System.IO.File.Delete(file);
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                {
                }
            }
            
            WriteInputFile(processingData.InputDir, currentFileName + "\\" + currIndex + ".xml", dataToWrite, processingData.InputFilesEncoding, processingData.isRollDate, out error);
            if (!String.IsNullOrEmpty(error))
            {
                WriteLog(ResourceProvider.GetString("WRITEERROR") + "{0}", error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The reply is base64 of signed data. A reply that is null or not base64 is reported like a
        /// decode error.
        /// </summary>
        private void ProcessReplyData(string replyData, string currentFileName, string currentFileExtension)
        {
            string error = string.Empty;
            byte[] dataToWrite = null;
            try
            {
                // DecodeSignedData can also report a problem through error without throwing;
                // either way nothing is written.
                dataToWrite = signatureWrapper.DecodeSignedData(Convert.FromBase64String(replyData), out error);
            }
            catch (Exception ex)
            {
                error = ex.Message.Replace("\r\n", "");
            }
            if (!String.IsNullOrEmpty(error))
            {
                WriteLog(ResourceProvider.GetString("DECODINGERROR"), error);
                return;
            }
            if (dataToWrite != null)
            {
                // A reply to a 000 request, with isAuto100Request on, also produces a 100 request
                // in the outgoing folder for the next pass to send; this happens before the reply
                // itself is written.
                if (processingData.isAuto100Request && currentFileExtension == "000")
                {
                    DoAutoRequest(dataToWrite, processingData.OutputFilesEncoding, processingData.OutputDir, currentFileName, "100");
                }
                WriteInputFile(processingData.InputDir, currentFileName + "." + currentFileExtension, dataToWrite, processingData.InputFilesEncoding, processingData.isRollDate, out error);
                if (!String.IsNullOrEmpty(error))
                {
                    WriteLog(ResourceProvider.GetString("WRITEERROR") + "{0}", error);
                    return;
                }
            }
            else
            {
                WriteLog(ResourceProvider.GetString("NODATAFORWRITE"));
            }
        }

        /// <summary>
        /// requestData is taken as UTF-8 and re-encoded into outputEncoding. For any extension but
        /// 001 the text must begin with "id =", and the rest, trimmed, becomes the whole request,
        /// e.g. "id = 4711" gives "4711" in name_autorequest.100. The file is written only if that
        /// name is free, so an existing request is never overwritten.
        /// </summary>
        public void DoAutoRequest(byte[] requestData, string outputEncoding, string outFilesDir, string fileName, string fileExtension)
        {
            byte[] dataBytes = Encoding.Convert(System.Text.Encoding.UTF8, Encoding.GetEncoding(outputEncoding), requestData);
            string data = Encoding.GetEncoding(outputEncoding).GetString(dataBytes);
            if (fileExtension != "001")
            {
                if (data.StartsWith("id ="))
                {
                    data = data.Substring("id =".Length).Trim();
                }
                else
                {
                    WriteLog(ResourceProvider.GetString("NODATAFORAUTOREQUEST"));
                    return;
                }
            }
            if (!File.Exists(outFilesDir + fileName + "_autorequest." + fileExtension))
            {
                try
                {
                    File.WriteAllText(outFilesDir + fileName + "_autorequest." + fileExtension, data, Encoding.GetEncoding(outputEncoding));
                    WriteLog(ResourceProvider.GetString("REQUESTINFILE"), outFilesDir + fileName + "_autorequest." + fileExtension);
                }
                catch (Exception ex)
                {
                    WriteLog(ResourceProvider.GetString("ERROR"), ex.Message.Replace("\r\n", ""));
                    return;
                }
            }
            else
            {
                WriteLog(ResourceProvider.GetString("FILEALREADYEXISTS"), fileName + "_autorequest." + fileExtension);
                return;
            }
        }

        private string GetFileName(string s)
        {
            // Under Mono a listed file is "dir\/name" (the folder keeps its trailing backslash), so the
            // name starts after the last separator of either kind. Substring(-1) would throw, so
            // paths must contain a separator.
            int nPos = s.LastIndexOfAny(new[] { '\\', '/' });
            s = s.Substring(nPos).TrimStart('\\', '/');
            // Only the last dot ends the name: "a.b.101" gives "a.b", and a name whose only dot is
            // its first character, such as ".cfg", is kept whole.
            if (s.LastIndexOf('.') > 0)
            {
                s = s.Substring(0, s.LastIndexOf('.'));
            }
            return s;
        }

        /// <summary>
        /// Same cut as GetFileName, but the extension is kept.
        /// </summary>
        private string GetFileNameWithExtension(string s)
        {
            int nPos = s.LastIndexOfAny(new[] { '\\', '/' });
            return s.Substring(nPos).TrimStart('\\', '/');
        }

        /// <summary>
        /// "x.101" gives "101"; no dot, only a leading dot, or an extension without three digits in
        /// a row, such as "txt", gives "000". The pattern is unanchored, so an extension such as
        /// "1234" or "a123" is returned as it is.
        /// </summary>
        private string GetFileExtension(string s)
        {
            if (s.LastIndexOf('.') > 0)
            {
                s = s.Substring(s.LastIndexOf('.')).TrimStart('.');
                if (!(System.Text.RegularExpressions.Regex.IsMatch(s, @"[0-9]{3}")))
                {
                    s = "000";
                }
            }
            else
            {
                s = "000";
            }
            return s;
        }

        /// <summary>
        /// Extensions 100 to 104 and 300 are sent as UTF-16; every other extension, including 000,
        /// 500 and unrecognised ones, as UTF-8.
        /// </summary>
        private Encoding GetAppropriateEncoding(string fileExtension)
        {
            switch (fileExtension)
            {
                case "100":
                case "101":
                case "102":
                case "103":
                case "104":
                case "300":
                    return Encoding.GetEncoding(c_NUMEncodingName);
                default:
                    return Encoding.GetEncoding(c_XMLEncodingName);
            }
        }

        /// <summary>
        /// When the name is taken in the sent folder, numbered prefixes are tried from 0 up: with
        /// x.101 and 0_x.101 both present, the file moves as 1_x.101. error is always left empty; a
        /// failed move is only logged, and the file stays in the outgoing folder.
        /// </summary>
        private void moveFile(string inputFile, string sentDir, bool isControlDate, string outputFileNameWithExtension, out string error)
        {
            int i = 0;
            error = string.Empty;
            string newFileName = outputFileNameWithExtension;
            // GetDirectory also creates the dated subfolder when isControlDate is set.
            string dateFolder = GetDirectory(sentDir, isControlDate);
            if (File.Exists(dateFolder + outputFileNameWithExtension))
            {
                while (File.Exists(dateFolder + newFileName))
                {
                    newFileName = i.ToString() + "_" + outputFileNameWithExtension;
                    i++;
                }
                WriteLog(ResourceProvider.GetString("FILEALREADYEXISTS"), outputFileNameWithExtension);
                outputFileNameWithExtension = newFileName;
                WriteLog(ResourceProvider.GetString("NEWFILENAME"), outputFileNameWithExtension);
            }
            try
            {
                File.Move(inputFile, dateFolder + outputFileNameWithExtension);
                WriteLog(ResourceProvider.GetString("FILEMOVESUCCESS"), inputFile);
            }
            catch (Exception ex)
            {
                WriteLog(ResourceProvider.GetString("ERROR"), ex.Message.Replace("\r\n", ""));
            }
        }

        /// <summary>
        /// Reads text in srcEncodingName, encodes it back to bytes in that encoding, then converts
        /// those bytes to destEncoding. An unknown encoding name throws inside the try and comes
        /// back as a null result with error set.
        /// </summary>
        private byte[] ReadDataFromFile(string fileName, string srcEncodingName, Encoding destEncoding, out string error)
        {
            byte[] returnValue = null;
            error = string.Empty;
            try
            {
                returnValue = Encoding.GetEncoding(srcEncodingName).GetBytes(File.ReadAllText(fileName, Encoding.GetEncoding(srcEncodingName)));
                returnValue = Encoding.Convert(Encoding.GetEncoding(srcEncodingName), destEncoding, returnValue);
            }
            catch (Exception ex)
            {
                error = ex.Message.Replace("\r\n", "");
            }

            return returnValue;
        }

        /// <summary>
        /// contentData must be UTF-8: it is converted to encodingName, turned into text and written
        /// with that encoding. Missing parent folders are created, which the per-request subfolders
        /// of bulk replies rely on. Every failure comes back through error.
        /// </summary>
        private void WriteInputFile(string inputDir, string fileName, byte[] contentData, string encodingName, bool isControlDate, out string error)
        {
            error = string.Empty;
            string dataForFile = string.Empty;
            try
            {
                contentData = Encoding.Convert(System.Text.Encoding.UTF8, Encoding.GetEncoding(encodingName), contentData);
                dataForFile = Encoding.GetEncoding(encodingName).GetString(contentData);
            }
            catch (Exception ex)
            {
                error = ex.Message.Replace("\r\n", "");
                return;
            }

            string fileDirectory = string.Format("{0}{1}", GetDirectory(inputDir, isControlDate), fileName);
            
            if (!Directory.Exists(Path.GetDirectoryName(fileDirectory)))
            {
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(fileDirectory));
                }
                catch (Exception ex1)
                {
                    error = ex1.Message;
                    return;
                }
            }

            WriteLog(ResourceProvider.GetString("FILEWRITE"), fileDirectory);
            try
            {
                File.WriteAllText(Path.GetFullPath(fileDirectory), dataForFile, Encoding.GetEncoding(encodingName));
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return;
            }
        }

        /// <summary>
        /// Creates the outgoing, incoming and sent folders when missing, logging and stopping at
        /// the first one that cannot be created.
        /// </summary>
        private bool CheckDirectories()
        {
            try
            {
                if (!Directory.Exists(processingData.OutputDir))
                {
                    Directory.CreateDirectory(processingData.OutputDir);
                }
            }
            catch
            {
                WriteLog(ResourceProvider.GetString("DIRECTORYCHECKERROR"), processingData.OutputDir);
                return false;
            }

            try
            {
                if (!Directory.Exists(processingData.InputDir))
                {
                    Directory.CreateDirectory(processingData.InputDir);
                }
            }
            catch
            {
                WriteLog(ResourceProvider.GetString("DIRECTORYCHECKERROR"), processingData.InputDir);
                return false;
            }
            try
            {
                if (!Directory.Exists(processingData.SentDir))
                {
                    Directory.CreateDirectory(processingData.SentDir);
                }
            }
            catch
            {
                WriteLog(ResourceProvider.GetString("DIRECTORYCHECKERROR"), processingData.SentDir);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Appends a yyyy_MM_dd subfolder for today's local date when isControlDate is set, so
        /// rolled folders change at local midnight. Creation errors are ignored here.
        /// </summary>
        private string GetDirectory(string dirName, bool isControlDate)
        {
            string dateFolder = string.Format("{0}{1}", Config.GetFullDirectoryPath(dirName),(isControlDate)? System.DateTime.Now.ToString("yyyy_MM_dd") +"\\" : "");
            if (!Directory.Exists(dateFolder))
            {
                try
                {
                    Directory.CreateDirectory(dateFolder);
                }
                catch
                {
                }
            }
            return dateFolder;
        }

        /// <summary>
        /// Both overloads format through string.Format and pass the result to
        /// ProcessingInfoReceived; the single-object overload is picked for calls with exactly one
        /// argument.
        /// </summary>
        private void WriteLog(string s, params object[] args)
        {
            if (ProcessingInfoReceived != null)
            {
                ProcessingInfoReceived(string.Format(s, args));
            }
        }

        private void WriteLog(string s, object arg0)
        {
            if (ProcessingInfoReceived != null)
            {
                ProcessingInfoReceived(string.Format(s, arg0));
            }
        }

        private void WriteDelimeterToLog()
        {
            WriteLog(c_Delimeter);
        }
    }
}
