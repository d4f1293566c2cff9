namespace MILEDEX.RunInformation
{
	// abstrakt klass
	public abstract class FluidRI : RunInfo
	{
        /// <summary>
        /// One message type serves both containers. theFluid selects which container it refers to.
        /// </summary>
        public enum Fluid { wash, waste }
        public FluidRI.Fluid theFluid;
        public FluidRI(FluidRI.Fluid aFluid)
        {
            theFluid = aFluid;
        }
	}
	/// <summary>
	/// Run information klass som talar om nivåmätarens status för både avfalls och tvättvätska.
	/// </summary>
    public class FluidResetRI : FluidRI
    {
        /// <summary>
        /// Carries only which fluid has been reset, with no volumes.
        /// </summary>
        public FluidResetRI(FluidRI.Fluid aFluid)
            : base(aFluid)
        {
        }
    }

	/// <summary>
	/// Run information klass som talar om nivåmätarens status för både avfalls och tvättvätska.
	/// </summary>
    public class FluidSetRI : FluidRI
    {

        /// <summary>
        /// All three values are unsigned counts, and they default to 0 when the sender leaves them
        /// unset.
        /// </summary>
        public uint TotalVolume;
        public uint RemainingVolume;
        public uint RemainingCycles;

        public FluidSetRI(FluidRI.Fluid aFluid)
            : base(aFluid)
        {
        }
    }
}
