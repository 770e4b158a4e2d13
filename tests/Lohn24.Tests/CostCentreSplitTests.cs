using Lanravan.Lohn24;
using Xunit;

namespace Lanravan.Lohn24.Tests
{
    // A salary line's cost-centre split is compared part by part: a part is the same only with
    // the same cost centre and cost unit objects (not merely equal IDs) and the same share.
    public class CostCentreSplitTests
    {
        [Fact]
        public void PartsMatchOnlyWithTheSameCostCentreObjectsAndShare()
        {
            Kostenstelle ks = new Kostenstelle { ID = 1 };
            Kostentraeger kt = new Kostentraeger();
            KSKTPartition part = new KSKTPartition { KS = ks, KT = kt, Percentage = 40 };

            Assert.Equal(part, new KSKTPartition { KS = ks, KT = kt, Percentage = 40 });
            Assert.NotEqual(part, new KSKTPartition { KS = ks, KT = kt, Percentage = 60 });
            Assert.NotEqual(part, new KSKTPartition { KS = new Kostenstelle { ID = 1 }, KT = kt, Percentage = 40 });
        }
    }
}
