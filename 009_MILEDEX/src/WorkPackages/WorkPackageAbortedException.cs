/*
 * An exception type with no members of its own, derived from ApplicationException.
 */
using System;
using MILEDEX.Exceptions;

namespace MILEDEX.WorkPackages
{
	internal class WorkPackageAbortedException : ApplicationException
	{
	}
}
