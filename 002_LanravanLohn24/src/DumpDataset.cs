using System.Data;

namespace Lanravan.Lohn24
{
	/// <summary>
	/// Dataset dump hook used where an export is expected.
	/// </summary>
	internal class DumpDataset
	{
		/// <summary>
		/// does not write anything and always reports success
		/// </summary>
		/// <param name="dataSet">the DataSet to dump</param>
		/// <param name="pathToMDB">the path to dump to</param>
		/// <returns>always true</returns>
		public static bool Dump(DataSet dataSet, string pathToMDB)
		{
			return true;
		}
	}
}
