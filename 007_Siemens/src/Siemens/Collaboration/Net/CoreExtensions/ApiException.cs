using System;
using System.Resources;

namespace Siemens.Collaboration.Net.CoreExtensions
{
	/// <summary>
	/// Base class for API related errors.
	/// </summary>
	public class ApiException : ApplicationException
	{
		/// <summary>
		/// Create a new instance of an exception that occurs in the API.
		/// </summary>
		/// <param name="message">Error message</param>
		/// <param name="inner">Inner exception (if available)</param>
		public ApiException(string message, Exception inner) : base(message, inner)
		{

		}
	}
}
