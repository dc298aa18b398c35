using jiraextension.com.atlassian.jira;

namespace Codice.Client.Extension
{
    /// <summary>
    /// Provides access to Remote Issue information.
    /// </summary>
    class PlasticRemoteIssue
    {
        /// <summary>
        /// Remote Issue data from Jira
        /// </summary>
        public RemoteIssue issue
        {
            get { return mIssue; }
        }

        /// <summary>
        /// Access to the custom field values indexed by custom field Id
        /// </summary>
        public CustomFieldHelper customFieldValues
        {
            get { return mHelper; }
        }

        /// <summary>
        /// Create a RemoteIssue helper class from a RemoteIssue.
        /// </summary>
        public PlasticRemoteIssue(RemoteIssue issue)
        {
            // Lets ExtensionServices.MapTaskFields reach custom fields by number through
            // customFieldValues. The helper and the issue property refer to the same RemoteIssue
            // instance.
            mHelper = new CustomFieldHelper(issue);
            mIssue = issue;
        }

        /// <summary>
        /// Map for generic access to customfields.
        /// </summary>
        CustomFieldHelper mHelper;

        /// <summary>
        /// The RemoteIssue
        /// </summary>
        RemoteIssue mIssue;
    }
}
