/*
 * Production-test run information holding one vial reference number, which the constructor leaves
 * unset.
 */
namespace MILEDEX.RunInformation
{
    public class FillVialRI : ProductionTestRI
    {
        public int VialReferenceNo;
        public FillVialRI() { }
    }
}
