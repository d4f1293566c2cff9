namespace MILEDEX.RunInformation
{
    /// <summary>
    /// Run-informationklass som talar om ett meddelande som berättar att ett underhålls arbete har avslutats.
    /// </summary>
    public class MaintenanceDoneRI : RunInformation.RunInfo
    {
        /// <summary>
        /// The count comes from the maintenance action and is passed on without any check.
        /// </summary>
        public int NoOfAffectedRows;
        public MaintenanceType MaintenanceType;

        public MaintenanceDoneRI(int aNoOfAffectedRows, MaintenanceType aMaintenanceType)
        {
            this.NoOfAffectedRows = aNoOfAffectedRows;
            this.MaintenanceType = aMaintenanceType;
        } // MaintenanceDoneRI
    } // MaintenanceDoneRI
}
