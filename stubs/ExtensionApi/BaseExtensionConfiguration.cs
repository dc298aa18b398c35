// Stand-in for the host client's extension API: the base of every extension's settings, stored
// as XML in the extension's configuration file.

namespace Codice.Client.Extension
{
    public class BaseExtensionConfiguration
    {
        /// <summary>
        /// Branches for a task are named this prefix followed by the task id.
        /// </summary>
        public string BranchPrefix = "";

        /// <summary>
        /// Prefix of the attributes the host writes for the extension's tasks.
        /// </summary>
        public string AttributePrefix = "";

        /// <summary>
        /// Entries "TaskField=path": the PlasticTask property TaskField gets the value that path
        /// reads from the extension's task source, such as "issue.reporter" or
        /// "customFieldValues[10010]".
        /// </summary>
        public string[] TaskFieldMappings;

        public void SetDefaultAttributePrefix(string prefix)
        {
            if (AttributePrefix == null || AttributePrefix == string.Empty)
                AttributePrefix = prefix;
        }
    }
}
