using System;

namespace Lanravan.Lohn24.Changes
{
	/// <summary>
	/// A dummy for groupings in list views.
	/// </summary>
	public class PaymentHeaderDummy : ChangeDummy
    {
		/// <summary>
		/// Placeholder row used only for grouping headers in list views.
		/// </summary>
		public override ChangeType Type { get { return ChangeType.PaymentHeaderDummy; } }
		
		public PaymentHeaderDummy()
		{
		}
    }
}
