/*
 * Holds one Mandant record: names, address, contact details and numbers, plus lists of its bank
 * accounts and additional company numbers as nested types. Most members are plain fields. A bank
 * account with no bank number or account number set derives them from its IBAN through
 * IBAN.GetKtoBLZfromIBAN, and DisplayName joins the two name parts.
 */
using System.Collections.Generic;
using DATACSEPA;

namespace Lanravan.Lohn24;

public class Mandant
{
    public class BankAccount
    {
        public string City;
        public string BankName;
        private string bankNumber;

        public string BankNumber
        {
            get
            {
                // A set, non-empty value always wins. Otherwise element 0 of the result derived
                // from BankIBAN is used, computed anew on each read.
                if (string.IsNullOrEmpty(bankNumber))
                    return IBAN.GetKtoBLZfromIBAN(BankIBAN)[0];
                return bankNumber;
            }
            set => bankNumber = value;
        }

        private string accountNumber;

        public string AccountNumber
        {
            get
            {
                // Same fallback as BankNumber, but with element 1 of the derived result.
                if (string.IsNullOrEmpty(accountNumber))
                    return IBAN.GetKtoBLZfromIBAN(BankIBAN)[1];
                return accountNumber;
            }
            set => accountNumber = value;
        }

        public string Street;
        public string ZipCode;
        public string BankIBAN;
        public string BankBIC;

        public override string ToString()
        {
            return BankName + ": " + BankIBAN;
        }
    }

    public class AdditionalCompanyNumber
    {
        public string Name1;
        public string Name2;
        public string Street;
        public string StreetNumber;
        public string ZipCode;
        public string City;
        public string State;
        public string Country;
        public string ZipCodePostOfficeBox;
        public string PostOfficeBox;
        public string CompanyNumber;

        public override string ToString()
        {
            // Example: CompanyNumber "123", Name1 "A" and Name2 "B" give "123 (A B)". An empty
            // Name2 gives "123 (A)" with no trailing space.
            return CompanyNumber + " (" + Name1 + (string.IsNullOrEmpty(Name2) ? "" : " " + Name2) + ")";
        }
    }

    public string Filialname;
    public int LohnID;
    public int MandantID;
    public int OfficeID;

    /// <summary>
    /// Both lists start empty on a new instance, but as public fields they can be replaced,
    /// including with null.
    /// </summary>
    public List<AdditionalCompanyNumber> AdditionalCompanyNumbers = new List<AdditionalCompanyNumber>();
    public List<BankAccount> BankAccounts = new List<BankAccount>();
    public string Name1;
    public string Name2;

    public string DisplayName
    {
        get
        {
            // Joins the non-empty parts with one space. Name1 "A" with Name2 "B" gives "A B", only
            // Name2 "B" gives "B", and both empty gives "".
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

    public string Street;
    public string StreetNumber;
    public string ZipCode;
    public string City;
    public string State;
    public string Country;
    public string ZipCodePostOfficeBox;
    public string PostOfficeBox;
    public string Phone;
    public string Fax;
    public string ShortName;
    public string CompanyNumber;
    public string PayOfficeNumber;
    public string EMail;
}
