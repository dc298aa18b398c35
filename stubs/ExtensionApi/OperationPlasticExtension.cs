// Stand-in for the host client's extension API: the base class of an issue-tracker extension
// that the host loads and calls.

namespace Codice.Client.Extension
{
    public abstract class OperationPlasticExtension
    {
        protected BaseExtensionConfiguration mBaseConfig;

        public abstract ExtensionCapabilities LoadExtension();
        public abstract string GetName();
        public abstract void UnloadExtension();
        public abstract void TaskActionForBranch(string fullBranchName, string repName);
        public abstract PlasticTaskConfiguration[] GetTaskConfiguration(string task);
        public abstract PlasticTask[] LoadTask(string[] id, string repName);
        public abstract void OpenTask(string id, string repName);

        protected abstract void LogCheckinOnTask(string taskId, PlasticChangeset cset);

        /// <summary>
        /// The branch's last segment without the configured branch prefix (in any case), or null
        /// when the branch does not carry the prefix.
        /// </summary>
        public virtual string GetTaskIdForBranch(string fullBranchName, string repName)
        {
            string branch = ExtensionServices.GetTaskNameFromBranch(fullBranchName);
            string prefix = mBaseConfig.BranchPrefix == null ? string.Empty : mBaseConfig.BranchPrefix;

            if (!branch.ToLower().StartsWith(prefix.ToLower()))
                return null;

            return branch.Substring(prefix.Length);
        }

        /// <summary>
        /// Called by the host after a checkin on a branch: logs it on the branch's task, if the
        /// branch has one.
        /// </summary>
        public void LogCheckin(string fullBranchName, string repName, PlasticChangeset cset)
        {
            string taskId = GetTaskIdForBranch(fullBranchName, repName);
            if (taskId == null || taskId == string.Empty)
                return;

            LogCheckinOnTask(taskId, cset);
        }
    }
}
