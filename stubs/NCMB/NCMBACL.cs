// Stand-in for the NCMB SDK's NCMBACL: accepted as the game sets it; the local store neither keeps nor enforces it.
namespace NCMB
{
	public class NCMBACL
	{
		public bool PublicReadAccess { get; set; }
		public bool PublicWriteAccess { get; set; }

		public void SetReadAccess(string objectId, bool allowed) { }
		public void SetWriteAccess(string objectId, bool allowed) { }
	}
}
