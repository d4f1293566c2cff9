/*
 * Declares callbacks for a list of repeatability values, a failure with its reason and comment,
 * and progress of one part within a queued batch.
 */
using System.Collections.Generic;

using TalnoVex;
using MILEDEX.CoreLibrary;
using MILEDEX.ViewLibrary;

namespace MILEDEX.Production
{
    internal delegate void RepeatabilityValues(List<double> values);
    internal delegate void FailedDelegate(string failReason, string comment);
    internal delegate void PartCompletedDelegate(int queueNumber, string part, int currentIteration, int batchSize, string aValue, bool success, bool completed, string comment);
}
