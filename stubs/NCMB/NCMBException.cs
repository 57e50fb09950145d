// Stand-in for the NCMB SDK's NCMBException: the error a backend call reports, with the backend's error code.
using System;

namespace NCMB
{
	public class NCMBException : Exception
	{
		public string ErrorCode { get; private set; }

		public NCMBException(string errorCode, string message) : base(message)
		{
			ErrorCode = errorCode;
		}
	}
}
