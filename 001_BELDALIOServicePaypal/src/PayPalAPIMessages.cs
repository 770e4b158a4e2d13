namespace BELDALIO.ServicePaypal {

    // The message classes named by the operations of PayPalAPIAAInterface, with no members:
    // each interface line needs only the type.

    public partial class AbstractRequestType { }

    public partial class AbstractResponseType { }

    public partial class DoExpressCheckoutPaymentRequest { }
    public partial class DoExpressCheckoutPaymentResponse { }

    public partial class DoUATPExpressCheckoutPaymentRequest { }
    public partial class DoUATPExpressCheckoutPaymentResponse { }

    public partial class SetAuthFlowParamRequest { }
    public partial class SetAuthFlowParamResponse { }

    public partial class GetAuthDetailsRequest { }
    public partial class GetAuthDetailsResponse { }

    public partial class SetAccessPermissionsRequest { }
    public partial class SetAccessPermissionsResponse { }

    public partial class UpdateAccessPermissionsRequest { }
    public partial class UpdateAccessPermissionsResponse { }

    public partial class GetAccessPermissionDetailsRequest { }
    public partial class GetAccessPermissionDetailsResponse { }

    public partial class GetIncentiveEvaluationRequest { }
    public partial class GetIncentiveEvaluationResponse { }

    public partial class SetExpressCheckoutRequest { }
    public partial class SetExpressCheckoutResponse { }

    public partial class ExecuteCheckoutOperationsRequest { }
    public partial class ExecuteCheckoutOperationsResponse { }

    public partial class GetExpressCheckoutDetailsRequest { }
    public partial class GetExpressCheckoutDetailsResponse { }

    public partial class DoDirectPaymentRequest { }
    public partial class DoDirectPaymentResponse { }

    public partial class ManagePendingTransactionStatusRequest { }
    public partial class ManagePendingTransactionStatusResponse { }

    public partial class DoCancelRequest { }
    public partial class DoCancelResponse { }

    public partial class DoCaptureRequest { }
    public partial class DoCaptureResponse { }

    public partial class DoReauthorizationRequest { }
    public partial class DoReauthorizationResponse { }

    public partial class DoVoidRequest { }
    public partial class DoVoidResponse { }

    public partial class DoAuthorizationRequest { }
    public partial class DoAuthorizationResponse { }

    public partial class UpdateAuthorizationRequest { }
    public partial class UpdateAuthorizationResponse { }

    public partial class SetCustomerBillingAgreementRequest { }
    public partial class SetCustomerBillingAgreementResponse { }

    public partial class GetBillingAgreementCustomerDetailsRequest { }
    public partial class GetBillingAgreementCustomerDetailsResponse { }

    public partial class CreateBillingAgreementRequest { }
    public partial class CreateBillingAgreementResponse { }

    public partial class DoReferenceTransactionRequest { }
    public partial class DoReferenceTransactionResponse { }

    public partial class DoNonReferencedCreditRequest { }
    public partial class DoNonReferencedCreditResponse { }

    public partial class DoUATPAuthorizationRequest { }
    public partial class DoUATPAuthorizationResponse { }

    public partial class CreateRecurringPaymentsProfileRequest { }
    public partial class CreateRecurringPaymentsProfileResponse { }

    public partial class GetRecurringPaymentsProfileDetailsRequest { }
    public partial class GetRecurringPaymentsProfileDetailsResponse { }

    public partial class ManageRecurringPaymentsProfileStatusRequest { }
    public partial class ManageRecurringPaymentsProfileStatusResponse { }

    public partial class BillOutstandingAmountRequest { }
    public partial class BillOutstandingAmountResponse { }

    public partial class UpdateRecurringPaymentsProfileRequest { }
    public partial class UpdateRecurringPaymentsProfileResponse { }

    public partial class ReverseTransactionRequest { }
    public partial class ReverseTransactionResponse { }

    public partial class ExternalRememberMeOptOutRequest { }
    public partial class ExternalRememberMeOptOutResponse { }
}
