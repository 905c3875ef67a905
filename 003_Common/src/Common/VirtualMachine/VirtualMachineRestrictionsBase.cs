using System.Collections.Generic;

namespace Common.VirtualMachine
{
    /// <summary>
    /// Paths the secure erase must leave alone on the machine the program runs on, on top of the
    /// system's own (DeleteListInfo). The base holds the restrictions of an ordinary machine,
    /// which adds none.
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

        /// <summary>
        /// The restrictions of this machine.
        /// </summary>
        public static VirtualMachineRestrictionsBase Current
        {
            get { return current; }
        }

        /// <summary>
        /// Folders that may not be erased themselves (whole-path match).
        /// </summary>
        public List<string> SecureEraseForbiddenDirectories { get; private set; }

        /// <summary>
        /// Folders nothing inside of may be erased (matched anywhere in a path).
        /// </summary>
        public List<string> SecureEraseForbiddenDirectoriesToDeleteIn { get; private set; }

        /// <summary>
        /// Files that may not be erased (whole-path match).
        /// </summary>
        public List<string> SecureEraseForbiddenFiles { get; private set; }
    }
}
