/*
 * Enumerations for the fields of PayPal IPN requests. Each starts at 1, so a default value of 0
 * matches no named member.
 */
namespace MeltaRo.WebUI
{
	/// <summary>
	///	Enums for PayPal IPN Requests
	/// </summary>
	/// <remarks>
	/// Used by IPNData
	/// </remarks>
	public enum AddressStatus : int
	{ 
		/// <summary>
		/// Later members count up from 1 by implicit increment, so Unconfirmed is 2, Canceled is 6
		/// and Reversal is 10.
		/// </summary>
		Confirmed=1,
		Unconfirmed 
	}

	public enum PayerStatus:int
	{ 
		Verified=1,
		Unverified,
		Intl_Verified
	}

	public enum PaymentStatus:int
	{ 
		Completed = 1,
		Pending, 
		Failed, 
		Denied,
		Refunded, 
		Canceled 
	}

	public enum PaymentType:int
	{ 
		Echeck=1,
		Instant 
	}

	public enum PendingReason:int
	{ 
		Echeck=1, 
		Multi_Currency,
		Intl, 
		Verify, 
		Address, 
		Upgrade, 
		Unilateral, 
		Other	
	}

	public enum ReasonCode:int
	{ 
		Chargeback=1,
		Guarantee, 
		Buyer_Complaint, 
		Other 
	}

	public enum TransactionType:int
	{ 
		Web_Accept=1,
		Cart, 
		Send_Money,
		Subscr_Signup, 
		Subscr_Payment,
		Subscr_Cancel, 
		Subscr_Failed, 
		Subscr_Eot,
		Subscr_Modify, 
		Reversal
	}
}
