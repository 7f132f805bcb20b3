/*
 * Settings window for a client that exchanges message files with a repository web service: it
 * edits, loads and saves configuration and starts manual or timer-driven processing of the message
 * directories. The constructor builds the controls, fills the callback IP list, loads config.xml
 * from the startup folder and picks the resource language. It then subscribes to
 * MessageProcessing's static events, so processing can write to tbLog and ask the user to confirm
 * a file's contents. Controls tagged crypto, webservice or callback raise a change flag when
 * edited, and InitWrappers uses those flags to tear down the matching wrapper before the next run.
 * Each run first copies the GUI into processingData, then passes it, together with web-service and
 * signature settings built from the GUI, to processingModule.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.ServiceModel.Channels;

namespace RepoFileClient
{
    /// <summary>
    /// The form keeps the configuration and the change flags between runs; the start and manual
    /// handlers delegate the actual processing to processingModule.
    /// </summary>
    public class RepoFileClient : Form
    {
        #region form fields

        //Параметры конфигурации
        private ParametersStruct parameters;

        //Флаги состояния формы
        private bool isWebServiceConfigChanged;
        /// <summary>
        /// Set by configMaybeChanged for controls tagged crypto (certificate radio buttons and
        /// serial number); cleared by InitWrappers after the signature wrapper is torn down.
        /// </summary>
        private bool isCryptoConfigChanged;
        /// <summary>
        /// Set for controls tagged callback (register checkbox, callback IP and port); cleared by
        /// InitWrappers after the callback wrapper is torn down.
        /// </summary>
        private bool isCallbackConfigChanged;
        /// <summary>
        /// Mirrors cbShowFileContentBeforeSend. The preview setting used by a run comes from
        /// processingData.isShowBeforeSend, which DoConfigSnapshotForMessageProcessing fills.
        /// </summary>
        private bool isShowBeforeSend;

        //Переменные для экземпляров основных классов
        private MainProcessData processingData;
        /// <summary>
        /// One dialog instance, reused for every preview in ShowTextToUser. It is also relabelled
        /// by SetLanguage, so it must exist before anything calls SetLanguage.
        /// </summary>
        FileDataText showData;
        /// <summary>
        /// Created once in the constructor and finished in FormClosing. Wrappers are torn down and
        /// re-initialised through it on each start or manual run.
        /// </summary>
        MessageProcessing processingModule;

        #endregion

        /// <summary>
        /// Disposes the components container only on an explicit Dispose, not on the finalizer
        /// path, and only when something has assigned it. The base Form then releases its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RepoFileClient));
            this.scMain = new System.Windows.Forms.SplitContainer();
            this.tcMain = new System.Windows.Forms.TabControl();
            this.tpMain = new System.Windows.Forms.TabPage();
            this.label17 = new System.Windows.Forms.Label();
            this.cbLanguage = new System.Windows.Forms.ComboBox();
            this.cbMoveRejectedToSent = new System.Windows.Forms.CheckBox();
            this.cbShowFileContentBeforeSend = new System.Windows.Forms.CheckBox();
            this.cbRegisterCallback = new System.Windows.Forms.CheckBox();
            this.btnLoadCfg = new System.Windows.Forms.Button();
            this.btnStopOperation = new System.Windows.Forms.Button();
            this.btnManualProcessing = new System.Windows.Forms.Button();
            this.btnStartOperation = new System.Windows.Forms.Button();
            this.cbDateChanger = new System.Windows.Forms.CheckBox();
            this.btnLoadCert = new System.Windows.Forms.Button();
            this.btnWriteCfg = new System.Windows.Forms.Button();
            this.rbMachineCert = new System.Windows.Forms.RadioButton();
            this.tbCertNum = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.rbUserCert = new System.Windows.Forms.RadioButton();
            this.tpConnection = new System.Windows.Forms.TabPage();
            this.nudProxyPort = new System.Windows.Forms.NumericUpDown();
            this.label16 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.tbProxyAddress = new System.Windows.Forms.TextBox();
            this.cbUseDefaultProxySettings = new System.Windows.Forms.CheckBox();
            this.cbProxyPreAuth = new System.Windows.Forms.CheckBox();
            this.tbServiceEndPoint = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.nudCallbackPort = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.cbProxyAccess = new System.Windows.Forms.CheckBox();
            this.label13 = new System.Windows.Forms.Label();
            this.tbProxyLogin = new System.Windows.Forms.TextBox();
            this.cbCallbackIP = new System.Windows.Forms.ComboBox();
            this.tbProxyDomain = new System.Windows.Forms.TextBox();
            this.mtbProxyPassword = new System.Windows.Forms.MaskedTextBox();
            this.tpDir = new System.Windows.Forms.TabPage();
            this.label3 = new System.Windows.Forms.Label();
            this.tbOutput = new System.Windows.Forms.TextBox();
            this.nudTimerInterval = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.tbInput = new System.Windows.Forms.TextBox();
            this.cbEncodingIn = new System.Windows.Forms.ComboBox();
            this.btnSetInput = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.btnSetOutput = new System.Windows.Forms.Button();
            this.cbEncodingOut = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tbSent = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.btnSetSent = new System.Windows.Forms.Button();
            this.tbRepoCertPath = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.btnSetRepoCert = new System.Windows.Forms.Button();
            this.tpAutoRequests = new System.Windows.Forms.TabPage();
            this.btnGetOrganizationList = new System.Windows.Forms.Button();
            this.cbAuto100Request = new System.Windows.Forms.CheckBox();
            this.tbLog = new System.Windows.Forms.TextBox();
            this.fbDialogMain = new System.Windows.Forms.FolderBrowserDialog();
            this.ofdCert = new System.Windows.Forms.OpenFileDialog();
            this.cb417Fix = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.scMain)).BeginInit();
            this.scMain.Panel1.SuspendLayout();
            this.scMain.Panel2.SuspendLayout();
            this.scMain.SuspendLayout();
            this.tcMain.SuspendLayout();
            this.tpMain.SuspendLayout();
            this.tpConnection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudProxyPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCallbackPort)).BeginInit();
            this.tpDir.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTimerInterval)).BeginInit();
            this.tpAutoRequests.SuspendLayout();
            this.SuspendLayout();
            // 
            // scMain
            // 
            this.scMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scMain.Location = new System.Drawing.Point(0, 0);
            this.scMain.Name = "scMain";
            this.scMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // scMain.Panel1
            // 
            this.scMain.Panel1.Controls.Add(this.tcMain);
            this.scMain.Panel1MinSize = 232;
            // 
            // scMain.Panel2
            // 
            this.scMain.Panel2.Controls.Add(this.tbLog);
            this.scMain.Size = new System.Drawing.Size(612, 337);
            this.scMain.SplitterDistance = 232;
            this.scMain.TabIndex = 23;
            this.scMain.TabStop = false;
            // 
            // tcMain
            // 
            this.tcMain.Controls.Add(this.tpMain);
            this.tcMain.Controls.Add(this.tpConnection);
            this.tcMain.Controls.Add(this.tpDir);
            this.tcMain.Controls.Add(this.tpAutoRequests);
            this.tcMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcMain.Location = new System.Drawing.Point(0, 0);
            this.tcMain.Name = "tcMain";
            this.tcMain.SelectedIndex = 0;
            this.tcMain.Size = new System.Drawing.Size(612, 232);
            this.tcMain.TabIndex = 66;
            // 
            // tpMain
            // 
            this.tpMain.Controls.Add(this.label17);
            this.tpMain.Controls.Add(this.cbLanguage);
            this.tpMain.Controls.Add(this.cbMoveRejectedToSent);
            this.tpMain.Controls.Add(this.cbShowFileContentBeforeSend);
            this.tpMain.Controls.Add(this.cbRegisterCallback);
            this.tpMain.Controls.Add(this.btnLoadCfg);
            this.tpMain.Controls.Add(this.btnStopOperation);
            this.tpMain.Controls.Add(this.btnManualProcessing);
            this.tpMain.Controls.Add(this.btnStartOperation);
            this.tpMain.Controls.Add(this.cbDateChanger);
            this.tpMain.Controls.Add(this.btnLoadCert);
            this.tpMain.Controls.Add(this.btnWriteCfg);
            this.tpMain.Controls.Add(this.rbMachineCert);
            this.tpMain.Controls.Add(this.tbCertNum);
            this.tpMain.Controls.Add(this.label4);
            this.tpMain.Controls.Add(this.rbUserCert);
            this.tpMain.Location = new System.Drawing.Point(4, 22);
            this.tpMain.Name = "tpMain";
            this.tpMain.Padding = new System.Windows.Forms.Padding(3);
            this.tpMain.Size = new System.Drawing.Size(604, 206);
            this.tpMain.TabIndex = 0;
            this.tpMain.Text = "Главная";
            this.tpMain.UseVisualStyleBackColor = true;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(7, 86);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(91, 13);
            this.label17.TabIndex = 37;
            this.label17.Text = "Язык (language):";
            // 
            // cbLanguage
            // 
            this.cbLanguage.FormattingEnabled = true;
            this.cbLanguage.Items.AddRange(new object[] {
            "Русский",
            "English"});
            this.cbLanguage.Location = new System.Drawing.Point(7, 104);
            this.cbLanguage.Name = "cbLanguage";
            this.cbLanguage.Size = new System.Drawing.Size(170, 21);
            this.cbLanguage.TabIndex = 36;
            this.cbLanguage.SelectedIndexChanged += new System.EventHandler(this.cbLanguage_SelectedIndexChanged);
            // 
            // cbMoveRejectedToSent
            // 
            this.cbMoveRejectedToSent.Location = new System.Drawing.Point(196, 62);
            this.cbMoveRejectedToSent.Name = "cbMoveRejectedToSent";
            this.cbMoveRejectedToSent.Size = new System.Drawing.Size(240, 34);
            this.cbMoveRejectedToSent.TabIndex = 11;
            this.cbMoveRejectedToSent.Text = "Перемещать неуспешные в каталог отправленных";
            this.cbMoveRejectedToSent.UseVisualStyleBackColor = true;
            // 
            // cbShowFileContentBeforeSend
            // 
            this.cbShowFileContentBeforeSend.AutoSize = true;
            this.cbShowFileContentBeforeSend.Location = new System.Drawing.Point(196, 44);
            this.cbShowFileContentBeforeSend.Name = "cbShowFileContentBeforeSend";
            this.cbShowFileContentBeforeSend.Size = new System.Drawing.Size(245, 17);
            this.cbShowFileContentBeforeSend.TabIndex = 10;
            this.cbShowFileContentBeforeSend.Text = "Показывать содержимое перед отправкой";
            this.cbShowFileContentBeforeSend.UseVisualStyleBackColor = true;
            this.cbShowFileContentBeforeSend.CheckedChanged += new System.EventHandler(this.cbShowFileContentBeforeSend_CheckedChanged);
            // 
            // cbRegisterCallback
            // 
            this.cbRegisterCallback.AutoSize = true;
            this.cbRegisterCallback.Location = new System.Drawing.Point(196, 25);
            this.cbRegisterCallback.Name = "cbRegisterCallback";
            this.cbRegisterCallback.Size = new System.Drawing.Size(243, 17);
            this.cbRegisterCallback.TabIndex = 9;
            this.cbRegisterCallback.Tag = "callback";
            this.cbRegisterCallback.Text = "Регистрировать сервис обратного вызова";
            this.cbRegisterCallback.UseVisualStyleBackColor = true;
            this.cbRegisterCallback.CheckedChanged += new System.EventHandler(this.configMaybeChanged);
            // 
            // btnLoadCfg
            // 
            this.btnLoadCfg.Location = new System.Drawing.Point(197, 152);
            this.btnLoadCfg.Name = "btnLoadCfg";
            this.btnLoadCfg.Size = new System.Drawing.Size(207, 37);
            this.btnLoadCfg.TabIndex = 5;
            this.btnLoadCfg.Text = "Загрузить конфигурацию";
            this.btnLoadCfg.UseVisualStyleBackColor = true;
            this.btnLoadCfg.Click += new System.EventHandler(this.btnLoadCfg_Click);
            // 
            // btnStopOperation
            // 
            this.btnStopOperation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStopOperation.Location = new System.Drawing.Point(442, 152);
            this.btnStopOperation.Name = "btnStopOperation";
            this.btnStopOperation.Size = new System.Drawing.Size(156, 37);
            this.btnStopOperation.TabIndex = 3;
            this.btnStopOperation.Text = "Остановка автоматической обработки";
            this.btnStopOperation.UseVisualStyleBackColor = true;
            this.btnStopOperation.Click += new System.EventHandler(this.btnStopOperation_Click);
            // 
            // btnManualProcessing
            // 
            this.btnManualProcessing.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnManualProcessing.Location = new System.Drawing.Point(442, 7);
            this.btnManualProcessing.Name = "btnManualProcessing";
            this.btnManualProcessing.Size = new System.Drawing.Size(156, 56);
            this.btnManualProcessing.TabIndex = 1;
            this.btnManualProcessing.Text = "Ручная обработка";
            this.btnManualProcessing.UseVisualStyleBackColor = true;
            this.btnManualProcessing.Click += new System.EventHandler(this.btnManualProcessing_Click);
            // 
            // btnStartOperation
            // 
            this.btnStartOperation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStartOperation.Location = new System.Drawing.Point(442, 104);
            this.btnStartOperation.Name = "btnStartOperation";
            this.btnStartOperation.Size = new System.Drawing.Size(156, 42);
            this.btnStartOperation.TabIndex = 2;
            this.btnStartOperation.Text = "Запуск автоматической обработки";
            this.btnStartOperation.UseVisualStyleBackColor = true;
            this.btnStartOperation.Click += new System.EventHandler(this.btnStartOperation_Click);
            // 
            // cbDateChanger
            // 
            this.cbDateChanger.AutoSize = true;
            this.cbDateChanger.Location = new System.Drawing.Point(196, 7);
            this.cbDateChanger.Name = "cbDateChanger";
            this.cbDateChanger.Size = new System.Drawing.Size(153, 17);
            this.cbDateChanger.TabIndex = 8;
            this.cbDateChanger.Text = "Использовать смену дат";
            this.cbDateChanger.UseVisualStyleBackColor = true;
            this.cbDateChanger.CheckedChanged += new System.EventHandler(this.configMaybeChanged);
            // 
            // btnLoadCert
            // 
            this.btnLoadCert.Location = new System.Drawing.Point(3, 147);
            this.btnLoadCert.Name = "btnLoadCert";
            this.btnLoadCert.Size = new System.Drawing.Size(174, 42);
            this.btnLoadCert.TabIndex = 6;
            this.btnLoadCert.Text = "Найти сертификат";
            this.btnLoadCert.UseVisualStyleBackColor = true;
            this.btnLoadCert.Click += new System.EventHandler(this.btnLoadCert_Click);
            // 
            // btnWriteCfg
            // 
            this.btnWriteCfg.Location = new System.Drawing.Point(197, 104);
            this.btnWriteCfg.Name = "btnWriteCfg";
            this.btnWriteCfg.Size = new System.Drawing.Size(207, 42);
            this.btnWriteCfg.TabIndex = 4;
            this.btnWriteCfg.Text = "Сохранить конфигурацию";
            this.btnWriteCfg.UseVisualStyleBackColor = true;
            this.btnWriteCfg.Click += new System.EventHandler(this.btnWriteCfg_Click);
            // 
            // rbMachineCert
            // 
            this.rbMachineCert.AutoSize = true;
            this.rbMachineCert.Location = new System.Drawing.Point(6, 62);
            this.rbMachineCert.Name = "rbMachineCert";
            this.rbMachineCert.Size = new System.Drawing.Size(152, 17);
            this.rbMachineCert.TabIndex = 13;
            this.rbMachineCert.TabStop = true;
            this.rbMachineCert.Tag = "crypto";
            this.rbMachineCert.Text = "Сертификат компьютера";
            this.rbMachineCert.UseVisualStyleBackColor = true;
            this.rbMachineCert.CheckedChanged += new System.EventHandler(this.configMaybeChanged);
            // 
            // tbCertNum
            // 
            this.tbCertNum.Enabled = false;
            this.tbCertNum.Location = new System.Drawing.Point(6, 23);
            this.tbCertNum.Name = "tbCertNum";
            this.tbCertNum.Size = new System.Drawing.Size(174, 20);
            this.tbCertNum.TabIndex = 34;
            this.tbCertNum.Tag = "crypto";
            this.tbCertNum.TextChanged += new System.EventHandler(this.configMaybeChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 8);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(165, 13);
            this.label4.TabIndex = 35;
            this.label4.Text = "Серийный номер сертификата:";
            // 
            // rbUserCert
            // 
            this.rbUserCert.AutoSize = true;
            this.rbUserCert.Location = new System.Drawing.Point(6, 45);
            this.rbUserCert.Name = "rbUserCert";
            this.rbUserCert.Size = new System.Drawing.Size(160, 17);
            this.rbUserCert.TabIndex = 12;
            this.rbUserCert.TabStop = true;
            this.rbUserCert.Tag = "crypto";
            this.rbUserCert.Text = "Сертификат пользователя";
            this.rbUserCert.UseVisualStyleBackColor = true;
            this.rbUserCert.CheckedChanged += new System.EventHandler(this.configMaybeChanged);
            // 
            // tpConnection
            // 
            this.tpConnection.Controls.Add(this.cb417Fix);
            this.tpConnection.Controls.Add(this.nudProxyPort);
            this.tpConnection.Controls.Add(this.label16);
            this.tpConnection.Controls.Add(this.label15);
            this.tpConnection.Controls.Add(this.tbProxyAddress);
            this.tpConnection.Controls.Add(this.cbUseDefaultProxySettings);
            this.tpConnection.Controls.Add(this.cbProxyPreAuth);
            this.tpConnection.Controls.Add(this.tbServiceEndPoint);
            this.tpConnection.Controls.Add(this.label12);
            this.tpConnection.Controls.Add(this.label14);
            this.tpConnection.Controls.Add(this.label11);
            this.tpConnection.Controls.Add(this.nudCallbackPort);
            this.tpConnection.Controls.Add(this.label10);
            this.tpConnection.Controls.Add(this.label6);
            this.tpConnection.Controls.Add(this.cbProxyAccess);
            this.tpConnection.Controls.Add(this.label13);
            this.tpConnection.Controls.Add(this.tbProxyLogin);
            this.tpConnection.Controls.Add(this.cbCallbackIP);
            this.tpConnection.Controls.Add(this.tbProxyDomain);
            this.tpConnection.Controls.Add(this.mtbProxyPassword);
            this.tpConnection.Location = new System.Drawing.Point(4, 22);
            this.tpConnection.Name = "tpConnection";
            this.tpConnection.Padding = new System.Windows.Forms.Padding(3);
            this.tpConnection.Size = new System.Drawing.Size(604, 206);
            this.tpConnection.TabIndex = 1;
            this.tpConnection.Text = "Настройки соединения";
            this.tpConnection.UseVisualStyleBackColor = true;
            // 
            // nudProxyPort
            // 
            this.nudProxyPort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.nudProxyPort.Location = new System.Drawing.Point(192, 177);
            this.nudProxyPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nudProxyPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudProxyPort.Name = "nudProxyPort";
            this.nudProxyPort.Size = new System.Drawing.Size(194, 20);
            this.nudProxyPort.TabIndex = 6;
            this.nudProxyPort.Tag = "webservice";
            this.nudProxyPort.Value = new decimal(new int[] {
            3128,
            0,
            0,
            0});
            this.nudProxyPort.ValueChanged += new System.EventHandler(this.configMaybeChanged);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(192, 161);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(119, 13);
            this.label16.TabIndex = 71;
            this.label16.Text = "Порт прокси-сервера:";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(192, 125);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(125, 13);
            this.label15.TabIndex = 70;
            this.label15.Text = "Адрес прокси-сервера:";
            // 
            // tbProxyAddress
            // 
            this.tbProxyAddress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbProxyAddress.Location = new System.Drawing.Point(192, 140);
            this.tbProxyAddress.Name = "tbProxyAddress";
            this.tbProxyAddress.Size = new System.Drawing.Size(194, 20);
            this.tbProxyAddress.TabIndex = 5;
            this.tbProxyAddress.Tag = "webservice";
            this.tbProxyAddress.TextChanged += new System.EventHandler(this.configMaybeChanged);
            // 
            // cbUseDefaultProxySettings
            // 
            this.cbUseDefaultProxySettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbUseDefaultProxySettings.Checked = true;
            this.cbUseDefaultProxySettings.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbUseDefaultProxySettings.Location = new System.Drawing.Point(393, 132);
            this.cbUseDefaultProxySettings.Name = "cbUseDefaultProxySettings";
            this.cbUseDefaultProxySettings.Size = new System.Drawing.Size(186, 36);
            this.cbUseDefaultProxySettings.TabIndex = 9;
            this.cbUseDefaultProxySettings.Tag = "webservice";
            this.cbUseDefaultProxySettings.Text = "Использовать системные  настройки прокси-сервера";
            this.cbUseDefaultProxySettings.UseVisualStyleBackColor = true;
            this.cbUseDefaultProxySettings.CheckedChanged += new System.EventHandler(this.cbUseDefaultProxySettings_CheckedChanged);
            // 
            // cbProxyPreAuth
            // 
            this.cbProxyPreAuth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbProxyPreAuth.Location = new System.Drawing.Point(394, 109);
            this.cbProxyPreAuth.Name = "cbProxyPreAuth";
            this.cbProxyPreAuth.Size = new System.Drawing.Size(185, 17);
            this.cbProxyPreAuth.TabIndex = 8;
            this.cbProxyPreAuth.Tag = "webservice";
            this.cbProxyPreAuth.Text = "Предварительная авторизация";
            this.cbProxyPreAuth.UseVisualStyleBackColor = true;
            this.cbProxyPreAuth.CheckedChanged += new System.EventHandler(this.configMaybeChanged);
            // 
            // tbServiceEndPoint
            // 
            this.tbServiceEndPoint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbServiceEndPoint.Location = new System.Drawing.Point(6, 27);
            this.tbServiceEndPoint.Name = "tbServiceEndPoint";
            this.tbServiceEndPoint.Size = new System.Drawing.Size(568, 20);
            this.tbServiceEndPoint.TabIndex = 1;
            this.tbServiceEndPoint.Tag = "webservice";
            this.tbServiceEndPoint.TextChanged += new System.EventHandler(this.configMaybeChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(192, 86);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(153, 13);
            this.label12.TabIndex = 61;
            this.label12.Text = "Пароль для прокси-сервера:";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(6, 89);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(131, 13);
            this.label14.TabIndex = 65;
            this.label14.Text = "Порт обратного вызова:";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(192, 49);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(190, 13);
            this.label11.TabIndex = 60;
            this.label11.Text = "Имя пользователя прокси-сервера:";
            // 
            // nudCallbackPort
            // 
            this.nudCallbackPort.Location = new System.Drawing.Point(9, 103);
            this.nudCallbackPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nudCallbackPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudCallbackPort.Name = "nudCallbackPort";
            this.nudCallbackPort.Size = new System.Drawing.Size(171, 20);
            this.nudCallbackPort.TabIndex = 11;
            this.nudCallbackPort.Tag = "callback";
            this.nudCallbackPort.Value = new decimal(new int[] {
            8080,
            0,
            0,
            0});
            this.nudCallbackPort.ValueChanged += new System.EventHandler(this.configMaybeChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(394, 49);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(120, 13);
            this.label10.TabIndex = 59;
            this.label10.Text = "Домен (опционально):";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 10);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(182, 13);
            this.label6.TabIndex = 40;
            this.label6.Text = "Адрес WEB-сервиса репозитария:";
            // 
            // cbProxyAccess
            // 
            this.cbProxyAccess.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbProxyAccess.Location = new System.Drawing.Point(394, 88);
            this.cbProxyAccess.Name = "cbProxyAccess";
            this.cbProxyAccess.Size = new System.Drawing.Size(177, 17);
            this.cbProxyAccess.TabIndex = 7;
            this.cbProxyAccess.Tag = "webservice";
            this.cbProxyAccess.Text = "Использовать прокси-сервер";
            this.cbProxyAccess.UseVisualStyleBackColor = true;
            this.cbProxyAccess.CheckedChanged += new System.EventHandler(this.configMaybeChanged);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(6, 49);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(149, 13);
            this.label13.TabIndex = 63;
            this.label13.Text = "IP адрес обратного вызова:";
            // 
            // tbProxyLogin
            // 
            this.tbProxyLogin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbProxyLogin.Location = new System.Drawing.Point(192, 63);
            this.tbProxyLogin.Name = "tbProxyLogin";
            this.tbProxyLogin.Size = new System.Drawing.Size(194, 20);
            this.tbProxyLogin.TabIndex = 2;
            this.tbProxyLogin.Tag = "webservice";
            this.tbProxyLogin.TextChanged += new System.EventHandler(this.configMaybeChanged);
            // 
            // cbCallbackIP
            // 
            this.cbCallbackIP.FormattingEnabled = true;
            this.cbCallbackIP.Location = new System.Drawing.Point(6, 64);
            this.cbCallbackIP.Name = "cbCallbackIP";
            this.cbCallbackIP.Size = new System.Drawing.Size(174, 21);
            this.cbCallbackIP.TabIndex = 10;
            this.cbCallbackIP.Tag = "callback";
            this.cbCallbackIP.SelectedIndexChanged += new System.EventHandler(this.configMaybeChanged);
            // 
            // tbProxyDomain
            // 
            this.tbProxyDomain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tbProxyDomain.Location = new System.Drawing.Point(394, 63);
            this.tbProxyDomain.Name = "tbProxyDomain";
            this.tbProxyDomain.Size = new System.Drawing.Size(180, 20);
            this.tbProxyDomain.TabIndex = 4;
            this.tbProxyDomain.Tag = "webservice";
            this.tbProxyDomain.TextChanged += new System.EventHandler(this.configMaybeChanged);
            // 
            // mtbProxyPassword
            // 
            this.mtbProxyPassword.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.mtbProxyPassword.Location = new System.Drawing.Point(192, 103);
            this.mtbProxyPassword.Name = "mtbProxyPassword";
            this.mtbProxyPassword.PasswordChar = '*';
            this.mtbProxyPassword.Size = new System.Drawing.Size(194, 20);
            this.mtbProxyPassword.TabIndex = 3;
            this.mtbProxyPassword.Tag = "webservice";
            this.mtbProxyPassword.TextChanged += new System.EventHandler(this.configMaybeChanged);
            // 
            // tpDir
            // 
            this.tpDir.Controls.Add(this.label3);
            this.tpDir.Controls.Add(this.tbOutput);
            this.tpDir.Controls.Add(this.nudTimerInterval);
            this.tpDir.Controls.Add(this.label8);
            this.tpDir.Controls.Add(this.tbInput);
            this.tpDir.Controls.Add(this.cbEncodingIn);
            this.tpDir.Controls.Add(this.btnSetInput);
            this.tpDir.Controls.Add(this.label7);
            this.tpDir.Controls.Add(this.btnSetOutput);
            this.tpDir.Controls.Add(this.cbEncodingOut);
            this.tpDir.Controls.Add(this.label1);
            this.tpDir.Controls.Add(this.label2);
            this.tpDir.Controls.Add(this.tbSent);
            this.tpDir.Controls.Add(this.label5);
            this.tpDir.Controls.Add(this.btnSetSent);
            this.tpDir.Controls.Add(this.tbRepoCertPath);
            this.tpDir.Controls.Add(this.label9);
            this.tpDir.Controls.Add(this.btnSetRepoCert);
            this.tpDir.Location = new System.Drawing.Point(4, 22);
            this.tpDir.Name = "tpDir";
            this.tpDir.Size = new System.Drawing.Size(604, 206);
            this.tpDir.TabIndex = 2;
            this.tpDir.Text = "Настройки каталогов";
            this.tpDir.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 166);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(161, 13);
            this.label3.TabIndex = 32;
            this.label3.Text = "Период опроса директорий (с)";
            // 
            // tbOutput
            // 
            this.tbOutput.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbOutput.Location = new System.Drawing.Point(3, 28);
            this.tbOutput.Name = "tbOutput";
            this.tbOutput.Size = new System.Drawing.Size(482, 20);
            this.tbOutput.TabIndex = 26;
            this.tbOutput.TabStop = false;
            // 
            // nudTimerInterval
            // 
            this.nudTimerInterval.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudTimerInterval.Location = new System.Drawing.Point(6, 183);
            this.nudTimerInterval.Maximum = new decimal(new int[] {
            600,
            0,
            0,
            0});
            this.nudTimerInterval.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudTimerInterval.Name = "nudTimerInterval";
            this.nudTimerInterval.Size = new System.Drawing.Size(159, 20);
            this.nudTimerInterval.TabIndex = 5;
            this.nudTimerInterval.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(346, 166);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(143, 13);
            this.label8.TabIndex = 50;
            this.label8.Text = "Кодировка файлов ответа:";
            // 
            // tbInput
            // 
            this.tbInput.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbInput.Location = new System.Drawing.Point(3, 65);
            this.tbInput.Name = "tbInput";
            this.tbInput.Size = new System.Drawing.Size(482, 20);
            this.tbInput.TabIndex = 23;
            this.tbInput.TabStop = false;
            // 
            // cbEncodingIn
            // 
            this.cbEncodingIn.FormattingEnabled = true;
            this.cbEncodingIn.Items.AddRange(new object[] {
            "Unicode",
            "UTF-8",
            "windows-1251"});
            this.cbEncodingIn.Location = new System.Drawing.Point(349, 182);
            this.cbEncodingIn.Name = "cbEncodingIn";
            this.cbEncodingIn.Size = new System.Drawing.Size(135, 21);
            this.cbEncodingIn.TabIndex = 7;
            // 
            // btnSetInput
            // 
            this.btnSetInput.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSetInput.Location = new System.Drawing.Point(491, 62);
            this.btnSetInput.Name = "btnSetInput";
            this.btnSetInput.Size = new System.Drawing.Size(105, 23);
            this.btnSetInput.TabIndex = 2;
            this.btnSetInput.Text = "<--Задать";
            this.btnSetInput.UseVisualStyleBackColor = true;
            this.btnSetInput.Click += new System.EventHandler(this.btnSetInput_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(166, 167);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(177, 13);
            this.label7.TabIndex = 48;
            this.label7.Text = "Кодировка файлов для отправки:";
            // 
            // btnSetOutput
            // 
            this.btnSetOutput.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSetOutput.Location = new System.Drawing.Point(491, 25);
            this.btnSetOutput.Name = "btnSetOutput";
            this.btnSetOutput.Size = new System.Drawing.Size(105, 23);
            this.btnSetOutput.TabIndex = 1;
            this.btnSetOutput.Text = "<--Задать";
            this.btnSetOutput.UseVisualStyleBackColor = true;
            this.btnSetOutput.Click += new System.EventHandler(this.btnSetOutput_Click);
            // 
            // cbEncodingOut
            // 
            this.cbEncodingOut.FormattingEnabled = true;
            this.cbEncodingOut.Items.AddRange(new object[] {
            "Unicode",
            "UTF-8",
            "windows-1251"});
            this.cbEncodingOut.Location = new System.Drawing.Point(168, 182);
            this.cbEncodingOut.Name = "cbEncodingOut";
            this.cbEncodingOut.Size = new System.Drawing.Size(175, 21);
            this.cbEncodingOut.TabIndex = 6;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(267, 13);
            this.label1.TabIndex = 29;
            this.label1.Text = "Директория исходящих в репозитарий сообщений:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 50);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(267, 13);
            this.label2.TabIndex = 30;
            this.label2.Text = "Директория входящих из репозитария сообщений:";
            // 
            // tbSent
            // 
            this.tbSent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbSent.Location = new System.Drawing.Point(3, 103);
            this.tbSent.Name = "tbSent";
            this.tbSent.Size = new System.Drawing.Size(482, 20);
            this.tbSent.TabIndex = 37;
            this.tbSent.TabStop = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(3, 87);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(207, 13);
            this.label5.TabIndex = 38;
            this.label5.Text = "Директория отправленных сообщений:";
            // 
            // btnSetSent
            // 
            this.btnSetSent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSetSent.Location = new System.Drawing.Point(491, 100);
            this.btnSetSent.Name = "btnSetSent";
            this.btnSetSent.Size = new System.Drawing.Size(105, 23);
            this.btnSetSent.TabIndex = 3;
            this.btnSetSent.Text = "<--Задать";
            this.btnSetSent.UseVisualStyleBackColor = true;
            this.btnSetSent.Click += new System.EventHandler(this.btnSetSent_Click);
            // 
            // tbRepoCertPath
            // 
            this.tbRepoCertPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbRepoCertPath.Location = new System.Drawing.Point(3, 138);
            this.tbRepoCertPath.Name = "tbRepoCertPath";
            this.tbRepoCertPath.Size = new System.Drawing.Size(482, 20);
            this.tbRepoCertPath.TabIndex = 52;
            this.tbRepoCertPath.TabStop = false;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(3, 123);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(139, 13);
            this.label9.TabIndex = 53;
            this.label9.Text = "Сертификат репозитария:";
            // 
            // btnSetRepoCert
            // 
            this.btnSetRepoCert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSetRepoCert.Location = new System.Drawing.Point(491, 135);
            this.btnSetRepoCert.Name = "btnSetRepoCert";
            this.btnSetRepoCert.Size = new System.Drawing.Size(105, 23);
            this.btnSetRepoCert.TabIndex = 4;
            this.btnSetRepoCert.Text = "<--Выбрать";
            this.btnSetRepoCert.UseVisualStyleBackColor = true;
            this.btnSetRepoCert.Click += new System.EventHandler(this.btnSetRepoCert_Click);
            // 
            // tpAutoRequests
            // 
            this.tpAutoRequests.Controls.Add(this.btnGetOrganizationList);
            this.tpAutoRequests.Controls.Add(this.cbAuto100Request);
            this.tpAutoRequests.Location = new System.Drawing.Point(4, 22);
            this.tpAutoRequests.Name = "tpAutoRequests";
            this.tpAutoRequests.Size = new System.Drawing.Size(604, 206);
            this.tpAutoRequests.TabIndex = 3;
            this.tpAutoRequests.Text = "Автоматические запросы";
            this.tpAutoRequests.UseVisualStyleBackColor = true;
            // 
            // btnGetOrganizationList
            // 
            this.btnGetOrganizationList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGetOrganizationList.Location = new System.Drawing.Point(466, 13);
            this.btnGetOrganizationList.Name = "btnGetOrganizationList";
            this.btnGetOrganizationList.Size = new System.Drawing.Size(130, 47);
            this.btnGetOrganizationList.TabIndex = 1;
            this.btnGetOrganizationList.Text = "Запросить список организаций";
            this.btnGetOrganizationList.UseVisualStyleBackColor = true;
            this.btnGetOrganizationList.Click += new System.EventHandler(this.btnGetOrganizationList_Click);
            // 
            // cbAuto100Request
            // 
            this.cbAuto100Request.AutoSize = true;
            this.cbAuto100Request.Location = new System.Drawing.Point(8, 13);
            this.cbAuto100Request.Name = "cbAuto100Request";
            this.cbAuto100Request.Size = new System.Drawing.Size(418, 17);
            this.cbAuto100Request.TabIndex = 2;
            this.cbAuto100Request.Text = "Автоматический запрос текущего статуса после отправки FpML-документов";
            this.cbAuto100Request.UseVisualStyleBackColor = true;
            // 
            // tbLog
            // 
            this.tbLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbLog.Location = new System.Drawing.Point(0, 0);
            this.tbLog.Multiline = true;
            this.tbLog.Name = "tbLog";
            this.tbLog.ReadOnly = true;
            this.tbLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbLog.Size = new System.Drawing.Size(612, 101);
            this.tbLog.TabIndex = 0;
            this.tbLog.TabStop = false;
            // 
            // ofdCert
            // 
            this.ofdCert.DefaultExt = "*.cer";
            // 
            // cb417Fix
            // 
            this.cb417Fix.AutoSize = true;
            this.cb417Fix.Location = new System.Drawing.Point(394, 169);
            this.cb417Fix.Name = "cb417Fix";
            this.cb417Fix.Size = new System.Drawing.Size(119, 17);
            this.cb417Fix.TabIndex = 72;
            this.cb417Fix.Text = "Обход ошибки 417";
            this.cb417Fix.UseVisualStyleBackColor = true;
            // 
            // RepoFileClient
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(612, 337);
            this.Controls.Add(this.scMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(620, 300);
            this.Name = "RepoFileClient";
            this.Text = "Транспортный клиент репозитария Acme";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RepoFileClient_FormClosing);
            this.Resize += new System.EventHandler(this.RepoFileClient_Resize);
            this.scMain.Panel1.ResumeLayout(false);
            this.scMain.Panel2.ResumeLayout(false);
            this.scMain.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scMain)).EndInit();
            this.scMain.ResumeLayout(false);
            this.tcMain.ResumeLayout(false);
            this.tpMain.ResumeLayout(false);
            this.tpMain.PerformLayout();
            this.tpConnection.ResumeLayout(false);
            this.tpConnection.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudProxyPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCallbackPort)).EndInit();
            this.tpDir.ResumeLayout(false);
            this.tpDir.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTimerInterval)).EndInit();
            this.tpAutoRequests.ResumeLayout(false);
            this.tpAutoRequests.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #region Control variables

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.FolderBrowserDialog fbDialogMain;
        private System.Windows.Forms.SplitContainer scMain;
        private System.Windows.Forms.Button btnSetSent;
        private System.Windows.Forms.Button btnWriteCfg;
        private System.Windows.Forms.Button btnManualProcessing;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbServiceEndPoint;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbSent;
        private System.Windows.Forms.Button btnLoadCfg;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbCertNum;
        private System.Windows.Forms.Button btnLoadCert;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown nudTimerInterval;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnStopOperation;
        private System.Windows.Forms.Button btnStartOperation;
        private System.Windows.Forms.TextBox tbOutput;
        private System.Windows.Forms.Button btnSetOutput;
        private System.Windows.Forms.Button btnSetInput;
        private System.Windows.Forms.TextBox tbInput;
        private System.Windows.Forms.TextBox tbLog;
        private System.Windows.Forms.RadioButton rbMachineCert;
        private System.Windows.Forms.RadioButton rbUserCert;
        private System.Windows.Forms.ComboBox cbEncodingOut;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox cbEncodingIn;
        private System.Windows.Forms.CheckBox cbDateChanger;
        private System.Windows.Forms.Button btnSetRepoCert;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox tbRepoCertPath;
        private System.Windows.Forms.OpenFileDialog ofdCert;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.CheckBox cbProxyAccess;
        private System.Windows.Forms.TextBox tbProxyLogin;
        private System.Windows.Forms.TextBox tbProxyDomain;
        private System.Windows.Forms.MaskedTextBox mtbProxyPassword;
        private System.Windows.Forms.TabControl tcMain;
        private System.Windows.Forms.TabPage tpMain;
        private System.Windows.Forms.CheckBox cbRegisterCallback;
        private System.Windows.Forms.TabPage tpConnection;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.NumericUpDown nudCallbackPort;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.ComboBox cbCallbackIP;
        private System.Windows.Forms.TabPage tpDir;
        private System.Windows.Forms.CheckBox cbProxyPreAuth;
        private System.Windows.Forms.CheckBox cbUseDefaultProxySettings;
        private System.Windows.Forms.NumericUpDown nudProxyPort;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox tbProxyAddress;
        private System.Windows.Forms.CheckBox cbShowFileContentBeforeSend;
        private System.Windows.Forms.CheckBox cbAuto100Request;
        private System.Windows.Forms.TabPage tpAutoRequests;
        private System.Windows.Forms.Button btnGetOrganizationList;
        private CheckBox cbMoveRejectedToSent;
        private CheckBox cb417Fix;
        private Label label17;
        private ComboBox cbLanguage;

        #endregion

        #region Constructor

        public RepoFileClient()
        {
            // Must run first, because every later step reads or sets controls.
            InitializeComponent();
            //Определяем локальные IP адреса
            showData = new FileDataText();
            // Each local IPv4 address becomes a choice for the callback address. The first one is
            // preselected, so a fresh install has a usable value without any config file.
            string[] arip = GetIP();
            if (arip != null)
            {
                for (int i = 0; i < arip.Length; i++)
                {
                    cbCallbackIP.Items.Add(arip[i]);
                }
                if (cbCallbackIP.Items.Count > 0)
                    cbCallbackIP.SelectedItem = cbCallbackIP.Items[0];
            }
            //Загружаем конфигурацию
            parameters = new ParametersStruct();
            // Filling the controls fires their change handlers. Setting cbLanguage calls
            // SetLanguage, which uses showData; that is why showData is created above. The tagged
            // controls also set the change flags, which are reset further down.
            bool isCfgLoaded = LoadCfg();
            // Any value other than "ENG", including a missing language when no config loaded,
            // selects the Russian resources. This repeats the choice the cbLanguage handler may
            // already have made during LoadCfg, so the resources are initialised even when that
            // handler did not fire.
            switch (parameters.Language)
            {
                case "ENG":
                    ResourceProvider.Init("res_eng.resx");
                    break;
                default:
                    ResourceProvider.Init("res_rus.resx");
                    break;
            }
            // Runs before the first WriteLog below so that the load result is logged in the chosen
            // language.
            SetLanguage();
            if (isCfgLoaded)
                WriteLog(ResourceProvider.GetString("CONFIGLOADSUCCESS"));
            else
                WriteLog(ResourceProvider.GetString("CONFIGLOADFAIL"));

            //Инициализируем основные классы
            processingModule = new MessageProcessing();
            // These are static events, so the subscriptions keep references to this form's
            // methods. Processing asks ShowTextToUser for confirmation and reports progress
            // through WriteLog.
            MessageProcessing.NeedUserVerification += ShowTextToUser;
            MessageProcessing.ProcessingInfoReceived += WriteLog;

            //Устанавливаем выбор сертификата по умолчанию
            rbUserCert.Checked = rbUserCert.Checked || rbMachineCert.Checked ? rbUserCert.Checked : true;
            //Кнопка остановки отключена
            ManageButtons(false);
            //Выставляем кодировки по умолчанию
            cbEncodingIn.SelectedIndex = cbEncodingIn.SelectedItem == null ? 0 : cbEncodingIn.SelectedIndex;
            // When neither config nor user chose an encoding, index 0 ("Unicode") is used, so
            // DoConfigSnapshotForMessageProcessing normally finds a selection.
            cbEncodingOut.SelectedIndex = cbEncodingOut.SelectedItem == null ? 0 : cbEncodingOut.SelectedIndex;
            //Выставляем состояние параметров формы
            isCallbackConfigChanged = false;
            // Cleared because LoadCfg and the setup above fired configMaybeChanged while filling
            // tagged controls. Without this, the first InitWrappers call would tear down wrappers
            // that were never built from different settings.
            isWebServiceConfigChanged = false;
            isCryptoConfigChanged = false;
            //Инициализируем данные обработки
            processingData = new MainProcessData();
        }

        #endregion

        #region IP override funcs

        //Get current IP
        public string[] GetIP()
        {
            // Resolves this machine's own name, then all of its addresses.
            string strHostName = Dns.GetHostName();
            IPAddress[] arDirHostIp = Dns.GetHostAddresses(strHostName);
            // Starts empty, so a host with no IPv4 address yields an empty array, not null.
            string[] arTcpAddresses = new string[0];

            for (int i = 0; i < arDirHostIp.Length; i++)
            {
                if (arDirHostIp[i].AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                {
                    Array.Resize(ref arTcpAddresses, arTcpAddresses.Length + 1);
                    arTcpAddresses[arTcpAddresses.Length - 1] = arDirHostIp[i].ToString();
                }
            }
            return arTcpAddresses;
        }

        #endregion

        #region Form events

        //Set dir paths
        private void btnSetInput_Click(object sender, EventArgs e)
        {
            // All three directory buttons share fbDialogMain. Cancelling leaves the path
            // unchanged, so the dialog opens at the last chosen folder.
            if (fbDialogMain.ShowDialog() == DialogResult.OK)
            {
                tbInput.Text = fbDialogMain.SelectedPath;
            }
        }

        private void btnSetOutput_Click(object sender, EventArgs e)
        {
            if (fbDialogMain.ShowDialog() == DialogResult.OK)
            {
                tbOutput.Text = fbDialogMain.SelectedPath;
            }
        }

        private void btnSetSent_Click(object sender, EventArgs e)
        {
            if (fbDialogMain.ShowDialog() == DialogResult.OK)
            {
                tbSent.Text = fbDialogMain.SelectedPath;
            }
        }

        //Кнопка выбора сертификата
        private void btnLoadCert_Click(object sender, EventArgs e)
        {
            // The user-versus-machine radio choice is passed to the picker, and its result
            // replaces the serial number. Because tbCertNum is tagged crypto, a new pick marks the
            // signature wrapper for rebuild.
            tbCertNum.Text = DigitalSignatureWrapper.PickCertificateSerialNumber(rbUserCert.Checked);
        }

        //Запуск хендлера
        private void btnStartOperation_Click(object sender, EventArgs e)
        {
            // Automatic runs are snapshotted with isAutoProcessing true, so they never preview.
            // Unchecking the box keeps the GUI consistent with that, and ManageButtons then
            // disables it for the run.
            cbShowFileContentBeforeSend.Checked = false;
            DoConfigSnapshotForMessageProcessing(true);

            // On failure this returns before ManageButtons, so every control stays editable and no
            // timer starts. The failure reason is expected to come through the logging event.
            if (!InitWrappers())
                return;
            //Отключение/включение кнопок
            ManageButtons(true);

            //Настройки программы
            processingModule.InitProcessingWithParameters(processingData);

            //Запуск хендлера
            processingModule.StartAutomaticProcessing(Convert.ToInt32(nudTimerInterval.Value));
        }
        //manage contrlos
        private void ManageButtons(bool isStart)
        {
            //Флажки
            cbShowFileContentBeforeSend.Enabled = !isStart;
            //Кнопки
            btnStartOperation.Enabled = !isStart;
            // Start and Stop are always opposite, so only one of them can be clicked at a time.
            btnStopOperation.Enabled = isStart;

            //Каталоги
            tbInput.Enabled = !isStart;
            tbOutput.Enabled = !isStart;
            tbSent.Enabled = !isStart;

            cbDateChanger.Enabled = !isStart;
            nudTimerInterval.Enabled = !isStart;
            cbEncodingIn.Enabled = !isStart;
            cbEncodingOut.Enabled = !isStart;

            //Сертификат
            btnLoadCert.Enabled = !isStart;
            btnSetInput.Enabled = !isStart;
            btnSetOutput.Enabled = !isStart;
            btnSetSent.Enabled = !isStart;
            rbMachineCert.Enabled = !isStart;
            rbUserCert.Enabled = !isStart;
            btnLoadCfg.Enabled = !isStart;
            tbServiceEndPoint.Enabled = !isStart;
            tbRepoCertPath.Enabled = !isStart;
            btnSetRepoCert.Enabled = !isStart;
            cbCallbackIP.Enabled = !isStart;
            nudCallbackPort.Enabled = !isStart;
            cbRegisterCallback.Enabled = !isStart;
            cbUseDefaultProxySettings.Enabled = !isStart;
            cb417Fix.Enabled = !isStart;

            // While running, the proxy fields are disabled regardless. When stopped, they follow
            // the system-proxy checkbox: for example, stopped with system proxy checked still
            // leaves them disabled.
            ManageProxyControls(isStart || cbUseDefaultProxySettings.Checked);
            cbAuto100Request.Enabled = !isStart;
            cbMoveRejectedToSent.Enabled = !isStart;
        }

        //manage proxy
        private void ManageProxyControls(bool isSysChecked)
        {
            // True means the system proxy settings apply (or a run is active), so every manual
            // proxy field is disabled.
            cbProxyAccess.Enabled = !isSysChecked;
            tbProxyAddress.Enabled = !isSysChecked;
            tbProxyDomain.Enabled = !isSysChecked;
            tbProxyLogin.Enabled = !isSysChecked;
            mtbProxyPassword.Enabled = !isSysChecked;
            nudProxyPort.Enabled = !isSysChecked;
            cbProxyPreAuth.Enabled = !isSysChecked;
        }

        /// <summary>
        /// Copies the GUI state into processingData, the object that InitProcessingWithParameters
        /// receives. Paths are normalised through Config.GetFullDirectoryPath rather than taken
        /// raw.
        /// </summary>
        private void DoConfigSnapshotForMessageProcessing(bool isAutoProcessing)
        {
            //Пути (Нормализация)
            processingData.InputDir = Config.GetFullDirectoryPath(tbInput.Text);
            processingData.OutputDir = Config.GetFullDirectoryPath(tbOutput.Text);
            processingData.SentDir = Config.GetFullDirectoryPath(tbSent.Text);

            //Кодировка
            try
            {
                // With nothing selected, SelectedItem is null and ToString throws. The catch then
                // logs the missing field and falls back to "Unicode". The input encoding below
                // follows the same pattern.
                processingData.OutputFilesEncoding = cbEncodingOut.SelectedItem.ToString();
            }
            catch
            {
                WriteLog(String.Format(ResourceProvider.GetString("FIELDNOTSET"), ResourceProvider.GetString("SOURCEENCODING")));
                processingData.OutputFilesEncoding = "Unicode";
                WriteLog(String.Format(ResourceProvider.GetString("USEASDEFAULT"), "Unicode"));
            }
            try
            {
                processingData.InputFilesEncoding = cbEncodingIn.SelectedItem.ToString();
            }
            catch
            {
                WriteLog(String.Format(ResourceProvider.GetString("FIELDNOTSET"), ResourceProvider.GetString("INCOMINGENCODING")));
                processingData.InputFilesEncoding = "Unicode";
                WriteLog(String.Format(ResourceProvider.GetString("USEASDEFAULT"), "Unicode"));
            }
            //Остальное
            processingData.isRollDate = cbDateChanger.Checked;
            processingData.isAuto100Request = cbAuto100Request.Checked;
            processingData.isMoveRejected = cbMoveRejectedToSent.Checked;
            // Preview happens only for manual runs with the box checked. Automatic run → false;
            // manual run with the box checked → true.
            processingData.isShowBeforeSend = !isAutoProcessing && cbShowFileContentBeforeSend.Checked;
        }

        //Остановка автоматического хендлера
        private void btnStopOperation_Click(object sender, EventArgs e)
        {
            // The controls are re-enabled only after processing has been told to stop.
            processingModule.StopAutomaticProcessing();
            //Отключение кнопок
            ManageButtons(false);
        }

        //Обработчик события NeedUserVerification
        private bool ShowTextToUser(string textData, string fileType)
        {
            // Loads the text and type into the shared dialog, then shows it modally. The result is
            // true only when the user closes it with OK; any other result means false.
            showData.SetForm(textData, fileType);
            if (showData.ShowDialog() == DialogResult.OK)
            {
                return true;
            }
            return false;
        }

        //Загрузить конфигурацию
        private bool LoadCfg()
        {
            // The same startup-folder path that btnWriteCfg_Click saves to.
            parameters = Config.GetConfigFromFile(Application.StartupPath + "\\config.xml");
            // A positive timer interval is the only test that the load succeeded. Otherwise no
            // control is touched and false is returned, leaving the current GUI values in place.
            if (parameters.TimerInterval > 0)
            {
                tbInput.Text = parameters.InputDir;
                tbOutput.Text = parameters.OutputDir;
                tbSent.Text = parameters.SentDir;
                tbCertNum.Text = parameters.CertNum;
                tbServiceEndPoint.Text = parameters.EndPoint;
                // NumericUpDown.Value throws outside its Minimum..Maximum range (1..600 seconds), so
                // an out-of-range stored interval is ignored and the current value kept.
                try
                {
                    nudTimerInterval.Value = parameters.TimerInterval;
                }
                catch { }
                // Exactly one radio button is checked from the stored flag, so the certificate
                // store choice is never left unset after a successful load.
                if (parameters.isUserCert)
                    rbUserCert.Checked = true;
                else
                    rbMachineCert.Checked = true;
                cbEncodingOut.SelectedItem = parameters.OutputFilesEncoding;
                cbEncodingIn.SelectedItem = parameters.InputFilesEncoding;
                cbDateChanger.Checked = parameters.isDateRolling;
                tbRepoCertPath.Text = parameters.RepositoryCertFile;
                cbShowFileContentBeforeSend.Checked = parameters.isShowFileToClientBeforeProcessing;
                cbAuto100Request.Checked = parameters.isAuto100Request;
                //Proxy
                cbProxyAccess.Checked = parameters.isProxyAccess;
                tbProxyLogin.Text = parameters.ProxyLogin;
                tbProxyDomain.Text = parameters.ProxyDomain;
                cbProxyPreAuth.Checked = parameters.isProxyPreAuth;
                // Set after proxy access and pre-auth. Its handler runs only if the value actually
                // changes, and turning it on re-checks proxy access and clears pre-auth,
                // overriding the values just loaded.
                cbUseDefaultProxySettings.Checked = parameters.isUseDefaultProxySettings;
                tbProxyAddress.Text = parameters.ProxyAddress;
                cb417Fix.Checked = parameters.isFix417Error;
                try
                {
                    nudProxyPort.Value = parameters.ProxyPort;
                }
                catch { }
                string strMessage = String.Empty;
                // The stored password goes back through the same helper that btnWriteCfg_Click
                // uses, here with false instead of true. The out message is not examined.
                mtbProxyPassword.Text = DigitalSignatureWrapper.SecureString2(parameters.ProxyPassword, false, out strMessage);
                //Callback
                try
                {
                    // Each callback value is set inside its own try, so a stored IP that is no
                    // longer local or an out-of-range port does not abort the rest of the load.
                    cbCallbackIP.SelectedItem = parameters.callbackIPAddress;
                }
                catch { }
                try
                {
                    nudCallbackPort.Value = parameters.callbackPort;
                }
                catch { }
                cbRegisterCallback.Checked = parameters.isRegisterCallback;
                cbMoveRejectedToSent.Checked = parameters.isMoveRejected;

                //Language
                switch (parameters.Language)
                {
                    // Changing the index fires cbLanguage_SelectedIndexChanged, which
                    // re-initialises resources and relabels the form. Nothing happens if the index
                    // is already the same.
                    case "ENG":
                        cbLanguage.SelectedIndex = 1;
                        break;
                    default:
                        cbLanguage.SelectedIndex = 0;
                        break;
                }

                return true;
            }
            return false;
        }

        //Load config
        private void btnLoadCfg_Click(object sender, EventArgs e)
        {
            if (LoadCfg())
            {
                WriteLog(ResourceProvider.GetString("CONFIGLOADSUCCESS"));
            }
            else
            {
                WriteLog(ResourceProvider.GetString("CONFIGLOADFAIL"));
            }
        }

        /// <summary>
        /// Built fresh from the controls on every InitWrappers call. The proxy password is passed
        /// as typed in the masked box, not in the form stored in parameters.
        /// </summary>
        private WebServiceSettings MakeWSSettingsFromGUI()
        {
            return new WebServiceSettings
            {
                ServiceEndPoint = tbServiceEndPoint.Text,
                ProxyAddress = tbProxyAddress.Text,
                ProxyPort = Convert.ToInt32(nudProxyPort.Value),
                isPreAuth = cbProxyPreAuth.Checked,
                isUseProxy = cbProxyAccess.Checked,
                isSystemCred = cbUseDefaultProxySettings.Checked,
                ProxyLogin = tbProxyLogin.Text,
                ProxyPassword = mtbProxyPassword.Text,
                UserDomain = tbProxyDomain.Text,
                isFix417 = cb417Fix.Checked
            };
        }

        private DigitalSignatureWrapperSettings MakeDSSettingsFromGUI()
        {
            // The serial number, store choice and repository certificate path all come straight
            // from the controls.
            return new DigitalSignatureWrapperSettings() { isUserCert = rbUserCert.Checked, RepoCertPath = tbRepoCertPath.Text, UserCertNum = tbCertNum.Text };
        }

        /// <summary>
        /// Returns false without initialising anything when registration is requested but no
        /// callback IP is selected. Otherwise the result of InitWrappersWithParameters is returned.
        /// </summary>
        private bool InitWrappers()
        {
            // Each changed group is torn down, and its flag cleared, before
            // InitWrappersWithParameters receives the current settings. Unchanged groups are left
            // as they are.
            if (isCryptoConfigChanged)
            {
                //обрабатываем SAPI wrapper
                processingModule.DeInitWrapper(WrapperType.DIGITAL_SIGNATURE);
                isCryptoConfigChanged = false;
            }
            if (isCallbackConfigChanged)
            {
                //обрабатываем callback wrapper
                processingModule.DeInitWrapper(WrapperType.CALLBACK_SERVICE);
                isCallbackConfigChanged = false;
            }
            if (isWebServiceConfigChanged)
            {
                //обрабатываем Web-Service wrapper
                processingModule.DeInitWrapper(WrapperType.WEB_SERVICE);
                isWebServiceConfigChanged = false;
            }

            //собираем обвязку для создания CallbackService
            if (cbCallbackIP.SelectedItem == null && cbRegisterCallback.Checked)
            {
                // Logged in the current language; the caller then aborts the run.
                WriteLog(ResourceProvider.GetString("CALLBACKIPEMPTY"));
                return false;
            }

            // The address is always built, even when it will not be registered. With registration off
            // and no IP selected, SelectedItem is null and the unused address has an empty host.
            string strCallbackAPIAddress = "http://" + Convert.ToString(cbCallbackIP.SelectedItem) + ":" + nudCallbackPort.Value.ToString() + @"/CallbackService.svc";
            return processingModule.InitWrappersWithParameters(MakeWSSettingsFromGUI(), MakeDSSettingsFromGUI(), cbRegisterCallback.Checked, strCallbackAPIAddress);
        }

        /// <summary>
        /// Unlike the automatic start, this does not disable any control, and the processing data
        /// is handed over before the wrappers are initialised.
        /// </summary>
        private void btnManualProcessing_Click(object sender, EventArgs e)
        {
            DoConfigSnapshotForMessageProcessing(false);
            //Настройки ядра обработки
            processingModule.InitProcessingWithParameters(processingData);
            if (!InitWrappers())
                return;
            //Запуск
            processingModule.StartManualProcessing();
        }

        //Save config
        private void btnWriteCfg_Click(object sender, EventArgs e)
        {
            // Receives the helper's message, which is not examined here.
            string strMessage = "None";
            parameters.InputDir = tbInput.Text;
            parameters.OutputDir = tbOutput.Text;
            parameters.SentDir = tbSent.Text;

            parameters.CertNum = tbCertNum.Text;
            parameters.EndPoint = tbServiceEndPoint.Text;
            parameters.TimerInterval = Convert.ToInt32(nudTimerInterval.Value);

            parameters.isUserCert = rbUserCert.Checked;
            // An empty encoding is stored when none is selected. On the next load, the constructor
            // then falls back to index 0.
            parameters.OutputFilesEncoding = cbEncodingOut.SelectedItem != null ? cbEncodingOut.SelectedItem.ToString() : "";
            parameters.InputFilesEncoding = cbEncodingIn.SelectedItem != null ? cbEncodingIn.SelectedItem.ToString() : "";
            parameters.RepositoryCertFile = tbRepoCertPath.Text;
            parameters.isDateRolling = cbDateChanger.Checked;
            parameters.isShowFileToClientBeforeProcessing = cbShowFileContentBeforeSend.Checked;
            parameters.isAuto100Request = cbAuto100Request.Checked;
            parameters.isMoveRejected = cbMoveRejectedToSent.Checked;
            //Proxy
            parameters.ProxyLogin = tbProxyLogin.Text;
            // The password is passed through the helper with true before storage. LoadCfg reverses
            // it with false.
            parameters.ProxyPassword = DigitalSignatureWrapper.SecureString2(mtbProxyPassword.Text, true, out strMessage);
            parameters.ProxyDomain = tbProxyDomain.Text;
            parameters.isProxyAccess = cbProxyAccess.Checked;
            parameters.isProxyPreAuth = cbProxyPreAuth.Checked;
            parameters.isUseDefaultProxySettings = cbUseDefaultProxySettings.Checked;
            parameters.ProxyAddress = tbProxyAddress.Text;
            parameters.ProxyPort = Convert.ToInt32(nudProxyPort.Value);
            parameters.isFix417Error = cb417Fix.Checked;

            //Callback Service
            parameters.isRegisterCallback = cbRegisterCallback.Checked;
            // An unselected IP is stored as an empty string. LoadCfg's SelectedItem assignment
            // cannot match that to a local address.
            parameters.callbackIPAddress = cbCallbackIP.SelectedItem != null ? cbCallbackIP.SelectedItem.ToString() : "";
            parameters.callbackPort = Convert.ToInt32(nudCallbackPort.Value);

            //Language
            if (cbLanguage.SelectedItem != null)
            {
                // When no language is selected, parameters.Language keeps whatever was loaded. An
                // unknown entry is saved as "RUS".
                switch (cbLanguage.SelectedItem.ToString())
                {
                    case "English":
                        parameters.Language = "ENG";
                        break;
                    case "Русский":
                        parameters.Language = "RUS";
                        break;
                    default:
                        parameters.Language = "RUS";
                        break;
                }
            }
           
            // The whole struct is written to the same path LoadCfg reads. Only the result is
            // logged, so a failed save leaves the GUI unchanged.
            if (Config.SaveConfig(parameters, Application.StartupPath + "\\config.xml"))
            {
                WriteLog(ResourceProvider.GetString("CONFIGSAVESUCCESS"));
            }
            else
            {
                WriteLog(ResourceProvider.GetString("CONFIGSAVEFAIL"));
            }
        }

        //write loglines
        private void WriteLog(string sLogData)
        {
            try
            {
                // All log writes go through this delegate so the text box is touched on the thread
                // that owns the form.
                MethodInvoker mi = delegate
                {
                    // Above 50000 lines, the box is emptied and a marker line is written first.
                    // Message 50001 therefore appears after "Log cleared..." in an otherwise empty
                    // log.
                    if (tbLog.Lines.Length > 50000)
                    {
                        tbLog.Clear();
                        tbLog.AppendText(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff ") + @"Log cleared due to 50000 messages limit." + Environment.NewLine);
                    }
                    tbLog.AppendText(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff ") + sLogData + Environment.NewLine);
                };
                // Invoke throws while the form has no window handle, as during the constructor's
                // config-load messages. Such lines are then written by the catch below.
                Invoke(mi);
            }
            catch
            {
                // Fallback that appends directly, with the same timestamp format, but without the
                // 50000-line check.
                tbLog.AppendText(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff ") + sLogData + Environment.NewLine);
            }
        }

        //form behavior
        private void btnSetRepoCert_Click(object sender, EventArgs e)
        {
            if (ofdCert.ShowDialog() == DialogResult.OK)
            {
                // Only an existing file is accepted. Otherwise the previous path stays.
                if (File.Exists(ofdCert.FileName))
                    tbRepoCertPath.Text = ofdCert.FileName;
            }
        }

        private void RepoFileClient_Resize(object sender, EventArgs e)
        {
            // Every resize puts the splitter back at 235. The setter throws when the form is too
            // small to honour it, so the try keeps a shrunk window from raising an error.
            try { scMain.SplitterDistance = 235; } catch { }
        }

        private void configMaybeChanged(object sender, EventArgs e)
        {
            // Controls without a Tag are ignored, so only controls tagged crypto, webservice or
            // callback raise flags.
            if (((Control)sender).Tag == null)
                return;
            switch (((Control)sender).Tag.ToString())
            {
                //установить флаг сброса services при изменении любых параметров, связанных с сертификатом
                case "crypto":
                    // Any crypto-tagged edit, even one reverted later, forces a signature-wrapper
                    // rebuild on the next run.
                    isCryptoConfigChanged = true;
                    break;
                //установить флаг сброса service при изменении любых параметров, связанных с подключением к WebService
                case "webservice":
                    isWebServiceConfigChanged = true;
                    break;
                //установить флаг сброса service при изменении любых параметров, связанных с подключением к Callback service
                case "callback":
                    isCallbackConfigChanged = true;
                    break;
                default:
                    break;
            }
        }

        //Использовать системные настройки прокси-сервера
        private void cbUseDefaultProxySettings_CheckedChanged(object sender, EventArgs e)
        {
            // The checkbox's own checked state drives the proxy fields. This runs even while a run
            // is active, but ManageButtons disables the checkbox during runs.
            ManageProxyControls(((CheckBox)sender).Checked);
            if (((CheckBox)sender).Checked)
            {
                // Each of these assignments fires configMaybeChanged for a webservice-tagged
                // control, if it changes anything.
                this.cbProxyAccess.Checked = true;
                this.cbProxyPreAuth.Checked = false;
            }
            // This checkbox's CheckedChanged is wired here instead of to configMaybeChanged, so
            // its own webservice flag is raised explicitly.
            configMaybeChanged(sender, e);
        }

        //реакция формы на чек-бокс
        private void cbShowFileContentBeforeSend_CheckedChanged(object sender, EventArgs e)
        {
            // Only the field is updated; runs read the checkbox through
            // DoConfigSnapshotForMessageProcessing.
            isShowBeforeSend = ((CheckBox)sender).Checked;
        }

        //disposing
        private void RepoFileClient_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close, including when a run is still active.
            processingModule.Finish();
        }

        private void btnGetOrganizationList_Click(object sender, EventArgs e)
        {
            // Without an output encoding, only a localised warning is logged and no request is
            // made.
            if (cbEncodingOut.SelectedItem == null)
            {
                WriteLog(FieldNotSet("SOURCEENCODING"));
                return;
            }
            byte[] message = Encoding.UTF8.GetBytes(@"GetAllOrganizationList");
            // The request body is the UTF-8 bytes of a fixed command. The time string names it;
            // for example, 14:03:07.123 gives "140307123". The output directory is normalised the
            // same way as for runs.
            processingModule.DoAutoRequest(message, this.cbEncodingOut.SelectedItem.ToString(), Config.GetFullDirectoryPath(tbOutput.Text), DateTime.Now.ToString("HHmmssfff"), "001");
        }

        private string FieldNotSet(string fieldName)
        {
            try
            {
                // Returns an empty string if either resource lookup or the formatting throws, so
                // callers never receive an exception from this method.
                return String.Format(ResourceProvider.GetString("FIELDNOTSET"), ResourceProvider.GetString(fieldName));
            }
            catch
            {
                return "";
            }
        }

        //Language Manage
        private void SetLanguage()
        {
            // The caption is replaced only when the resource exists, and the executing assembly's
            // version is appended in parentheses.
            if (!String.IsNullOrEmpty(ResourceProvider.GetString("MainFormCaption")))
                this.Text = ResourceProvider.GetString("MainFormCaption") + " (" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() + ")";
            foreach (TabPage page in tcMain.TabPages)
            {
                // Each tab page, and each of its direct child controls, is relabelled from the
                // resource whose key equals its Name. Missing keys keep the current text. Controls
                // outside the tab pages, such as tbLog, are not visited.
                if (!String.IsNullOrEmpty(ResourceProvider.GetString(page.Name)))
                    page.Text = ResourceProvider.GetString(page.Name);
                Control.ControlCollection controlCollection = page.Controls;
                for (int i = 0; i < controlCollection.Count; i++)
                {
                    if (!String.IsNullOrEmpty(ResourceProvider.GetString(controlCollection[i].Name)))
                        controlCollection[i].Text = ResourceProvider.GetString(controlCollection[i].Name);
                }
            }
            // The shared preview dialog is switched together with the main form.
            showData.SetLanguage();
        }

        private void cbLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            // "English" selects the English resources; any other entry selects Russian. Saving the
            // language is separate (btnWriteCfg_Click), so this choice lasts only until the next
            // restart unless it is saved.
            switch (cbLanguage.SelectedItem.ToString())
            {
                case "English":
                    ResourceProvider.Init("res_eng.resx");
                    break;
                default:
                    ResourceProvider.Init("res_rus.resx");
                    break;
            }
            SetLanguage();
        }

        #endregion

        
    }

}
