namespace MILEDEX.ViewLibrary.DataClasses
{
	/// <summary>
	/// One case (batch, number) of a production test, as stored in the database.
	/// </summary>
	public class ProductionTestCaseInfo
	{
		public enum Result { resultInProgress, resultSuccess, resultFailure }
		public string MajorTest;
		public string MinorTest;
		public int Batch;
		public int Number;
		public Result Success;
		public Result PostAnalysisOK;
		public bool HasValue;
		public double Value;
		public string FailReason;
		public string Comment;
	}
}
