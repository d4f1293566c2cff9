/*
 * Production-test result flag; Passed stays false unless a caller sets it.
 */
namespace MILEDEX.RunInformation
{
    public class ProductionTestEndedRI : ProductionTestRI
    {
        public bool Passed;
        public ProductionTestEndedRI() {}
    }
}
