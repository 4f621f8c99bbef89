/*
 * Defines an exception that pairs a message with the underlying exception that caused it.
 */
using System;

namespace IXVEVO.Mobile.Devices
{
    public class CaldeRixDeviceException : System.Exception
    {
        /// <summary>
        /// The only constructor, so callers always pass both a message and an inner exception.
        /// </summary>
        public CaldeRixDeviceException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
