namespace BELDALIO.ServicePaypal {
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="urn:ebay:api:PayPalAPI", ConfigurationName="ServicePaypal.PayPalAPIAAInterface")]
    public interface PayPalAPIAAInterface
    {
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownTypeAttribute(typeof(AbstractRequestType))]
		[ServiceKnownTypeAttribute(typeof(AbstractResponseType))]
		BELDALIO.ServicePaypal.DoExpressCheckoutPaymentResponse DoExpressCheckoutPayment(BELDALIO.ServicePaypal.DoExpressCheckoutPaymentRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<BELDALIO.ServicePaypal.DoExpressCheckoutPaymentResponse> DoExpressCheckoutPaymentAsync(BELDALIO.ServicePaypal.DoExpressCheckoutPaymentRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownTypeAttribute(typeof(AbstractRequestType))]
		[ServiceKnownTypeAttribute(typeof(AbstractResponseType))]
		BELDALIO.ServicePaypal.DoUATPExpressCheckoutPaymentResponse DoUATPExpressCheckoutPayment(BELDALIO.ServicePaypal.DoUATPExpressCheckoutPaymentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<BELDALIO.ServicePaypal.DoUATPExpressCheckoutPaymentResponse> DoUATPExpressCheckoutPaymentAsync(BELDALIO.ServicePaypal.DoUATPExpressCheckoutPaymentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownTypeAttribute(typeof(AbstractRequestType))]
		[ServiceKnownTypeAttribute(typeof(AbstractResponseType))]
		BELDALIO.ServicePaypal.SetAuthFlowParamResponse SetAuthFlowParam(BELDALIO.ServicePaypal.SetAuthFlowParamRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<BELDALIO.ServicePaypal.SetAuthFlowParamResponse> SetAuthFlowParamAsync(BELDALIO.ServicePaypal.SetAuthFlowParamRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownTypeAttribute(typeof(AbstractRequestType))]
		[ServiceKnownTypeAttribute(typeof(AbstractResponseType))]
		BELDALIO.ServicePaypal.GetAuthDetailsResponse GetAuthDetails(BELDALIO.ServicePaypal.GetAuthDetailsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<BELDALIO.ServicePaypal.GetAuthDetailsResponse> GetAuthDetailsAsync(BELDALIO.ServicePaypal.GetAuthDetailsRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownTypeAttribute(typeof(AbstractRequestType))]
		[ServiceKnownTypeAttribute(typeof(AbstractResponseType))]
		BELDALIO.ServicePaypal.SetAccessPermissionsResponse SetAccessPermissions(BELDALIO.ServicePaypal.SetAccessPermissionsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<BELDALIO.ServicePaypal.SetAccessPermissionsResponse> SetAccessPermissionsAsync(BELDALIO.ServicePaypal.SetAccessPermissionsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownTypeAttribute(typeof(AbstractRequestType))]
		[ServiceKnownTypeAttribute(typeof(AbstractResponseType))]
		BELDALIO.ServicePaypal.UpdateAccessPermissionsResponse UpdateAccessPermissions(BELDALIO.ServicePaypal.UpdateAccessPermissionsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<BELDALIO.ServicePaypal.UpdateAccessPermissionsResponse> UpdateAccessPermissionsAsync(BELDALIO.ServicePaypal.UpdateAccessPermissionsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownTypeAttribute(typeof(AbstractRequestType))]
		[ServiceKnownTypeAttribute(typeof(AbstractResponseType))]
		BELDALIO.ServicePaypal.GetAccessPermissionDetailsResponse GetAccessPermissionDetails(BELDALIO.ServicePaypal.GetAccessPermissionDetailsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<BELDALIO.ServicePaypal.GetAccessPermissionDetailsResponse> GetAccessPermissionDetailsAsync(BELDALIO.ServicePaypal.GetAccessPermissionDetailsRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownTypeAttribute(typeof(AbstractRequestType))]
		[ServiceKnownTypeAttribute(typeof(AbstractResponseType))]
		BELDALIO.ServicePaypal.GetIncentiveEvaluationResponse GetIncentiveEvaluation(BELDALIO.ServicePaypal.GetIncentiveEvaluationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<BELDALIO.ServicePaypal.GetIncentiveEvaluationResponse> GetIncentiveEvaluationAsync(BELDALIO.ServicePaypal.GetIncentiveEvaluationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownTypeAttribute(typeof(AbstractRequestType))]
		[ServiceKnownTypeAttribute(typeof(AbstractResponseType))]
		BELDALIO.ServicePaypal.SetExpressCheckoutResponse SetExpressCheckout(BELDALIO.ServicePaypal.SetExpressCheckoutRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<BELDALIO.ServicePaypal.SetExpressCheckoutResponse> SetExpressCheckoutAsync(BELDALIO.ServicePaypal.SetExpressCheckoutRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownTypeAttribute(typeof(AbstractRequestType))]
		[ServiceKnownTypeAttribute(typeof(AbstractResponseType))]
		BELDALIO.ServicePaypal.ExecuteCheckoutOperationsResponse ExecuteCheckoutOperations(BELDALIO.ServicePaypal.ExecuteCheckoutOperationsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<BELDALIO.ServicePaypal.ExecuteCheckoutOperationsResponse> ExecuteCheckoutOperationsAsync(BELDALIO.ServicePaypal.ExecuteCheckoutOperationsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownTypeAttribute(typeof(AbstractRequestType))]
		[ServiceKnownTypeAttribute(typeof(AbstractResponseType))]
		BELDALIO.ServicePaypal.GetExpressCheckoutDetailsResponse GetExpressCheckoutDetails(BELDALIO.ServicePaypal.GetExpressCheckoutDetailsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<BELDALIO.ServicePaypal.GetExpressCheckoutDetailsResponse> GetExpressCheckoutDetailsAsync(BELDALIO.ServicePaypal.GetExpressCheckoutDetailsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownTypeAttribute(typeof(AbstractRequestType))]
		[ServiceKnownTypeAttribute(typeof(AbstractResponseType))]
		BELDALIO.ServicePaypal.DoDirectPaymentResponse DoDirectPayment(BELDALIO.ServicePaypal.DoDirectPaymentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<BELDALIO.ServicePaypal.DoDirectPaymentResponse> DoDirectPaymentAsync(BELDALIO.ServicePaypal.DoDirectPaymentRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownTypeAttribute(typeof(AbstractRequestType))]
		[ServiceKnownTypeAttribute(typeof(AbstractResponseType))]
		BELDALIO.ServicePaypal.ManagePendingTransactionStatusResponse ManagePendingTransactionStatus(BELDALIO.ServicePaypal.ManagePendingTransactionStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<BELDALIO.ServicePaypal.ManagePendingTransactionStatusResponse> ManagePendingTransactionStatusAsync(BELDALIO.ServicePaypal.ManagePendingTransactionStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownTypeAttribute(typeof(AbstractRequestType))]
		[ServiceKnownTypeAttribute(typeof(AbstractResponseType))]
		BELDALIO.ServicePaypal.DoCancelResponse DoCancel(BELDALIO.ServicePaypal.DoCancelRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<BELDALIO.ServicePaypal.DoCancelResponse> DoCancelAsync(BELDALIO.ServicePaypal.DoCancelRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownTypeAttribute(typeof(AbstractRequestType))]
		[ServiceKnownTypeAttribute(typeof(AbstractResponseType))]
		BELDALIO.ServicePaypal.DoCaptureResponse DoCapture(BELDALIO.ServicePaypal.DoCaptureRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<BELDALIO.ServicePaypal.DoCaptureResponse> DoCaptureAsync(BELDALIO.ServicePaypal.DoCaptureRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownTypeAttribute(typeof(AbstractRequestType))]
		[ServiceKnownTypeAttribute(typeof(AbstractResponseType))]
		BELDALIO.ServicePaypal.DoReauthorizationResponse DoReauthorization(BELDALIO.ServicePaypal.DoReauthorizationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<BELDALIO.ServicePaypal.DoReauthorizationResponse> DoReauthorizationAsync(BELDALIO.ServicePaypal.DoReauthorizationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownTypeAttribute(typeof(AbstractRequestType))]
		[ServiceKnownTypeAttribute(typeof(AbstractResponseType))]
		BELDALIO.ServicePaypal.DoVoidResponse DoVoid(BELDALIO.ServicePaypal.DoVoidRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<BELDALIO.ServicePaypal.DoVoidResponse> DoVoidAsync(BELDALIO.ServicePaypal.DoVoidRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownTypeAttribute(typeof(AbstractRequestType))]
		[ServiceKnownTypeAttribute(typeof(AbstractResponseType))]
		BELDALIO.ServicePaypal.DoAuthorizationResponse DoAuthorization(BELDALIO.ServicePaypal.DoAuthorizationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<BELDALIO.ServicePaypal.DoAuthorizationResponse> DoAuthorizationAsync(BELDALIO.ServicePaypal.DoAuthorizationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownTypeAttribute(typeof(AbstractRequestType))]
		[ServiceKnownTypeAttribute(typeof(AbstractResponseType))]
		BELDALIO.ServicePaypal.UpdateAuthorizationResponse UpdateAuthorization(BELDALIO.ServicePaypal.UpdateAuthorizationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<BELDALIO.ServicePaypal.UpdateAuthorizationResponse> UpdateAuthorizationAsync(BELDALIO.ServicePaypal.UpdateAuthorizationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownTypeAttribute(typeof(AbstractRequestType))]
		[ServiceKnownTypeAttribute(typeof(AbstractResponseType))]
		BELDALIO.ServicePaypal.SetCustomerBillingAgreementResponse SetCustomerBillingAgreement(BELDALIO.ServicePaypal.SetCustomerBillingAgreementRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<BELDALIO.ServicePaypal.SetCustomerBillingAgreementResponse> SetCustomerBillingAgreementAsync(BELDALIO.ServicePaypal.SetCustomerBillingAgreementRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownTypeAttribute(typeof(AbstractRequestType))]
		[ServiceKnownTypeAttribute(typeof(AbstractResponseType))]
		BELDALIO.ServicePaypal.GetBillingAgreementCustomerDetailsResponse GetBillingAgreementCustomerDetails(BELDALIO.ServicePaypal.GetBillingAgreementCustomerDetailsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<BELDALIO.ServicePaypal.GetBillingAgreementCustomerDetailsResponse> GetBillingAgreementCustomerDetailsAsync(BELDALIO.ServicePaypal.GetBillingAgreementCustomerDetailsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownTypeAttribute(typeof(AbstractRequestType))]
		[ServiceKnownTypeAttribute(typeof(AbstractResponseType))]
		BELDALIO.ServicePaypal.CreateBillingAgreementResponse CreateBillingAgreement(BELDALIO.ServicePaypal.CreateBillingAgreementRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<BELDALIO.ServicePaypal.CreateBillingAgreementResponse> CreateBillingAgreementAsync(BELDALIO.ServicePaypal.CreateBillingAgreementRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownTypeAttribute(typeof(AbstractRequestType))]
		[ServiceKnownTypeAttribute(typeof(AbstractResponseType))]
		BELDALIO.ServicePaypal.DoReferenceTransactionResponse DoReferenceTransaction(BELDALIO.ServicePaypal.DoReferenceTransactionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<BELDALIO.ServicePaypal.DoReferenceTransactionResponse> DoReferenceTransactionAsync(BELDALIO.ServicePaypal.DoReferenceTransactionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownTypeAttribute(typeof(AbstractRequestType))]
		[ServiceKnownTypeAttribute(typeof(AbstractResponseType))]
		BELDALIO.ServicePaypal.DoNonReferencedCreditResponse DoNonReferencedCredit(BELDALIO.ServicePaypal.DoNonReferencedCreditRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<BELDALIO.ServicePaypal.DoNonReferencedCreditResponse> DoNonReferencedCreditAsync(BELDALIO.ServicePaypal.DoNonReferencedCreditRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownTypeAttribute(typeof(AbstractRequestType))]
		[ServiceKnownTypeAttribute(typeof(AbstractResponseType))]
		BELDALIO.ServicePaypal.DoUATPAuthorizationResponse DoUATPAuthorization(BELDALIO.ServicePaypal.DoUATPAuthorizationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<BELDALIO.ServicePaypal.DoUATPAuthorizationResponse> DoUATPAuthorizationAsync(BELDALIO.ServicePaypal.DoUATPAuthorizationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownTypeAttribute(typeof(AbstractRequestType))]
		[ServiceKnownTypeAttribute(typeof(AbstractResponseType))]
		BELDALIO.ServicePaypal.CreateRecurringPaymentsProfileResponse CreateRecurringPaymentsProfile(BELDALIO.ServicePaypal.CreateRecurringPaymentsProfileRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<BELDALIO.ServicePaypal.CreateRecurringPaymentsProfileResponse> CreateRecurringPaymentsProfileAsync(BELDALIO.ServicePaypal.CreateRecurringPaymentsProfileRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownTypeAttribute(typeof(AbstractRequestType))]
		[ServiceKnownTypeAttribute(typeof(AbstractResponseType))]
		BELDALIO.ServicePaypal.GetRecurringPaymentsProfileDetailsResponse GetRecurringPaymentsProfileDetails(BELDALIO.ServicePaypal.GetRecurringPaymentsProfileDetailsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<BELDALIO.ServicePaypal.GetRecurringPaymentsProfileDetailsResponse> GetRecurringPaymentsProfileDetailsAsync(BELDALIO.ServicePaypal.GetRecurringPaymentsProfileDetailsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownTypeAttribute(typeof(AbstractRequestType))]
		[ServiceKnownTypeAttribute(typeof(AbstractResponseType))]
		BELDALIO.ServicePaypal.ManageRecurringPaymentsProfileStatusResponse ManageRecurringPaymentsProfileStatus(BELDALIO.ServicePaypal.ManageRecurringPaymentsProfileStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<BELDALIO.ServicePaypal.ManageRecurringPaymentsProfileStatusResponse> ManageRecurringPaymentsProfileStatusAsync(BELDALIO.ServicePaypal.ManageRecurringPaymentsProfileStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownTypeAttribute(typeof(AbstractRequestType))]
		[ServiceKnownTypeAttribute(typeof(AbstractResponseType))]
		BELDALIO.ServicePaypal.BillOutstandingAmountResponse BillOutstandingAmount(BELDALIO.ServicePaypal.BillOutstandingAmountRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<BELDALIO.ServicePaypal.BillOutstandingAmountResponse> BillOutstandingAmountAsync(BELDALIO.ServicePaypal.BillOutstandingAmountRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownTypeAttribute(typeof(AbstractRequestType))]
		[ServiceKnownTypeAttribute(typeof(AbstractResponseType))]
		BELDALIO.ServicePaypal.UpdateRecurringPaymentsProfileResponse UpdateRecurringPaymentsProfile(BELDALIO.ServicePaypal.UpdateRecurringPaymentsProfileRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<BELDALIO.ServicePaypal.UpdateRecurringPaymentsProfileResponse> UpdateRecurringPaymentsProfileAsync(BELDALIO.ServicePaypal.UpdateRecurringPaymentsProfileRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownTypeAttribute(typeof(AbstractRequestType))]
		[ServiceKnownTypeAttribute(typeof(AbstractResponseType))]
		BELDALIO.ServicePaypal.ReverseTransactionResponse ReverseTransaction(BELDALIO.ServicePaypal.ReverseTransactionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<BELDALIO.ServicePaypal.ReverseTransactionResponse> ReverseTransactionAsync(BELDALIO.ServicePaypal.ReverseTransactionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [ServiceKnownTypeAttribute(typeof(AbstractRequestType))]
		[ServiceKnownTypeAttribute(typeof(AbstractResponseType))]
		BELDALIO.ServicePaypal.ExternalRememberMeOptOutResponse ExternalRememberMeOptOut(BELDALIO.ServicePaypal.ExternalRememberMeOptOutRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        System.Threading.Tasks.Task<BELDALIO.ServicePaypal.ExternalRememberMeOptOutResponse> ExternalRememberMeOptOutAsync(BELDALIO.ServicePaypal.ExternalRememberMeOptOutRequest request);
    }
}
