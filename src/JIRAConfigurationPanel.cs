/*
 * Edits the settings of a Jira extension in a panel built on BaseConfigurationPanel.
 * InitializeComponent creates labeled text boxes for the server URL, user, password, project key
 * and custom field id, loads their layout from resources and routes each box's TextChanged to
 * Textbox_TextChanged, which marks the configuration dirty. SetConfiguration copies a
 * JiraExtensionConfiguration into the boxes and decrypts the password on the way. GetConfiguration
 * validates the fields and builds a new configuration from them, encrypting the password. The two
 * password helpers share a fixed prefix, so an encrypted value can be told apart from a plain one.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Codice.I3;
using Codice.CM.Common;

namespace Codice.Client.Extension
{
    public class JiraConfigurationPanel : BaseConfigurationPanel
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing)
        {
            // Owned designer components are released only on explicit disposal, while the base
            // class is disposed in both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        
        public JiraConfigurationPanel()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so it overrides the PasswordChar loaded from
            // resources and masks input with a filled circle.
            passwordTextBox.PasswordChar = '\u25CF';
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JiraConfigurationPanel));

            passwordTextBox                = new Codice.I3.I3TextBox();
            userTextBox                    = new Codice.I3.I3TextBox();
            passwordLabel                  = new Codice.I3.I3Label();
            userLabel                      = new Codice.I3.I3Label();
            i3Label2                       = new Codice.I3.I3Label();
            serverLabel                    = new Codice.I3.I3Label();
            serverTextbox                  = new Codice.I3.I3TextBox();
            customFieldIDTextbox           = new Codice.I3.I3TextBox();
            projectKeyTextBox              = new Codice.I3.I3TextBox();
            customFieldIdLabel             = new Codice.I3.I3Label();
            projectKeyLabel                = new Codice.I3.I3Label();

            topPanel.SuspendLayout();
            mediumPanel.SuspendLayout();

            SuspendLayout();

            //topPanel
            //
            topPanel.Name = "topPanel";

            //mediumPanel
            //
            mediumPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("mediumPanel.Anchor")));
            mediumPanel.Controls.Add(customFieldIDTextbox);
            mediumPanel.Controls.Add(projectKeyTextBox);
            mediumPanel.Controls.Add(customFieldIdLabel);
            mediumPanel.Controls.Add(projectKeyLabel);
            mediumPanel.Controls.Add(passwordTextBox);
            mediumPanel.Controls.Add(userTextBox);
            mediumPanel.Controls.Add(passwordLabel);
            mediumPanel.Controls.Add(userLabel);
            mediumPanel.Controls.Add(i3Label2);
            mediumPanel.Controls.Add(serverLabel);
            mediumPanel.Controls.Add(serverTextbox);
            mediumPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("mediumPanel.Dock")));
            mediumPanel.Name = "mediumPanel";
            mediumPanel.Controls.SetChildIndex(testConnectionButton, 0);
            mediumPanel.Controls.SetChildIndex(serverTextbox, 0);
            mediumPanel.Controls.SetChildIndex(serverLabel, 0);
            mediumPanel.Controls.SetChildIndex(i3Label2, 0);
            mediumPanel.Controls.SetChildIndex(userLabel, 0);
            mediumPanel.Controls.SetChildIndex(passwordLabel, 0);
            mediumPanel.Controls.SetChildIndex(userTextBox, 0);
            mediumPanel.Controls.SetChildIndex(passwordTextBox, 0);
            mediumPanel.Controls.SetChildIndex(projectKeyLabel, 0);
            mediumPanel.Controls.SetChildIndex(customFieldIdLabel, 0);
            mediumPanel.Controls.SetChildIndex(projectKeyTextBox, 0);
            mediumPanel.Controls.SetChildIndex(customFieldIDTextbox, 0);

            //taskOnBranchRadioButton
            //
            taskOnBranchRadioButton.Name = "taskOnBranchRadioButton";

            //i3Label1
            //
            i3Label1.Name = "i3Label1";

            //taskOnChangesetRadioButton
            //
            taskOnChangesetRadioButton.Name = "taskOnChangesetRadioButton";

            //branchPrefixTextBox
            //
            branchPrefixTextBox.Name = "branchPrefixTextBox";

            //i3Button1
            //
            i3Button1.Name = "i3Button1";

            //testConnectionButton
            //
            testConnectionButton.Location = ((System.Drawing.Point)(resources.GetObject("testConnectionButton.Location")));
            testConnectionButton.Name = "testConnectionButton";
            testConnectionButton.TabIndex = ((int)(resources.GetObject("testConnectionButton.TabIndex")));

            //separatorLabel
            //
            separatorLabel.Name = "separatorLabel";

            //passwordTextBox
            //
            passwordTextBox.AccessibleDescription = resources.GetString("passwordTextBox.AccessibleDescription");
            passwordTextBox.AccessibleName = resources.GetString("passwordTextBox.AccessibleName");
            passwordTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("passwordTextBox.Anchor")));
            passwordTextBox.AutoSize = ((bool)(resources.GetObject("passwordTextBox.AutoSize")));
            passwordTextBox.BackgroundImage = ((Image)(resources.GetObject("passwordTextBox.BackgroundImage")));
            passwordTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            passwordTextBox.DelayedTextChangedMilliseconds = 250;
            passwordTextBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("passwordTextBox.Dock")));
            passwordTextBox.Enabled = ((bool)(resources.GetObject("passwordTextBox.Enabled")));
            passwordTextBox.Font = ((Font)(resources.GetObject("passwordTextBox.Font")));
            passwordTextBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("passwordTextBox.ImeMode")));
            passwordTextBox.Location = ((System.Drawing.Point)(resources.GetObject("passwordTextBox.Location")));
            passwordTextBox.MaxLength = ((int)(resources.GetObject("passwordTextBox.MaxLength")));
            passwordTextBox.Multiline = ((bool)(resources.GetObject("passwordTextBox.Multiline")));
            passwordTextBox.Name = "passwordTextBox";
            passwordTextBox.PasswordChar = ((char)(resources.GetObject("passwordTextBox.PasswordChar")));
            passwordTextBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("passwordTextBox.RightToLeft")));
            passwordTextBox.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("passwordTextBox.ScrollBars")));
            passwordTextBox.Size = ((System.Drawing.Size)(resources.GetObject("passwordTextBox.Size")));
            passwordTextBox.TabIndex = ((int)(resources.GetObject("passwordTextBox.TabIndex")));
            passwordTextBox.Text = resources.GetString("passwordTextBox.Text");
            passwordTextBox.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("passwordTextBox.TextAlign")));
            passwordTextBox.Visible = ((bool)(resources.GetObject("passwordTextBox.Visible")));
            passwordTextBox.WordWrap = ((bool)(resources.GetObject("passwordTextBox.WordWrap")));
            passwordTextBox.TextChanged += new System.EventHandler(this.Textbox_TextChanged);

            //userTextBox
            //
            userTextBox.AccessibleDescription = resources.GetString("userTextBox.AccessibleDescription");
            userTextBox.AccessibleName = resources.GetString("userTextBox.AccessibleName");
            userTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("userTextBox.Anchor")));
            userTextBox.AutoSize = ((bool)(resources.GetObject("userTextBox.AutoSize")));
            userTextBox.BackgroundImage = ((Image)(resources.GetObject("userTextBox.BackgroundImage")));
            userTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            userTextBox.DelayedTextChangedMilliseconds = 250;
            userTextBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("userTextBox.Dock")));
            userTextBox.Enabled = ((bool)(resources.GetObject("userTextBox.Enabled")));
            userTextBox.Font = ((Font)(resources.GetObject("userTextBox.Font")));
            userTextBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("userTextBox.ImeMode")));
            userTextBox.Location = ((System.Drawing.Point)(resources.GetObject("userTextBox.Location")));
            userTextBox.MaxLength = ((int)(resources.GetObject("userTextBox.MaxLength")));
            userTextBox.Multiline = ((bool)(resources.GetObject("userTextBox.Multiline")));
            userTextBox.Name = "userTextBox";
            userTextBox.PasswordChar = ((char)(resources.GetObject("userTextBox.PasswordChar")));
            userTextBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("userTextBox.RightToLeft")));
            userTextBox.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("userTextBox.ScrollBars")));
            userTextBox.Size = ((System.Drawing.Size)(resources.GetObject("userTextBox.Size")));
            userTextBox.TabIndex = ((int)(resources.GetObject("userTextBox.TabIndex")));
            userTextBox.Text = resources.GetString("userTextBox.Text");
            userTextBox.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("userTextBox.TextAlign")));
            userTextBox.Visible = ((bool)(resources.GetObject("userTextBox.Visible")));
            userTextBox.WordWrap = ((bool)(resources.GetObject("userTextBox.WordWrap")));
            userTextBox.TextChanged += new System.EventHandler(this.Textbox_TextChanged);

            //passwordLabel
            //
            passwordLabel.AccessibleDescription = resources.GetString("passwordLabel.AccessibleDescription");
            passwordLabel.AccessibleName = resources.GetString("passwordLabel.AccessibleName");
            passwordLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("passwordLabel.Anchor")));
            passwordLabel.AutoSize = ((bool)(resources.GetObject("passwordLabel.AutoSize")));
            passwordLabel.AutoWidth = false;
            passwordLabel.BackColor = Color.Transparent;
            passwordLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("passwordLabel.Dock")));
            passwordLabel.Enabled = ((bool)(resources.GetObject("passwordLabel.Enabled")));
            passwordLabel.Font = ((Font)(resources.GetObject("passwordLabel.Font")));
            passwordLabel.ForeColor = Color.Black;
            passwordLabel.Image = ((Image)(resources.GetObject("passwordLabel.Image")));
            passwordLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("passwordLabel.ImageAlign")));
            passwordLabel.ImageIndex = ((int)(resources.GetObject("passwordLabel.ImageIndex")));
            passwordLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("passwordLabel.ImeMode")));
            passwordLabel.Location = ((System.Drawing.Point)(resources.GetObject("passwordLabel.Location")));
            passwordLabel.Name = "passwordLabel";
            passwordLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("passwordLabel.RightToLeft")));
            passwordLabel.Size = ((System.Drawing.Size)(resources.GetObject("passwordLabel.Size")));
            passwordLabel.TabIndex = ((int)(resources.GetObject("passwordLabel.TabIndex")));
            passwordLabel.Text = resources.GetString("passwordLabel.Text");
            passwordLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("passwordLabel.TextAlign")));
            passwordLabel.Visible = ((bool)(resources.GetObject("passwordLabel.Visible")));

            //userLabel
            //
            userLabel.AccessibleDescription = resources.GetString("userLabel.AccessibleDescription");
            userLabel.AccessibleName = resources.GetString("userLabel.AccessibleName");
            userLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("userLabel.Anchor")));
            userLabel.AutoSize = ((bool)(resources.GetObject("userLabel.AutoSize")));
            userLabel.AutoWidth = false;
            userLabel.BackColor = Color.Transparent;
            userLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("userLabel.Dock")));
            userLabel.Enabled = ((bool)(resources.GetObject("userLabel.Enabled")));
            userLabel.Font = ((Font)(resources.GetObject("userLabel.Font")));
            userLabel.ForeColor = Color.Black;
            userLabel.Image = ((Image)(resources.GetObject("userLabel.Image")));
            userLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("userLabel.ImageAlign")));
            userLabel.ImageIndex = ((int)(resources.GetObject("userLabel.ImageIndex")));
            userLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("userLabel.ImeMode")));
            userLabel.Location = ((System.Drawing.Point)(resources.GetObject("userLabel.Location")));
            userLabel.Name = "userLabel";
            userLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("userLabel.RightToLeft")));
            userLabel.Size = ((System.Drawing.Size)(resources.GetObject("userLabel.Size")));
            userLabel.TabIndex = ((int)(resources.GetObject("userLabel.TabIndex")));
            userLabel.Text = resources.GetString("userLabel.Text");
            userLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("userLabel.TextAlign")));
            userLabel.Visible = ((bool)(resources.GetObject("userLabel.Visible")));

            //i3Label2
            //
            i3Label2.AccessibleDescription = resources.GetString("i3Label2.AccessibleDescription");
            i3Label2.AccessibleName = resources.GetString("i3Label2.AccessibleName");
            i3Label2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("i3Label2.Anchor")));
            i3Label2.AutoSize = ((bool)(resources.GetObject("i3Label2.AutoSize")));
            i3Label2.AutoWidth = false;
            i3Label2.BackColor = Color.Transparent;
            i3Label2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("i3Label2.Dock")));
            i3Label2.Enabled = ((bool)(resources.GetObject("i3Label2.Enabled")));
            i3Label2.Font = ((Font)(resources.GetObject("i3Label2.Font")));
            i3Label2.ForeColor = Color.Black;
            i3Label2.Image = ((Image)(resources.GetObject("i3Label2.Image")));
            i3Label2.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("i3Label2.ImageAlign")));
            i3Label2.ImageIndex = ((int)(resources.GetObject("i3Label2.ImageIndex")));
            i3Label2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("i3Label2.ImeMode")));
            i3Label2.Location = ((System.Drawing.Point)(resources.GetObject("i3Label2.Location")));
            i3Label2.Name = "i3Label2";
            i3Label2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("i3Label2.RightToLeft")));
            i3Label2.Size = ((System.Drawing.Size)(resources.GetObject("i3Label2.Size")));
            i3Label2.TabIndex = ((int)(resources.GetObject("i3Label2.TabIndex")));
            i3Label2.Text = resources.GetString("i3Label2.Text");
            i3Label2.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("i3Label2.TextAlign")));
            i3Label2.Visible = ((bool)(resources.GetObject("i3Label2.Visible")));

            //serverLabel
            //
            serverLabel.AccessibleDescription = resources.GetString("serverLabel.AccessibleDescription");
            serverLabel.AccessibleName = resources.GetString("serverLabel.AccessibleName");
            serverLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("serverLabel.Anchor")));
            serverLabel.AutoSize = ((bool)(resources.GetObject("serverLabel.AutoSize")));
            serverLabel.AutoWidth = false;
            serverLabel.BackColor = Color.Transparent;
            serverLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("serverLabel.Dock")));
            serverLabel.Enabled = ((bool)(resources.GetObject("serverLabel.Enabled")));
            serverLabel.Font = ((Font)(resources.GetObject("serverLabel.Font")));
            serverLabel.ForeColor = Color.Black;
            serverLabel.Image = ((Image)(resources.GetObject("serverLabel.Image")));
            serverLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("serverLabel.ImageAlign")));
            serverLabel.ImageIndex = ((int)(resources.GetObject("serverLabel.ImageIndex")));
            serverLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("serverLabel.ImeMode")));
            serverLabel.Location = ((System.Drawing.Point)(resources.GetObject("serverLabel.Location")));
            serverLabel.Name = "serverLabel";
            serverLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("serverLabel.RightToLeft")));
            serverLabel.Size = ((System.Drawing.Size)(resources.GetObject("serverLabel.Size")));
            serverLabel.TabIndex = ((int)(resources.GetObject("serverLabel.TabIndex")));
            serverLabel.Text = resources.GetString("serverLabel.Text");
            serverLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("serverLabel.TextAlign")));
            serverLabel.Visible = ((bool)(resources.GetObject("serverLabel.Visible")));

            //serverTextbox
            //
            serverTextbox.AccessibleDescription = resources.GetString("serverTextbox.AccessibleDescription");
            serverTextbox.AccessibleName = resources.GetString("serverTextbox.AccessibleName");
            serverTextbox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("serverTextbox.Anchor")));
            serverTextbox.AutoSize = ((bool)(resources.GetObject("serverTextbox.AutoSize")));
            serverTextbox.BackgroundImage = ((Image)(resources.GetObject("serverTextbox.BackgroundImage")));
            serverTextbox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            serverTextbox.DelayedTextChangedMilliseconds = 250;
            serverTextbox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("serverTextbox.Dock")));
            serverTextbox.Enabled = ((bool)(resources.GetObject("serverTextbox.Enabled")));
            serverTextbox.Font = ((Font)(resources.GetObject("serverTextbox.Font")));
            serverTextbox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("serverTextbox.ImeMode")));
            serverTextbox.Location = ((System.Drawing.Point)(resources.GetObject("serverTextbox.Location")));
            serverTextbox.MaxLength = ((int)(resources.GetObject("serverTextbox.MaxLength")));
            serverTextbox.Multiline = ((bool)(resources.GetObject("serverTextbox.Multiline")));
            serverTextbox.Name = "serverTextbox";
            serverTextbox.PasswordChar = ((char)(resources.GetObject("serverTextbox.PasswordChar")));
            serverTextbox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("serverTextbox.RightToLeft")));
            serverTextbox.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("serverTextbox.ScrollBars")));
            serverTextbox.Size = ((System.Drawing.Size)(resources.GetObject("serverTextbox.Size")));
            serverTextbox.TabIndex = ((int)(resources.GetObject("serverTextbox.TabIndex")));
            serverTextbox.Text = resources.GetString("serverTextbox.Text");
            serverTextbox.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("serverTextbox.TextAlign")));
            serverTextbox.Visible = ((bool)(resources.GetObject("serverTextbox.Visible")));
            serverTextbox.WordWrap = ((bool)(resources.GetObject("serverTextbox.WordWrap")));
            serverTextbox.TextChanged += new System.EventHandler(this.Textbox_TextChanged);

            //customFieldIDTextbox
            //
            customFieldIDTextbox.AccessibleDescription = resources.GetString("customFieldIDTextbox.AccessibleDescription");
            customFieldIDTextbox.AccessibleName = resources.GetString("customFieldIDTextbox.AccessibleName");
            customFieldIDTextbox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("customFieldIDTextbox.Anchor")));
            customFieldIDTextbox.AutoSize = ((bool)(resources.GetObject("customFieldIDTextbox.AutoSize")));
            customFieldIDTextbox.BackgroundImage = ((Image)(resources.GetObject("customFieldIDTextbox.BackgroundImage")));
            customFieldIDTextbox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            customFieldIDTextbox.DelayedTextChangedMilliseconds = 250;
            customFieldIDTextbox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("customFieldIDTextbox.Dock")));
            customFieldIDTextbox.Enabled = ((bool)(resources.GetObject("customFieldIDTextbox.Enabled")));
            customFieldIDTextbox.Font = ((Font)(resources.GetObject("customFieldIDTextbox.Font")));
            customFieldIDTextbox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("customFieldIDTextbox.ImeMode")));
            customFieldIDTextbox.Location = ((System.Drawing.Point)(resources.GetObject("customFieldIDTextbox.Location")));
            customFieldIDTextbox.MaxLength = ((int)(resources.GetObject("customFieldIDTextbox.MaxLength")));
            customFieldIDTextbox.Multiline = ((bool)(resources.GetObject("customFieldIDTextbox.Multiline")));
            customFieldIDTextbox.Name = "customFieldIDTextbox";
            customFieldIDTextbox.PasswordChar = ((char)(resources.GetObject("customFieldIDTextbox.PasswordChar")));
            customFieldIDTextbox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("customFieldIDTextbox.RightToLeft")));
            customFieldIDTextbox.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("customFieldIDTextbox.ScrollBars")));
            customFieldIDTextbox.Size = ((System.Drawing.Size)(resources.GetObject("customFieldIDTextbox.Size")));
            customFieldIDTextbox.TabIndex = ((int)(resources.GetObject("customFieldIDTextbox.TabIndex")));
            customFieldIDTextbox.Text = resources.GetString("customFieldIDTextbox.Text");
            customFieldIDTextbox.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("customFieldIDTextbox.TextAlign")));
            customFieldIDTextbox.Visible = ((bool)(resources.GetObject("customFieldIDTextbox.Visible")));
            customFieldIDTextbox.WordWrap = ((bool)(resources.GetObject("customFieldIDTextbox.WordWrap")));
            customFieldIDTextbox.TextChanged += new System.EventHandler(this.Textbox_TextChanged);

            //projectKeyTextBox
            //
            projectKeyTextBox.AccessibleDescription = resources.GetString("projectKeyTextBox.AccessibleDescription");
            projectKeyTextBox.AccessibleName = resources.GetString("projectKeyTextBox.AccessibleName");
            projectKeyTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("projectKeyTextBox.Anchor")));
            projectKeyTextBox.AutoSize = ((bool)(resources.GetObject("projectKeyTextBox.AutoSize")));
            projectKeyTextBox.BackgroundImage = ((Image)(resources.GetObject("projectKeyTextBox.BackgroundImage")));
            projectKeyTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            projectKeyTextBox.DelayedTextChangedMilliseconds = 250;
            projectKeyTextBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("projectKeyTextBox.Dock")));
            projectKeyTextBox.Enabled = ((bool)(resources.GetObject("projectKeyTextBox.Enabled")));
            projectKeyTextBox.Font = ((Font)(resources.GetObject("projectKeyTextBox.Font")));
            projectKeyTextBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("projectKeyTextBox.ImeMode")));
            projectKeyTextBox.Location = ((System.Drawing.Point)(resources.GetObject("projectKeyTextBox.Location")));
            projectKeyTextBox.MaxLength = ((int)(resources.GetObject("projectKeyTextBox.MaxLength")));
            projectKeyTextBox.Multiline = ((bool)(resources.GetObject("projectKeyTextBox.Multiline")));
            projectKeyTextBox.Name = "projectKeyTextBox";
            projectKeyTextBox.PasswordChar = ((char)(resources.GetObject("projectKeyTextBox.PasswordChar")));
            projectKeyTextBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("projectKeyTextBox.RightToLeft")));
            projectKeyTextBox.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("projectKeyTextBox.ScrollBars")));
            projectKeyTextBox.Size = ((System.Drawing.Size)(resources.GetObject("projectKeyTextBox.Size")));
            projectKeyTextBox.TabIndex = ((int)(resources.GetObject("projectKeyTextBox.TabIndex")));
            projectKeyTextBox.Text = resources.GetString("projectKeyTextBox.Text");
            projectKeyTextBox.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("projectKeyTextBox.TextAlign")));
            projectKeyTextBox.Visible = ((bool)(resources.GetObject("projectKeyTextBox.Visible")));
            projectKeyTextBox.WordWrap = ((bool)(resources.GetObject("projectKeyTextBox.WordWrap")));
            projectKeyTextBox.TextChanged += new System.EventHandler(this.Textbox_TextChanged);

            //customFieldIdLabel
            //
            customFieldIdLabel.AccessibleDescription = resources.GetString("customFieldIdLabel.AccessibleDescription");
            customFieldIdLabel.AccessibleName = resources.GetString("customFieldIdLabel.AccessibleName");
            customFieldIdLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("customFieldIdLabel.Anchor")));
            customFieldIdLabel.AutoSize = ((bool)(resources.GetObject("customFieldIdLabel.AutoSize")));
            customFieldIdLabel.AutoWidth = false;
            customFieldIdLabel.BackColor = Color.Transparent;
            customFieldIdLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("customFieldIdLabel.Dock")));
            customFieldIdLabel.Enabled = ((bool)(resources.GetObject("customFieldIdLabel.Enabled")));
            customFieldIdLabel.Font = ((Font)(resources.GetObject("customFieldIdLabel.Font")));
            customFieldIdLabel.ForeColor = Color.Black;
            customFieldIdLabel.Image = ((Image)(resources.GetObject("customFieldIdLabel.Image")));
            customFieldIdLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("customFieldIdLabel.ImageAlign")));
            customFieldIdLabel.ImageIndex = ((int)(resources.GetObject("customFieldIdLabel.ImageIndex")));
            customFieldIdLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("customFieldIdLabel.ImeMode")));
            customFieldIdLabel.Location = ((System.Drawing.Point)(resources.GetObject("customFieldIdLabel.Location")));
            customFieldIdLabel.Name = "customFieldIdLabel";
            customFieldIdLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("customFieldIdLabel.RightToLeft")));
            customFieldIdLabel.Size = ((System.Drawing.Size)(resources.GetObject("customFieldIdLabel.Size")));
            customFieldIdLabel.TabIndex = ((int)(resources.GetObject("customFieldIdLabel.TabIndex")));
            customFieldIdLabel.Text = resources.GetString("customFieldIdLabel.Text");
            customFieldIdLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("customFieldIdLabel.TextAlign")));
            customFieldIdLabel.Visible = ((bool)(resources.GetObject("customFieldIdLabel.Visible")));

            //projectKeyLabel
            //
            projectKeyLabel.AccessibleDescription = resources.GetString("projectKeyLabel.AccessibleDescription");
            projectKeyLabel.AccessibleName = resources.GetString("projectKeyLabel.AccessibleName");
            projectKeyLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("projectKeyLabel.Anchor")));
            projectKeyLabel.AutoSize = ((bool)(resources.GetObject("projectKeyLabel.AutoSize")));
            projectKeyLabel.AutoWidth = false;
            projectKeyLabel.BackColor = Color.Transparent;
            projectKeyLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("projectKeyLabel.Dock")));
            projectKeyLabel.Enabled = ((bool)(resources.GetObject("projectKeyLabel.Enabled")));
            projectKeyLabel.Font = ((Font)(resources.GetObject("projectKeyLabel.Font")));
            projectKeyLabel.ForeColor = Color.Black;
            projectKeyLabel.Image = ((Image)(resources.GetObject("projectKeyLabel.Image")));
            projectKeyLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("projectKeyLabel.ImageAlign")));
            projectKeyLabel.ImageIndex = ((int)(resources.GetObject("projectKeyLabel.ImageIndex")));
            projectKeyLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("projectKeyLabel.ImeMode")));
            projectKeyLabel.Location = ((System.Drawing.Point)(resources.GetObject("projectKeyLabel.Location")));
            projectKeyLabel.Name = "projectKeyLabel";
            projectKeyLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("projectKeyLabel.RightToLeft")));
            projectKeyLabel.Size = ((System.Drawing.Size)(resources.GetObject("projectKeyLabel.Size")));
            projectKeyLabel.TabIndex = ((int)(resources.GetObject("projectKeyLabel.TabIndex")));
            projectKeyLabel.Text = resources.GetString("projectKeyLabel.Text");
            projectKeyLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("projectKeyLabel.TextAlign")));
            projectKeyLabel.Visible = ((bool)(resources.GetObject("projectKeyLabel.Visible")));

            //JiraConfigurationPanel
            //
            AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            AccessibleName = resources.GetString("$this.AccessibleName");
            AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            BackgroundImage = ((Image)(resources.GetObject("$this.BackgroundImage")));
            Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            Font = ((Font)(resources.GetObject("$this.Font")));
            ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            Name = "JiraConfigurationPanel";
            RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));

            topPanel.ResumeLayout(false);
            mediumPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion

        #region Password Utils

        /// <summary>
        /// Marker put in front of every ciphered password; GetDecryptedPassword deciphers only
        /// values that start with it.
        /// </summary>
        private const string EncryptedPasswordPreffix = "|SoC|";
        #endregion

        protected override void ValidateFields()
        {
            // When the project key equals the multi-project prefix, the base class checks are
            // skipped; the five Jira fields below are checked in every case, each paired with its
            // label's text.
            if (projectKeyTextBox.Text != JiraExtension.MultiProjectPrefix)
                base.ValidateFields();

            CheckField(serverLabel.Text, serverTextbox.Text);
            CheckField(userLabel.Text, userTextBox.Text);
            CheckField(this.passwordLabel.Text, this.passwordTextBox.Text);
            CheckField(projectKeyLabel.Text, projectKeyTextBox.Text);
            CheckField(customFieldIdLabel.Text, customFieldIDTextbox.Text);
        }

        public static string GetEncryptedPassword(string passwd)
        {
            // The ciphered text comes from CryptoServices in B64_AES128 mode and is then prefixed,
            // so GetDecryptedPassword can recognize it later.
            return EncryptedPasswordPreffix + CryptoServices.GetCipheredPassword(
                passwd, CryptoServices.EncryptionMode.B64_AES128);
        }

        public static string GetDecryptedPassword(string encryptedPassword)
        {
            // A value without the prefix is returned unchanged, so a password stored as plain text
            // still loads; for prefix plus ciphered text, only the part after the prefix is
            // deciphered.
            if (encryptedPassword.StartsWith(EncryptedPasswordPreffix) &&
                encryptedPassword.Length >= EncryptedPasswordPreffix.Length)
            {
                string cipheredPasswd = encryptedPassword.Substring(EncryptedPasswordPreffix.Length);
                return CryptoServices.GetClearPassword(
                    cipheredPasswd, CryptoServices.EncryptionMode.B64_AES128);
            }

            return encryptedPassword;
        }

        public override BaseExtensionConfiguration GetConfiguration()
        {
            // Fields are validated before any value is read into the new configuration.
            ValidateFields();

            JiraExtensionConfiguration jiraExtensionConfiguration
                = new JiraExtensionConfiguration();
            FillCommonFields(jiraExtensionConfiguration);

            jiraExtensionConfiguration.HttpUrl = serverTextbox.Text;
            jiraExtensionConfiguration.User = userTextBox.Text;
            // The password is stored encrypted and prefixed, which is the form SetConfiguration
            // decrypts.
            jiraExtensionConfiguration.Password = GetEncryptedPassword(passwordTextBox.Text);
            jiraExtensionConfiguration.ProjectKey = projectKeyTextBox.Text;
            jiraExtensionConfiguration.CustomFieldId = customFieldIDTextbox.Text;

            return jiraExtensionConfiguration;
        }

        /// <summary>
        /// Set the extension configuration
        /// </summary>
        /// <param name="configuration"></param>
        public override void SetConfiguration(BaseExtensionConfiguration configuration)
        {
            base.SetConfiguration(configuration);

            JiraExtensionConfiguration jiraConfiguration = configuration as JiraExtensionConfiguration;
            // For a configuration of another type only the base fields are applied, and the Jira
            // boxes keep their current text.
            if (jiraConfiguration == null)
                return;

            serverTextbox.Text = jiraConfiguration.HttpUrl;
            userTextBox.Text = jiraConfiguration.User;
            passwordTextBox.Text = GetDecryptedPassword(jiraConfiguration.Password);
            projectKeyTextBox.Text = jiraConfiguration.ProjectKey;
            customFieldIDTextbox.Text = jiraConfiguration.CustomFieldId;
        }

        private void Textbox_TextChanged(object sender, EventArgs e)
        {
            // All five text boxes share this handler, so an edit to any of them raises the dirty
            // notification with that box as sender.
            OnConfigurationDirty(sender, e);
        }

        private I3Label i3Label2;
        private I3TextBox passwordTextBox;
        private I3TextBox userTextBox;
        private I3TextBox customFieldIDTextbox;
        private I3TextBox projectKeyTextBox;
        private I3TextBox serverTextbox;
        private I3Label passwordLabel;
        private I3Label userLabel;
        private I3Label serverLabel;
        private I3Label customFieldIdLabel;
        private I3Label projectKeyLabel;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
    }
}
