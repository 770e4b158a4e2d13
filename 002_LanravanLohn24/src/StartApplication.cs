using System.Windows.Forms;

namespace Lanravan.Lohn24
{
	/// <summary>
	/// Mainobject of Lohn24.exe to create the ApplicationContext.
	/// </summary>
	internal sealed class StartApplication : ApplicationContext
	{
		/// <summary>
		/// The application starts from within the context constructor, before the message loop
		/// runs.
		/// </summary>
		public StartApplication( string[] args )
		{
			Lohn24.Instance.Start(args);
		}
	}
}
