/*
 * Tests the settings screen, the connection test and the splash form, which are Windows Forms
 * types and so need a display. The panel shows the saved config with its password ciphered,
 * refuses empty required fields with messages naming their labels, and writes the config back
 * through JiraGuiConfiguration. The connection test is tried before and after TestSupport starts
 * the server, then with a wrong password.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace Codice.Client.Extension.Tests
{
    /// <summary>
    /// The settings screen, its test connection and the splash form (they need a display).
    /// </summary>
    public class SettingsTests : IDisposable
    {
        readonly TestSupport mEnv = new TestSupport();

        [Fact]
        public void SettingsShowSavedFileAndSaveCipheredPassword()
        {
            // The file holds the plain password, yet the panel hands it back ciphered, with the
            // "|SoC|" prefix.
            mEnv.WriteConfig("PRJ", "secret", "");
            JiraGuiConfiguration gui = new JiraGuiConfiguration();
            BaseConfigurationPanel panel = gui.GetConfigurationPanel();

            JiraExtensionConfiguration shown = (JiraExtensionConfiguration)panel.GetConfiguration();
            Assert.Equal(mEnv.HttpUrl, shown.HttpUrl);
            Assert.Equal("scm", shown.BranchPrefix);
            Assert.Equal("PRJ", shown.ProjectKey);
            Assert.Equal("10010", shown.CustomFieldId);
            Assert.StartsWith("|SoC|", shown.Password);
            Assert.Equal("secret", JiraConfigurationPanel.GetDecryptedPassword(shown.Password));

            shown.User = "ana";
            panel.SetConfiguration(shown);
            // After saving, the file is read back directly; decrypting what a fresh panel loads
            // must still give "secret", so the save must not cipher an already ciphered password a
            // second time.
            Assert.True(gui.SaveConfiguration());

            bool found;
            JiraExtensionConfiguration saved = (JiraExtensionConfiguration)ExtensionServices.LoadConfig(
                JiraExtension.Configfile, typeof(JiraExtensionConfiguration), out found);
            Assert.Equal("ana", saved.User);
            Assert.StartsWith("|SoC|", saved.Password);
            Assert.Equal("secret", JiraConfigurationPanel.GetDecryptedPassword(
                ((JiraExtensionConfiguration)new JiraGuiConfiguration().GetConfigurationPanel().GetConfiguration()).Password));
        }

        [Fact]
        public void EmptyFieldIsRefusedByItsLabel()
        {
            // The panel is filled directly, without any config file.
            JiraConfigurationPanel panel = new JiraConfigurationPanel();
            JiraExtensionConfiguration configuration = new JiraExtensionConfiguration();
            configuration.HttpUrl = mEnv.HttpUrl;
            configuration.User = "dev";
            configuration.Password = "secret";
            configuration.ProjectKey = JiraExtension.MultiProjectPrefix;
            configuration.CustomFieldId = "10010";
            panel.SetConfiguration(configuration);

            // Without a branch prefix only multi-project settings pass.
            Assert.Equal("", panel.GetConfiguration().BranchPrefix);
            // The empty branch prefix that a multi-project key allows is refused once a single
            // project key is set.
            configuration.ProjectKey = "PRJ";
            panel.SetConfiguration(configuration);
            Assert.Contains("Branch prefix", Assert.Throws<CmExtensionException>(() => panel.GetConfiguration()).Message);

            configuration.BranchPrefix = "scm";
            // The prefix now passes, so the empty custom field id is the error reported.
            configuration.CustomFieldId = "";
            panel.SetConfiguration(configuration);
            Assert.Contains("Custom field id", Assert.Throws<CmExtensionException>(() => panel.GetConfiguration()).Message);
        }

        [Fact]
        public void TestConnectionNeedsServerAndPassword()
        {
            JiraExtensionConfiguration configuration = new JiraExtensionConfiguration();
            configuration.HttpUrl = mEnv.HttpUrl;
            configuration.User = "dev";
            configuration.Password = JiraConfigurationPanel.GetEncryptedPassword("secret");
            JiraTestConnection connection = new JiraTestConnection();

            // No server has been started yet; TestSupport only reserved the port, so the
            // connection fails.
            Assert.ThrowsAny<Exception>(() => connection.TestConnection(configuration));

            mEnv.StartServer();
            connection.TestConnection(configuration);
            // A successful test connection also logs out again, which the server's log shows.
            mEnv.WaitForLog("logout: token dropped");

            // An uncipered wrong password reaches the server, and the server's refusal text ends
            // up in the exception.
            configuration.Password = "wrong";
            Assert.Contains("Invalid username or password", Assert.ThrowsAny<Exception>(
                () => connection.TestConnection(configuration)).Message);
        }

        [Fact]
        public void SplashFormOpensWithItsCaption()
        {
            // The using block disposes the form even if an assertion fails.
            using (SplashForm splash = new SplashForm())
            {
                splash.Show();
                // Handles pending window messages before the form's state is checked.
                Application.DoEvents();

                Assert.True(splash.Visible);
                Assert.Equal("Using JIRA Extension", splash.Text);
            }
        }

        public void Dispose()
        {
            mEnv.Dispose();
        }
    }
}
