// Client proxy for the shop and sign-in web service, in the form Mono's wsdl tool writes, kept to the calls the app makes.
namespace flash.yadservice {
    using System;
    using System.ComponentModel;
    using System.Threading;
    using System.Web.Services;
    using System.Web.Services.Protocols;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [WebServiceBindingAttribute(Name="BasicHttpBinding_WebService_soap", Namespace="http://tempuri.org/")]
    public partial class WebService : SoapHttpClientProtocol {

        /// <summary>The backend's base URL: FLASH_SERVER_URL, read once, else the local replacement server.</summary>
        public static string BaseUrl = Environment.GetEnvironmentVariable("FLASH_SERVER_URL") ?? "http://localhost:5080";

        public WebService() {
            this.Url = BaseUrl + "/WebService.asmx";
        }

        [SoapDocumentMethodAttribute("http://tempuri.org/WebService/generateSMSCodeAndSend", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public sessionInfo generateSMSCodeAndSend(string apiKey, string phone, string deviceId, deviceType type) {
            object[] results = this.Invoke("generateSMSCodeAndSend", new object[] {apiKey, phone, deviceId, type});
            return ((sessionInfo)(results[0]));
        }

        private SendOrPostCallback generateSMSCodeAndSendOperationCompleted;

        public event generateSMSCodeAndSendCompletedEventHandler generateSMSCodeAndSendCompleted;

        public void generateSMSCodeAndSendAsync(string apiKey, string phone, string deviceId, deviceType type) {
            if ((this.generateSMSCodeAndSendOperationCompleted == null)) {
                this.generateSMSCodeAndSendOperationCompleted = new SendOrPostCallback(this.OngenerateSMSCodeAndSendOperationCompleted);
            }
            this.InvokeAsync("generateSMSCodeAndSend", new object[] {apiKey, phone, deviceId, type}, this.generateSMSCodeAndSendOperationCompleted, null);
        }

        private void OngenerateSMSCodeAndSendOperationCompleted(object arg) {
            if ((this.generateSMSCodeAndSendCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.generateSMSCodeAndSendCompleted(this, new generateSMSCodeAndSendCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethodAttribute("http://tempuri.org/WebService/activeSession", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public activeReport activeSession(string apiKey, string token, string deviceId, int code) {
            object[] results = this.Invoke("activeSession", new object[] {apiKey, token, deviceId, code});
            return ((activeReport)(results[0]));
        }

        private SendOrPostCallback activeSessionOperationCompleted;

        public event activeSessionCompletedEventHandler activeSessionCompleted;

        public void activeSessionAsync(string apiKey, string token, string deviceId, int code) {
            if ((this.activeSessionOperationCompleted == null)) {
                this.activeSessionOperationCompleted = new SendOrPostCallback(this.OnactiveSessionOperationCompleted);
            }
            this.InvokeAsync("activeSession", new object[] {apiKey, token, deviceId, code}, this.activeSessionOperationCompleted, null);
        }

        private void OnactiveSessionOperationCompleted(object arg) {
            if ((this.activeSessionCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.activeSessionCompleted(this, new activeSessionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethodAttribute("http://tempuri.org/WebService/registerUser", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public bool registerUser(string apiKey, string token, string deviceId, string name, string email, string inviteCode, grade grade, field field, gender gender) {
            object[] results = this.Invoke("registerUser", new object[] {apiKey, token, deviceId, name, email, inviteCode, grade, field, gender});
            return ((bool)(results[0]));
        }

        private SendOrPostCallback registerUserOperationCompleted;

        public event registerUserCompletedEventHandler registerUserCompleted;

        public void registerUserAsync(string apiKey, string token, string deviceId, string name, string email, string inviteCode, grade grade, field field, gender gender) {
            if ((this.registerUserOperationCompleted == null)) {
                this.registerUserOperationCompleted = new SendOrPostCallback(this.OnregisterUserOperationCompleted);
            }
            this.InvokeAsync("registerUser", new object[] {apiKey, token, deviceId, name, email, inviteCode, grade, field, gender}, this.registerUserOperationCompleted, null);
        }

        private void OnregisterUserOperationCompleted(object arg) {
            if ((this.registerUserCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.registerUserCompleted(this, new registerUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethodAttribute("http://tempuri.org/WebService/getName", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string getName(string apiKey, int sessionId, string deviceId, string token) {
            object[] results = this.Invoke("getName", new object[] {apiKey, sessionId, deviceId, token});
            return ((string)(results[0]));
        }

        [SoapDocumentMethodAttribute("http://tempuri.org/WebService/getBaskets", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public basket[] getBaskets(string requestToken) {
            object[] results = this.Invoke("getBaskets", new object[] {requestToken});
            return ((basket[])(results[0]));
        }

        private SendOrPostCallback getBasketsOperationCompleted;

        public event getBasketsCompletedEventHandler getBasketsCompleted;

        public void getBasketsAsync(string requestToken) {
            if ((this.getBasketsOperationCompleted == null)) {
                this.getBasketsOperationCompleted = new SendOrPostCallback(this.OngetBasketsOperationCompleted);
            }
            this.InvokeAsync("getBaskets", new object[] {requestToken}, this.getBasketsOperationCompleted, null);
        }

        private void OngetBasketsOperationCompleted(object arg) {
            if ((this.getBasketsCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.getBasketsCompleted(this, new getBasketsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethodAttribute("http://tempuri.org/WebService/getPkgsByBasketId", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public pack[] getPkgsByBasketId(string requestToken, int basketId) {
            object[] results = this.Invoke("getPkgsByBasketId", new object[] {requestToken, basketId});
            return ((pack[])(results[0]));
        }

        [SoapDocumentMethodAttribute("http://tempuri.org/WebService/checkForUpdate", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public updateInfo checkForUpdate(string requestToken, int versionCode) {
            object[] results = this.Invoke("checkForUpdate", new object[] {requestToken, versionCode});
            return ((updateInfo)(results[0]));
        }

        private SendOrPostCallback checkForUpdateOperationCompleted;

        public event checkForUpdateCompletedEventHandler checkForUpdateCompleted;

        public void checkForUpdateAsync(string requestToken, int versionCode) {
            this.checkForUpdateAsync(requestToken, versionCode, null);
        }

        public void checkForUpdateAsync(string requestToken, int versionCode, object userState) {
            if ((this.checkForUpdateOperationCompleted == null)) {
                this.checkForUpdateOperationCompleted = new SendOrPostCallback(this.OncheckForUpdateOperationCompleted);
            }
            this.InvokeAsync("checkForUpdate", new object[] {requestToken, versionCode}, this.checkForUpdateOperationCompleted, userState);
        }

        private void OncheckForUpdateOperationCompleted(object arg) {
            if ((this.checkForUpdateCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.checkForUpdateCompleted(this, new checkForUpdateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethodAttribute("http://tempuri.org/WebService/getGroupsByParrentId", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public group[] getGroupsByParrentId(string apiKey, int parrentId) {
            object[] results = this.Invoke("getGroupsByParrentId", new object[] {apiKey, parrentId});
            return ((group[])(results[0]));
        }

        private SendOrPostCallback getGroupsByParrentIdOperationCompleted;

        public event getGroupsByParrentIdCompletedEventHandler getGroupsByParrentIdCompleted;

        public void getGroupsByParrentIdAsync(string apiKey, int parrentId) {
            if ((this.getGroupsByParrentIdOperationCompleted == null)) {
                this.getGroupsByParrentIdOperationCompleted = new SendOrPostCallback(this.OngetGroupsByParrentIdOperationCompleted);
            }
            this.InvokeAsync("getGroupsByParrentId", new object[] {apiKey, parrentId}, this.getGroupsByParrentIdOperationCompleted, null);
        }

        private void OngetGroupsByParrentIdOperationCompleted(object arg) {
            if ((this.getGroupsByParrentIdCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.getGroupsByParrentIdCompleted(this, new getGroupsByParrentIdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethodAttribute("http://tempuri.org/WebService/getPackagesByGroupId", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public pack[] getPackagesByGroupId(string apiKey, int groupId) {
            object[] results = this.Invoke("getPackagesByGroupId", new object[] {apiKey, groupId});
            return ((pack[])(results[0]));
        }

        private SendOrPostCallback getPackagesByGroupIdOperationCompleted;

        public event getPackagesByGroupIdCompletedEventHandler getPackagesByGroupIdCompleted;

        public void getPackagesByGroupIdAsync(string apiKey, int groupId) {
            if ((this.getPackagesByGroupIdOperationCompleted == null)) {
                this.getPackagesByGroupIdOperationCompleted = new SendOrPostCallback(this.OngetPackagesByGroupIdOperationCompleted);
            }
            this.InvokeAsync("getPackagesByGroupId", new object[] {apiKey, groupId}, this.getPackagesByGroupIdOperationCompleted, null);
        }

        private void OngetPackagesByGroupIdOperationCompleted(object arg) {
            if ((this.getPackagesByGroupIdCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.getPackagesByGroupIdCompleted(this, new getPackagesByGroupIdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethodAttribute("http://tempuri.org/WebService/searchAQuery", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public pack[] searchAQuery(string apiKey, string query) {
            object[] results = this.Invoke("searchAQuery", new object[] {apiKey, query});
            return ((pack[])(results[0]));
        }

        private SendOrPostCallback searchAQueryOperationCompleted;

        public event searchAQueryCompletedEventHandler searchAQueryCompleted;

        public void searchAQueryAsync(string apiKey, string query) {
            if ((this.searchAQueryOperationCompleted == null)) {
                this.searchAQueryOperationCompleted = new SendOrPostCallback(this.OnsearchAQueryOperationCompleted);
            }
            this.InvokeAsync("searchAQuery", new object[] {apiKey, query}, this.searchAQueryOperationCompleted, null);
        }

        private void OnsearchAQueryOperationCompleted(object arg) {
            if ((this.searchAQueryCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.searchAQueryCompleted(this, new searchAQueryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethodAttribute("http://tempuri.org/WebService/getOwnedPackages", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public pack[] getOwnedPackages(string apiKey, int sessionId, string deviceId, string token) {
            object[] results = this.Invoke("getOwnedPackages", new object[] {apiKey, sessionId, deviceId, token});
            return ((pack[])(results[0]));
        }

        private SendOrPostCallback getOwnedPackagesOperationCompleted;

        public event getOwnedPackagesCompletedEventHandler getOwnedPackagesCompleted;

        public void getOwnedPackagesAsync(string apiKey, int sessionId, string deviceId, string token) {
            if ((this.getOwnedPackagesOperationCompleted == null)) {
                this.getOwnedPackagesOperationCompleted = new SendOrPostCallback(this.OngetOwnedPackagesOperationCompleted);
            }
            this.InvokeAsync("getOwnedPackages", new object[] {apiKey, sessionId, deviceId, token}, this.getOwnedPackagesOperationCompleted, null);
        }

        private void OngetOwnedPackagesOperationCompleted(object arg) {
            if ((this.getOwnedPackagesCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.getOwnedPackagesCompleted(this, new getOwnedPackagesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethodAttribute("http://tempuri.org/WebService/getBalance", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public int getBalance(string apiKey, int sessionId, string deviceId, string token) {
            object[] results = this.Invoke("getBalance", new object[] {apiKey, sessionId, deviceId, token});
            return ((int)(results[0]));
        }

        private SendOrPostCallback getBalanceOperationCompleted;

        public event getBalanceCompletedEventHandler getBalanceCompleted;

        public void getBalanceAsync(string apiKey, int sessionId, string deviceId, string token) {
            if ((this.getBalanceOperationCompleted == null)) {
                this.getBalanceOperationCompleted = new SendOrPostCallback(this.OngetBalanceOperationCompleted);
            }
            this.InvokeAsync("getBalance", new object[] {apiKey, sessionId, deviceId, token}, this.getBalanceOperationCompleted, null);
        }

        private void OngetBalanceOperationCompleted(object arg) {
            if ((this.getBalanceCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.getBalanceCompleted(this, new getBalanceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethodAttribute("http://tempuri.org/WebService/usePromotionCode", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string usePromotionCode(string apiKey, int sessionId, string deviceId, string token, string code) {
            object[] results = this.Invoke("usePromotionCode", new object[] {apiKey, sessionId, deviceId, token, code});
            return ((string)(results[0]));
        }

        private SendOrPostCallback usePromotionCodeOperationCompleted;

        public event usePromotionCodeCompletedEventHandler usePromotionCodeCompleted;

        public void usePromotionCodeAsync(string apiKey, int sessionId, string deviceId, string token, string code) {
            if ((this.usePromotionCodeOperationCompleted == null)) {
                this.usePromotionCodeOperationCompleted = new SendOrPostCallback(this.OnusePromotionCodeOperationCompleted);
            }
            this.InvokeAsync("usePromotionCode", new object[] {apiKey, sessionId, deviceId, token, code}, this.usePromotionCodeOperationCompleted, null);
        }

        private void OnusePromotionCodeOperationCompleted(object arg) {
            if ((this.usePromotionCodeCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.usePromotionCodeCompleted(this, new usePromotionCodeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethodAttribute("http://tempuri.org/WebService/generatePayload", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string generatePayload(string apiKey, int sessionId, string deviceId, string token, int amount) {
            object[] results = this.Invoke("generatePayload", new object[] {apiKey, sessionId, deviceId, token, amount});
            return ((string)(results[0]));
        }

        private SendOrPostCallback generatePayloadOperationCompleted;

        public event generatePayloadCompletedEventHandler generatePayloadCompleted;

        public void generatePayloadAsync(string apiKey, int sessionId, string deviceId, string token, int amount) {
            if ((this.generatePayloadOperationCompleted == null)) {
                this.generatePayloadOperationCompleted = new SendOrPostCallback(this.OngeneratePayloadOperationCompleted);
            }
            this.InvokeAsync("generatePayload", new object[] {apiKey, sessionId, deviceId, token, amount}, this.generatePayloadOperationCompleted, null);
        }

        private void OngeneratePayloadOperationCompleted(object arg) {
            if ((this.generatePayloadCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.generatePayloadCompleted(this, new generatePayloadCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethodAttribute("http://tempuri.org/WebService/bazzarChargeWallet", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public bool bazzarChargeWallet(string apiKey, int sessionId, string deviceId, string token, string purchaseToken, string payload) {
            object[] results = this.Invoke("bazzarChargeWallet", new object[] {apiKey, sessionId, deviceId, token, purchaseToken, payload});
            return ((bool)(results[0]));
        }

        private SendOrPostCallback bazzarChargeWalletOperationCompleted;

        public event bazzarChargeWalletCompletedEventHandler bazzarChargeWalletCompleted;

        public void bazzarChargeWalletAsync(string apiKey, int sessionId, string deviceId, string token, string purchaseToken, string payload) {
            if ((this.bazzarChargeWalletOperationCompleted == null)) {
                this.bazzarChargeWalletOperationCompleted = new SendOrPostCallback(this.OnbazzarChargeWalletOperationCompleted);
            }
            this.InvokeAsync("bazzarChargeWallet", new object[] {apiKey, sessionId, deviceId, token, purchaseToken, payload}, this.bazzarChargeWalletOperationCompleted, null);
        }

        private void OnbazzarChargeWalletOperationCompleted(object arg) {
            if ((this.bazzarChargeWalletCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.bazzarChargeWalletCompleted(this, new bazzarChargeWalletCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethodAttribute("http://tempuri.org/WebService/getCommentsByPackId", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public comment[] getCommentsByPackId(string apiKey, int packId) {
            object[] results = this.Invoke("getCommentsByPackId", new object[] {apiKey, packId});
            return ((comment[])(results[0]));
        }

        private SendOrPostCallback getCommentsByPackIdOperationCompleted;

        public event getCommentsByPackIdCompletedEventHandler getCommentsByPackIdCompleted;

        public void getCommentsByPackIdAsync(string apiKey, int packId) {
            if ((this.getCommentsByPackIdOperationCompleted == null)) {
                this.getCommentsByPackIdOperationCompleted = new SendOrPostCallback(this.OngetCommentsByPackIdOperationCompleted);
            }
            this.InvokeAsync("getCommentsByPackId", new object[] {apiKey, packId}, this.getCommentsByPackIdOperationCompleted, null);
        }

        private void OngetCommentsByPackIdOperationCompleted(object arg) {
            if ((this.getCommentsByPackIdCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.getCommentsByPackIdCompleted(this, new getCommentsByPackIdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethodAttribute("http://tempuri.org/WebService/buyPackage", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public string buyPackage(string apiKey, int sessionId, string deviceId, string token, int packId) {
            object[] results = this.Invoke("buyPackage", new object[] {apiKey, sessionId, deviceId, token, packId});
            return ((string)(results[0]));
        }

        private SendOrPostCallback buyPackageOperationCompleted;

        public event buyPackageCompletedEventHandler buyPackageCompleted;

        public void buyPackageAsync(string apiKey, int sessionId, string deviceId, string token, int packId) {
            if ((this.buyPackageOperationCompleted == null)) {
                this.buyPackageOperationCompleted = new SendOrPostCallback(this.OnbuyPackageOperationCompleted);
            }
            this.InvokeAsync("buyPackage", new object[] {apiKey, sessionId, deviceId, token, packId}, this.buyPackageOperationCompleted, null);
        }

        private void OnbuyPackageOperationCompleted(object arg) {
            if ((this.buyPackageCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.buyPackageCompleted(this, new buyPackageCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethodAttribute("http://tempuri.org/WebService/downloadPackage", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public byte[] downloadPackage(string apiKey, int sessionId, string deviceId, string token, int packId) {
            object[] results = this.Invoke("downloadPackage", new object[] {apiKey, sessionId, deviceId, token, packId});
            return ((byte[])(results[0]));
        }

        private SendOrPostCallback downloadPackageOperationCompleted;

        public event downloadPackageCompletedEventHandler downloadPackageCompleted;

        public void downloadPackageAsync(string apiKey, int sessionId, string deviceId, string token, int packId) {
            if ((this.downloadPackageOperationCompleted == null)) {
                this.downloadPackageOperationCompleted = new SendOrPostCallback(this.OndownloadPackageOperationCompleted);
            }
            this.InvokeAsync("downloadPackage", new object[] {apiKey, sessionId, deviceId, token, packId}, this.downloadPackageOperationCompleted, null);
        }

        private void OndownloadPackageOperationCompleted(object arg) {
            if ((this.downloadPackageCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.downloadPackageCompleted(this, new downloadPackageCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [SoapDocumentMethodAttribute("http://tempuri.org/WebService/getSamplePic", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public byte[] getSamplePic(string apiKey, int packId, int index) {
            object[] results = this.Invoke("getSamplePic", new object[] {apiKey, packId, index});
            return ((byte[])(results[0]));
        }

        private SendOrPostCallback getSamplePicOperationCompleted;

        public event getSamplePicCompletedEventHandler getSamplePicCompleted;

        public void getSamplePicAsync(string apiKey, int packId, int index) {
            if ((this.getSamplePicOperationCompleted == null)) {
                this.getSamplePicOperationCompleted = new SendOrPostCallback(this.OngetSamplePicOperationCompleted);
            }
            this.InvokeAsync("getSamplePic", new object[] {apiKey, packId, index}, this.getSamplePicOperationCompleted, null);
        }

        private void OngetSamplePicOperationCompleted(object arg) {
            if ((this.getSamplePicCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.getSamplePicCompleted(this, new getSamplePicCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }

    public delegate void generateSMSCodeAndSendCompletedEventHandler(object sender, generateSMSCodeAndSendCompletedEventArgs e);

    public partial class generateSMSCodeAndSendCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal generateSMSCodeAndSendCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public sessionInfo Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((sessionInfo)(this.results[0]));
            }
        }
    }

    public delegate void activeSessionCompletedEventHandler(object sender, activeSessionCompletedEventArgs e);

    public partial class activeSessionCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal activeSessionCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public activeReport Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((activeReport)(this.results[0]));
            }
        }
    }

    public delegate void registerUserCompletedEventHandler(object sender, registerUserCompletedEventArgs e);

    public partial class registerUserCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal registerUserCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }

    public delegate void getBasketsCompletedEventHandler(object sender, getBasketsCompletedEventArgs e);

    public partial class getBasketsCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal getBasketsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public basket[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((basket[])(this.results[0]));
            }
        }
    }

    public delegate void checkForUpdateCompletedEventHandler(object sender, checkForUpdateCompletedEventArgs e);

    public partial class checkForUpdateCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal checkForUpdateCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public updateInfo Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((updateInfo)(this.results[0]));
            }
        }
    }

    public delegate void getGroupsByParrentIdCompletedEventHandler(object sender, getGroupsByParrentIdCompletedEventArgs e);

    public partial class getGroupsByParrentIdCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal getGroupsByParrentIdCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public group[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((group[])(this.results[0]));
            }
        }
    }

    public delegate void getPackagesByGroupIdCompletedEventHandler(object sender, getPackagesByGroupIdCompletedEventArgs e);

    public partial class getPackagesByGroupIdCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal getPackagesByGroupIdCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public pack[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((pack[])(this.results[0]));
            }
        }
    }

    public delegate void searchAQueryCompletedEventHandler(object sender, searchAQueryCompletedEventArgs e);

    public partial class searchAQueryCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal searchAQueryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public pack[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((pack[])(this.results[0]));
            }
        }
    }

    public delegate void getOwnedPackagesCompletedEventHandler(object sender, getOwnedPackagesCompletedEventArgs e);

    public partial class getOwnedPackagesCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal getOwnedPackagesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public pack[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((pack[])(this.results[0]));
            }
        }
    }

    public delegate void getBalanceCompletedEventHandler(object sender, getBalanceCompletedEventArgs e);

    public partial class getBalanceCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal getBalanceCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public int Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((int)(this.results[0]));
            }
        }
    }

    public delegate void usePromotionCodeCompletedEventHandler(object sender, usePromotionCodeCompletedEventArgs e);

    public partial class usePromotionCodeCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal usePromotionCodeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public delegate void generatePayloadCompletedEventHandler(object sender, generatePayloadCompletedEventArgs e);

    public partial class generatePayloadCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal generatePayloadCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public delegate void bazzarChargeWalletCompletedEventHandler(object sender, bazzarChargeWalletCompletedEventArgs e);

    public partial class bazzarChargeWalletCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal bazzarChargeWalletCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }

    public delegate void getCommentsByPackIdCompletedEventHandler(object sender, getCommentsByPackIdCompletedEventArgs e);

    public partial class getCommentsByPackIdCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal getCommentsByPackIdCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public comment[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((comment[])(this.results[0]));
            }
        }
    }

    public delegate void buyPackageCompletedEventHandler(object sender, buyPackageCompletedEventArgs e);

    public partial class buyPackageCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal buyPackageCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public delegate void downloadPackageCompletedEventHandler(object sender, downloadPackageCompletedEventArgs e);

    public partial class downloadPackageCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal downloadPackageCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public byte[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }
    }

    public delegate void getSamplePicCompletedEventHandler(object sender, getSamplePicCompletedEventArgs e);

    public partial class getSamplePicCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal getSamplePicCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }

        public byte[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }
    }
}
