/*
 * Makes the Guids that identify assets, categories and the device's registration id.
 */
using System;

namespace FenriRio
{
	/// <summary>
	/// Summary description for PocketGuid.
	/// </summary>
	public class PocketGuid
	{
		/// <summary>
		/// NewGuid returns a new random Guid each call.
		/// </summary>
		/// <returns>Guid</returns>
		public static Guid NewGuid()
		{
			return Guid.NewGuid();
		}
	}
}
