using jiraextension.com.atlassian.jira;

namespace Codice.Client.Extension
{    
    /// <summary>
    /// Simple helper to allow access to custom field values by index in our custom class.
    /// </summary>
    class CustomFieldHelper
    {
        /// <summary>
        /// The index is the numeric part of the field id: this[10010] reads "customfield_10010". It
        /// returns the field's first value, or null when the issue or the field is absent.
        /// </summary>
        public string this [int customId] 
        {
            get
	        {
                if (mIssue == null)
                    return null;

                string customFieldName = "customfield_" + customId;
                
		        foreach (RemoteCustomFieldValue customField in mIssue.customFieldValues)
                {
                    if (customField.customfieldId == customFieldName)
                        return customField.values[0];
                }

                return null;
	        }
        }
         
        public CustomFieldHelper( RemoteIssue issue )
        {
            mIssue = issue;
        }
        
        /// <summary>
        /// Remote Issue saved to retrieve custom fields from.
        /// </summary>
        RemoteIssue mIssue;
    }
}
