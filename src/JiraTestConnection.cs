/*
 * Checks Jira settings by logging in with the decrypted password and logging straight out; any
 * failure throws to the caller.
 */
using jiraextension.com.atlassian.jira;

namespace Codice.Client.Extension
{
    public class JiraTestConnection : ITestConnection
    {
        public void TestConnection(BaseExtensionConfiguration config)
        {
            JiraExtensionConfiguration jiraConfig = config as JiraExtensionConfiguration;
            JiraSoapServiceService handler = new JiraSoapServiceService();
            handler.Url = jiraConfig.HttpUrl + jiraConfig.SoapUrl;
            // SOAP timeout in milliseconds, so an unreachable server fails after 10 seconds.
            handler.Timeout = 10000;

            string token = handler.login(jiraConfig.User, 
                JiraConfigurationPanel.GetDecryptedPassword(jiraConfig.Password));

            handler.logout(token);
        }
    }
}
