// Stand-in for the host client's extension API: the settings panel base, holding the host's
// common fields (the branch prefix) and the test-connection button.
using System;
using System.Drawing;
using System.Windows.Forms;
using Codice.I3;

namespace Codice.Client.Extension
{
    public abstract class BaseConfigurationPanel : UserControl
    {
        protected Panel topPanel = new Panel();
        protected Panel mediumPanel = new Panel();
        protected RadioButton taskOnBranchRadioButton = new RadioButton();
        protected RadioButton taskOnChangesetRadioButton = new RadioButton();
        protected I3Label i3Label1 = new I3Label();
        protected I3TextBox branchPrefixTextBox = new I3TextBox();
        protected Button i3Button1 = new Button();
        protected internal Button testConnectionButton = new Button();
        protected Label separatorLabel = new Label();

        /// <summary>
        /// Raised when an edit changes the configuration shown.
        /// </summary>
        public event EventHandler ConfigurationDirty;

        protected BaseConfigurationPanel()
        {
            taskOnBranchRadioButton.Text = "Task on branch";
            taskOnBranchRadioButton.Checked = true;
            taskOnBranchRadioButton.SetBounds(8, 8, 140, 24);
            taskOnChangesetRadioButton.Text = "Task on changeset";
            taskOnChangesetRadioButton.SetBounds(160, 8, 160, 24);
            i3Label1.Text = "Branch prefix";
            i3Label1.SetBounds(8, 42, 120, 20);
            branchPrefixTextBox.SetBounds(140, 40, 150, 20);
            branchPrefixTextBox.TextChanged += new EventHandler(OnConfigurationDirty);
            topPanel.Dock = DockStyle.Top;
            topPanel.Height = 72;
            topPanel.Controls.AddRange(new Control[] {
                taskOnBranchRadioButton, taskOnChangesetRadioButton, i3Label1, branchPrefixTextBox });

            separatorLabel.Dock = DockStyle.Top;
            separatorLabel.Height = 2;
            separatorLabel.BorderStyle = BorderStyle.Fixed3D;

            testConnectionButton.Text = "Test connection";
            testConnectionButton.Size = new Size(120, 24);
            mediumPanel.Controls.Add(testConnectionButton);

            // The panel that fills goes first, so it is docked after the top ones.
            Controls.Add(mediumPanel);
            Controls.Add(separatorLabel);
            Controls.Add(topPanel);
        }

        public abstract BaseExtensionConfiguration GetConfiguration();

        public virtual void SetConfiguration(BaseExtensionConfiguration configuration)
        {
            branchPrefixTextBox.Text = configuration.BranchPrefix;
        }

        protected virtual void ValidateFields()
        {
            CheckField(i3Label1.Text, branchPrefixTextBox.Text);
        }

        /// <summary>
        /// Throws a CmExtensionException naming the field's label when its value is empty.
        /// </summary>
        protected void CheckField(string label, string value)
        {
            if (value == null || value.Trim() == string.Empty)
                throw new CmExtensionException("EMPTY_FIELD", label);
        }

        protected void FillCommonFields(BaseExtensionConfiguration configuration)
        {
            configuration.BranchPrefix = branchPrefixTextBox.Text;
        }

        protected void OnConfigurationDirty(object sender, EventArgs e)
        {
            if (ConfigurationDirty != null)
                ConfigurationDirty(sender, e);
        }
    }
}
