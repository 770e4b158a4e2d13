using Lanravan.Lohn24;
using Xunit;

namespace Lanravan.Lohn24.Tests
{
    // Payments and the client's bank accounts carry IBANs; DTA files, cheque numbers and the
    // last used bank need the German bank code and account number, which come from the IBAN
    // when none were stored (Mandant.cs, Payment.cs through DATACSEPA.IBAN).
    public class NewsArchiveTests
    {
        [Fact]
        public void BankCodeAndAccountComeFromTheGermanIban()
        {
            Mandant.BankAccount account = new Mandant.BankAccount { BankIBAN = "DE02 1203 0000 0000 2020 51" };
            Assert.Equal("12030000", account.BankNumber);
            Assert.Equal("202051", account.AccountNumber);

            account.AccountNumber = "4711";
            Assert.Equal("4711", account.AccountNumber);
            Assert.Equal("", new Mandant.BankAccount { BankIBAN = "GB82WEST12345698765432" }.BankNumber);
        }
    }
}
