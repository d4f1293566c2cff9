/*
 * Holds one bottle position's content, status and reagent-set flag; setting Content to a no-bottle
 * value also sets IsEmpty, which this setter never clears.
 */
using MILEDEX.ViewLibrary.DataClasses;


namespace MILEDEX.RunInformation
{
	public class BottlePositionRI : PositionRI
	{
		private AbstractBottleInfo _Content;
		public AbstractBottleInfo Content
		{
			get
			{
				return _Content;
			}
			set
			{
				_Content = value;
				if (value is BottleInfo_No_Bottle)
				{
					this.IsEmpty = true;
				}
			}
		}
        public BottlePositionStatus bottlePositionStatus;
				
		public bool PartOfReagentSet;
		
	}
}
