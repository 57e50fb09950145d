// Stand-in for the NCMB SDK's callback delegates: the replacement calls them at once, before the async call returns.
using System.Collections.Generic;

namespace NCMB
{
	public delegate void NCMBCallback(NCMBException error);
	public delegate void NCMBQueryCallback<T>(List<T> objects, NCMBException error);
}
