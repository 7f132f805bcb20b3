namespace RepoFileClient.WebReference {
    using System.ComponentModel;
    using System.Xml.Serialization;
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="BasicHttpBinding_IRepositoryService", Namespace="http://tempuri.org/")]
    public partial class RepositoryService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public RepositoryService() {
            this.Url = global::RepoFileClient.Properties.Settings.Default.RepoFileClient_WebReference_RepositoryService;
        }
        
        /// <remarks/>
        [SoapDocumentMethodAttribute("http://tempuri.org/IRepositoryService/SaveSignedFpml", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: XmlElementAttribute(IsNullable=true)]
        public string SaveSignedFpml([XmlElementAttribute(IsNullable=true)] string callbackUrl, [XmlElementAttribute(DataType="base64Binary", IsNullable=true)] byte[] data) {
            object[] results = this.Invoke("SaveSignedFpml", new object[] {
                        callbackUrl,
                        data});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [SoapDocumentMethodAttribute("http://tempuri.org/IRepositoryService/GetAllOrganizationsXml", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: XmlElementAttribute(IsNullable=true)]
        public string GetAllOrganizationsXml([XmlElementAttribute(DataType="base64Binary", IsNullable=true)] byte[] data) {
            object[] results = this.Invoke("GetAllOrganizationsXml", new object[] {
                        data});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [SoapDocumentMethodAttribute("http://tempuri.org/IRepositoryService/GetMessageInfoByID", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: XmlElementAttribute(IsNullable=true)]
        public string GetMessageInfoByID([XmlElementAttribute(DataType="base64Binary", IsNullable=true)] byte[] data, int type, [XmlIgnoreAttribute()] bool typeSpecified) {
            object[] results = this.Invoke("GetMessageInfoByID", new object[] {
                        data,
                        type,
                        typeSpecified});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [SoapDocumentMethodAttribute("http://tempuri.org/IRepositoryService/GetStatement", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: XmlElementAttribute(IsNullable=true)]
        public string GetStatement([XmlElementAttribute(DataType="base64Binary", IsNullable=true)] byte[] data) {
            object[] results = this.Invoke("GetStatement", new object[] {
                        data});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [SoapDocumentMethodAttribute("http://tempuri.org/IRepositoryService/GetStatusByNumDoc", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: XmlElementAttribute(IsNullable=true)]
        public string GetStatusByNumDoc([XmlElementAttribute(DataType="base64Binary", IsNullable=true)] byte[] data) {
            object[] results = this.Invoke("GetStatusByNumDoc", new object[] {
                        data});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [SoapDocumentMethodAttribute("http://tempuri.org/IRepositoryService/GetStatusErrorMsgByID", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: XmlElementAttribute(IsNullable=true)]
        public string GetStatusErrorMsgByID([XmlElementAttribute(DataType="base64Binary", IsNullable=true)] byte[] data) {
            object[] results = this.Invoke("GetStatusErrorMsgByID", new object[] {
                        data});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [SoapDocumentMethodAttribute("http://tempuri.org/IRepositoryService/GetXmlMessages", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: XmlArrayAttribute(IsNullable=true)]
        [return: XmlArrayItemAttribute(DataType="base64Binary", Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays")]
        public byte[][] GetXmlMessages([XmlElementAttribute(DataType="base64Binary", IsNullable=true)] byte[] data, System.DateTime start, [XmlIgnoreAttribute()] bool startSpecified, System.DateTime end, [XmlIgnoreAttribute()] bool endSpecified, [XmlElementAttribute(IsNullable=true)] string code) {
            object[] results = this.Invoke("GetXmlMessages", new object[] {
                        data,
                        start,
                        startSpecified,
                        end,
                        endSpecified,
                        code});
            return ((byte[][])(results[0]));
        }
    }
    
    /// <remarks/>
    public partial class GetAllOrganizationsXmlCompletedEventArgs : AsyncCompletedEventArgs {
        internal GetAllOrganizationsXmlCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    
    /// <remarks/>
    public partial class GetMessageInfoByIDCompletedEventArgs : AsyncCompletedEventArgs {
        internal GetMessageInfoByIDCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    
    /// <remarks/>
    public partial class GetStatementCompletedEventArgs : AsyncCompletedEventArgs {
        internal GetStatementCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    
    /// <remarks/>
    public partial class GetStatusByNumDocCompletedEventArgs : AsyncCompletedEventArgs {
        internal GetStatusByNumDocCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    
    /// <remarks/>
    public partial class GetStatusErrorMsgByIDCompletedEventArgs : AsyncCompletedEventArgs {
        internal GetStatusErrorMsgByIDCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    
    /// <remarks/>
    public partial class GetXmlMessagesCompletedEventArgs : AsyncCompletedEventArgs {
        internal GetXmlMessagesCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    
    /// <remarks/>
    public partial class SaveFpmlWithSignCompletedEventArgs : AsyncCompletedEventArgs {
        internal SaveFpmlWithSignCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    
    /// <remarks/>
    public partial class SaveSignedFpmlCompletedEventArgs : AsyncCompletedEventArgs {
        internal SaveSignedFpmlCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    
    /// <remarks/>
    public partial class SaveSignedXmlCompletedEventArgs : AsyncCompletedEventArgs {
        internal SaveSignedXmlCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
    
    /// <remarks/>
    public partial class SaveXmlWithSignCompletedEventArgs : AsyncCompletedEventArgs {
        internal SaveXmlWithSignCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
}
