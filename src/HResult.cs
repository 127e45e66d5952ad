namespace CustomBA
{
	using System;

	class Hresult
	{
		// Status is 32-bit integer
		public static bool Succeeded(Int32 status)
		{
			// Any negative status means failure; zero or positive means success.
			return status >= 0 ? true : false;
		}
	}
}
