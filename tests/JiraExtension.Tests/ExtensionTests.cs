/*
 * Drives the extension the way its host does, against a JiraSoapServer that TestSupport starts on
 * a free port from a data file. The tests look at outcomes in two places: the server's log text,
 * which WaitForLog polls, and custom field 10010, which ReadLog reads back through a separate SOAP
 * client. They cover login and logout, loading tasks by number or key, logging in again after a
 * server restart, field mappings, the branch action that opens the task URL, and continuing a
 * checkin log in plain text or in either of two HTML layouts.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using jiraextension.com.atlassian.jira;
using Xunit;

namespace Codice.Client.Extension.Tests
{
    /// <summary>
    /// The extension's jobs against the Jira replacement, as the host drives them.
    /// </summary>
    public class ExtensionTests : IDisposable
    {
        /// <summary>
        /// Appended inside the config's root element: Title is taken from custom field 10010 and
        /// Owner from the issue's reporter.
        /// </summary>
        const string Mapping = "<TaskFieldMappings><string>Title=customFieldValues[10010]</string>" +
            "<string>Owner=issue.reporter</string></TaskFieldMappings>";

        readonly TestSupport mEnv = new TestSupport();

        [Fact]
        public void LoadLogsInAndUnloadLogsOut()
        {
            // The helper has already called LoadExtension once, so the next call checks only the
            // capabilities that a second load returns.
            JiraExtension extension = mEnv.LoadExtension("");

            Assert.Equal(ExtensionCapabilities.AddButtons | ExtensionCapabilities.DisplayTaskStatus |
                ExtensionCapabilities.LogTaskOnCheckin, extension.LoadExtension());
            mEnv.WaitForLog("login dev: token");

            extension.UnloadExtension();
            mEnv.WaitForLog("logout: token dropped");
        }

        [Fact]
        public void MissingConfigLoadsWithDefaults()
        {
            // No config is written in this folder, so the extension falls back to defaults, and
            // LoadTask returns null instead of any tasks.
            JiraExtension extension = new JiraExtension();

            Assert.Equal("Atlassian Jira Extension", extension.GetName());
            Assert.Null(extension.LoadTask(new string[] { "101" }, "repo"));
            extension.UnloadExtension();
        }

        [Fact]
        public void LoadTaskShowsIssuesByNumberOrKey()
        {
            // "PRJ-0102" loses its leading zero, and "999" has no issue, so its slot in the result
            // is null.
            PlasticTask[] tasks = mEnv.LoadExtension("").LoadTask(
                new string[] { "101", "PRJ-0102", "999" }, "repo");

            Assert.Equal("PRJ-101", tasks[0].Id);
            Assert.Equal("Login page rejects valid passwords", tasks[0].Title);
            Assert.Equal("Users with a dot in their name cannot log in.", tasks[0].Description);
            Assert.Equal("dev", tasks[0].Owner);
            Assert.Equal("Open", tasks[0].Status);
            Assert.Equal("PRJ-102", tasks[1].Id);
            Assert.Equal("In Progress", tasks[1].Status);
            Assert.Null(tasks[2]);
        }

        [Fact]
        public void LoadTaskLogsInAgainWhenServerForgotTheToken()
        {
            JiraExtension extension = mEnv.LoadExtension("");
            // The new server instance is read from the same data file and writes to the same
            // ServerLog, so the log keeps both runs.
            mEnv.Server.Stop();
            mEnv.StartServer();

            PlasticTask[] tasks = extension.LoadTask(new string[] { "PRJ-7" }, "repo");

            Assert.Equal("Add a favicon", tasks[0].Title);
            // Splitting on "login dev" gives occurrences plus one pieces, so 3 means exactly two
            // logins: one in the helper and one after the restart.
            Assert.Equal(3, mEnv.ServerLog.ToString().Split(new string[] { "login dev" }, StringSplitOptions.None).Length);
        }

        [Fact]
        public void MappedFieldsFillTheTask()
        {
            // PRJ-102's custom field holds an earlier checkin log, so its mapped Title starts with
            // that text, "Changeset 8 by dev".
            PlasticTask task = mEnv.LoadExtension(Mapping).LoadTask(new string[] { "102" }, "repo")[0];

            Assert.Equal("dev", task.Owner);
            Assert.StartsWith("Changeset 8 by dev", task.Title);
            Assert.Equal("In Progress", task.Status);
        }

        [Fact]
        public void BranchActionOpensTheTaskUrl()
        {
            // An executable at the task's URL shows what the extension asked the system to open.
            string opener = Path.Combine(mEnv.Folder, "browse", "PRJ-101");
            // The script writes its own path ($0) to this file, which shows the path that was
            // opened.
            string opened = Path.Combine(mEnv.Folder, "opened");
            Directory.CreateDirectory(Path.GetDirectoryName(opener));
            File.WriteAllText(opener, "#!/bin/sh\necho \"$0\" > " + opened + "\n");
            Process.Start("chmod", "+x " + opener).WaitForExit();

            // Set before WriteConfig, which copies HttpUrl into the config, so the task URL
            // becomes a file path to the script.
            mEnv.HttpUrl = mEnv.Folder;
            mEnv.WriteConfig("PRJ", "secret", "");
            new JiraExtension().TaskActionForBranch("/main/scm101", "repo");

            // Waits up to 50 × 100 ms for the script to run.
            for (int i = 0; i < 50 && !File.Exists(opened); i++)
                Thread.Sleep(100);
            Assert.Equal(opener, File.ReadAllText(opened).Trim());
        }

        [Fact]
        public void CheckinStartsPlainTextLogOnEmptyField()
        {
            // PRJ-101's field starts out empty, so a plain-text log begins; the expected text
            // keeps & and < unescaped and has no comment line.
            mEnv.LoadExtension("").LogCheckin("/main/scm101", "main", Changeset());

            Assert.Equal("Changeset 42 by d&v - (repository r<1>)\n  /src/<new>&.cs\n  /doc/a.txt\n\n",
                ReadLog("PRJ-101"));
            mEnv.WaitForLog("updateIssue PRJ-101: customfield_10010 = Changeset 42");
        }

        [Fact]
        public void CheckinContinuesEachLogInItsFormat()
        {
            // Set before LoadExtension so that the config carries the full "customfield_10010" id
            // that ReadLog matches.
            mEnv.CustomFieldId = "customfield_10010";
            JiraExtension extension = mEnv.LoadExtension("");
            // The logs are captured before any checkin: PRJ-102 is plain text, and PRJ-103 and
            // PRJ-104 use the two HTML layouts.
            string plain = ReadLog("PRJ-102");
            string v1 = ReadLog("PRJ-103");
            string v2 = ReadLog("PRJ-104");
            PlasticChangeset noItems = Changeset();
            noItems.Items = new PlasticItem[0];

            // A null changeset and an empty item list must leave each log as it was, because the
            // assertions below expect exactly one new entry per issue.
            extension.LogCheckin("/main/scm102", "main", null);
            extension.LogCheckin("/main/scm103", "main", noItems);
            extension.LogCheckin("/main/scm104", "main", noItems);
            extension.LogCheckin("/main/scm102", "main", Changeset());
            extension.LogCheckin("/main/scm103", "main", Changeset());
            extension.LogCheckin("/main/scm104", "main", Changeset());

            Assert.Equal(plain + "Changeset 42 by d&v - (repository r<1>)\n  /src/<new>&.cs\n  /doc/a.txt\n\n",
                ReadLog("PRJ-102"));

            string newV1 = ReadLog("PRJ-103");
            // The v1 layout continues by dropping the closing </div> and appending a new block
            // that ends with </div> again.
            Assert.StartsWith(v1.Substring(0, v1.Length - "</div>".Length) + "<font face", newV1);
            Assert.Contains("<td rowspan=\"3\" valign=\"top\">r&lt;1&gt;</td>\n<td rowspan=\"3\" valign=\"top\">42</td>\n" +
                "<td rowspan=\"3\" valign=\"top\">d&amp;v</td>", newV1);
            // The comment's "<b>" is escaped, and its trailing CRLF becomes a line break.
            Assert.Contains("<td>fix &lt;b&gt;<br /></td>", newV1);
            Assert.EndsWith("&nbsp;&nbsp;  /doc/a.txt <br /></td>\n</tr>\n</table>\n</div>", newV1);

            string newV2 = ReadLog("PRJ-104");
            // The v2 layout inserts a new row just before "</table></font></div>" and then closes
            // those tags again.
            Assert.StartsWith(v2.Substring(0, v2.Length - "</table></font></div>".Length) +
                "<tr valign=\"top\" bgcolor=\"#EEEEEE\"><td>r&lt;1&gt;</td><td>42</td><td>d&amp;v</td>", newV2);
            Assert.EndsWith("<td>/src/&lt;new&gt;&amp;.cs<br/>/doc/a.txt<br/><br></tr></table></font></div>", newV2);
        }

        /// <summary>
        /// Every text field holds characters that need HTML escaping (&amp;, &lt;, &gt;), and the
        /// comment ends in CRLF, so the expected outputs show how each format treats them.
        /// </summary>
        static PlasticChangeset Changeset()
        {
            PlasticChangeset cset = new PlasticChangeset();
            cset.Id = 42;
            cset.Owner = "d&v";
            cset.Repository = "r<1>";
            cset.Comment = "fix <b>\r\n";
            cset.Date = new DateTime(2026, 12, 1);
            cset.Items = new PlasticItem[] { new PlasticItem(), new PlasticItem() };
            cset.Items[0].Name = "/src/<new>&.cs";
            cset.Items[1].Name = "/doc/a.txt";
            return cset;
        }

        /// <summary>
        /// Logs in as dev with its own client on every call and returns the first value of
        /// customfield_10010, or null if the issue has no such field.
        /// </summary>
        string ReadLog(string key)
        {
            JiraSoapServiceService service = new JiraSoapServiceService();
            service.Url = mEnv.Server.Url;
            RemoteIssue issue = service.getIssue(service.login("dev", "secret"), key);
            foreach (RemoteCustomFieldValue field in issue.customFieldValues)
            {
                if (field.customfieldId == "customfield_10010")
                    return field.values[0];
            }
            return null;
        }

        public void Dispose()
        {
            mEnv.Dispose();
        }
    }
}
