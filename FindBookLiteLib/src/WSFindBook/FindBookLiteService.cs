/*
 * A SOAP client proxy for a remote service. Each operation has a blocking method that calls Invoke
 * and casts the first result element, plus a Begin/End pair that runs the same operation
 * asynchronously. The name string passed to Invoke must match the C# method name, since Invoke
 * uses it to find that method's SOAP attributes. Requests go to Url, which the constructor sets to
 * a default endpoint that callers can replace before calling.
 */
namespace FindBookLiteLib.WSFindBook
{
    using System;
    using System.Diagnostics;
    using System.Xml.Serialization;

    using System.Web.Services;
    using System.Web.Services.Protocols;
    /// <summary>
    /// Registers object[] with the XML serializer so that arrays can appear inside the untyped
    /// object[] that GetImageURL returns.
    /// </summary>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(object[]))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="FindBookLiteServiceSoap", Namespace="http://tempuri.org/")]
    public class FindBookLiteService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Change Url after construction to reach a different server; every call reads it at
        /// request time.
        /// </summary>
        public FindBookLiteService() {
            this.Url = "http://localhost/PostManWSResource/FindBookLiteService.asmx";
        }
        
        /// <summary>
        /// Uses wrapped literal style: the request body is one element named after the operation,
        /// with a child per parameter named after the C# parameter, so renaming ISBN changes the
        /// message. The base64 response is decoded into the returned byte array.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetBookDetailBaseBinary", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetBookDetailBaseBinary(string ISBN) {
            object[] results = this.Invoke("GetBookDetailBaseBinary", new object[] {
                        ISBN});
            // results[0] is the return value; out or ref parameters would follow it, and this
            // method has none.
            return ((byte[])(results[0]));
        }
        
        /// <summary>
        /// Starts the call without blocking; callback runs when it finishes and asyncState comes
        /// back through the IAsyncResult. Pass that IAsyncResult to the matching End method, which
        /// waits if needed and rethrows any failure from the call.
        /// </summary>
        public System.IAsyncResult BeginGetBookDetailBaseBinary(string ISBN, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetBookDetailBaseBinary", new object[] {
                        ISBN}, callback, asyncState);
        }
        
        public byte[] EndGetBookDetailBaseBinary(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((byte[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetBookDetailBinary", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetBookDetailBinary(string isbnCode) {
            object[] results = this.Invoke("GetBookDetailBinary", new object[] {
                        isbnCode});
            return ((byte[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetBookDetailBinary(string isbnCode, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetBookDetailBinary", new object[] {
                        isbnCode}, callback, asyncState);
        }
        
        public byte[] EndGetBookDetailBinary(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((byte[])(results[0]));
        }
        
        /// <summary>
        /// Returns plain text, so unlike the binary operations its return value carries no base64
        /// DataType.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetToday66List_v2", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetToday66List_v2(int pageIndex) {
            object[] results = this.Invoke("GetToday66List_v2", new object[] {
                        pageIndex});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetToday66List_v2(int pageIndex, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetToday66List_v2", new object[] {
                        pageIndex}, callback, asyncState);
        }
        
        public string EndGetToday66List_v2(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetToday66ListBinary", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetToday66ListBinary(string today, int pageIndex) {
            // Arguments go in declaration order, today then pageIndex, because Invoke pairs them
            // with parameters by position.
            object[] results = this.Invoke("GetToday66ListBinary", new object[] {
                        today,
                        pageIndex});
            return ((byte[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetToday66ListBinary(string today, int pageIndex, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetToday66ListBinary", new object[] {
                        today,
                        pageIndex}, callback, asyncState);
        }
        
        public byte[] EndGetToday66ListBinary(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((byte[])(results[0]));
        }
        
        /// <summary>
        /// The string array is sent as a list of elements, and the reply is an untyped object[]
        /// whose element types depend on the service.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetImageURL", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public object[] GetImageURL(string[] isbnList) {
            object[] results = this.Invoke("GetImageURL", new object[] {
                        isbnList});
            return ((object[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetImageURL(string[] isbnList, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetImageURL", new object[] {
                        isbnList}, callback, asyncState);
        }
        
        public object[] EndGetImageURL(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((object[])(results[0]));
        }
    }
}
