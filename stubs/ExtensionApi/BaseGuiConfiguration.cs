// Stand-in for the host client's extension API: what the host's settings dialog asks of an
// extension's settings screen.
using System;
using System.Windows.Forms;

namespace Codice.Client.Extension
{
    public abstract class BaseGuiConfiguration
    {
        protected abstract BaseConfigurationPanel GetRawConfigurationPanel();
        protected abstract void TestConnection(BaseExtensionConfiguration configuration);
        protected abstract string GetConfigFileName();
        protected abstract Type GetConfigurationType();
        protected abstract string GetRelativeHelpURI();

        /// <summary>
        /// The extension's panel, showing the saved settings, with its test-connection button
        /// wired to the extension's TestConnection.
        /// </summary>
        public BaseConfigurationPanel GetConfigurationPanel()
        {
            BaseConfigurationPanel panel = GetRawConfigurationPanel();

            bool fileFound;
            object saved = ExtensionServices.LoadConfig(
                GetConfigFileName(), GetConfigurationType(), out fileFound);
            if (fileFound)
                panel.SetConfiguration((BaseExtensionConfiguration)saved);

            if (!mTestConnectionWired)
            {
                panel.testConnectionButton.Click += new EventHandler(TestConnectionButton_Click);
                mTestConnectionWired = true;
            }
            return panel;
        }

        /// <summary>
        /// Saves the panel's settings to the extension's file. A field the panel refuses is
        /// shown and nothing is saved; the result tells whether the file was written.
        /// </summary>
        public bool SaveConfiguration()
        {
            try
            {
                ExtensionServices.SaveConfig(
                    GetConfigFileName(), GetRawConfigurationPanel().GetConfiguration());
                return true;
            }
            catch (CmExtensionException e)
            {
                MessageBox.Show(e.Message, "Configuration", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        void TestConnectionButton_Click(object sender, EventArgs e)
        {
            try
            {
                TestConnection(GetRawConfigurationPanel().GetConfiguration());
                MessageBox.Show("Connection succeeded", "Test connection");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Test connection", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        bool mTestConnectionWired;
    }
}
