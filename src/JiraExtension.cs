/*
 * Connects Plastic SCM to Jira: it turns branch names into Jira issue keys, loads issue details
 * through JiraHandler, opens issues in the browser, and on checkin appends a record of the
 * changeset to a Jira custom field. The constructor loads the configuration and creates the
 * handler, and every method that uses the handler checks for it first. Issue keys pass through
 * GetIssueKey before each Jira call, so bare numbers gain the project key and padded numbers lose
 * their zeros. The checkin record keeps whichever format the field already holds: per-changeset
 * HTML tables, one compact HTML table, or plain text.
 */
using System;
using System.Diagnostics;
using System.Net;

using log4net;
using jiraextension.com.atlassian.jira;

namespace Codice.Client.Extension
{
    /// <summary>
    /// Plastic - Jira Integration extension.
    /// Code to integrate Jira and Codice Plastic. 
    /// </summary>
    public class JiraExtension : OperationPlasticExtension
    {        
        /// <summary>
        /// When ProjectKey equals this value, GetTaskIdForBranch uses the task name that
        /// ExtensionServices extracts from the branch, minus the branch prefix, instead of the base
        /// class; such ids carry their own project key, e.g. "PRJ-42", which GetIssueKey keeps
        /// whole because it contains a dash.
        /// </summary>
        public static string MultiProjectPrefix = "MULTIPLE_PROJECTS";

        private static readonly ILog mLog = LogManager.GetLogger("extensions");

        /// <summary>
        /// Shared with JiraGuiConfiguration, so the extension and the settings dialog use the same
        /// file.
        /// </summary>
        public static string Configfile = "jiraextension.conf";

        /// <summary>
        /// Opening wrapper of every HTML log: a script and link that toggle the display of the
        /// PlasticSCM div, then that div's opening tag; each HTML log ends with DIV_END, which the
        /// append methods cut off and restore.
        /// </summary>
        private const string JAVASCRIPT_CODE = "<script type=\"text/javascript\"> \n" +
            " function SwitchPlasticSCM() { \n" +
            "target = document.getElementById('PlasticSCM'); \n" +
            "if (target.style.display == 'none') { target.style.display = ''; } \n" +
            "else  { target.style.display='none';  }  }; \n" +
            "</script> \n" +
            "<font size=\"1\"><a href=\"javascript:SwitchPlasticSCM()\">Hide / Show</a></font> \n" +
            "<div id=\"PlasticSCM\"> \n";
        private const string DIV_END = "</div>";

        /// <summary>
        /// Markers that identify the stored format: the V1 header appears in the tables
        /// AddCheckinLog writes, the V2 header in TABLE_HEADER of the compact table
        /// AddShortCheckinLog grows.
        /// </summary>
        private const string V1_LOG_MARK = "<td width=\"400px\">Description</td>";
        private const string V2_LOG_MARK = "<td width=\"400px\">Items changed</td>";

        private const string TABLE_START = "<font face=\"Arial, Helvetica, sans-serif\">\n" +
            "<table width=\"800px\"  border=\"0\" style=\"font-size:12px\" cellspacing=\"4\" cellpadding=\"3\" valign=\"top\">\n";

        private const string TABLE_HEADER = "<tr bgcolor=\"#CCCCCC\" style=\"font-weight: bold; font-size:12px \">\n" +
            "<td width=\"100px\">Repository</td>\n" +
            "<td width=\"80px\">Changeset</td>\n" +
            "<td width=\"80px\">User</td>\n" +
            "<td width=\"140px\">Date</td>\n" +
            "<td width=\"400px\">Items changed</td>\n" +
            "</tr>\n";

        /// <summary>
        /// One compact-table row per changeset: repository, changeset id, owner, date and the list
        /// of items.
        /// </summary>
        private const string TABLE_ROW = "<tr valign=\"top\" bgcolor=\"#EEEEEE\">" +
            "<td>{0}</td>" +
            "<td>{1}</td>" +
            "<td>{2}</td>" +
            "<td>{3}</td>" +
            "<td>{4}<br>" +
            "</tr>";

        /// <summary>
        /// A compact log must end with TABLE_END and then DIV_END, because AddShortCheckinLog
        /// removes exactly these 21 characters before adding a row.
        /// </summary>
        private const string TABLE_END = "</table></font>";

        /// <summary>
        /// Changeset 12 by dev in repository main gives "Changeset 12 by dev - (repository main)",
        /// followed by one indented line per item.
        /// </summary>
        private const string PLAIN_HEADER = "Changeset {1} by {2} - (repository {3})\r\n";
        private const string PLAIN_ITEM_ROW = "  {0}\r\n";

        private JiraExtensionConfiguration mConfig;
        private JiraHandler mHandler;

        public JiraExtension()
        {
            try
            {
                bool fileFound;
                // LoadConfig reports through fileFound whether the file existed.
                mConfig = (JiraExtensionConfiguration)
                    ExtensionServices.LoadConfig(
                        Configfile, typeof(JiraExtensionConfiguration), out fileFound);

                // Without a file the extension keeps an empty default configuration, never assigns
                // mBaseConfig and creates no handler, so task loading and checkin logging do
                // nothing.
                if (!fileFound)
                {
                    mLog.WarnFormat("Unable to load configuration file: {0}", Configfile);
                    mConfig = new JiraExtensionConfiguration();
                    return;
                }

                mConfig.SetDefaultAttributePrefix("jira");
                mBaseConfig = mConfig;
                // Creating the handler logs into Jira at once; JiraHandler logs its own login
                // failures, so the handler can exist without a valid token.
                mHandler = new JiraHandler(mConfig);
            }
            catch (Exception e)
            {
                // Exceptions are only logged; the extension still loads, keeping whatever fields
                // were assigned before the failure.
                mLog.ErrorFormat("JiraExtension: {0}\n\t{1}", e.Message, e.StackTrace);
            }
        }
        /// <summary>
        /// Method executed when Plastic CM loads the extension. Must be implemented by a subclass.
        /// </summary>
        public override ExtensionCapabilities LoadExtension()
        {
            return ExtensionCapabilities.AddButtons | ExtensionCapabilities.DisplayTaskStatus |
                ExtensionCapabilities.LogTaskOnCheckin;
        }
        /// <summary>
        /// Name displayed on Plastic "add button" UI when adding a button to toolbar or shortcut menu.
        /// </summary>
        public override string GetName()
        {
            return "Atlassian Jira Extension";
        }
        /// <summary>
        /// Executed when the extension is unloaded (sometime after Plastic CM closes).
        /// Must be implemented by a subclass.
        /// </summary>
        public override void UnloadExtension()
        {
            // JiraHandler runs the logout asynchronously, so unloading does not wait for the
            // server.
            if (mHandler != null)
                mHandler.Logout();
        }


        /// <summary>
        /// "PRJ-007" becomes "PRJ-7"; keys without exactly one dash, such as "A-B-1" or "42", come
        /// back unchanged.
        /// </summary>
        public static string GetKeyWithoutLeadingZeroes(string issueKey)
        {
            string []issueElement = issueKey.Split( '-' );

            /* Expect to have been split into two parts, project key and number.
               If not, don't do anything */
            if( issueElement.Length != 2)
                return issueKey;

            string projectKey = issueElement[0];
            string issueNumber = issueElement[1];

            /* Trim any leading zeros off of the issue number: */
            issueNumber = issueNumber.TrimStart('0');

            return String.Format("{0}-{1}", projectKey, issueNumber );
        }

        /// <summary>
        /// Return the *whole* issue key, not just the partial number, using the project key if necessary.
        /// </summary>

        private string GetIssueKey( string issue )
        {
            // A key with no dash is a bare number: "42" with ProjectKey "PRJ" becomes "PRJ-42",
            // trimmed of spaces. Keys with a dash only lose the leading zeros of their number.
            if( issue == null )
                return null;

            int dashPos = issue.IndexOf( "-" );
            if( dashPos == -1 )
                return string.Format( "{0}-{1}", mConfig.ProjectKey, issue.Trim() );

            string potentialIssue = GetKeyWithoutLeadingZeroes( issue );

            return potentialIssue;
        }


        /// <summary>
        /// Start browser or application.
        /// </summary>
        public override void TaskActionForBranch(string fullBranchName, string repName)
        {
            string task = GetTaskIdForBranch(fullBranchName, repName);
            string issue = GetIssueKey( task );

            // A branch that yields no task id opens nothing.
            if (issue != null && issue != string.Empty)
            {
                OpenTask(issue, repName);
            }
        }
        /// <summary>
        /// Method called by Plastic CM when downloading a Jira task inside Plastic CM.
        /// </summary>
        public override PlasticTaskConfiguration[] GetTaskConfiguration(string task)
        {
            if (mConfig == null)
            {
                throw new CmExtensionException("EXTENSION_INVALID_CONF");
            }

            // Only keys of the configured project are accepted: with ProjectKey "PRJ", "PRJ-15"
            // passes and "OTHER-15" throws INVALID_TASK.
            if (!task.StartsWith(mConfig.ProjectKey + "-"))
            {
                throw new CmExtensionException("INVALID_TASK", task);
            }

            // Task Path
            task = task.Substring((mConfig.ProjectKey.Length + 1));

            // Plastic Brach and repository Naming
            PlasticTaskConfiguration taskConfiguration = new PlasticTaskConfiguration();
            taskConfiguration.PlasticPrefix = mConfig.BranchPrefix;

            try
            {
                // "PRJ-15" leaves "15", stored as 15; a non-numeric remainder such as "15a" throws
                // INVALID_TASK.
                taskConfiguration.TaskId = Int64.Parse(task);
            }
            catch
            {
                throw new CmExtensionException("INVALID_TASK", task);
            }

            return new PlasticTaskConfiguration[] { taskConfiguration };
        }

        /// <summary>
        /// Removes the configured prefix ignoring case: prefix "scm" turns "SCM123" into "123".
        /// Names that don't start with the prefix, or are no longer than it, come back whole.
        /// </summary>
        private string GetBranchWithoutPrefix(string branchName)
        {
            string prefix = mConfig.BranchPrefix;
            if (prefix == null || prefix == string.Empty)
                return branchName;

            if (!branchName.ToLower().StartsWith(prefix.ToLower()))
                return branchName;

            if (branchName.Length <= prefix.Length)
                return branchName;

            return branchName.Substring(prefix.Length);
        }

        public override string GetTaskIdForBranch(string fullBranchName, string repName)
        {
            if (mConfig.ProjectKey == MultiProjectPrefix)
            {
                string branch = ExtensionServices.GetTaskNameFromBranch(fullBranchName);
                return GetBranchWithoutPrefix(branch);
            }
            else
                return base.GetTaskIdForBranch(fullBranchName, repName);            
        }

        /// <summary>
        /// Loads the task details.
        /// </summary>
        public override PlasticTask[] LoadTask(string[] id, 
            string repName)
        {
            if (mHandler == null)
                return null;

            // One slot per requested id, in the same order; null ids and failed lookups leave
            // their slot null, so one bad id doesn't stop the rest.
            PlasticTask[] result = new PlasticTask[id.Length];

            for (int i = 0; i < id.Length; i++)
            {
                try
                {
                    if (id[i] == null)
                        continue;

                    result[i] = mHandler.GetTaskById(GetIssueKey( id[i] ) );
                }
                catch (Exception e)
                {
                    mLog.ErrorFormat("Error loading task {0}: {1}", id[i], e.Message);
                }
            }

            return result;
        }
        /// <summary>
        /// Start browser or application with the specified task.
        /// </summary>
        public override void OpenTask(string id, string repName)
        {
            if (mConfig == null)
                return;

            // Plain concatenation, e.g. HttpUrl + "/browse/" + "PRJ-42"; the id is used as given,
            // without GetIssueKey.
            string taskUrl = mConfig.HttpUrl + mConfig.TaskUrl + id;

            mLog.Debug("OpenTask: " + taskUrl);

            // Process.Start with a URL lets the shell open it with its registered handler,
            // normally the browser.
            Process.Start(taskUrl);
        }

        protected override void LogCheckinOnTask(string taskId, PlasticChangeset cset)
        {
            if (mHandler == null)
                return;

            // Stays empty when the issue has no value in the Plastic field yet, which makes
            // GetCheckinLogString start a plain-text log.
            string current = string.Empty;
            // GetRemoteIssue retries once after logging in again; null means both attempts failed,
            // and nothing is written.
            RemoteIssue issue = mHandler.GetRemoteIssue(GetIssueKey(taskId) );
            if (issue == null)
                return;

            foreach (RemoteCustomFieldValue field in issue.customFieldValues)
            {
                if (field == null)
                    continue;

                // Only the first value of the matching field is read.
                if (field.customfieldId == GetPlasticSCMFieldId())
                {
                    current = field.values[0];
                    break;
                }
            }

            // The whole field is rewritten with the previous content plus this changeset.
            string newFieldValue = GetCheckinLogString(current, cset);

            RemoteFieldValue fieldValue = new RemoteFieldValue();
            fieldValue.id = GetPlasticSCMFieldId();
            fieldValue.values = new string[] { newFieldValue };

            RemoteFieldValue[] values = new RemoteFieldValue[] { fieldValue };

            // UpdateTask logs in again before writing and lets a failed update throw to the
            // caller.
            mHandler.UpdateTask(issue.key, values);
        }

        /// <summary>
        /// Chooses the format by content: empty gives plain text, the V1 header gives
        /// AddCheckinLog, the V2 header AddShortCheckinLog, anything else plain text after the
        /// existing text. V1 is checked first, so a value holding both markers is treated as V1.
        /// </summary>
        private string GetCheckinLogString(string current, PlasticChangeset plasticChangeset)
        {
            if (current == null || current == string.Empty)
                return GetPlainTextLog(current, plasticChangeset);

            if (current.IndexOf(V1_LOG_MARK) != -1)
                return AddCheckinLog(current, plasticChangeset);

            if (current.IndexOf(V2_LOG_MARK) != -1)
                return AddShortCheckinLog(current, plasticChangeset);

            return GetPlainTextLog(current, plasticChangeset);
        }

        private string AddCheckinLog(string current, PlasticChangeset plasticChangeset)
        {
            if (plasticChangeset == null)
                return current;

            // A changeset with no items leaves the field unchanged; the other two formats do the
            // same.
            if (plasticChangeset.Items == null || plasticChangeset.Items.Length == 0)
                return current;

            mLog.DebugFormat("Logging changeset {0} with {1} items in html-v1 format",
                plasticChangeset.Id, plasticChangeset.Items.Length);

            string ADDED = "<font size=\"1\" color=\"#00CC00\">CHECKIN</font>&nbsp;&nbsp; ";

            // One table per changeset: a header row, then repository, changeset, owner and date
            // spanning three rows beside the description, an "Items changed" label and the items.
            string LOG_TEMPLATE = "<font face=\"Arial, Helvetica, sans-serif\">\n" +
                "<table width=\"800px\"  border=\"0\" style=\"font-size:12px\" cellspacing=\"3\">\n" +
                "<tr bgcolor=\"#CCCCCC\" style=\"font-weight: bold; font-size:12px \">\n" +
                "<td width=\"100px\">Repository</td>\n" +
                "<td width=\"100px\">Changeset</td>\n" +
                "<td width=\"100px\">User</td>\n" +
                "<td width=\"100px\">Date</td>\n" +
                "<td width=\"400px\">Description</td>\n" +
                "</tr>\n" +
                "<tr>\n" +
                "<td rowspan=\"3\" valign=\"top\">{0}</td>\n" +
                "<td rowspan=\"3\" valign=\"top\">{1}</td>\n" +
                "<td rowspan=\"3\" valign=\"top\">{2}</td>\n" +
                "<td rowspan=\"3\" valign=\"top\">{3}</td>\n" +
                "<td>{4}</td>\n" +
                "</tr>\n" +
                "<tr>\n<td bgcolor=\"#CCCCCC\" style=\"font-weight: bold;font-size:12px \">" +
                "Items changed" +
                " </td>\n" +
                "</tr>\n" +
                "<tr>\n" +
                "<td>{5}</td>\n" +
                "</tr>\n" +
                "</table>\n";

            string items = string.Empty;
            foreach (PlasticItem item in plasticChangeset.Items)
            {
                // Each item name is HTML-encoded and prefixed with a green CHECKIN label.
                items += string.Format("{0} {1} <br />", ADDED, WebUtility.HtmlEncode(item.Name));
            }

            string repository = plasticChangeset.Repository != null ? plasticChangeset.Repository : string.Empty;
            string changeset = plasticChangeset.Id.ToString();
            string author = plasticChangeset.Owner != null ? plasticChangeset.Owner : string.Empty;
            string date = plasticChangeset.Date.ToString();
            string comment = plasticChangeset.Comment != null ? plasticChangeset.Comment : string.Empty;

            // Encoding makes characters such as < and & show as text instead of markup; the id and
            // date are written unencoded.
            repository = WebUtility.HtmlEncode(repository);
            author = WebUtility.HtmlEncode(author);
            comment = WebUtility.HtmlEncode(comment);

            // Line breaks become <br />, so a comment "a\r\nb" shows on two lines.
            comment = comment.Replace("\r", "");
            comment = comment.Replace("\n", "<br />");

            if (current == string.Empty)
            {
                current += JAVASCRIPT_CODE;
            }
            else
            {
                // Cuts the closing div off the stored value so the new table lands inside the same
                // div before it is closed again.
                current = current.Substring(0, current.Length - DIV_END.Length);
            }

            current += string.Format(LOG_TEMPLATE, repository, changeset, author, date, comment, items);
            current += DIV_END;

            return current;
        }

        private string AddShortCheckinLog(string current, 
            PlasticChangeset plasticChangeset)
        {
            if (plasticChangeset == null)
                return current;

            if (plasticChangeset.Items == null || plasticChangeset.Items.Length == 0)
                return current;

            mLog.DebugFormat("Logging changeset {0} with {1} items in html-v2 format",
                plasticChangeset.Id, plasticChangeset.Items.Length);

            string items = string.Empty;
            foreach (PlasticItem item in plasticChangeset.Items)
            {
                items += string.Format("{0}<br/>", WebUtility.HtmlEncode(item.Name));
            }

            string repository = plasticChangeset.Repository != null ? plasticChangeset.Repository : string.Empty;
            string changeset = plasticChangeset.Id.ToString();
            string author = plasticChangeset.Owner != null ? plasticChangeset.Owner : string.Empty;
            string date = plasticChangeset.Date.ToString();

            repository = WebUtility.HtmlEncode(repository);
            author = WebUtility.HtmlEncode(author);

            if (current == string.Empty)
            {
                // The first compact log opens the script, div, table and header row.
                current += JAVASCRIPT_CODE + TABLE_START + TABLE_HEADER;
            }
            else
            {
                // Strips the closing table and div so the new row is added inside the existing
                // table; this relies on the stored value ending with exactly TABLE_END and
                // DIV_END, as every value this method writes does.
                current = current.Substring(0, current.Length - TABLE_END.Length - DIV_END.Length);
            }

            current += string.Format(TABLE_ROW, repository, changeset, author, date, items);
            current += TABLE_END + DIV_END;

            return current;
        }

        private string GetPlainTextLog(string current, PlasticChangeset plasticChangeset)
        {
            if (plasticChangeset == null)
                return current;

            if (plasticChangeset.Items == null || 
                plasticChangeset.Items.Length == 0)
                return current;

            mLog.DebugFormat("Logging changeset {0} with {1} items in plain text",
                plasticChangeset.Id, plasticChangeset.Items.Length);

            System.Text.StringBuilder builder = new System.Text.StringBuilder();

            string repository = plasticChangeset.Repository != null ? 
                    plasticChangeset.Repository : string.Empty;

            string changeset = plasticChangeset.Id.ToString();
            string author = plasticChangeset.Owner != null ? 
                  plasticChangeset.Owner : string.Empty;

            string date = plasticChangeset.Date.ToString();
                        
            builder.AppendFormat(PLAIN_HEADER, date, changeset, author, repository);

            foreach (PlasticItem item in plasticChangeset.Items)
            {
                // PLAIN_ITEM_ROW prints only the item name; the other arguments are ignored.
                builder.AppendFormat(PLAIN_ITEM_ROW, 
                    item.Name, changeset, author, repository);
            }
            // A blank line separates each entry from the next.
            builder.Append("\r\n");

            current += builder.ToString();
            return current;
        }

        private string GetPlasticSCMFieldId()
        {
            // If custom id is started with 'customfield_' leave it
            // otherwise append it. This way we are backward compatible.
            string id = mConfig.CustomFieldId;
            // The check ignores case and the underscore: "10010" becomes "customfield_10010",
            // while "CustomField_10010" is kept as configured.
            if (!id.ToLower().StartsWith("customfield"))
            {
                id = "customfield_" + mConfig.CustomFieldId;
            }
            return id;
        }
    }
}
