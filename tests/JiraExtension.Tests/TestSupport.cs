/*
 * Gives each test its own temporary working folder as the current directory, a free loopback port,
 * and the means to write jiraextension.conf, start the Jira replacement on that port and poll its
 * log. The server is started only on demand, and tests may change HttpUrl or CustomFieldId before
 * writing the config. Parallel test runs are turned off for the assembly because the current
 * directory is process-wide. Dispose stops any server and deletes the folder.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using JiraServer;
using Xunit;

// The extension reads its settings from the working folder, which each test sets.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Codice.Client.Extension.Tests
{
    /// <summary>
    /// A working folder with a jiraextension.conf, and the Jira replacement on a free port.
    /// </summary>
    public class TestSupport : IDisposable
    {
        public readonly string Folder;
        public readonly int Port;
        /// <summary>
        /// Writable so that a test can point the config elsewhere before calling WriteConfig.
        /// </summary>
        public string HttpUrl;
        public string CustomFieldId = "10010";
        /// <summary>
        /// Survives server restarts, because StartServer hands the same writer to every new
        /// instance.
        /// </summary>
        public readonly StringWriter ServerLog = new StringWriter();
        public JiraSoapServer Server;

        public TestSupport()
        {
            // A GUID in the name keeps each test's folder apart from every other.
            Folder = Path.Combine(Path.GetTempPath(), "jira-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            Environment.CurrentDirectory = Folder;

            // Port 0 lets the system pick a free port; the listener is stopped at once so the
            // server can bind that port later.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            HttpUrl = "http://127.0.0.1:" + Port;
        }


        public void StartServer()
        {
            // The data file is looked up next to the test assembly, and the synchronized wrapper
            // serializes the server's writes to the shared log.
            Server = new JiraSoapServer(
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "jira-data.xml"),
                TextWriter.Synchronized(ServerLog));
            Server.Start(Port);
        }

        /// <summary>
        /// Built by plain concatenation, so extra must be an XML fragment that fits inside the root
        /// element; the prefix scm and the user dev are fixed.
        /// </summary>
        public void WriteConfig(string projectKey, string password, string extra)
        {
            File.WriteAllText(Path.Combine(Folder, "jiraextension.conf"),
                "<JiraExtensionConfiguration><BranchPrefix>scm</BranchPrefix>" +
                "<HttpUrl>" + HttpUrl + "</HttpUrl><User>dev</User><Password>" + password + "</Password>" +
                "<ProjectKey>" + projectKey + "</ProjectKey><CustomFieldId>" + CustomFieldId + "</CustomFieldId>" +
                extra + "</JiraExtensionConfiguration>");
        }

        /// <summary>
        /// The extension as the host creates it, logged in to a running server.
        /// </summary>
        public JiraExtension LoadExtension(string extra)
        {
            // Starts the server only once per test, even over several loads.
            if (Server == null)
                StartServer();
            WriteConfig("PRJ", "secret", extra);
            JiraExtension extension = new JiraExtension();
            extension.LoadExtension();
            return extension;
        }

        public void WaitForLog(string text)
        {
            // Polls up to 50 × 100 ms; the final Contains then fails with the whole log shown if
            // the text never appeared.
            for (int i = 0; i < 50 && !ServerLog.ToString().Contains(text); i++)
                Thread.Sleep(100);
            Assert.Contains(text, ServerLog.ToString());
        }

        public void Dispose()
        {
            if (Server != null)
                Server.Stop();
            // Moves the current directory out of the folder before deleting it recursively.
            Environment.CurrentDirectory = Path.GetTempPath();
            Directory.Delete(Folder, true);
        }
    }
}
