using System;

namespace CLIAModule
{
    /// <summary>
    /// One CLIA user as kept in Users.Dat (a 49-byte record, see FormCLIA.GetAUser/SetAUser): name,
    /// password, rights, expiry date and lock.
    /// </summary>
    public class TUser
    {
        public string UserName;
        public string Password = "";
        public bool PatientDataPrivileges;
        public bool AdministratorPrivileges;
        public bool ControlSamplesPrivileges;
        public bool NormalSamplesPrivileges;
        public bool BatchSamplesPrivileges;
        public bool EventPrivileges;
        public bool SwitchReagentAndCalibratorPrivileges;
        public bool QAPrivileges;
        public bool AccountLocked;
        public DateTime ExpireDate;

        public TUser(string name)
        {
            UserName = name;
        }
    }
}
