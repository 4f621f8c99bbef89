using System;

namespace IXVEVO.Mobile.Data
{
	//This is using a the pattern proposed by Microsoft and described in 
	//http://msdn.microsoft.com/en-us/library/vstudio/45b3f6fe 

	/// <summary>
	/// 'Mobile.Data' logic library Exception.
	/// </summary>
	public class CaldeRixDataException : System.Exception
	{
		/// <summary>
		/// Only this constructor exists, so every throw must supply a message and a cause. The
		/// cause stays available as InnerException.
		/// </summary>
		public CaldeRixDataException(string message, System.Exception innerException)
			: base(message, innerException)
		{
		}
	}

	/// <summary>
	/// 'Mobile.Data' logic library APNException Exception.
	/// </summary>
	public class APNException : CaldeRixDataException
	{
		/// <summary>
		/// Derives from CaldeRixDataException, so one handler for the base type also catches APN
		/// errors.
		/// </summary>
		public APNException(string message, System.Exception innerException)
			: base(message, innerException)
		{
		}
	}

	/// <summary>
	/// 'Mobile.Data' logic library SmsException Exception.
	/// </summary>
	public class SMSException : CaldeRixDataException
	{
		/// <summary>
		/// Catching CaldeRixDataException also catches this.
		/// </summary>
		public SMSException(string message, System.Exception innerException)
			: base(message, innerException)
		{
		}
	}

	/// <summary>
	/// 'Mobile.Data' logic library SessionLogException Exception.
	/// </summary>
	public class SessionLogException : CaldeRixDataException
	{
		/// <summary>
		/// Shares the same base, so library-wide handlers see session log failures too.
		/// </summary>
		public SessionLogException(string message, System.Exception innerException)
			: base(message, innerException)
		{
		}
	}

}
