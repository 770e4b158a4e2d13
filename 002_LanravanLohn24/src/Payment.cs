/*
 * Carries one payment: receiver names and address, bank details, amount, due date, period, and
 * receiver type. Like Mandant.BankAccount, a missing bank code or account number is derived from
 * BankIBAN on read, and Name joins the two name parts.
 */
using System;
using Lanravan.Lohn24;
using DATACSEPA;

namespace Lanravan.Lohn24;

public class Payment
{
    /// <summary>
    /// Most members are single bits, but Manual = 65 = 64 + 1 shares the Employed bit, so
    /// HasFlag(ReceiverType.Employed) is true for Manual.
    /// </summary>
    [Flags]
    public enum ReceiverType
    {
        Employed = 1,
        Worker = 2,
        Assistend = 4,
        HealthInsurance = 8,
        TaxOffice = 16,
        Other = 32,
        Manual = 65
    }

    public int ID;
    public bool AlternativeBackColor;
    public decimal Amount;
    private string bankAccountNumber;

    public string BankAccountNumber
    {
        get
        {
            // When unset, this uses element 1 of the IBAN split, while BankCode uses element 0.
            // This matches AccountNumber and BankNumber in Mandant.BankAccount.
            if (string.IsNullOrEmpty(bankAccountNumber))
                return IBAN.GetKtoBLZfromIBAN(BankIBAN)[1];
            return bankAccountNumber;
        }
        set => bankAccountNumber = value;
    }

    private string bankCode;

    public string BankCode
    {
        get
        {
            // A stored non-empty code wins; the IBAN is only consulted when the field is null or
            // empty.
            if (string.IsNullOrEmpty(bankCode))
                return IBAN.GetKtoBLZfromIBAN(BankIBAN)[0];
            return bankCode;
        }
        set => bankCode = value;
    }

    public string BankName;

    public string BankReceiver;
    public string BankTransferReason;
    public string CheckNumber;
    public string BankIBAN;
    public string BankBIC;
    public string City;
    public string Country;
    public DateTime MaturityDate;
    public int Month;
    public string Name1;
    public string Name2;

    public string Name
    {
        get
        {
            // Example: Name1 "A" and Name2 empty give "A"; both empty give "".
            if (!string.IsNullOrEmpty(Name1))
            {
                if (!string.IsNullOrEmpty(Name2))
                    return Name1 + " " + Name2;
                return Name1;
            }
            else
            {
                if (!string.IsNullOrEmpty(Name2))
                    return Name2;
                return "";
            }
        }
    }

    public string Number;
    public Employee.PaymentTypeEnum? PaymentType;
    public int ReceiverID;
    public ReceiverType ReceiverTypeValue;
    public string Street;
    public int Year;
    public string ZipCode;
    public int DTAKey;
}
