/*
 * Client proxy for a SOAP production web service, built on SoapHttpClientProtocol. Each remote
 * operation comes in three forms: a blocking call, a Begin call that starts the request and
 * returns an IAsyncResult, and an End call that takes that IAsyncResult and yields the reply. The
 * blocking and End methods both read the reply from the first slot of the result array and cast it
 * to the operation's return type. The endpoint comes from configuration when the instance is built
 * and can be changed through Url before any call.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace MILEDEX.ServiceGUI_Rennodex.cmawebservices2 {
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ProductionService_RennodexNGSoap", Namespace="http://www.vendor.example/webservices/RennodexNG/production")]
    public class ProductionService_RennodexNG : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public ProductionService_RennodexNG() {
            // The appSettings key ProductionWebService names the endpoint; without it every
            // instance starts with this fixed one.
            this.Url = System.Configuration.ConfigurationManager.AppSettings["ProductionWebService"] ?? "http://webservices.example/Production_WS/ProductionWS_RENNODEX_II/Production.asmx";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/webservices/RennodexNG/production/ProductionActive", RequestNamespace="http://www.vendor.example/webservices/RennodexNG/production", ResponseNamespace="http://www.vendor.example/webservices/RennodexNG/production", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool ProductionActive() {
            // Invoke sends the request under the operation name with an empty argument array and
            // blocks until the reply arrives; a SOAP fault is raised as an exception rather than
            // returned.
            object[] results = this.Invoke("ProductionActive", new object[0]);
            // Slot 0 holds the unwrapped return element, cast to the declared bool.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginProductionActive(System.AsyncCallback callback, object asyncState) {
            // Returns at once; callback runs when the reply is in, and asyncState is handed back
            // through the IAsyncResult for the caller's use.
            return this.BeginInvoke("ProductionActive", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndProductionActive(System.IAsyncResult asyncResult) {
            // Must receive the IAsyncResult from BeginProductionActive; it blocks if the reply has
            // not yet come and rethrows any error from the call.
            object[] results = this.EndInvoke(asyncResult);
            // As in the blocking form, the first slot is cast to bool.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/webservices/RennodexNG/production/GetTime", RequestNamespace="http://www.vendor.example/webservices/RennodexNG/production", ResponseNamespace="http://www.vendor.example/webservices/RennodexNG/production", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.DateTime GetTime() {
            // This operation returns a DateTime, and the value comes from the remote side rather
            // than the local clock.
            object[] results = this.Invoke("GetTime", new object[0]);
            return ((System.DateTime)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetTime(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetTime", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public System.DateTime EndGetTime(System.IAsyncResult asyncResult) {
            // Pair only with the IAsyncResult returned by BeginGetTime.
            object[] results = this.EndInvoke(asyncResult);
            return ((System.DateTime)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/webservices/RennodexNG/production/GetMachineIdentifier", RequestNamespace="http://www.vendor.example/webservices/RennodexNG/production", ResponseNamespace="http://www.vendor.example/webservices/RennodexNG/production", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetMachineIdentifier(string serialNo) {
            // The serial number is the sole argument, packed into a one-element array in the order
            // the service expects.
            object[] results = this.Invoke("GetMachineIdentifier", new object[] {
                        serialNo});
            // A null reply stays null after the string cast, so callers should allow for it.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetMachineIdentifier(string serialNo, System.AsyncCallback callback, object asyncState) {
            // serialNo travels in the argument array the same way as in the blocking call;
            // callback and asyncState are passed through untouched.
            return this.BeginInvoke("GetMachineIdentifier", new object[] {
                        serialNo}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndGetMachineIdentifier(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/webservices/RennodexNG/production/UploadDBPart", RequestNamespace="http://www.vendor.example/webservices/RennodexNG/production", ResponseNamespace="http://www.vendor.example/webservices/RennodexNG/production", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string UploadDBPart([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] xmlArray) {
            // The byte array is sent base64 encoded, because the XmlElement attribute on the
            // parameter sets that schema type.
            object[] results = this.Invoke("UploadDBPart", new object[] {
                        xmlArray});
            // The reply is a string, and the proxy does not interpret it.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUploadDBPart(byte[] xmlArray, System.AsyncCallback callback, object asyncState) {
            // BeginInvoke looks up the operation by name, so the base64 setting declared on the
            // blocking UploadDBPart also governs this call.
            return this.BeginInvoke("UploadDBPart", new object[] {
                        xmlArray}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndUploadDBPart(System.IAsyncResult asyncResult) {
            // Hands back the reply string from the upload started by BeginUploadDBPart.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/webservices/RennodexNG/production/CheckIfMachineIsSubmitted", RequestNamespace="http://www.vendor.example/webservices/RennodexNG/production", ResponseNamespace="http://www.vendor.example/webservices/RennodexNG/production", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string CheckIfMachineIsSubmitted(string serialNo) {
            // Takes the serial number like GetMachineIdentifier but calls a separate operation;
            // its string reply is returned as is.
            object[] results = this.Invoke("CheckIfMachineIsSubmitted", new object[] {
                        serialNo});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCheckIfMachineIsSubmitted(string serialNo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CheckIfMachineIsSubmitted", new object[] {
                        serialNo}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndCheckIfMachineIsSubmitted(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Returns the same string the blocking CheckIfMachineIsSubmitted would have returned.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/webservices/RennodexNG/production/DebugWriteError", RequestNamespace="http://www.vendor.example/webservices/RennodexNG/production", ResponseNamespace="http://www.vendor.example/webservices/RennodexNG/production", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DebugWriteError(string errorLine) {
            // There is no return value, so the result array from Invoke is ignored, but the call
            // still blocks for the reply and throws on a fault.
            this.Invoke("DebugWriteError", new object[] {
                        errorLine});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDebugWriteError(string errorLine, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DebugWriteError", new object[] {
                        errorLine}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndDebugWriteError(System.IAsyncResult asyncResult) {
            // Still needed after BeginDebugWriteError to finish the call and surface any error,
            // even though nothing is returned.
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/webservices/RennodexNG/production/TestSave", RequestNamespace="http://www.vendor.example/webservices/RennodexNG/production", ResponseNamespace="http://www.vendor.example/webservices/RennodexNG/production", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string TestSave(string testSerial) {
            // testSerial is the only argument, and the reply string is returned unchanged.
            object[] results = this.Invoke("TestSave", new object[] {
                        testSerial});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginTestSave(string testSerial, System.AsyncCallback callback, object asyncState) {
            // testSerial, callback and asyncState go straight to BeginInvoke, as in the other
            // Begin methods.
            return this.BeginInvoke("TestSave", new object[] {
                        testSerial}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndTestSave(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
    }
}
