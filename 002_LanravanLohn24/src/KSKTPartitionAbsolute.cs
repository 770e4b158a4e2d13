/*
 * Describes one share of a cost split as a fixed amount, pairing a cost center and an optional
 * cost unit with that amount.
 */
namespace Lanravan.Lohn24
{
    /// <summary>
    /// a partition of correct cost-center accounting (Kostenstellenabrechnung)
    /// </summary>
    public class KSKTPartitionAbsolute
    {
        public Kostenstelle KS;
        public Kostentraeger KT;
        public decimal Amount;

        public KSKTPartitionAbsolute() {}
        /// <summary>
        /// Both references are stored as given, and the cost unit may be null.
        /// </summary>
        public KSKTPartitionAbsolute(Kostenstelle ks, Kostentraeger kt, decimal amount)
        {
            KS = ks;
            KT = kt;
            Amount = amount;
        }

        public override string ToString()
        {
            // The "###" format prints no digits for an amount of zero and rounds fractions, so
            // 99.5 shows as "100€".
            return KS?.ToString() + (KT == null ? "" : " / " + KT?.ToString()) + " " + Amount.ToString("###") + "€";
        }

        public override bool Equals(object obj)
        {
            if(!(obj is KSKTPartitionAbsolute)) {
                return false;
            }
            KSKTPartitionAbsolute o = (KSKTPartitionAbsolute)obj;
            // Matches cost centers and cost units by reference, not by their ID-based Equals, so
            // separate instances with equal IDs do not match.
            return object.ReferenceEquals(KS, o.KS)
                && object.ReferenceEquals(KT, o.KT)
                && Amount == o.Amount;
        }

        public override int GetHashCode()
        {
            // Rounds the amount to an int; amounts beyond the Int32 range make Convert.ToInt32
            // throw OverflowException.
            return System.Convert.ToInt32(Amount);
        }
    }
}
