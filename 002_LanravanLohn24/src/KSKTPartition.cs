/*
 * Describes one share of a cost split, pairing a cost center and an optional cost unit with a
 * percentage.
 */
namespace Lanravan.Lohn24
{
    /// <summary>
    /// a partition of correct cost-center accounting (Kostenstellenabrechnung)
    /// </summary>
    public class KSKTPartition
    {
        public Kostenstelle KS;
        public Kostentraeger KT;
        /// <summary>
        /// percentage related to gesamtbrutto, should sum up to 100
        /// </summary>
        public decimal Percentage;

        public override string ToString()
        {
            // A missing cost unit adds no " / " part. The "###" format prints no digits for zero
            // and rounds fractions, so 12.5 shows as "13%".
            return KS?.ToString() + (KT == null ? "" : " / " + KT?.ToString()) + " " + Percentage.ToString("###") + "%";
        }

        public override bool Equals(object obj)
        {
            if(!(obj is KSKTPartition)) {
                return false;
            }
            KSKTPartition o = (KSKTPartition)obj;
            // Matches cost centers and cost units by reference, not by their ID-based Equals, so
            // separate instances with equal IDs do not match.
            return object.ReferenceEquals(KS, o.KS)
                && object.ReferenceEquals(KT, o.KT)
                && Percentage == o.Percentage;
        }

        public override int GetHashCode()
        {
            // Convert.ToInt32 rounds half to even, but equal partitions have equal percentages and
            // therefore equal hash codes.
            return System.Convert.ToInt32(Percentage);
        }
    }
}
