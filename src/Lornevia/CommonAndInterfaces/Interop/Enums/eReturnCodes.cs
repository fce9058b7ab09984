/*
 * Named result codes for host calls: 0 is success, negatives are failures.
 */
using System;

namespace Lornevia.CommonAndInterfaces.Interop.Enums
{
	public enum eReturnCodes
	{
		OK = 0,
		File_Not_Found = -4
	}
}
