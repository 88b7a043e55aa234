using System.Text;

namespace DwgGrillTool
{
	/// <summary>
	/// The element catalogue keeps Type encrypted. Each character maps to a fixed-width block on
	/// its own, so the encrypted form of a prefix is a prefix of the encrypted form, and a
	/// LIKE 'prefix%' search still works; the blocks hold only hex digits, never a LIKE wildcard.
	/// </summary>
	public class EncryAndDecry
	{
		public static string SearchStringEncrypt (string str)
		{
			StringBuilder sb = new StringBuilder ();
			foreach (char c in str ?? "") {
				sb.Append (((int)c ^ 0x5A3C).ToString ("X4"));
			}
			return sb.ToString ();
		}
	}
}
