/*
 * Carries a run-information notice that vials must be changed, giving the vial count the upcoming
 * test needs and whether this is the first notice.
 */
namespace MILEDEX.RunInformation
{
    public class ChangeVialsRI : ProductionTestRI
    {
        #region Constructors

        public ChangeVialsRI(int noOfVialsNeededForUpcommingTest,
                              bool isFirstNotice)
        {
            VialsNeededForUpcommingTest = noOfVialsNeededForUpcommingTest;
            FirstNotice = isFirstNotice;
        }
        #endregion

        #region Public fields

        public int VialsNeededForUpcommingTest; 
        public bool FirstNotice;
        #endregion
    }
}
