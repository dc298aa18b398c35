/*
 * Plugs Jira into the shared extension settings dialog: it supplies the Jira panel, the config
 * file name and type, and the help anchor, and tests a connection by logging in and out.
 */
using System;
using System.Windows.Forms;
using Codice.Client.Extension;

namespace Codice.Client.Extension
{
    public class JiraGuiConfiguration : BaseGuiConfiguration
    {
        protected override BaseConfigurationPanel GetRawConfigurationPanel()
        {
            return mPanel;
        }

        protected override void TestConnection(
            BaseExtensionConfiguration configuration) 
        {
            // A failed login reaches the caller as an exception from JiraTestConnection.
            JiraTestConnection testConnection = new JiraTestConnection();
            testConnection.TestConnection(configuration);
        }

        protected override string GetConfigFileName()
        {
            return JiraExtension.Configfile;
        }

        protected override Type GetConfigurationType()
        {
            return typeof(JiraExtensionConfiguration);
        }

        protected override string GetRelativeHelpURI()
        {
            return "ExtensionsGuide-EN.htm" + "#Jira";
        }

        JiraConfigurationPanel mPanel = new JiraConfigurationPanel();
    }
}
