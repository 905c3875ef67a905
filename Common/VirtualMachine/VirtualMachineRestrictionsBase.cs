using System.Collections.Generic;

namespace Common.VirtualMachine
{
    /// <summary>
    /// The extra places secure erase must not touch on the machine the program runs on
    /// (DeleteListInfo adds them to its forbidden lists). A plain machine adds none.
    /// </summary>
    public class VirtualMachineRestrictionsBase
    {
        private static readonly VirtualMachineRestrictionsBase current = new VirtualMachineRestrictionsBase();

        public VirtualMachineRestrictionsBase()
        {
            SecureEraseForbiddenDirectories = new List<string>();
            SecureEraseForbiddenDirectoriesToDeleteIn = new List<string>();
            SecureEraseForbiddenFiles = new List<string>();
        }

        public static VirtualMachineRestrictionsBase Current
        {
            get { return current; }
        }

        /// <summary>
        /// Folders that may not be erased themselves.
        /// </summary>
        public List<string> SecureEraseForbiddenDirectories { get; private set; }

        /// <summary>
        /// Folders nothing inside may be erased.
        /// </summary>
        public List<string> SecureEraseForbiddenDirectoriesToDeleteIn { get; private set; }

        public List<string> SecureEraseForbiddenFiles { get; private set; }
    }
}
