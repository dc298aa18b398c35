// Stand-in for the host client's part that loads the extension: it creates JiraExtension, the
// settings screen and the splash form as the host does, and drives them from one typed command.
// Run it in the folder that holds jiraextension.conf.
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Codice.Client.Extension;
using log4net.Config;

namespace ExtensionHost
{
    class Program
    {
        const string Usage = "usage: ExtensionHost.exe load | tasks ID... | open ID | branch FULLBRANCH" +
            " | newbranch KEY | checkin FULLBRANCH CSETID OWNER REPOSITORY COMMENT [ITEM...] | settings | splash";

        [STAThread]
        static int Main(string[] args)
        {
            BasicConfigurator.Configure();
            if (args.Length == 0)
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }

            if (args[0] == "settings")
                return ShowSettings();

            if (args[0] == "splash")
            {
                Application.Run(new SplashForm());
                return 0;
            }

            JiraExtension extension = new JiraExtension();
            try
            {
                ExtensionCapabilities capabilities = extension.LoadExtension();
                return Run(extension, capabilities, args);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Error: {0}", e.Message);
                return 1;
            }
            finally
            {
                extension.UnloadExtension();
                // The host lives on after unloading; give the background logout its moment.
                Thread.Sleep(1000);
            }
        }

        static int Run(JiraExtension extension, ExtensionCapabilities capabilities, string[] args)
        {
            if (args[0] != "load" && args.Length < 2)
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }

            switch (args[0])
            {
                case "load":
                    Console.WriteLine("{0}: {1}", extension.GetName(), capabilities);
                    return 0;

                case "tasks":
                    string[] ids = new string[args.Length - 1];
                    Array.Copy(args, 1, ids, 0, ids.Length);
                    PlasticTask[] tasks = extension.LoadTask(ids, null);
                    for (int i = 0; i < ids.Length; i++)
                    {
                        PlasticTask task = tasks == null ? null : tasks[i];
                        if (task == null)
                            Console.WriteLine("{0}: no task", ids[i]);
                        else
                            Console.WriteLine("{0} | {1} | {2} | {3}\n    {4}",
                                task.Id, task.Title, task.Owner, task.Status, task.Description);
                    }
                    return 0;

                case "open":
                    extension.OpenTask(args[1], null);
                    Console.WriteLine("Opened task {0}", args[1]);
                    return 0;

                case "branch":
                    Console.WriteLine("Task of {0}: {1}", args[1], extension.GetTaskIdForBranch(args[1], null));
                    extension.TaskActionForBranch(args[1], null);
                    return 0;

                case "newbranch":
                    foreach (PlasticTaskConfiguration configuration in extension.GetTaskConfiguration(args[1]))
                        Console.WriteLine("New branch: {0}{1}", configuration.PlasticPrefix, configuration.TaskId);
                    return 0;

                case "checkin":
                    if (args.Length < 6)
                        break;
                    PlasticChangeset cset = new PlasticChangeset();
                    cset.Id = long.Parse(args[2]);
                    cset.Owner = args[3];
                    cset.Repository = args[4];
                    cset.Comment = args[5];
                    cset.Date = DateTime.Now;
                    cset.Items = new PlasticItem[args.Length - 6];
                    for (int i = 0; i < cset.Items.Length; i++)
                    {
                        cset.Items[i] = new PlasticItem();
                        cset.Items[i].Name = args[6 + i];
                    }
                    extension.LogCheckin(args[1], args[4], cset);
                    Console.WriteLine("Checkin {0} on {1} handed to the extension", cset.Id, args[1]);
                    return 0;
            }

            Console.Error.WriteLine(Usage);
            return 2;
        }

        /// <summary>
        /// The host's settings dialog: the extension's panel with OK (save and close) and Cancel.
        /// </summary>
        static int ShowSettings()
        {
            JiraGuiConfiguration configuration = new JiraGuiConfiguration();
            BaseConfigurationPanel panel = configuration.GetConfigurationPanel();

            Form dialog = new Form();
            dialog.Text = "Jira extension settings";
            panel.ConfigurationDirty += delegate { dialog.Text = "Jira extension settings *"; };

            Button ok = new Button();
            ok.Text = "OK";
            ok.Click += delegate
            {
                if (configuration.SaveConfiguration())
                    dialog.Close();
            };
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.Click += delegate { dialog.Close(); };

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 36;
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);

            panel.Dock = DockStyle.Fill;
            dialog.ClientSize = new Size(panel.Width, panel.Height + buttons.Height);
            dialog.Controls.Add(panel);
            dialog.Controls.Add(buttons);
            dialog.AcceptButton = ok;
            dialog.CancelButton = cancel;
            Application.Run(dialog);
            return 0;
        }
    }
}
